/*
 * Loads measured glow curves from XML or delimited text files into GlowData objects, writes text
 * to files, and runs shell commands with their output captured. The text reader looks at the first
 * line to choose a column layout and splits every line with getValueStringArray. It collects the
 * points in a list, then copies them into parallel arrays for the GlowData constructor that
 * matches that layout. Both readers return null when parsing fails. The shell helper runs commands
 * through cmd.exe and passes standard output and error back through its ref parameters.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Globalization;
using System.ComponentModel;

using TlOslFtn;

namespace TolAnal {
    public class TLFileUtil {
        /// <summary>
        /// Holds one parsed row while the text reader does not yet know how many rows the file has;
        /// a column that the layout lacks stays 0.
        /// </summary>
        private class OneDataPoint {
            public double timeValue=0;
            public double tempValue=0;
            public double stimLightValue=0;
            public double glowValue=0;
        }
        public TLFileUtil() { }

        /// <summary>
        /// Fills a new GlowData from the first element named glow anywhere in the document.
        /// tempProtocol is passed on by ref, so setFromXML can change the caller's variable. Any
        /// exception, including a missing or malformed file, yields null.
        /// </summary>
        public static GlowData readXmlTLDataFile(Exposure exposure, string FileName, ref TempProtocol tempProtocol) {
            try {
                GlowData glowData = new GlowData(exposure, new TempData(new TempProtocol()));
                
				XmlDocument doc = new XmlDocument();
				// With no resolver, external DTDs and entities that the file refers to are not
				// fetched while it loads.
				doc.XmlResolver = null;
				doc.Load(FileName);
				XmlElement root = doc.DocumentElement;
                glowData.setFromXML((XmlElement)root.SelectSingleNode("//glow"), ref tempProtocol);
                				
                return glowData;
			} catch {
				return null;
			}
		}

        /// <summary>
        /// The column count of the first line picks the layout. 1 means a heating-rate header
        /// followed by temperature/glow rows. 2 means temperature/glow rows that start on that
        /// line. 3 means time/temperature/glow, and 4 means time/temperature/stimulation
        /// light/glow. isDefinedBeta is set for layouts 1, 3 and 4, and isCase3 only for layout 3.
        /// An empty file, a row with too few columns, or a number that does not parse returns null.
        /// Columns beyond those used are ignored.
        /// </summary>
        public static GlowData readTxtTLDataFile(Exposure exposure, string FileName,
                TempProtocol tempProtocol,
                out bool isDefinedBeta, out bool isCase3, bool obeyTlOslAutomatic) {
            isDefinedBeta = false;
            isCase3 = false;
            // Layout 1 writes the header's heating rate into this new object, not into the
            // argument.
            TempProtocol myTempProtocol = new TempProtocol(tempProtocol);
            System.Collections.ArrayList oneDPs = new System.Collections.ArrayList();

            // The reader is opened before the try block, so a missing or unreadable file throws to
            // the caller instead of returning null.
            StreamReader sr = new StreamReader(FileName);
            String line;
            int dataCount = 0;
            try {
                if ((line=sr.ReadLine()) == null) {
                    return null;
                }
                // Example: a first line "120.5, 3.2" splits into 2 values and selects the
                // temperature/glow layout, with that line as the first point.
                switch (getValueStringArray(line).Length) {
                    case 1:
                        isDefinedBeta = true;
                        myTempProtocol.beta = Convert.ToDouble((getValueStringArray(line))[0]);
                        // In layout 1 the header line has already been used, so reading resumes
                        // with the second line, and blank lines are skipped.
                        while ((line = sr.ReadLine()) != null) {
                            if (line.Trim().Length == 0) continue;
                            OneDataPoint oneDP = new OneDataPoint();
                            String[] values = getValueStringArray(line);
                            oneDP.tempValue = Convert.ToDouble(values[0]);
                            oneDP.glowValue = Convert.ToDouble(values[1]);

                            oneDPs.Add(oneDP);
                            dataCount++;
                        }
                        sr.Close();

                        double[] temp = new double[dataCount];
                        double[] glow = new double[dataCount];

                        for (int i=0; i<dataCount; i++) {
                            OneDataPoint oneDP = (OneDataPoint)oneDPs[i];
                            temp[i] = oneDP.tempValue;
                            glow[i] = oneDP.glowValue;
                        }
                        return new GlowData(exposure, temp, glow, myTempProtocol);
                    case 2:
                        // Layouts 2 to 4 use a do-while so that the first line, already read,
                        // becomes the first point. A continue in a do-while jumps to the
                        // condition, so a blank line still moves on to the next line.
                        do {
                            if (line.Trim().Length == 0) continue;
                            dataCount++;
                            OneDataPoint oneDP = new OneDataPoint();
                            String[] values = getValueStringArray(line);
                            oneDP.tempValue = Convert.ToDouble(values[0]);
                            oneDP.glowValue = Convert.ToDouble(values[1]);

                            oneDPs.Add(oneDP);
                        } while ((line = sr.ReadLine()) != null);
                        sr.Close();

                        temp = new double[dataCount];
                        glow = new double[dataCount];
                        for (int i=0; i<dataCount; i++) {
                            OneDataPoint oneDP = (OneDataPoint)oneDPs[i];
                            temp[i] = oneDP.tempValue;
                            glow[i] = oneDP.glowValue;
                        }
                        return new GlowData(exposure, temp, glow, myTempProtocol);
                    case 3:
                        isDefinedBeta = true;
                        isCase3 = true;
                        do {
                            if (line.Trim().Length == 0) continue;
                            dataCount++;
                            OneDataPoint oneDP = new OneDataPoint();
                            String[] values = getValueStringArray(line);
                            oneDP.timeValue = Convert.ToDouble(values[0]);
                            oneDP.tempValue = Convert.ToDouble(values[1]);
                            oneDP.glowValue = Convert.ToDouble(values[2]);

                            oneDPs.Add(oneDP);
                        } while ((line = sr.ReadLine()) != null);
                        sr.Close();

                        temp = new double[dataCount];
                        double[] time = new double[dataCount];
                        glow = new double[dataCount];
                        for (int i=0; i<dataCount; i++) {
                            OneDataPoint oneDP = (OneDataPoint)oneDPs[i];
                            time[i] = oneDP.timeValue;
                            temp[i] = oneDP.tempValue;
                            glow[i] = oneDP.glowValue;
                        }
                        //  check temperature
                        bool abnormalTempFound = false;
                        // A value below 50 or above 1000, or a step of more than 20 between
                        // neighbouring samples, marks the temperature column as abnormal. For
                        // example, 100 followed by 125 differs by 25 and stops the scan.
                        for (int i=0; i<dataCount; i++) {
                            if (temp[i]<50 || 1000<temp[i]) {
                                abnormalTempFound = true;
                                break;
                            }
                            if (i!=0 && Math.Abs(temp[i]-temp[i-1])>20) {
                                abnormalTempFound = true;
                                break;
                            }
                        }
                        // An abnormal temperature column builds the GlowData without the
                        // temperature protocol; otherwise the protocol is passed along.
                        if (abnormalTempFound) {
                            return new GlowData(exposure, time, temp, glow);
                        } else {
                            return new GlowData(exposure, time, temp, glow, myTempProtocol);
                        }
                    // Layout 4 keeps the stimulation light column in its own array, and isCase3
                    // stays false.
                    case 4:
                        isDefinedBeta = true;
                        do {
                            if (line.Trim().Length == 0) continue;
                            dataCount++;
                            OneDataPoint oneDP = new OneDataPoint();
                            String[] values = getValueStringArray(line);
                            oneDP.timeValue = Convert.ToDouble(values[0]);
                            oneDP.tempValue = Convert.ToDouble(values[1]);
                            oneDP.stimLightValue = Convert.ToDouble(values[2]);
                            oneDP.glowValue = Convert.ToDouble(values[3]);

                            oneDPs.Add(oneDP);
                        } while ((line = sr.ReadLine()) != null);
                        sr.Close();

                        time = new double[dataCount];
                        temp = new double[dataCount];
                        double[] stimu = new double[dataCount];
                        glow = new double[dataCount];
                        for (int i=0; i<dataCount; i++) {
                            OneDataPoint oneDP = (OneDataPoint)oneDPs[i];
                            time[i] = oneDP.timeValue;
                            temp[i] = oneDP.tempValue;
                            stimu[i] = oneDP.stimLightValue;
                            glow[i] = oneDP.glowValue;
                        }
                        return new GlowData(exposure, time, temp, stimu, glow, myTempProtocol);
                    // A first line with more than four values matches no layout.
                    default:
                        return null;
                    }
			} catch {
				sr.Close();
				return null;
			} finally {
				sr.Close();
			} 
		}

        /// <summary>
        /// Splits a line into numeric tokens. Every character other than digits, '+', '-', '.', 'E'
        /// and 'e' is a separator. Each run of separators becomes one space, and one leading and
        /// one trailing space are removed before the line is split on spaces.
        /// </summary>
        private static String[] getValueStringArray(String lineStr) {
            StringBuilder lineStrBuilder = new StringBuilder(lineStr, 200);
            bool isValueChar;
            bool isSeparator=false;
            bool isBeforeSeparator=false;

            for (int i=0; i<lineStrBuilder.Length; i++) {
//          valueChars are '-', '.', '+', a number, 'E' and 'e';
                switch (lineStrBuilder[i]) {
                    case '-': case '.': case '+':
                    case '0': case '1': case '2': case '3': case '4':
                    case '5': case '6': case '7': case '8': case '9':
                    case 'E': case 'e':
                        isValueChar = true;
                        break;
                    default:
                        isValueChar = false;
                        break;
                }
                // Overwriting each separator with a space means tabs, commas and any other marks
                // all split the same way.
                if (!isValueChar) {
                    isSeparator = true;
                    lineStrBuilder[i] =  ' ';
                } else {
                    isSeparator = false;
                }
                // Second and later separators in a run are marked '*' and deleted below, leaving
                // one space per run. For "x=1.5, 300" the buffer becomes " *1.5 *300", then " 1.5
                // 300", and finally "1.5 300".
                if (isBeforeSeparator && isSeparator) lineStrBuilder[i] =  '*';
                isBeforeSeparator = isSeparator;
            }
            lineStrBuilder.Replace("*", null);
            // Only a single leading and a single trailing space are removed; an empty line leaves
            // an empty builder, which has no trailing space to remove.
            lineStrBuilder.Replace(" ", null, 0, 1);
            if (lineStrBuilder.Length > 0) lineStrBuilder.Replace(" ", null, lineStrBuilder.Length-1, 1);
            lineStr = lineStrBuilder.ToString();

            return lineStr.Split(new char[]{' '});
        }

        /// <summary>
        /// Creates or overwrites the file, since append is false, and writes the string with
        /// StreamWriter's default UTF-8 encoding.
        /// </summary>
        public static void saveTLftnFile(string FileName, string str) {
            StreamWriter sw = new StreamWriter(FileName, false);
            sw.Write(str);
            sw.Close();
        }

        /// <summary>
        ///     Executes a shell command synchronously.
        /// </summary>
        /// <param name="_FileToExecute">Complete path to the file to execute</param>
        /// <param name="_CommandLine">Command line parameters, if any</param>
        /// <param name="_outputMessage">Out. The standar output message.</param>
        /// <param name="_errorMessage">Out. The error output message.</param>
        public static void ExecuteShellCommand(string _FileToExecute, string _CommandLine, ref string _outputMessage, ref string _errorMessage) {
            Process myProcess = null;
            try {
                myProcess = new Process();
                // uses windows environment
                string cmdPath = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}\\cmd.exe", System.Environment.SystemDirectory);
                string cmdLine = string.Format(System.Globalization.CultureInfo.InvariantCulture, "/C {0}", _FileToExecute);
                if ((_CommandLine != null) && (_CommandLine.Length > 0)) {
                    cmdLine += string.Format(System.Globalization.CultureInfo.InvariantCulture, " {0}", _CommandLine, System.Globalization.CultureInfo.InvariantCulture);
                }
                ProcessStartInfo psinfo = new ProcessStartInfo(cmdPath, cmdLine);
                psinfo.CreateNoWindow = true; // don't create a console window
                psinfo.UseShellExecute = false; // don't use a shell
                psinfo.RedirectStandardOutput = true; // capture the output stream to a string
                psinfo.RedirectStandardInput = true;  // redirect the input stream
                psinfo.RedirectStandardError = true;  // capture the error stream to a string
                myProcess.StartInfo = psinfo;
                // capture both streams before returning
                myProcess.Start();
                // Standard output is read in the background while standard error is read to its
                // end, so a child that fills either pipe first cannot block.
                System.Threading.Tasks.Task<string> outputTask = myProcess.StandardOutput.ReadToEndAsync();
                _errorMessage = myProcess.StandardError.ReadToEnd();
                myProcess.WaitForExit();
                _outputMessage = outputTask.Result;
                myProcess.WaitForExit();
            }
            catch (Win32Exception e) {
                // handles the case windows cannot find the file
                _errorMessage = e.Message;
                return;
            }
            catch (System.Exception e) {
                // Any failure puts its message into _errorMessage. When the failure comes before
                // the output is read, _outputMessage keeps the value the caller passed in.
                _errorMessage = e.Message;
                return;
            }
            finally {
                // cleanup
                myProcess.Close();
                myProcess.Dispose();
                myProcess = null;
            }
            return;
        }

    }
}
