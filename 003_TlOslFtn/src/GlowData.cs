/*
 * Holds one glow curve: intensity samples against time, together with a temperature profile, a
 * stimulation-light profile or both. It moves that curve between XML, in-memory arrays and a
 * GraphCtrl plot. Whether the curve counts as TL, OSL or TL/OSL is worked out on each read from
 * which of the temperature and stimulation-light objects are non-null. Constructors and setFromXML
 * pass raw arrays to setLinearFromTempIntensity or setRandomFromTimeTempIntensity, which fill the
 * time, intensity, count and average fields that ToXML and plotGraph later read. setGraph must run
 * before plotGraph, because plotGraph attaches its datasets to the axes that setGraph creates.
 */
using System;
using System.Xml;
using System.Drawing;
using GraphCtrl;

namespace TlOslFtn
{
    public class GlowData
    {
        #region local variables

        // locally saved parameters to make data structure
        private Exposure __exposure = null;
        /// <summary>
        /// Temperature profile; non-null means the curve has a thermal part (see tlOslMode). The
        /// set* helpers replace it with a new object rather than changing it.
        /// </summary>
        private TempData __tempData = null;
        /// <summary>
        /// Stimulation-light profile; non-null means the curve has an optical part (see tlOslMode).
        /// </summary>
        private StimLightData __stimLightData = null;
        /// <summary>
        /// Sample times in seconds, matched index for index with __TLintensityArray. For linear
        /// heating they are worked out from temperatures, so the first time is not always zero.
        /// </summary>
        private double[] __mTimeArray = null;
        private double[] __TLintensityArray = null;
        /// <summary>
        /// Heating protocol. After setFromXML it may be the very object passed in by reference, so
        /// a beta written into it is seen by every GlowData that holds the same object.
        /// </summary>
        private TempProtocol __tempProtocol = null;

        private string tag = "";
        private string filePath = "";

        private double measureTime = 0.0;
        /// <summary>
        /// Stays zero for curves built only from profile objects; ToXML then writes no data
        /// elements and plotGraph draws no intensity points.
        /// </summary>
        private int __numData = 0;
        private double __average = 0;

        // related drawing instances
        private GraphCtrl.Graph2D g2D = null;
        private GraphCtrl.Axis xAxis = null;
        private GraphCtrl.Axis yAxis = null;

        /// <summary>
        /// Created only when setGraph is asked to show profiles and the mode is TL or TLOSL;
        /// plotGraph attaches the temperature dataset to it under the same test.
        /// </summary>
        private GraphCtrl.Axis yAxisTemp = null;

        /// <summary>
        /// Created only when setGraph is asked to show profiles and the mode is OSL or TLOSL; it
        /// also sits on the right side, next to yAxisTemp.
        /// </summary>
        private GraphCtrl.Axis yAxisStim = null;

        private bool showTempStimLightGraph = false;
        #endregion

        #region public properties

        public string Tag
        {
            get { return tag; }
            set { this.tag = value; }
        }

        public string FilePath
        {
            get { return filePath; }
            set { this.filePath = value; }
        }

        public Exposure exposure { get { return __exposure; } }
        public TempData tempData { get { return __tempData; } }
        public StimLightData stimLightData { get { return __stimLightData; } }

        /// <summary>
        /// Worked out from null checks on each read, so setting or clearing __tempData or
        /// __stimLightData changes the mode; with neither present the mode is None.
        /// </summary>
        public TlOslMode tlOslMode
        {
            get
            {
                if (__tempData != null && __stimLightData == null) return TlOslMode.TL;
                if (__tempData == null && __stimLightData != null) return TlOslMode.OSL;
                if (__tempData != null && __stimLightData != null) return TlOslMode.TLOSL;
                return TlOslMode.None;
            }
        }

        public double[] mTimeArray { get { return __mTimeArray; } }
        public double[] TLintensityArray { get { return __TLintensityArray; } }
        public int numData { get { return __numData; } }
        public double average { get { return __average; } }
        #endregion //public properties
        #region constructors

