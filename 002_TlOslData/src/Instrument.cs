using TlOslFtn;
using System.Xml;
using System;

namespace TlOslData
{
  public class Instrument
  {
    /// <summary>
    /// Slots of paramArray that are read by name.
    /// </summary>
    public enum INDEX { NOISE = 0, CONST = 1, V0 = 3 }

    public Parameter[] paramArray;
    public Instrument()
    {
      // Fixed order: 0 noise, 1 acceptance, 2 glow scale, 3 light efficiency; getIndex and the XML
      // order rely on it.
      paramArray = new Parameter[4];
      paramArray[0] = new Parameter(0.0);
      paramArray[0].isLogScale = false;
      paramArray[0].minVal = -50.0;
      paramArray[0].maxVal = 500.0;
      paramArray[0].lowerVal = -1000.0;
      paramArray[0].upperVal = 1.0e+4;
      paramArray[0].tag = "Noise Level";
      paramArray[0].isFixed = true;

      paramArray[1] = new Parameter(1.0);
      paramArray[1].minVal = 1.0e-3;
      paramArray[1].maxVal = 1.0e+3;
      paramArray[1].lowerVal = 1.0e-10;
      paramArray[1].upperVal = 1.0e+10;
      paramArray[1].tag = "Acceptance";
      paramArray[1].isFixed = true;

      paramArray[2]  = new Parameter(1.0e-7);
      paramArray[2].minVal = 1.0e-7;
      paramArray[2].maxVal = 1.0e+3;
      paramArray[2].lowerVal = 1.0e-10;
      paramArray[2].upperVal = 1.0e+10;
      paramArray[2].tag = "Blackbody Radiation";
      paramArray[2].isFixed = true;

      paramArray[3]  = new Parameter(1.0);
      paramArray[3].minVal = 1.0e-5;
      paramArray[3].maxVal = 1.0e+5;
      paramArray[3].lowerVal = 1.0e-10;
      paramArray[3].upperVal = 1.0e+10;
      paramArray[3].tag = "Stim. Light Efficiency";
      paramArray[3].isFixed = true;
    }

    public int getNumParametersConsiderTlOslMode(TlOslMode tlOslMode)
    {
      // TL and OSL each fit three instrument parameters, all other modes four.
      if (tlOslMode == TlOslMode.TL)  return 3;
      if (tlOslMode == TlOslMode.OSL)  return 3;
      else                            return 4;
    }

    public bool isContainedUnknownParameter(int index, TlOslMode tlOslMode)
    {
      // TL drops index 3 and OSL drops index 2; None contributes no unknown
      // parameters at all.
      if (index >= 4 || index < 0) return false;  //outof range
      if (tlOslMode == TlOslMode.TL && index == 3) return false;
      if (tlOslMode == TlOslMode.OSL && index == 2) return false;
      if (tlOslMode == TlOslMode.None) return false;
      return true;
    }

    public int getIndex(int order, TlOslMode tlOslMode)
    {
      // OSL skips the glow parameter, so its third fitted slot (order 2) maps to light efficiency
      // at index 3.
      if (tlOslMode == TlOslMode.OSL && order == 2) return 3;
      return order;
    }

    public override string ToString() {
      // Only the noise and acceptance parameters appear in the text form.
      return paramArray[0] + "" + paramArray[1];
    }

    public XmlElement ToXML(XmlDocument doc) {
      XmlElement instrumentElement = doc.CreateElement( "instrument" );
      for (int i = 0; i < paramArray.Length; i++) {
        instrumentElement.AppendChild(paramArray[i].ToXML(doc));
      }
      return instrumentElement;
    }

    public void setFromXML(XmlElement instrumentElement) {
      XmlNodeList paramNodes = instrumentElement.SelectNodes("parameter");
      // Nodes are applied in order to paramArray; a fifth parameter node would run past the
      // four-entry array.
      for (int i = 0; i < paramNodes.Count; i++) {
        paramArray[i].setFromXML((XmlElement)paramNodes.Item(i));
      }
    }
    
    /// <summary>
    /// Get the radiative luminescence from the temperature in the unit of Counts/second
    /// </summary>
    /// <param name="tempVal"></param>
    /// <returns></returns>
    public double getRadVal(double tempVal){
      // Below 0.1 K the result is returned as 0 instead of evaluating the exponent, which avoids
      // dividing by zero.
      if (tempVal < 0.1) return 0.0;  //avoid dividing by 0
      // With the default scale 1e-7 at 288 K this gives 1e-7 * 1e29 * e^-100, about 4e-22 counts
      // per second, so the glow matters only at high temperature.
      return paramArray[2].val * 1.0e+29 * Math.Exp(-28800.0/tempVal);
    }

    /// <summary>
    /// Get the measured luminescence from TL and temparature.
    /// </summary>
    /// <param name="TLVal">TL value in the unit of Counts/second</param>
    /// <param name="tempVal">Temperature on the sample in K</param>
    /// <returns>Measured luminescence in Counts/second</returns>
    public double getMeasVal(double TLVal, double tempVal){
      // Meas = noise + acceptance * (TL + radiative glow); with defaults 0 + 1 * (TL + glow) it
      // equals the raw signal.
      return paramArray[0].val +
        paramArray[1].val * (TLVal + getRadVal(tempVal));
    }
  }
}
