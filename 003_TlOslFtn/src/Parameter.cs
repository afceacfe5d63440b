/*
 * Holds numeric parameters, each with a value, a working range minVal..maxVal, wider limits
 * lowerVal..upperVal, a fixed flag, a log-or-linear scale and a tag, plus two plain settings
 * holders. Parameter maps its value to and from a 0-to-1 coordinate over the working range. It
 * also writes and reads itself as a tab-separated line or as an XML element. TempProtocol stores a
 * heating setup and ViewProtocol a set of display flags, each with copy methods, and PointD is a
 * plain pair of doubles.
 */
using System;

using System.Xml;

namespace TlOslFtn
{
    public class PointD
    {
        public double X;
        public double Y;

        public PointD(double X, double Y)
        {
            this.X = X;
            this.Y = Y;
        }
    }
    public class Parameter
    {
        public bool isFixed;
        public double val;
        public double minVal, maxVal;
        public bool isLogScale;
        public double lowerVal, upperVal;
        public string tag;

        /// <summary>
        /// Defaults spread the ranges around val on a log scale: val 10 gives minVal 0.1, maxVal
        /// 1000, lowerVal 0.0001 and upperVal 100000.
        /// </summary>
        public Parameter(double val)
        {
            isFixed = false;
            this.val = val;
            minVal = val / 100.0;
            maxVal = val * 100.0;
            lowerVal = val / 100000.0;
            upperVal = val * 10000.0;
            isLogScale = true;
            tag = "";
        }
        /// <summary>
        /// The outer limits are set a factor of 100 beyond the given range.
        /// </summary>
        public Parameter(double val, double minVal, double maxVal, bool isLogScale)
        {
            isFixed = false;
            this.val = val; this.minVal = minVal; this.maxVal = maxVal;
            lowerVal = minVal / 100.0; upperVal = maxVal * 100.0;
            this.isLogScale = isLogScale;
            tag = "";
        }
        public Parameter(double val, double minVal, double maxVal, double lowerVal, double upperVal, bool isLogScale, string tag)
        {
            isFixed = false;
            this.val = val; this.minVal = minVal; this.maxVal = maxVal;
            this.isLogScale = isLogScale;
            this.lowerVal = lowerVal; this.upperVal = upperVal;
            this.tag = tag;
        }
        public Parameter(Parameter param)
        {
            isFixed = param.isFixed;
            val = param.val;
            minVal = param.minVal;
            maxVal = param.maxVal;
            isLogScale = param.isLogScale;
            lowerVal = param.lowerVal;
            upperVal = param.upperVal;
            tag = param.tag;
        }

        /// <summary>
        /// Unlike the seven-argument form, this overload leaves isFixed, lowerVal, upperVal and tag
        /// untouched.
        /// </summary>
        public void setParameter(double val, double minVal, double maxVal, bool isLogScale)
        {
            this.val = val; this.minVal = minVal; this.maxVal = maxVal;
            this.isLogScale = isLogScale;
        }
        /// <summary>
        /// Always clears isFixed, whatever it was before.
        /// </summary>
        public void setParameter(double val, double minVal, double maxVal, double lowerVal, double upperVal, bool isLogScale, string tag)
        {
            isFixed = false;
            this.val = val; this.minVal = minVal; this.maxVal = maxVal;
            this.isLogScale = isLogScale;
            this.lowerVal = lowerVal; this.upperVal = upperVal;
            this.tag = tag;
        }
        public void setParameter(Parameter param)
        {
            isFixed = param.isFixed;
            val = param.val;
            minVal = param.minVal;
            maxVal = param.maxVal;
            isLogScale = param.isLogScale;
            lowerVal = param.lowerVal;
            upperVal = param.upperVal;
            tag = param.tag;
        }

        /// <summary>
        /// Gives the position of val within minVal..maxVal as a fraction, in log space when
        /// isLogScale is set. On a log range of 0.1 to 1000, val 10 gives 0.5. Values outside the
        /// range give results outside 0..1 because nothing clamps them, and on log scale a
        /// non-positive value yields NaN or infinity from Math.Log.
        /// </summary>
        public double getRegulatedValue()
        {
            if (isLogScale) return (Math.Log(val) - Math.Log(minVal)) / (Math.Log(maxVal) - Math.Log(minVal));
            else return (val - minVal) / (maxVal - minVal);
        }
        /// <summary>
        /// Inverse of getRegulatedValue: 0.5 on the 0.1..1000 log range gives back 10. regVal is
        /// not clamped.
        /// </summary>
        public void setValRegVal(double regVal)
        {
            double aa, bb;
            if (isLogScale)
            {
                aa = Math.Log(maxVal); bb = Math.Log(minVal);
                val = Math.Exp(regVal * (aa - bb) + bb);
            }
            else
            {
                aa = maxVal; bb = minVal;
                val = regVal * (aa - bb) + bb;
            }
        }

        /// <summary>
        /// Produces one tab-separated line ending in CRLF: tag, Fixed or Iter, val, minVal, maxVal,
        /// Log or Linear. lowerVal and upperVal are not written, and numbers use the current
        /// culture's default formatting.
        /// </summary>
        public override string ToString()
        {
            string retStr;
            string fixedStr = isFixed ? "Fixed" : "Iter";
            string logScaleStr = isLogScale ? "Log" : "Linear";
            retStr = tag + "\t" + fixedStr + "\t" + val + "\t" + minVal + "\t" + maxVal + "\t" + logScaleStr + "\r\n";
            return retStr;
        }