        public GlowData(Exposure exposure, TempData tempData)
        {
            __stimLightData = null;

            __exposure = exposure;
            __tempData = tempData;
            // A given profile comes with no fixed range, so ToXML writes none.
            __tempProtocol = new TempProtocol(false);

            // No sample arrays are stored here, so the count and average stay zero unless
            // setFromXML later loads data.
            __numData = 0;// not available
            __average = 0.0;// not available
        }

        /// <summary>
        /// Samples ordered by temperature under linear heating; times are worked out from the
        /// temperatures and tempProtocol.beta, so the protocol must be assigned before the helper
        /// runs.
        /// </summary>
        public GlowData(Exposure exposure, double[] tempArray, double[] glowArray, TempProtocol tempProtocol)
        {
            __stimLightData = null;

            __tempProtocol = tempProtocol;
            __exposure = exposure;

            setLinearFromTempIntensity(tempArray, glowArray);
        }

        /// <summary>
        /// Samples with explicit times; the helper tests whether the heating was in fact linear
        /// and, if so, switches to the temperature-based time derivation.
        /// </summary>
        public GlowData(Exposure exposure, double[] timeArray, double[] tempArray, double[] glowArray, TempProtocol tempProtocol)
        {
            __stimLightData = null;

            __tempProtocol = tempProtocol;
            __exposure = exposure;

            setRandomFromTimeTempIntensity(timeArray, tempArray, glowArray);
        }

        public GlowData(Exposure exposure, StimLightData stimLightData)
        {
            __tempData = null;

            __exposure = exposure;
            __stimLightData = stimLightData;

            __numData = 0;// not available
            __average = 0.0;// not available
        }

        /// <summary>
        /// At least one sample is needed, because the last index is read to get measureTime; for
        /// example, times running from 0 to 40 give 40 s.
        /// </summary>
        public GlowData(Exposure exposure, double[] timeArray, double[] stimLightArray, double[] glowArray)
        {
            __tempData = null;// not available

            __exposure = exposure;

            __mTimeArray = timeArray;
            __stimLightData = new StimLightData(timeArray, stimLightArray);
            __TLintensityArray = glowArray;

            __numData = timeArray.Length;
            measureTime = timeArray[__numData - 1] - timeArray[0];

            calcAverage();
        }

        public GlowData(Exposure exposure, TempData tempData, StimLightData stimLightData)
        {
            __tempData = tempData;
            __tempProtocol = new TempProtocol(false);

            __exposure = exposure;
            __stimLightData = stimLightData;

            __numData = 0;// not available
            __average = 0.0;// not available
        }

        /// <summary>
        /// Combined TL/OSL samples; the stimulation profile is built first, and then the helper
        /// builds the temperature profile from the same time array.
        /// </summary>
        public GlowData(Exposure exposure, double[] timeArray, double[] tempArray, double[] stimLightArray, double[] glowArray, TempProtocol tempProtocol)
        {
            __exposure = exposure;
            __stimLightData = new StimLightData(timeArray, stimLightArray);
            __tempProtocol = tempProtocol;

            setRandomFromTimeTempIntensity(timeArray, tempArray, glowArray);
        }

        #endregion //constructors

