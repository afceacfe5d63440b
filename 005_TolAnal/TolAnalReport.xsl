<?xml version="1.0" encoding="utf-8"?>
<!-- TolAnal project report: renders the <composer> element written by Composer.ToXML. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"
              doctype-public="-//W3C//DTD HTML 4.01//EN"/>

  <!-- Fit tables longer than this are thinned to about this many rows. -->
  <xsl:variable name="maxRows" select="40"/>

  <xsl:template match="/">
    <html>
      <head>
        <title>TolAnal report - <xsl:value-of select="composer/@tag"/></title>
        <style type="text/css">
          body { font-family: sans-serif; font-size: 10pt; }
          table { border-collapse: collapse; margin: 4px 0 10px 0; }
          th, td { border: 1px solid #999; padding: 2px 6px; text-align: left; }
          th { background: #ddd; }
        </style>
      </head>
      <body>
        <xsl:apply-templates select="composer"/>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="composer">
    <h1>TolAnal Project Report: <xsl:value-of select="@tag"/></h1>
    <xsl:if test="@filePath != ''"><p>Project file: <xsl:value-of select="@filePath"/></p></xsl:if>
    <xsl:apply-templates select="material"/>
    <h2>Exposures</h2>
    <xsl:for-each select="exposure">
      <h3>Exposure <xsl:value-of select="@ID + 1"/><xsl:text> </xsl:text><xsl:value-of select="@tag"/></h3>
      <xsl:call-template name="params"/>
    </xsl:for-each>
    <h2>Instrument</h2>
    <xsl:for-each select="instrument"><xsl:call-template name="params"/></xsl:for-each>
    <h2>Data sets</h2>
    <xsl:apply-templates select="treatment"/>
  </xsl:template>

  <xsl:template match="material">
    <h2>Material</h2>
    <table>
      <tr><th>model</th><td><xsl:value-of select="@model"/>
        <xsl:if test="IntModel"> (<xsl:value-of select="IntModel/@model"/>)</xsl:if></td></tr>
      <xsl:for-each select="@*[name() != 'model' and . != '']">
        <tr><th><xsl:value-of select="name()"/></th><td><xsl:value-of select="."/></td></tr>
      </xsl:for-each>
    </table>
    <xsl:for-each select="trap | IntModel/Trap">
      <h3>Trap <xsl:value-of select="position()"/>: <xsl:value-of select="@kind"/></h3>
      <xsl:call-template name="params"/>
    </xsl:for-each>
    <xsl:for-each select="IntModel/RC">
      <h3>Recombination centre <xsl:value-of select="position()"/>: <xsl:value-of select="@kind"/>
        (radiative: <xsl:value-of select="@isRadiative"/>)</h3>
      <xsl:call-template name="params"/>
    </xsl:for-each>
  </xsl:template>

  <!-- Table of the <parameter> children of the current element. -->
  <xsl:template name="params">
    <table>
      <tr><th>Parameter</th><th>Value</th><th>Fit</th><th>Range</th><th>Scale</th></tr>
      <xsl:for-each select="parameter">
        <xsl:variable name="tag" select="@tag"/>
        <tr>
          <td><xsl:value-of select="@tag"/>
            <xsl:if test="count(../parameter[@tag = $tag]) &gt; 1">
              <xsl:text> </xsl:text>
              <xsl:value-of select="count(preceding-sibling::parameter[@tag = $tag]) + 1"/>
            </xsl:if></td>
          <td><xsl:value-of select="val"/></td>
          <td><xsl:choose><xsl:when test="@isFixed = 'True'">fixed</xsl:when>
            <xsl:otherwise>free</xsl:otherwise></xsl:choose></td>
          <td><xsl:value-of select="minVal"/> .. <xsl:value-of select="maxVal"/></td>
          <td><xsl:choose><xsl:when test="@isLogScale = 'True'">log</xsl:when>
            <xsl:otherwise>linear</xsl:otherwise></xsl:choose></td>
        </tr>
      </xsl:for-each>
    </table>
  </xsl:template>

  <xsl:template match="treatment">
    <xsl:variable name="id" select="@treatmentID"/>
    <xsl:variable name="glows" select="../glow[@treatmentID = $id]"/>
    <h3>Data set <xsl:value-of select="$id + 1"/></h3>
    <p>Exposure <xsl:value-of select="@exposureID + 1"/>, <xsl:value-of select="count($glows)"/> glow curve(s)<xsl:if
      test="../material/@model = 'OTOR'">, <xsl:value-of select="@trapNum"/> peak function(s)</xsl:if>.</p>
    <xsl:if test="$glows">
      <table>
        <tr><th>Tag</th><th>File</th><th>Data type</th><th>Heating</th><th>Rate (K/s)</th>
          <th>Fixed range (K)</th><th>Points</th><th>Temp. (K)</th><th>Time (s)</th><th>Max. intensity</th></tr>
        <xsl:for-each select="$glows">
          <xsl:variable name="d" select="glowData/data"/>
          <tr>
            <td><xsl:value-of select="@tag"/></td>
            <td><xsl:value-of select="@filePath"/></td>
            <td><xsl:value-of select="glowData/@dataType"/></td>
            <td><xsl:value-of select="glowData/@heatingMethod"/></td>
            <td><xsl:value-of select="glowData/@heatingRatio"/></td>
            <td><xsl:if test="glowData/@tempStart"><xsl:value-of select="glowData/@tempStart"/> ..
              <xsl:value-of select="glowData/@tempEnd"/></xsl:if></td>
            <td><xsl:value-of select="count($d)"/></td>
            <td><xsl:if test="$d/k"><xsl:value-of select="$d[1]/k"/> .. <xsl:value-of select="$d[last()]/k"/></xsl:if></td>
            <td><xsl:if test="$d/t"><xsl:value-of select="$d[1]/t"/> .. <xsl:value-of select="$d[last()]/t"/></xsl:if></td>
            <td><xsl:for-each select="$d/i">
              <xsl:sort select="." data-type="number" order="descending"/>
              <xsl:if test="position() = 1"><xsl:value-of select="."/></xsl:if>
            </xsl:for-each></td>
          </tr>
        </xsl:for-each>
      </table>
    </xsl:if>
    <xsl:for-each select="tempData">
      <p>Temperature program: <xsl:value-of select="@heatingMethod"/>
        <xsl:if test="beta">, rate <xsl:value-of select="beta"/> K/s from <xsl:value-of select="temp0"/> K
          for <xsl:value-of select="measureTime"/> s</xsl:if>
        <xsl:if test="data">, <xsl:value-of select="count(data)"/> points</xsl:if></p>
    </xsl:for-each>
    <xsl:call-template name="fit"/>
  </xsl:template>

  <!-- Measured and fitted values: a header <peakdata> row (t = 'Time') precedes each curve's rows. -->
  <xsl:template name="fit">
    <xsl:variable name="rows" select="peakdata[t != 'Time']"/>
    <xsl:variable name="n" select="count($rows)"/>
    <xsl:choose>
      <xsl:when test="$n = 0"><p>No fit values in this file.</p></xsl:when>
      <xsl:otherwise>
        <xsl:variable name="step">
          <xsl:choose><xsl:when test="$n &gt; $maxRows"><xsl:value-of select="ceiling($n div $maxRows)"/></xsl:when>
            <xsl:otherwise>1</xsl:otherwise></xsl:choose>
        </xsl:variable>
        <p>Fit: <xsl:value-of select="$n"/> points<xsl:if test="$step &gt; 1">, 1 row in
          <xsl:value-of select="$step"/> shown</xsl:if>
          (Meas. Data = measured, Fit Value = model sum).</p>
        <table>
          <tr><xsl:for-each select="peakdata[1]/*"><th><xsl:value-of select="."/></th></xsl:for-each></tr>
          <xsl:for-each select="$rows[(position() - 1) mod $step = 0]">
            <tr><xsl:for-each select="*"><td><xsl:value-of select="."/></td></xsl:for-each></tr>
          </xsl:for-each>
        </table>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
