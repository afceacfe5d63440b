/*
 * Holds an RC model choice, a radiative flag and a one-slot Parameter array, and converts them to
 * and from XML and text. Construction calls setDefault to fill the slot, and setFromXML also calls
 * it before overlaying any saved parameter values. getNumParameters sets how many slots ToString
 * and ToXML write.
 */
using System.Xml;
using TlOslFtn;

namespace TlOslData
{
  /// <summary>
  /// Summary description for RCParam.
  /// </summary>
  public class RCParam
  {
    public Parameter[] param = new Parameter[1];
    public bool isRadiative = true;
    public RCModel rcModel = RCModel.StdModel;

    public RCParam() : this(RCModel.StdModel){
    }

    public RCParam(RCModel rcModel) {
      this.rcModel = rcModel;
      isRadiative = true;
      setDefault();
    }

    /// <summary>
    /// The field initializer allocates param before setRC runs, so setRC can fill its slots with
    /// copies built by Parameter's copy constructor.
    /// </summary>
    public RCParam(RCParam rc) {
      setRC(rc);
    }

    public void setRC(RCParam rc) {
      rcModel = rc.rcModel;
      for(int i = 0; i < param.Length; i++){
        param[i] = new Parameter(rc.param[i]);
      }      
      isRadiative = rc.isRadiative;
    }

    public void setDefault() {
      param[0] = new Parameter(1e-10, 1e-13, 1.0e-7, 1.0e-15, 1.0e-4, true, "Am");

      switch(rcModel) {
      case RCModel.StdModel:
        break;
      }
    }

    public void changeRCModel(RCModel rcModel)
    {
    }

    public int getNumParameters() {
      // Only StdModel yields a count of 1; any other value yields 0, so ToString and ToXML would
      // then write no parameters.
      switch(rcModel) {
      case RCModel.StdModel:
        return 1;
      }
      return 0;
    }

    public string getRCModelStr() {
      return getRCModelStr(rcModel);
    }

    public static string getRCModelStr(RCModel km) {
      switch(km) {
      case RCModel.StdModel:
        return "Standard Model";
      }
      return "Unknown";
    }

    public static RCModel getRCModel(string str) {
      if (str == getRCModelStr(RCModel.StdModel))
        return RCModel.StdModel;
      else
        return RCModel.StdModel;
    }

    public override string ToString() {
      string str = this.getRCModelStr() + "\r\n";
      for(int i = 0; i < getNumParameters(); i++)
        str = str + param[i];
      return str;
    }

    public XmlElement ToXML(XmlDocument doc)
    {
      XmlElement rcElement = doc.CreateElement( "RC" );
      rcElement.SetAttribute( "kind", getRCModelStr() );
      // Lowercase "true" is written because setFromXML checks for exactly that string.
      string str = isRadiative ? "true" : "false";
      rcElement.SetAttribute("isRadiative", str);
      for (int i = 0; i < getNumParameters(); i++) {
        rcElement.AppendChild( param[i].ToXML(doc) );
      }
      return rcElement;
    }

    public void setFromXML(XmlElement rcElement) {
      // Attributes are read by position, so kind must come first and isRadiative second, which is
      // the order ToXML writes them.
      string kind = rcElement.Attributes[0].InnerText;
      if ( kind.Equals(getRCModelStr(RCModel.StdModel)) ) {
        rcModel = RCModel.StdModel;
      }

      // This resets param to defaults, so a slot with no matching parameter node keeps its default
      // value.
      setDefault();
      XmlNodeList paramNodes = rcElement.SelectNodes("parameter");

      string str = rcElement.Attributes[1].InnerText;
      isRadiative = (str == "true") ? true : false;
      int i = 0;
      // The number of parameter nodes must not exceed param.Length, which is 1.
      while(i < paramNodes.Count){
        param[i].setFromXML((XmlElement)paramNodes.Item(i));
        i++;
      }
    }
  }
}
