/*
 * Keeps a list of TrapParam entries, a list of RCParam entries and an INTApproxModel choice, and
 * turns them into an IntGlow object. creatIntGlowFtn builds fresh Trap and RC objects from each
 * entry's parameter values and starting values, then picks IntGlowQSA or IntGlowFI by the model
 * choice. adjustIntGlowFtn later writes new values into that IntGlow's existing trapList and
 * rcList by index, so the parameter lists must keep their lengths between the two calls.
 * getUnknownsDimension counts the parameters that are still free, and the model and both lists
 * round-trip through XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TlOslFtn;


namespace TlOslData
{
    public class IntModel
    {
        /// <summary>
        /// Decides which IntGlow subclass creatIntGlowFtn builds; the constructor sets it to QSA.
        /// </summary>
        public INTApproxModel intApproxModel;

        public List<TrapParam> trapParamList;

        public List<RCParam> rcParamList;

        public IntModel()
        {
            intApproxModel = INTApproxModel.QSA;

            trapParamList = new List<TrapParam>();

            rcParamList = new List<RCParam>();
        }


        public void addTrap(TrapParam trapParam)
        {
            trapParamList.Add(trapParam);
        }

        public void addRC(RCParam rcParam)
        {
            rcParamList.Add(rcParam);
        }


        /// <summary>
        /// A trap parameter counts only if it is not fixed and isContainedUnknownParameter reports
        /// it for this mode, while an RC parameter counts whenever it is not fixed; for example, a
        /// five-parameter trap with one fixed and one not contained adds 3.
        /// </summary>
        public int getUnknownsDimension(TlOslMode tlOslMode)
        {
            int unknDim = 0;

            foreach (TrapParam trapParam in trapParamList)
            {
                for (int i = 0; i < trapParam.getNumParameters(); i++)
                {
                    // By De Morgan this reads as "not fixed and contained in the mode".
                    if (!(trapParam.param[i].isFixed || !trapParam.isContainedUnknownParameter(i, tlOslMode)))
                        unknDim++;
                }

            }

            foreach (RCParam rcParam in rcParamList)
            {
                for (int i = 0; i < rcParam.getNumParameters(); i++)
                {
                    if (!rcParam.param[i].isFixed)
                        unknDim++;
                }

            }

            return unknDim;
        }


        /// <summary>
        /// Each TrapParam must hold at least five parameters, because param[0] to param[4] are
        /// read, and only param[2] is scaled by stimLightRelBrightness.
        /// </summary>
        public IntGlow creatIntGlowFtn(double[] n0Array, double[] m0Array, double[] nc0Array, 
            double stimLightRelBrightness, TempData tempData, StimLightData stimLightData)
        {
            IntGlow intGlow;

            List<Trap> trapList = new List<Trap>();
            for (int i = 0; i < trapParamList.Count; i++)
            {
                // Traps beyond the end of n0Array start at 0; with three traps and an n0Array of
                // length 2, the third trap gets n0 = 0.
                double n0 = (i < n0Array.Length) ? n0Array[i] : 0;
                Trap trap = new Trap(n0,
                    trapParamList[i].param[0].val,
                    trapParamList[i].param[1].val,
                    trapParamList[i].param[2].val * stimLightRelBrightness,
                    trapParamList[i].param[3].val,
                    trapParamList[i].param[4].val);
     
                trapList.Add(trap);
            }


            List<RC> rcList = new List<RC>();
            for (int i = 0; i < rcParamList.Count; i++)
            {
                // RC entries beyond the end of m0Array likewise start at 0.
                double m0 = (i < m0Array.Length) ? m0Array[i] : 0;

                RC rc = new RC(m0, rcParamList[i].param[0].val, rcParamList[i].isRadiative);
                rcList.Add(rc);

            }

            // Only the first element of nc0Array is used, and a null or empty array gives 0.
            double nc0 = 0;
            if ((nc0Array != null) && (nc0Array.Length >= 1))
            {
                nc0 = nc0Array[0];
            }

            // Any value other than QSA, FI included, falls through to IntGlowFI.
            switch (intApproxModel)
            {
                case INTApproxModel.QSA:
                    intGlow = new IntGlowQSA(trapList, rcList, nc0, tempData, stimLightData);
                    break;

                case INTApproxModel.FI:
                default:
                    intGlow = new IntGlowFI(trapList, rcList, nc0, tempData, stimLightData);
                    break;
            }



            return intGlow;
        }


        /// <summary>
        /// Unlike creatIntGlowFtn, this indexes n0Array and m0Array directly, so both need at least
        /// as many entries as the lists, and intGlow must already hold that many traps and RCs.
        /// </summary>
        public void adjustIntGlowFtn(IntGlow intGlow, double[] n0Array, double[] m0Array, double[] nc0Array,
            double stimLightRelBrightness)
        {

            for (int i = 0; i < trapParamList.Count; i++)
            {
                double n0 = n0Array[i];
                intGlow.trapList[i].setParameter(n0,
                    trapParamList[i].param[0].val,
                    trapParamList[i].param[1].val,
                    trapParamList[i].param[2].val * stimLightRelBrightness, 
                    trapParamList[i].param[3].val,
                    trapParamList[i].param[4].val);

            }

            for (int i = 0; i < rcParamList.Count; i++)
            {
                double m0 = m0Array[i];

                intGlow.rcList[i].setParameter(m0, rcParamList[i].param[0].val, rcParamList[i].isRadiative);

            }

            double nc0 = 0;
            if ((nc0Array != null) && (nc0Array.Length >= 1))
            {
                nc0 = nc0Array[0];
            }

            intGlow.nc0 = nc0;

        }


        public string getIntApproxModelStr()
        {
            return getIntApproxModelStr(intApproxModel);
        }

        public static string getIntApproxModelStr(INTApproxModel intApproxModel)
        {
            switch (intApproxModel)
            {
                case INTApproxModel.QSA:
                    return "QSA";

                case INTApproxModel.FI:
                default:
                    return "FI";

            }

        }

        /// <summary>
        /// The comparison is exact and case-sensitive, and any unrecognised string falls back to
        /// FI.
        /// </summary>
        public static INTApproxModel getIntApproxModel(string str)
        {
            if (str == getIntApproxModelStr(INTApproxModel.QSA))
                return INTApproxModel.QSA;

            if (str == getIntApproxModelStr(INTApproxModel.FI))
                return INTApproxModel.FI;

            return INTApproxModel.FI;

        }




        public override String ToString()
        {
            String ret = getIntApproxModelStr() + "\r\n";

            foreach (TrapParam trapParam in trapParamList)
            {
                ret = ret + trapParam.ToString() + "\r\n";
            }

            foreach (RCParam rcParam in rcParamList)
            {
                ret = ret + rcParam.ToString();
            }
            return ret;

        }


        /// <summary>
        /// Writes the model as the element's only attribute, followed by Trap children and then RC
        /// children, which is the shape setFromXML reads back.
        /// </summary>
        public XmlElement ToXML(XmlDocument doc)
        {
            XmlElement intModelElement = doc.CreateElement("IntModel");
            intModelElement.SetAttribute("model", getIntApproxModelStr());

            foreach (TrapParam trapParam in trapParamList)
            {
                intModelElement.AppendChild(trapParam.ToXML(doc));
            }

            foreach (RCParam rcParam in rcParamList)
            {
                intModelElement.AppendChild(rcParam.ToXML(doc));
            }

            return intModelElement;
        }


        public void setFromXML(XmlElement intModelElement)
        {
            // Both lists are cleared first, so loading replaces the current entries instead of
            // appending to them.
            trapParamList.Clear();
            rcParamList.Clear();

            // The model is read from the first attribute by position, not by name, which matches
            // what ToXML writes.
            string strModel = intModelElement.Attributes[0].InnerText;
            intApproxModel = IntModel.getIntApproxModel(strModel);

            // SelectNodes with a bare name matches only direct children, so nested Trap elements
            // are not picked up, and the list keeps the same order as the document.
            XmlNodeList trapNodeList = intModelElement.SelectNodes("Trap");
            foreach (XmlElement trapElement in trapNodeList)
            {
                TrapParam trapParam = new TrapParam();
                trapParam.setFromXML(trapElement);
                trapParamList.Add(trapParam);
            }

            XmlNodeList rcNodeList = intModelElement.SelectNodes("RC");
            foreach (XmlElement rcElement in rcNodeList)
            {
                RCParam rcParam = new RCParam();
                rcParam.setFromXML(rcElement);
                rcParamList.Add(rcParam);

            }

        }


    }
}