        /// <summary>
        /// Reads fields 1 to 4 of a line from ToString; the tag in field 0 and the scale in field 5
        /// are ignored. Any failure, such as too few fields or an unparsable number, is swallowed.
        /// Fields assigned before the failure keep their new values and the rest stay as they were.
        /// </summary>
        public void setParameter(string str)
        {
            string[] strList = str.Split('\t');
            try
            {
                isFixed = strList[1].Equals("Fixed");
                val = Convert.ToDouble(strList[2]);
                minVal = Convert.ToDouble(strList[3]);
                maxVal = Convert.ToDouble(strList[4]);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// A flag becomes true only for the exact text True, which is what ToXML writes for a bool;
        /// a missing flag means false. tag changes only if its attribute exists, and lowerVal and
        /// upperVal are not read. A missing val, minVal or maxVal child makes SelectSingleNode
        /// return null, and the InnerText access then throws.
        /// </summary>
        public void setFromXML(XmlElement paramElement)
        {
            bool iFixed = false, bLogScale = false;
            for (int i = 0; i < paramElement.Attributes.Count; i++)
            {
                XmlAttribute xA = paramElement.Attributes[i];
                if (xA.Name == "isFixed" && xA.InnerText == "True") iFixed = true;
                else if (xA.Name == "isLogScale" && xA.InnerText == "True") bLogScale = true;
                else if (xA.Name == "tag") tag = (xA.InnerText);
            }
            val = Convert.ToDouble(paramElement.SelectSingleNode("val").InnerText);
            minVal = Convert.ToDouble(paramElement.SelectSingleNode("minVal").InnerText);
            maxVal = Convert.ToDouble(paramElement.SelectSingleNode("maxVal").InnerText);
            // The flags are assigned only after all three numbers parse, so a throwing read leaves
            // isFixed and isLogScale unchanged.
            isFixed = iFixed;
            isLogScale = bLogScale;
        }

        /// <summary>
        /// Writes all five numbers as child elements and tag, isFixed and isLogScale as attributes,
        /// in the form setFromXML reads back.
        /// </summary>
        public XmlElement ToXML(XmlDocument doc)
        {
            XmlElement parameter = doc.CreateElement("parameter");
            XmlElement valElement = doc.CreateElement("val");            valElement.InnerText = val + "";
            XmlElement minValElement = doc.CreateElement("minVal");            minValElement.InnerText = minVal + "";
            XmlElement maxValElement = doc.CreateElement("maxVal");            maxValElement.InnerText = maxVal + "";
            XmlElement lowerValElement = doc.CreateElement("lowerVal");            lowerValElement.InnerText = lowerVal + "";
            XmlElement upperValElement = doc.CreateElement("upperVal");            upperValElement.InnerText = upperVal + "";
            parameter.AppendChild(valElement);            parameter.AppendChild(minValElement);            parameter.AppendChild(maxValElement);
            parameter.AppendChild(lowerValElement);            parameter.AppendChild(upperValElement);
            parameter.SetAttribute("tag", tag);
            parameter.SetAttribute("isFixed", isFixed + "");
            parameter.SetAttribute("isLogScale", isLogScale + "");

            return parameter;
        }
    }
    public class TempProtocol
    {
        /// <summary>
        /// Defaults are absolute mode, beta 10 and a fixed range from 300 to 600. Each
        /// single-argument constructor changes only its own field.
        /// </summary>
        public bool isAbsolute = true;                        
        public double beta = 10;
        public bool isFixedRange = true;                    
        public double tempStart = 300, tempEnd = 600;
        public TempProtocol() { }
        public TempProtocol(bool isFixedRange) { this.isFixedRange = isFixedRange; }
        public TempProtocol(double beta) { this.beta = beta; }
        public TempProtocol(bool isAbsolute, double beta, bool isFixedRange, double tempStart, double tempEnd)
        {
            this.isAbsolute = isAbsolute;
            this.beta = beta;
            this.isFixedRange = isFixedRange;
            this.tempStart = tempStart;
            this.tempEnd = tempEnd;
        }
        public TempProtocol(TempProtocol tempProtocol)
        {
            isAbsolute = tempProtocol.isAbsolute;
            beta = tempProtocol.beta;
            isFixedRange = tempProtocol.isFixedRange;
            tempStart = tempProtocol.tempStart;
            tempEnd = tempProtocol.tempEnd;
        }
        public void Copy(TempProtocol tempProtocol)
        {
            isAbsolute = tempProtocol.isAbsolute;
            beta = tempProtocol.beta;
            isFixedRange = tempProtocol.isFixedRange;
            tempStart = tempProtocol.tempStart;
            tempEnd = tempProtocol.tempEnd;
        }
    }
    public class ViewProtocol
    {
        public bool showData = false;
        public bool showTempGraph = true;
        public bool showEachTrapGraph = true;
        public bool fillEachTrapGraph = true;
        public bool showSumGraph = true;
        public ViewProtocol() { }
        public ViewProtocol(ViewProtocol viewProtocol)
        {
            Copy(viewProtocol);
        }
        /// <summary>
        /// The copy constructor also calls this, so both paths copy the same five flags.
        /// </summary>
        public void Copy(ViewProtocol viewProtocol)
        {
            showData = viewProtocol.showData;
            showTempGraph = viewProtocol.showTempGraph;
            showEachTrapGraph = viewProtocol.showEachTrapGraph;
            fillEachTrapGraph = viewProtocol.fillEachTrapGraph;
            showSumGraph = viewProtocol.showSumGraph;
        }
    }

}
