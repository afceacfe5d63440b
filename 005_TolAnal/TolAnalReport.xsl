<?xml version="1.0" encoding="utf-8"?>
<!-- TolAnal project report: renders the <composer> element written by Composer.ToXML. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>

  <xsl:template match="/composer">
    <html>
      <head><title>TolAnal report</title></head>
      <body>
        <h1>TolAnal Project Report: <xsl:value-of select="@tag"/></h1>
        <p><xsl:value-of select="@filePath"/></p>
        <h2>Material</h2>
        <p><xsl:for-each select="material/@*[. != ''] | material/IntModel/@model">
          <xsl:value-of select="name()"/>: <xsl:value-of select="."/>. </xsl:for-each></p>
        <xsl:for-each select="material/trap | material/IntModel/Trap">
          <h3>Trap <xsl:value-of select="position()"/>: <xsl:value-of select="@kind"/></h3>
          <xsl:call-template name="params"/>
        </xsl:for-each>
        <xsl:for-each select="material/IntModel/RC">
          <h3>Recombination centre <xsl:value-of select="position()"/>: <xsl:value-of select="@kind"/>
            (radiative: <xsl:value-of select="@isRadiative"/>)</h3>
          <xsl:call-template name="params"/>
        </xsl:for-each>
        <xsl:for-each select="exposure">
          <h2>Exposure <xsl:value-of select="@ID + 1"/><xsl:text> </xsl:text><xsl:value-of select="@tag"/></h2>
          <xsl:call-template name="params"/>
        </xsl:for-each>
        <h2>Instrument</h2>
        <xsl:for-each select="instrument"><xsl:call-template name="params"/></xsl:for-each>
        <xsl:apply-templates select="treatment"/>
      </body>
    </html>
  </xsl:template>

  <!-- Table of the <parameter> children of the current element. -->
  <xsl:template name="params">
    <table border="1">
      <tr><th>Parameter</th><th>Value</th><th>Min</th><th>Max</th><th>Fixed</th><th>Log scale</th></tr>
      <xsl:for-each select="parameter">
        <tr><td><xsl:value-of select="@tag"/></td><td><xsl:value-of select="val"/></td>
          <td><xsl:value-of select="minVal"/></td><td><xsl:value-of select="maxVal"/></td>
          <td><xsl:value-of select="@isFixed"/></td><td><xsl:value-of select="@isLogScale"/></td></tr>
      </xsl:for-each>
    </table>
  </xsl:template>

  <!-- A data set: its glow data, its temperature program when it has no glow data, and its
       measured and fitted values (a header <peakdata> row precedes each curve's rows). -->
  <xsl:template match="treatment">
    <xsl:variable name="id" select="@treatmentID"/>
    <h2>Data set <xsl:value-of select="$id + 1"/>, exposure <xsl:value-of select="@exposureID + 1"/></h2>
    <xsl:for-each select="../glow[@treatmentID = $id]">
      <p>Glow data <xsl:value-of select="@tag"/> (<xsl:value-of select="@filePath"/>):
        <xsl:for-each select="glowData/@*"><xsl:value-of select="name()"/>: <xsl:value-of select="."/>. </xsl:for-each>
        <xsl:value-of select="count(glowData/data)"/> points.</p>
    </xsl:for-each>
    <xsl:for-each select="tempData">
      <p>Temperature program: <xsl:value-of select="@heatingMethod"/>
        <xsl:if test="beta">, rate <xsl:value-of select="beta"/> K/s from <xsl:value-of select="temp0"/> K
          for <xsl:value-of select="measureTime"/> s</xsl:if>
        <xsl:if test="data">, <xsl:value-of select="count(data)"/> points</xsl:if></p>
    </xsl:for-each>
    <table border="1">
      <xsl:for-each select="peakdata">
        <tr><xsl:for-each select="*"><td><xsl:value-of select="."/></td></xsl:for-each></tr>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>