        /// <summary>
        /// Gives each sample a time, (T − temp0)/beta, where temp0 is the start of the heating
        /// ramp, and then replaces __tempData with a linear profile that starts at temp0 and lasts
        /// measureTime.
        /// </summary>
        private void setLinearFromTempIntensity(double[] tempArray, double[] glowArray)
        {
            double beta = __tempProtocol.beta;

            __numData = tempArray.Length;
            __mTimeArray = new double[__numData];

            double temp0, temp1;
            // A fixed range keeps the protocol's start and end, but widens them wherever the data
            // reach past them. With tempStart 300 and a first sample at 310, temp0 stays 300; with
            // tempStart 320, temp0 becomes 310.
            if (__tempProtocol.isFixedRange == true)
            {
                temp0 = __tempProtocol.tempStart;
                temp1 = __tempProtocol.tempEnd;
                if (temp0 > tempArray[0]) temp0 = tempArray[0];
                if (temp1 < tempArray[__numData - 1]) temp1 = tempArray[__numData - 1];
            }
            else
            {
                temp0 = tempArray[0];
                temp1 = tempArray[__numData - 1];
            }

            for (int i = 0; i < __numData; i++)
            {
                // For example, with beta 2 and temp0 300, a sample at 310 K gets time 5 s. Without
                // a fixed range the first sample always gets time 0.
                __mTimeArray[i] = (tempArray[i] - temp0) / beta;
            }

            // For example, temp0 300, temp1 500 and beta 2 give 100 s. This value sets the length
            // of the new linear profile.
            measureTime = (temp1 - temp0) / beta;

            __TLintensityArray = glowArray;

            // update tempData
            __tempData = new TempData(beta, temp0, measureTime);

            // calculate average TL intensity
            calcAverage();
        }

        /// <summary>
        /// Stores the given times and builds a temperature profile from the time/temperature pairs.
        /// If that profile turns out to be linear, the helper redoes the setup through the linear
        /// path.
        /// </summary>
        private void setRandomFromTimeTempIntensity(double[] timeArray, double[] tempArray, double[] glowArray)
        {
            __tempData = new TempData(timeArray, tempArray);

            __mTimeArray = timeArray;
            __TLintensityArray = glowArray;

            __numData = timeArray.Length;
            measureTime = timeArray[__numData - 1] - timeArray[0];

            // check and update tempData
            __tempData.checkLinearity();

            // if heatingMethod has changed, reassign tempProtocol
            if (__tempData.getHeatingMethod() == HeatingMethod.Linear)
            {
                // The fitted beta goes into the protocol before the linear path reads it. That
                // path then overwrites __mTimeArray and __tempData, so the times given by the
                // caller are replaced with times worked out from temperature.
                __tempProtocol.beta = __tempData.getBeta();

                setLinearFromTempIntensity(tempArray, glowArray);
            }

            // calculate average TL intensity
            calcAverage();
        }

        /// <summary>
        /// Quasi-linear data take the same path; checkLinearity decides whether they are treated as
        /// linear.
        /// </summary>
        private void setQuasiLinearFromTimeTempIntensity(double[] timeArray, double[] tempArray, double[] glowArray)
        {
            setRandomFromTimeTempIntensity(timeArray, tempArray, glowArray);
        }

        /// <summary>
        /// Plain mean of the intensity array; an empty array gives 0/0, which for double is NaN.
        /// </summary>
        private void calcAverage()
        {
            double ave = 0;

            for (int i = 0; i < __TLintensityArray.Length; i++)
            {
                ave += __TLintensityArray[i];
            }

            __average = ave / __TLintensityArray.Length;
        }

        /// <summary>
        /// Fills this object from a glow element. Shared protocol: when referedTempProtocol is null
        /// and the element sets tempStart, a copy of the new protocol is handed back through the
        /// reference. Later calls then reuse that object and ignore their own heatingRatio and
        /// range attributes.
        /// </summary>
        public void setFromXML(XmlElement glowElement, ref TempProtocol referedTempProtocol)
        {
            tag = glowElement.GetAttribute("tag");
            filePath = glowElement.GetAttribute("filePath");

            XmlElement glowDataElement = (XmlElement)(glowElement.SelectSingleNode("glowData"));

            HeatingMethod heatingMethod = HeatingMethod.Linear;

            String heatingMethodString = glowDataElement.GetAttribute("heatingMethod");
            // The enum turned into text gives its name, such as Linear. A missing attribute reads
            // as an empty string and so falls through to None.
            if (heatingMethodString == "" + HeatingMethod.Linear)
            {
                heatingMethod = HeatingMethod.Linear;
            }
            else if (heatingMethodString == "" + HeatingMethod.QuasiLinear)
            {
                heatingMethod = HeatingMethod.QuasiLinear;
            }
            else if (heatingMethodString == "" + HeatingMethod.Random)
            {
                heatingMethod = HeatingMethod.Random;
            }
            else
            {
                heatingMethod = HeatingMethod.None;// error
            }

            // Defaults apply when attributes are missing. dataType and the heating method together
            // choose the branch below.
            String dataType = "temp:glow";
            TempProtocol tempProtocol = new TempProtocol();
            double heatingRatio = tempProtocol.beta;
            double tempStart = tempProtocol.tempStart;
            double tempEnd = tempProtocol.tempEnd;

            bool isFixedRange = false;

            for (int i = 0; i < glowDataElement.Attributes.Count; i++)
            {
                XmlAttribute attribute = glowDataElement.Attributes[i];
                if (attribute.Name == "dataType") dataType = attribute.InnerText;
                else if (attribute.Name == "heatingRatio") heatingRatio = Convert.ToDouble(attribute.InnerText);
                else if (attribute.Name == "tempStart")
                {
                    tempStart = Convert.ToDouble(attribute.InnerText);
                    isFixedRange = true;
                }
                else if (attribute.Name == "tempEnd")
                {
                    tempEnd = Convert.ToDouble(attribute.InnerText);
                }
            }

            if (referedTempProtocol == null)
            {
                // Built from this element's attributes whenever no protocol is shared; it is
                // handed back to the caller only when the range is fixed.
                __tempProtocol = new TempProtocol(true, heatingRatio, isFixedRange, tempStart, tempEnd);
                if (isFixedRange == true)
                {
                   referedTempProtocol = new TempProtocol(__tempProtocol);
                }
            }
            else
            {
                // The caller's object itself is stored, not a copy, so a beta that
                // setRandomFromTimeTempIntensity writes later also reaches that object.
                __tempProtocol = referedTempProtocol;
            }

            // Every data child becomes one sample. An empty list gives zero-length arrays, and the
            // helpers then read index −1.
            XmlNodeList nodeList = glowDataElement.SelectNodes("data");

            // Each heating method accepts only its own dataType. A mismatch, such as Linear with
            // time:temp:glow, loads no samples and leaves the arrays as they were.
            if (heatingMethod == HeatingMethod.Linear)
            {
                if (dataType == "temp:glow")
                {
                    double[] tempArray = new double[nodeList.Count];
                    double[] glowArray = new double[nodeList.Count];

                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        XmlElement dataElement = (XmlElement)(nodeList.Item(i));

                        tempArray[i] = Convert.ToDouble(dataElement.SelectSingleNode("k").InnerText);
                        glowArray[i] = Convert.ToDouble(dataElement.SelectSingleNode("i").InnerText);
                    }

                    setLinearFromTempIntensity(tempArray, glowArray);
                }
            }
            else if (heatingMethod == HeatingMethod.QuasiLinear || heatingMethod == HeatingMethod.Random)
            {
                if (dataType == "time:temp:glow")
                {
                    double[] timeArray = new double[nodeList.Count];
                    double[] tempArray = new double[nodeList.Count];
                    double[] glowArray = new double[nodeList.Count];

                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        XmlElement dataElement = (XmlElement)(nodeList.Item(i));

                        timeArray[i] = Convert.ToDouble(dataElement.SelectSingleNode("t").InnerText);
                        tempArray[i] = Convert.ToDouble(dataElement.SelectSingleNode("k").InnerText);
                        glowArray[i] = Convert.ToDouble(dataElement.SelectSingleNode("i").InnerText);
                    }

                    // Random data go straight to the random path. Quasi-linear data go through a
                    // wrapper that currently does the same thing.
                    if (heatingMethod == HeatingMethod.Random)
                    {
                        setRandomFromTimeTempIntensity(timeArray, tempArray, glowArray);
                    }
                    else
                    {
                        setQuasiLinearFromTimeTempIntensity(timeArray, tempArray, glowArray);
                    }
                }
            }
            else if (heatingMethod == HeatingMethod.None)
            {
                if (dataType == "time:stim:glow")
                {
                    // Clearing the temperature profile is what makes tlOslMode report OSL after
                    // loading.
                    __tempData = null;

                    double[] timeArray = new double[nodeList.Count];
                    double[] stimArray = new double[nodeList.Count];
                    double[] glowArray = new double[nodeList.Count];

                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        XmlElement dataElement = (XmlElement)(nodeList.Item(i));

                        timeArray[i] = Convert.ToDouble(dataElement.SelectSingleNode("t").InnerText);
                        stimArray[i] = Convert.ToDouble(dataElement.SelectSingleNode("s").InnerText);
                        glowArray[i] = Convert.ToDouble(dataElement.SelectSingleNode("i").InnerText);
                    }

                    __stimLightData = new StimLightData(timeArray, stimArray);
                    __mTimeArray = timeArray;
                    __TLintensityArray = glowArray;

                    __numData = nodeList.Count;
                    measureTime = timeArray[nodeList.Count - 1] - timeArray[0];

                    calcAverage();
                }
            }

            // Checked apart from the heating-method branches, so combined data load whatever
            // heatingMethod says; the earlier branches do nothing for this dataType.
            if (dataType == "time:temp:stim:glow")
            {
                double[] timeArray = new double[nodeList.Count];
                double[] tempArray = new double[nodeList.Count];
                double[] stimArray = new double[nodeList.Count];
                double[] glowArray = new double[nodeList.Count];

                for (int i = 0; i < nodeList.Count; i++)
                {
                    XmlElement dataElement = (XmlElement)(nodeList.Item(i));

                    timeArray[i] = Convert.ToDouble(dataElement.SelectSingleNode("t").InnerText);
                    tempArray[i] = Convert.ToDouble(dataElement.SelectSingleNode("k").InnerText);
                    stimArray[i] = Convert.ToDouble(dataElement.SelectSingleNode("s").InnerText);
                    glowArray[i] = Convert.ToDouble(dataElement.SelectSingleNode("i").InnerText);
                }

                __stimLightData = new StimLightData(timeArray, stimArray);
                __mTimeArray = timeArray;
                __TLintensityArray = glowArray;

                __numData = nodeList.Count;
                measureTime = timeArray[nodeList.Count - 1] - timeArray[0];

                // Builds __tempData from the pairs. If heating proves linear, __mTimeArray is
                // replaced with times worked out from temperature, while the stimulation profile
                // keeps the times read from the file.
                setRandomFromTimeTempIntensity(timeArray, tempArray, glowArray);

                calcAverage();

            }
        }

        /// <summary>
        /// Writes the curve in the form that setFromXML reads back. The k values come from
        /// evaluating the temperature profile at each sample time, not from stored readings, so
        /// linear curves save the fitted temperatures. A curve in None mode yields an empty
        /// glowData.
        /// </summary>
        public XmlElement ToXML(XmlDocument doc)
        {
            XmlElement glowElement = doc.CreateElement("glow");

            glowElement.SetAttribute("tag", tag);
            glowElement.SetAttribute("filePath", filePath);

            XmlElement glowDataElement = doc.CreateElement("glowData");

            if (tlOslMode == TlOslMode.TL)
            {
                // Reading the method from the profile, not from the file, lets a curve that
                // checkLinearity found linear be saved as Linear.
                glowDataElement.SetAttribute("heatingMethod", "" + __tempData.getHeatingMethod());

                if (__tempData.getHeatingMethod() == HeatingMethod.Linear)
                {
                    glowDataElement.SetAttribute("dataType", "temp:glow");
                    // The range attributes are written only for a fixed range, and they bring back
                    // isFixedRange through tempStart when the file is read again.
                    glowDataElement.SetAttribute("heatingRatio", "" + __tempData.getBeta());

                    if (__tempProtocol.isFixedRange == true)
                    {
                        glowDataElement.SetAttribute("tempStart", "" + __tempProtocol.tempStart);
                        glowDataElement.SetAttribute("tempEnd", "" + __tempProtocol.tempEnd);
                    }

                    // Linear curves save no times; on reading, the times are worked out again from
                    // k and heatingRatio.
                    for (int i = 0; i < __numData; i++)
                    {
                        XmlElement dataElement = doc.CreateElement("data");

                        XmlElement temperatureElement = doc.CreateElement("k");
                        XmlElement intensityElement = doc.CreateElement("i");

                        temperatureElement.InnerText = "" + __tempData.getTemp(__mTimeArray[i]);
                        intensityElement.InnerText = "" + __TLintensityArray[i];

                        dataElement.AppendChild(temperatureElement);
                        dataElement.AppendChild(intensityElement);
                        glowDataElement.AppendChild(dataElement);
                    }
                }
                else if (__tempData.getHeatingMethod() == HeatingMethod.QuasiLinear
                    || __tempData.getHeatingMethod() == HeatingMethod.Random)
                {
                    // Only quasi-linear curves record a heating ratio; random ones save only their
                    // time/temperature pairs.
                    if (__tempData.getHeatingMethod() == HeatingMethod.QuasiLinear)
                    {
                        glowDataElement.SetAttribute("heatingRatio", "" + __tempData.getBeta());
                    }
                    glowDataElement.SetAttribute("dataType", "time:temp:glow");

                    for (int i = 0; i < __numData; i++)
                    {
                        XmlElement dataElement = doc.CreateElement("data");

                        XmlElement temperatureElement = doc.CreateElement("k");
                        XmlElement timeElement = doc.CreateElement("t");
                        XmlElement intensityElement = doc.CreateElement("i");

                        timeElement.InnerText = "" + __mTimeArray[i];
                        temperatureElement.InnerText = "" + __tempData.getTemp(__mTimeArray[i]);
                        intensityElement.InnerText = "" + __TLintensityArray[i];

                        dataElement.AppendChild(timeElement);
                        dataElement.AppendChild(temperatureElement);
                        dataElement.AppendChild(intensityElement);
                        glowDataElement.AppendChild(dataElement);
                    }
                }
            }
            else if (tlOslMode == TlOslMode.OSL)
            {
                // setFromXML relies on this exact None plus time:stim:glow pair to take the OSL
                // branch.
                glowDataElement.SetAttribute("heatingMethod", "" + HeatingMethod.None);
                glowDataElement.SetAttribute("dataType", "time:stim:glow");

                for (int i = 0; i < __numData; i++)
                {
                    XmlElement dataElement = doc.CreateElement("data");

                    XmlElement timeElement = doc.CreateElement("t");
                    XmlElement stimElement = doc.CreateElement("s");
                    XmlElement intensityElement = doc.CreateElement("i");

                    timeElement.InnerText = "" + __mTimeArray[i];
                    stimElement.InnerText = "" + __stimLightData.getStimLight(__mTimeArray[i]);
                    intensityElement.InnerText = "" + __TLintensityArray[i];

                    dataElement.AppendChild(timeElement);
                    dataElement.AppendChild(stimElement);
                    dataElement.AppendChild(intensityElement);
                    glowDataElement.AppendChild(dataElement);
                }
            }
            else if (tlOslMode == TlOslMode.TLOSL)
            {
                glowDataElement.SetAttribute("heatingMethod", "" + __tempData.getHeatingMethod());
                glowDataElement.SetAttribute("dataType", "time:temp:stim:glow");

                // Random heating writes no heatingRatio, so on reading the default protocol beta
                // is used.
                if (__tempData.getHeatingMethod() == HeatingMethod.Linear ||
                    __tempData.getHeatingMethod() == HeatingMethod.QuasiLinear)
                {
                    glowDataElement.SetAttribute("heatingRatio", "" + __tempData.getBeta());

                    if (__tempProtocol.isFixedRange == true)
                    {
                        glowDataElement.SetAttribute("tempStart", "" + __tempProtocol.tempStart);
                        glowDataElement.SetAttribute("tempEnd", "" + __tempProtocol.tempEnd);
                    }
                }

                for (int i = 0; i < __numData; i++)
                {
                    XmlElement dataElement = doc.CreateElement("data");

                    XmlElement temperatureElement = doc.CreateElement("k");
                    XmlElement timeElement = doc.CreateElement("t");
                    XmlElement stimElement = doc.CreateElement("s");
                    XmlElement intensityElement = doc.CreateElement("i");

                    timeElement.InnerText = "" + __mTimeArray[i];
                    temperatureElement.InnerText = "" + __tempData.getTemp(__mTimeArray[i]);
                    stimElement.InnerText = "" + __stimLightData.getStimLight(__mTimeArray[i]);
                    intensityElement.InnerText = "" + __TLintensityArray[i];

                    dataElement.AppendChild(timeElement);
                    dataElement.AppendChild(temperatureElement);
                    dataElement.AppendChild(stimElement);
                    dataElement.AppendChild(intensityElement);
                    glowDataElement.AppendChild(dataElement);
                }
            }

            glowElement.AppendChild(glowDataElement);

            return glowElement;
        }

        /// <summary>
        /// Resets the graph and builds the axes for the current mode, then plots. Since axes are
        /// created only for the components present, the mode must be settled before this call.
        /// </summary>
        public void setGraph(GraphCtrl.Graph2D g2D, bool showTempStimLightGraph)
        {
            this.g2D = g2D;
            this.showTempStimLightGraph = showTempStimLightGraph;

            // Removes the datasets and axes of any earlier curve so that repeated calls do not
            // pile them up.
            g2D.detachDataSets();
            g2D.detachAxes();

            g2D.setMarkers(new Markers(997));

            xAxis = g2D.createAxis(AxisPosition.AxisLoc.BOTTOM);
            xAxis.setTitleText("Time (sec)");
            xAxis.setTitleFont(new Font("TimesRoman", 11, FontStyle.Bold));
            xAxis.setLabelFont(new Font("Helvetica", 9, FontStyle.Regular));

            yAxis = g2D.createAxis(AxisPosition.AxisLoc.LEFT);
            // The title follows tlOslMode; None falls back to the combined title.
            if (tlOslMode == TlOslMode.TL)
                yAxis.setTitleText("TL Intensity");
            else if (tlOslMode == TlOslMode.TLOSL)
                yAxis.setTitleText("TL/OSL Intensity");
            else if (tlOslMode == TlOslMode.OSL)
                yAxis.setTitleText("OSL Intensity");
            else
                yAxis.setTitleText("TL/OSL Intensity");

            yAxis.setTitleFont(new Font("TimesRoman", 11, FontStyle.Bold));
            yAxis.setLabelFont(new Font("Helvetica", 9, FontStyle.Regular));

            // Both profile axes use the right side, so a TLOSL curve gets two right-hand axes.
            if (showTempStimLightGraph)
            {
                if (tlOslMode == TlOslMode.TL || tlOslMode == TlOslMode.TLOSL)
                {
                    yAxisTemp = g2D.createAxis(AxisPosition.AxisLoc.RIGHT);
                    yAxisTemp.setTitleText("Temperature (K)");
                    yAxisTemp.setTitleFont(new Font("TimesRoman", 11, FontStyle.Bold));
                    yAxisTemp.setLabelColor(Color.Red);
                    yAxisTemp.setLabelFont(new Font("Helvetica", 9, FontStyle.Regular));
                }
                if (tlOslMode == TlOslMode.OSL || tlOslMode == TlOslMode.TLOSL)
                {
                    yAxisStim = g2D.createAxis(AxisPosition.AxisLoc.RIGHT);
                    yAxisStim.setTitleText("Stimulation Light Intensity");
                    yAxisStim.setTitleFont(new Font("TimesRoman", 11, FontStyle.Bold));
                    yAxisStim.setLabelColor(Color.Red);
                    yAxisStim.setLabelFont(new Font("Helvetica", 9, FontStyle.Regular));
                }
            }

            plotGraph();
        }

        /// <summary>
        /// Adds the intensity points and, if enabled, the profile curves to the axes from setGraph,
        /// then calls PrefareGraphicBuffer last, after every dataset is attached.
        /// </summary>
        public void plotGraph()
        {
            int n = numData;
            if (n > 0)
            {
                // Points are interleaved as x, y pairs: times 0 and 1 with intensities 5 and 7
                // give [0, 5, 1, 7], with n = 2.
                double[] xy = new double[2 * n];

                for (int i = 0; i < n; i++)
                {
                    xy[i * 2 + 0] = __mTimeArray[i];
                    xy[i * 2 + 1] = __TLintensityArray[i];
                }

                GraphCtrl.DataSet dataSet = g2D.loadDataSet(xy, n);

                // Intensities are drawn as navy markers with no joining line.
                dataSet.lineStyle = GraphCtrl.DataSet.NOLINE;
                dataSet.marker = 8;
                dataSet.markerScale = 2.0;
                dataSet.markerPen = new Pen(Color.Navy, 1.0f);

                xAxis.attachDataSet(dataSet);
                yAxis.attachDataSet(dataSet);
            }

            // draw temperature and stimulation light data

            if (showTempStimLightGraph == true)
            {
                if (tlOslMode == TlOslMode.TL || tlOslMode == TlOslMode.TLOSL)
                {
                    if (__tempData.getHeatingMethod() == HeatingMethod.Linear)
                    {
                        // A linear profile needs only its two ends. For example, temp0 300, beta 2
                        // and measureTime 100 give the line from (0, 300) to (100, 500).
                        double[] xyTempLin = new double[4];

                        xyTempLin[0] = 0.0;
                        xyTempLin[1] = __tempData.getTemp0();
                        xyTempLin[2] = __tempData.getMeasureTime();
                        xyTempLin[3] = __tempData.getTemp0() + __tempData.getBeta() * __tempData.getMeasureTime();

                        DataSet dataSetTemp = g2D.loadDataSet(xyTempLin, 2);

                        dataSetTemp.lineStyle = GraphCtrl.DataSet.LINE;
                        dataSetTemp.linePen = new Pen(Color.Red, 2.0f);

                        xAxis.attachDataSet(dataSetTemp);
                        yAxisTemp.attachDataSet(dataSetTemp);
                    }
                    else
                    {
                        // Non-linear profiles are drawn through each stored time/temperature
                        // point; n is reused here, so the intensity count is no longer available
                        // below.
                        n = __tempData.getDataList().Count;

                        double[] xy = new double[2 * n];

                        for (int i = 0; i < n; i++)
                        {
                            PointD p = (PointD)(__tempData.getDataList()[i]);
                            xy[i * 2 + 0] = p.X;
                            xy[i * 2 + 1] = p.Y;
                        }

                        DataSet tempDataView = g2D.loadDataSet(xy, n);

                        tempDataView.lineStyle = GraphCtrl.DataSet.LINE;
                        tempDataView.linePen = new Pen(Color.Red, 2.0f);

                        xAxis.attachDataSet(tempDataView);
                        yAxisTemp.attachDataSet(tempDataView);
                    }
                }

                if (tlOslMode == TlOslMode.OSL || tlOslMode == TlOslMode.TLOSL)
                {
                    // Read through the public property, which returns the same field.
                    n = stimLightData.getDataList().Count;

                    double[] xy = new double[2 * n];

                    for (int i = 0; i < n; i++)
                    {
                        PointD p = (PointD)(stimLightData.getDataList()[i]);
                        xy[i * 2 + 0] = p.X;
                        xy[i * 2 + 1] = p.Y;
                    }

                    DataSet stimDataSet = g2D.loadDataSet(xy, n);

                    stimDataSet.lineStyle = GraphCtrl.DataSet.LINE;
                    stimDataSet.linePen = new Pen(Color.Green, 2.0f);

                    xAxis.attachDataSet(stimDataSet);
                    yAxisStim.attachDataSet(stimDataSet);
                }
            }

            // Called whether or not any dataset was loaded, so an empty curve still redraws the
            // axes.
            g2D.PrefareGraphicBuffer();
        }
    }
}
