/*
 * Models one luminescence treatment. It combines a material model, an instrument, an exposure and
 * a heating and/or stimulation profile into fitted glow curves, scores them against measured glow
 * data, exports them as XML rows and plots them on a Graph2D. The constructor calls createGlowFtn,
 * which builds either one OTOR peak per entry of the material's OTOR list or a single IntGlow,
 * depending on the material model; adjustGlowFtn later updates those same objects in place.
 * getTLValue gives the raw model output and getTLDValue passes it through the instrument; the
 * error measures, the XML export and the plots all read fitted values through getTLDValue.
 * setGraph must run before plotGraph, because plotGraph draws onto the graph and axes that
 * setGraph stores from the current display options.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Collections.Generic;

using GraphCtrl;
using TlOslFtn;

// t k s Ps peaks blkbody noise

namespace TlOslData {
	public class Treatment {
        /// <summary>
        /// exposure.n0List supplies one initial value per OTOR entry, matched by index, while
        /// n0ValArray, m0ValArray and nc0ValArray feed the Int model as whole arrays.
        /// </summary>
        public TlOslFtn.Exposure exposure = null;
        public TlOslFtn.TempData tempData = null;
        public TlOslFtn.StimLightData stimLightData = null;
		public Material material = null;
		public Instrument instrument = null;
        public List<GlowData> glowDataList = null; // GlowData의 list로 project - model model instance
        /// <summary>
        /// Filled by createGlowFtn only under the Otor model and cleared first, so under the Int
        /// model it stays empty and ToXML's no-data branch writes no peak columns.
        /// </summary>
        public List<TlOslFtn.OTORPeak> otorPeakList = null;
        /// <summary>
        /// Set only by createGlowFtn under the Int model. Int-model paths read it directly, so
        /// createGlowFtn must have run under that model before them.
        /// </summary>
        public TlOslFtn.IntGlow intGlow = null;

        /// <summary>
        /// The mode follows only from which of tempData and stimLightData are non-null. With both
        /// null the mode is None, and the temperature and stimulation axes are never created.
        /// </summary>
        public TlOslMode tlOslMode {
            get {
                if ((tempData == null) && (stimLightData != null))
                    return TlOslMode.OSL;
                else if ((tempData != null) && (stimLightData == null))
                    return TlOslMode.TL;
                else if ((tempData != null) && (stimLightData != null))
                    return TlOslMode.TLOSL;
                else
                    return TlOslMode.None;
            }
        }

        /// <summary>
        /// Only stores the flag; nothing in this class sets it, so callers decide when a treatment
        /// counts as changed.
        /// </summary>
        public bool isModified {
            get { return __isModified; }
            set { __isModified = value; }
        }
        bool __isModified = false;

        GraphCtrl.Graph2D g2D = null; // treatment에서만 쓰임
        GraphCtrl.Axis xAxis = null, yAxis = null, yAxisTemp = null, yAxisStim = null, yAxisDensity = null;
        bool showTempStimLightGraph = true;	// 그래프에 온도/자외선강도를 표시할지 여부
        bool showEachTrapGraph = true;	 // otor 그래프에 " 개별 trap 그래프를 표시할지 여부
        bool fillEachTrapGraph = true;	 // " 개별 trap 그래프 " 빗금친 배경 표시
        bool showSumGraph = true;		 // " 전체 합 그래프를 표시할지 여부
        int fillTrapIndex = -1;			// -1 (전체다) or trap no  -> " 전체 "개별 trap그래프에 색을 채움

        /// <summary>
        /// Stores the inputs as given and builds the fit functions at once, so instrument, material
        /// and exposure must already be usable here. For the Otor model, exposure.n0List needs at
        /// least as many entries as material.otorList.
        /// </summary>
        public Treatment(Material material, Instrument instrument,
            TlOslFtn.Exposure exposure, TlOslFtn.TempData tempData, TlOslFtn.StimLightData stimLightData) {
            this.exposure = exposure;
            this.tempData = tempData;
            this.stimLightData = stimLightData;
            this.material = material;
            this.instrument = instrument;
            glowDataList = new List<GlowData>();
            otorPeakList = new List<OTORPeak>();
            createGlowFtn();
        }

		/// <summary>
		/// Rebuilds the model curves from scratch: v0 comes from the instrument's V0 parameter, and
		/// each OTOR entry is paired with the n0 value at the same index. A material model that is
		/// neither Otor nor Int leaves otorPeakList empty and intGlow as it was, and getTLValue
		/// then returns 0.
		/// </summary>
		public void createGlowFtn() {
            // Cleared before rebuilding so that repeated calls do not append a second set of
            // peaks.
            otorPeakList.Clear();

			// v0 구해두기
			double v0 = instrument.paramArray[(int)Instrument.INDEX.V0].val;

			// 분석 수행 ... 
			if (material.materialModel == MaterialModel.Otor) { 
                int index;
				OTOR otor;
				double n0Val;
                TlOslFtn.OTORPeak peak;

				for (index = 0; index < material.otorList.Count; index++) {
					otor = material.otorList[index];

					// n0 구하기 ... 이걸 구하려면 나중에는 exposure에 의한 계산이 필요... 아래 이 방식은
					// Exposure가 정확할 때만 정확!!...
					n0Val = exposure.n0List[index].val;
					
                    peak = otor.createPeakFtn(n0Val, v0, tempData, stimLightData);
                    otorPeakList.Add(peak);
				}
			} else if(material.materialModel == MaterialModel.Int) {
				IntModel m = material.intModel;
                // The Int model receives whole arrays of initial values and returns one combined
                // IntGlow rather than one object per trap.
                intGlow = m.creatIntGlowFtn(exposure.n0ValArray, exposure.m0ValArray, exposure.nc0ValArray, v0, 
                    tempData, stimLightData);
             }
        }

		/// <summary>
		/// Updates the existing peak objects in place instead of creating new ones, so otorPeakList
		/// must still line up index by index with material.otorList as built by createGlowFtn. If
		/// OTOR entries were added since then, otorPeakList[index] is out of range, and
		/// createGlowFtn has to run instead.
		/// </summary>
		public void adjustGlowFtn() {			// functional distribution
			// v0 구해두기
			double v0 = instrument.paramArray[(int)Instrument.INDEX.V0].val;
			
			// 분석 수행 ... 
			if(material.materialModel == MaterialModel.Otor) {
                int index;
                OTOR otor;
				double n0Val;
				
				for(index = 0; index < material.otorList.Count; index++) {
					otor = material.otorList[index];
					
					// n0 구하기 ... 이걸 구하려면 나중에는 exposure에 의한 계산이 필요... 아래 이 방식은
					// Exposure가 정확할 때만 정확!!...
					n0Val = exposure.n0List[index].val;
					
                    otor.adjustPeakFtn(otorPeakList[index], n0Val, v0);
				}
			} else if(material.materialModel == MaterialModel.Int) {
				IntModel m = material.intModel;
                // Needs intGlow from an earlier createGlowFtn under the Int model. The temperature
                // and stimulation profiles are not passed again; only the new initial values and
                // v0 are.
                m.adjustIntGlowFtn(intGlow, exposure.n0ValArray, exposure.m0ValArray, exposure.nc0ValArray, v0);
			}
		}

		/// <summary>
		/// Raw model output at a time: for Otor the sum of every peak's value (0 with no peaks),
		/// for Int the single IntGlow value, and 0 for any other model.
		/// </summary>
		public double getTLValue(double time) {
			double result = 0.0;
			
			if(material.materialModel == MaterialModel.Otor) {
				for(int i = 0; i < otorPeakList.Count; i++)
					result += otorPeakList[i].getValue(time);
			} else if(material.materialModel == MaterialModel.Int) 
				result = intGlow.getValue(time);
			
			return result;
		}
		
		// 실제 측정될 값 (측정 instrument에 따라....)
		double getTLDValue(double timeVal) {
            // Without a temperature profile, as in OSL-only mode, the instrument gets 0 as the
            // temperature when converting the model value into a measured value.
            double tempVal = (tempData == null) ? 0.0 : tempData.getTemp(timeVal);
			return instrument.getMeasVal(getTLValue(timeVal), tempVal);
		}

		// 해당 fitting 등이 제대로 되는 지를 비교하기 위해 data 1개당
		// sigma(error의 제곱)/측정 data의 평균
		public double getAllError() {
			// Square root of the summed squared residuals over every point of every data set,
			// divided by (point count - 1), then divided by the mean of the per-set averages. For
			// example, sets averaging 10 and 20 give avg 15, and 101 points with sigma 400 give
			// sqrt(400/100)/15 ≈ 0.133.
			double error, sigma = 0.0;
			int total = 0;
			double avg = 0.0;
			
			// With no measured data there is nothing to compare, so 0 is returned before any count
			// is used as a divisor.
			if (glowDataList.Count == 0)
				return 0.0;

            for (int i = 0; i < glowDataList.Count; i++) {
                GlowData data = glowDataList[i];

                int numData = data.numData;
                total += numData;
                avg += data.average;
                for (int j = 0; j < numData; j++) {
                    double time = data.mTimeArray[j];
                    error = getTLDValue(time) - data.TLintensityArray[j];
                    sigma += error * error;
                }
            }

            // Each data set weighs equally in avg, however many points it has.
            avg /= glowDataList.Count;

			return Math.Sqrt(sigma / (total - 1)) / avg;
		}
	
		// 해당 fitting 등이 제대로 되는 지를 비교하기 위해 data 1개당
		// | fitting된 curve - 실제 측정 data | * 100 / (실제 측정 data)
		public double getFOMvalue() {
			// Percent of the total absolute deviation relative to the summed fit values, not the
			// measured ones. Fits 10 and 20 against measurements 12 and 18 give error 4 and sum
			// 30, so the result is 100*4/30 ≈ 13.3.
			double error = 0.0, y, sum = 0.0;
			
			if (glowDataList.Count == 0)
				return 0.0;
			
            for (int i = 0; i < glowDataList.Count; i++) {
                GlowData data = glowDataList[i];

                int numData = data.numData;
                for (int j = 0; j < numData; j++) {
                    double time = data.mTimeArray[j];
                    y = Math.Abs(getTLDValue(time) - data.TLintensityArray[j]);
					error += y;
                    // The denominator accumulates the fit value, evaluated a second time for the
                    // same time.
                    sum += getTLDValue(time);
				}
            }

			return 100.0 * error / sum; 
		}

		// xml로 출력
		public XmlElement ToXML(XmlDocument doc) {
			// Every row is a peakdata element. The first row of each block holds column labels,
			// and the following rows hold values in the same child order, so columns match by
			// position and element name.
			XmlElement treatmentE = doc.CreateElement("treatment"); // 1개의 분석결과 
			treatmentE.SetAttribute("tag", "분석결과");

			// Noise is written unchanged on every row. CONST scales each peak and the background
			// value, but not the Fit Value column, which already passes through the instrument.
			double noise = instrument.paramArray[(int)Instrument.INDEX.NOISE].val;
			double peakConst = instrument.paramArray[(int)Instrument.INDEX.CONST].val;
			
			int gSize = glowDataList.Count;
			if (gSize < 1) { // data가 없으면 임의로 300개의 data 생성
				int max = 300;
				// Needs tempData or stimLightData; when both exist, the temperature profile's
				// measure time sets the range.
				double timeVal = (tempData != null) ? tempData.getMeasureTime() : stimLightData.getMeasureTime();
				
				XmlElement peakdataE = doc.CreateElement("peakdata");// 분석결과의 결과들 첫 줄
				//1st line
				XmlElement t = doc.CreateElement("t");
				t.InnerText = "Time";
				peakdataE.AppendChild(t);
				XmlElement k = doc.CreateElement("k");
				k.InnerText = "Temperature";
				peakdataE.AppendChild(k);
				XmlElement s = doc.CreateElement("s");
				s.InnerText = "Stim. Light";
				peakdataE.AppendChild(s);
				// 있으면(최대 5개까지 있을 수 있으니까)
				XmlElement ps = doc.CreateElement("ps");
				ps.InnerText = "Fit Value";
				peakdataE.AppendChild(ps);
				// Peak columns follow otorPeakList whatever the material model is; under the Int
				// model that list is empty, so this block has no peak columns.
				XmlElement[] peakE = new XmlElement[otorPeakList.Count];
				for (int i = 0; i < otorPeakList.Count; i++) {
					peakE[i] = doc.CreateElement("peak");
					peakE[i].InnerText = "Peak " + (i + 1);
					peakdataE.AppendChild(peakE[i]);
				}
				XmlElement blkbodyE = doc.CreateElement("blkbody");
				blkbodyE.InnerText = "Background Rad.";
				peakdataE.AppendChild(blkbodyE);
				XmlElement noiseE = doc.CreateElement("noise");
				noiseE.InnerText = "Noise";
				peakdataE.AppendChild(noiseE);

				treatmentE.AppendChild(peakdataE);

				//data line
				for (int i = 0; i < max; i++) {
					// Times are evenly spaced from 0 and stop one step short of the end: with a
					// measure time of 150 s the step is 0.5 s and the last row is at 149.5 s.
					double time = i * timeVal / max;
					// A missing profile is written as "_" rather than left out, so every row keeps
					// the same column count as the label row.
					string tempStr = (tempData != null) ?  ("" + tempData.getTemp(time)): "_"; 
					string stimStr = (stimLightData != null) ?  ("" + stimLightData.getStimLight(time)): "_"; 

					peakdataE = doc.CreateElement("peakdata");
					t = doc.CreateElement("t");
					t.InnerText = "" + time;
					peakdataE.AppendChild(t);
					k = doc.CreateElement("k");
					k.InnerText = tempStr;
					peakdataE.AppendChild(k);
					s = doc.CreateElement("s");
					s.InnerText = stimStr; 
					peakdataE.AppendChild(s);
					// 있으면(최대 5개까지 있을 수 있으니까)
					ps = doc.CreateElement("ps");
					ps.InnerText = "" + getTLDValue(time);
					peakdataE.AppendChild(ps);
					peakE = new XmlElement[otorPeakList.Count];
					for (int j = 0; j < otorPeakList.Count; j++) {
						OTORPeak p = otorPeakList[j];
						peakE[j] = doc.CreateElement("peak");
						peakE[j].InnerText = "" + (peakConst * p.getValue(time));
						// Only this branch tags peak values with an index attribute; the label row
						// and the measured-data branch do not.
						peakE[j].SetAttribute("index", "" + j);
						peakdataE.AppendChild(peakE[j]);
					}
					blkbodyE = doc.CreateElement("blkbody");
					// Background radiation depends on temperature, so it is "_" when there is no
					// temperature profile.
					if (tempData == null) blkbodyE.InnerText = "_";
					else blkbodyE.InnerText = "" + (peakConst * instrument.getRadVal(tempData.getTemp(time)));
					peakdataE.AppendChild(blkbodyE);
					noiseE = doc.CreateElement("noise");
					noiseE.InnerText = "" + noise;
					peakdataE.AppendChild(noiseE);
				
					treatmentE.AppendChild(peakdataE);
				}
			} else { // 데이터 있으면
				// Each measured data set becomes its own label row plus one row per measured
				// point, evaluated at the measured times instead of on a uniform grid.
				for (int index = 0; index < gSize; index++) {
					GlowData glowData = glowDataList[index];
					int size = glowData.numData;
					
					XmlElement peakdataE = doc.CreateElement("peakdata");// 분석결과의 결과들 첫 줄
					//1st line
					XmlElement t = doc.CreateElement("t");
					t.InnerText = "Time";
					peakdataE.AppendChild(t);
					XmlElement k = doc.CreateElement("k");
					k.InnerText = "Temperature";
					peakdataE.AppendChild(k);
					XmlElement s = doc.CreateElement("s");
					s.InnerText = "Stim. Light";
					peakdataE.AppendChild(s);
					// 있으면(최대 5개까지 있을 수 있으니까)
					XmlElement rd = doc.CreateElement("rd");
					rd.InnerText = "Meas. Data";
					peakdataE.AppendChild(rd);
					XmlElement ps = doc.CreateElement("ps");
					ps.InnerText = "Fit Value";
					peakdataE.AppendChild(ps);
					if (material.materialModel == MaterialModel.Otor) {
						XmlElement[] peakE = new XmlElement[otorPeakList.Count];
						for (int i = 0; i < otorPeakList.Count; i++) {
							peakE[i] = doc.CreateElement("peak");
							peakE[i].InnerText = "Peak " + (i + 1);
							peakdataE.AppendChild(peakE[i]);
						}
					} else if (material.materialModel == MaterialModel.Int) {
						// Int columns are one per trapList entry (n1, n2 …), one per rcList entry
						// (m1, m2 …), then nc and total charge, all under the element name peak.
						XmlElement[] electronE = new XmlElement[intGlow.trapList.Count];
						for (int i = 0; i < intGlow.trapList.Count; i++) {
							electronE[i] = doc.CreateElement("peak");
							electronE[i].InnerText = "n" + (i + 1);
							peakdataE.AppendChild(electronE[i]);
						}
						XmlElement[] holeE = new XmlElement[intGlow.rcList.Count];
						for (int i = 0; i < intGlow.rcList.Count; i++) {
							holeE[i] = doc.CreateElement("peak");
							holeE[i].InnerText = "m" + (i + 1);
							peakdataE.AppendChild(holeE[i]);
						}
						XmlElement ccE = doc.CreateElement("peak");
						ccE.InnerText = "nc";
						peakdataE.AppendChild(ccE);
						XmlElement cE = doc.CreateElement("peak");
						cE.InnerText = "total charge (-)";
						peakdataE.AppendChild(cE);
					}
					XmlElement blkbodyE = doc.CreateElement("blkbody");
					blkbodyE.InnerText = "Background Rad.";
					peakdataE.AppendChild(blkbodyE);
					XmlElement noiseE = doc.CreateElement("noise");
					noiseE.InnerText = "Noise";
					peakdataE.AppendChild(noiseE);

					treatmentE.AppendChild(peakdataE);
					
					//data line
					for (int i = 0; i < size; i++) {
						double time = glowData.mTimeArray[i];
						string tempStr = (tempData != null) ? ("" + tempData.getTemp(time)) : "_";
                        string stimStr = (stimLightData != null) ? ("" + stimLightData.getStimLight(time)) : "_";

						peakdataE = doc.CreateElement("peakdata");
						t = doc.CreateElement("t");
						t.InnerText = ""+time;
						peakdataE.AppendChild(t);
						k = doc.CreateElement("k");
						k.InnerText = tempStr;
						peakdataE.AppendChild(k);
						s = doc.CreateElement("s");
						s.InnerText = stimStr;
						peakdataE.AppendChild(s);
						// 있으면(최대 5개까지 있을 수 있으니까)
						rd = doc.CreateElement("rd");
						// The measured intensity sits beside the fitted value so each row compares
						// the two at the same time.
						rd.InnerText = "" + glowData.TLintensityArray[i];
						peakdataE.AppendChild(rd);
						ps = doc.CreateElement("ps");
						ps.InnerText = "" + getTLDValue(time);
						peakdataE.AppendChild(ps);
						if (material.materialModel == MaterialModel.Otor) {
							XmlElement[] peakE = new XmlElement[otorPeakList.Count];
							for (int j = 0; j < otorPeakList.Count; j++) {
								OTORPeak p = otorPeakList[j];
								peakE[j] = doc.CreateElement("peak");
								peakE[j].InnerText = "" + (peakConst * p.getValue(time));
								peakdataE.AppendChild(peakE[j]);
							}
						} else if(material.materialModel == MaterialModel.Int) {
							XmlElement[] electronE = new XmlElement[intGlow.trapList.Count];
							for (int j = 0; j < intGlow.trapList.Count; j++) {
								// getArrayValue reads a precomputed density series at this time.
								// The loop counts come from trapList and rcList, so
								// trapElectronDensity and rcHallDensity need at least that many
								// series.
								double ne = intGlow.getArrayValue(time, intGlow.trapElectronDensity[j]);
								electronE[j] = doc.CreateElement("peak");
								electronE[j].InnerText = "" +  ne;
								peakdataE.AppendChild(electronE[j]);
							}
							XmlElement[] holeE = new XmlElement[intGlow.rcList.Count];
							for (int j = 0; j < intGlow.rcList.Count; j++) {
								double nh = intGlow.getArrayValue(time, intGlow.rcHallDensity[j]);
								holeE[j] = doc.CreateElement("peak");
								holeE[j].InnerText = "" +  nh;
								peakdataE.AppendChild(holeE[j]);
							}
							double cc = intGlow.getArrayValue(time, intGlow.cbElectronDensity);
							XmlElement ccE = doc.CreateElement("peak");
							ccE.InnerText = "" + cc;
							peakdataE.AppendChild(ccE);
							double c = intGlow.getArrayValue(time, intGlow.totalCharge);
							XmlElement cE = doc.CreateElement("peak");
							cE.InnerText = "" + c;
							peakdataE.AppendChild(cE);
						}
						blkbodyE = doc.CreateElement("blkbody");
						if (tempData == null) blkbodyE.InnerText = "_";
						else blkbodyE.InnerText = "" + (peakConst * instrument.getRadVal(tempData.getTemp(time)));
						peakdataE.AppendChild(blkbodyE);
						noiseE = doc.CreateElement("noise");
						noiseE.InnerText = "" + noise;
						peakdataE.AppendChild(noiseE);

						treatmentE.AppendChild(peakdataE);
					}
				} 
			}

			return treatmentE;
		}

        /// <summary>
        /// These setters only store the option; nothing is redrawn until plotGraph runs.
        /// ShowTempStimLightGraph and ShowEachTrapGraph also decide in setGraph which extra axes
        /// exist, and plotGraph draws onto yAxisTemp, yAxisStim and yAxisDensity when they are on,
        /// so turning them on needs setGraph again.
        /// </summary>
        public bool ShowTempStimLightGraph {
            get { return showTempStimLightGraph; }
            set { showTempStimLightGraph = value; }
        }

        public bool ShowEachTrapGraph {
            get { return showEachTrapGraph; }
            set { showEachTrapGraph = value; }
        }

        public bool FillEachTrapGraph {
            get { return fillEachTrapGraph; }
            set { fillEachTrapGraph = value; }
        }

        public bool ShowSumGraph {
            get { return showSumGraph; }
            set { showSumGraph = value; }
        }

        /// <summary>
        /// -1 fills every OTOR peak with lighter shading, and only when FillEachTrapGraph is on.
        /// Any other value fills just that peak, darker, removes the background curve's fill, and
        /// makes the OTOR peak curves draw even when ShowEachTrapGraph is off.
        /// </summary>
        public int FillTrapIndex {
            get { return fillTrapIndex; }
            set { fillTrapIndex = value; }
        }

		// graph 설정
		public void setGraph(Graph2D g2D) {
			// Kept for plotGraph and getGraph; each later plotGraph call draws onto this instance.
			this.g2D = g2D;
			
			g2D.detachDataSets(); 
			g2D.detachAxes();
			
			g2D.setMarkers(new Markers(997));
			xAxis = g2D.createAxis(5);
			xAxis.setTitleText("Time (sec)");
			xAxis.setTitleFont(new Font("TimesRoman", 11, FontStyle.Bold));
			xAxis.setLabelFont(new Font("Helvetica", 10, FontStyle.Regular));
			yAxis = g2D.createAxis(2);

			// The title follows tlOslMode; None gets the same combined title as TLOSL.
			if (tlOslMode == TlOslMode.TL)
				yAxis.setTitleText("TL Intensity");
			else if (tlOslMode == TlOslMode.TLOSL)
				yAxis.setTitleText("TL/OSL Intensity");
			else if (tlOslMode == TlOslMode.OSL)
				yAxis.setTitleText("OSL Intensity");
			else
				yAxis.setTitleText("TL/OSL Intensity");

			yAxis.isDrawMinorGrid = true;
			yAxis.setTitleFont(new Font("TimesRoman", 11, FontStyle.Bold));
			yAxis.setLabelFont(new Font("Helvetica", 10, FontStyle.Regular));
			yAxis.majorGridPen = new Pen(Color.FromArgb(0, 0, 0), 1);
			yAxis.minorGridPen = new Pen(Color.FromArgb(150, 150, 150), 1);

			// The temperature and stimulation axes exist only when this option is on and the mode
			// has that profile, so in TLOSL mode both are created.
			if (showTempStimLightGraph) {
				if (tlOslMode == TlOslMode.TL || tlOslMode == TlOslMode.TLOSL) {
					yAxisTemp = g2D.createAxis(3);
					yAxisTemp.setTitleText("Temperature (K)");
					yAxisTemp.setTitleFont(new Font("TimesRoman", 11, FontStyle.Bold));
					yAxisTemp.setLabelColor(Color.Red);
					yAxisTemp.isDrawMinorGrid = true;
					yAxisTemp.majorGridPen = new Pen(Color.FromArgb(255, 150, 150), 1);
					yAxisTemp.minorGridPen = new Pen(Color.FromArgb(255, 200, 200), 1);
					yAxisTemp.setLabelFont(new Font("Helvetica", 10, FontStyle.Regular));
				}

				if (tlOslMode == TlOslMode.OSL || tlOslMode == TlOslMode.TLOSL) {
					yAxisStim = g2D.createAxis(3);
					yAxisStim.setTitleText("Stimulation Light Intensity");
					yAxisStim.setTitleFont(new Font("TimesRoman", 11, FontStyle.Bold));
					yAxisStim.setLabelColor(Color.Green);
					yAxisStim.isDrawMinorGrid = true;
					yAxisStim.majorGridPen = new Pen(Color.FromArgb(100, 200, 100), 1);
					yAxisStim.minorGridPen = new Pen(Color.FromArgb(150, 200, 150), 1);
					yAxisStim.setLabelFont(new Font("Helvetica", 10, FontStyle.Regular));
				}
			}

            // Under the Int model with per-trap curves, the densities get their own axis, and the
            // intensity axis loses its grid lines.
            if ((material.materialModel == MaterialModel.Int) && showEachTrapGraph) {
				yAxisDensity = g2D.createAxis(2);
				yAxisDensity.setTitleText("Density");
				yAxisDensity.isDrawMinorGrid = false;
				yAxisDensity.setTitleFont(new Font("TimesRoman", 11, FontStyle.Bold));
				yAxisDensity.setLabelFont(new Font("Helvetica", 10, FontStyle.Regular));
				yAxisDensity.majorGridPen = new Pen(Color.FromArgb(0, 0, 0), 1);
				yAxisDensity.minorGridPen = new Pen(Color.FromArgb(150, 150, 150), 1);
				yAxis.isDrawMajorGrid = false;
				yAxis.isDrawMinorGrid = false;
			}

            plotGraph();
		}

		public Graph2D getGraph() {
			return g2D;
		}
		
		// 그래프에 각 옵션에 따라 그리기만 함... 아무 것도 컬럼하지 않음.
		public void plotGraph() {
            // Builds data sets from the current state: measured points first, then the curves for
            // the material model, then the temperature and stimulation profiles, and finally the
            // graphics buffer. g2D and the axes come from setGraph, which must have run first.
            double[] dArray;
            int numPair;
            int gLen = glowDataList.Count, peakLen = otorPeakList.Count;
            int i, j;

            DataSet[] ds = new DataSet[gLen]; // 측정data 표시용 DataSet를 GlowData의 개수 만큼 생성
            DataSet[] peakSet = new DataSet[peakLen]; // peak(otor개수)만큼 DataSet 생성
            DataSet tempSet, stimLightSet, sumSet;

            double maxEndTime = 0.0;
            // peakConst reads the CONST parameter, not V0, so each peak and the background curve are
            // drawn with the same scale as peakConst in ToXML.
            double peakConst = instrument.paramArray[(int)Instrument.INDEX.CONST].val;

			// 측정data 그래프
            // (1) 전체 측정data를 DataSet에
			for (i = 0; i < gLen; i++) {
				GlowData data = glowDataList[i];
				numPair = data.numData;
				
				// Empty data sets are skipped, leaving a null slot in ds.
				if (numPair > 0) {
					dArray = new double[2 * numPair];
					for (j = 0; j < numPair; j++) {
						// Data sets take x,y pairs interleaved in one array, and numPair counts
						// pairs, not doubles.
						dArray[j * 2	 ] = data.mTimeArray[j];
                        dArray[j * 2 + 1] = data.TLintensityArray[j];
					}
					
					ds[i] = g2D.loadDataSet(dArray, numPair);
					ds[i].lineStyle = DataSet.NOLINE;
					// Markers cycle through 9 shapes and pens through 12 colours, so the tenth set
					// (i = 9) repeats the first set's marker.
					ds[i].marker = 1 + (i % 9);
					ds[i].markerScale = 2.0;
					ds[i].markerPen = new Pen(ColorSet.color[i % 12], 1);
					
					xAxis.attachDataSet(ds[i]);
					yAxis.attachDataSet(ds[i]);
				}
			}
			
			// fit해서 구해진 glow curve plot
			if (material.materialModel == MaterialModel.Otor) { // 위의 GlowData 개수 + 각 otor peak(glow curve) +  + tempSet
                if (otorPeakList.Count > 0) {
                    // sample수가 보통 150개. 따라서 150개는 보장해준다
                    numPair = (gLen > 0) ? glowDataList[0].numData : 150;
                    // Curve resolution follows the first measured set but never drops below 150
                    // points: 120 measured points give 150, and 400 give 400.
                    numPair = Math.Max(numPair, 150);
                    dArray = new double[2 * numPair];

                    // The x range covers the longer of the temperature and stimulation measure
                    // times.
                    if ((tempData != null) && (maxEndTime < tempData.getMeasureTime()))
                        maxEndTime = tempData.getMeasureTime();
                    if ((stimLightData != null) && (maxEndTime < stimLightData.getMeasureTime()))
                        maxEndTime = stimLightData.getMeasureTime();

                    // 전체 peak를 DataSet로
                    if (showSumGraph) {
                        for (j = 0; j < numPair; j++) {
                            // x = j*maxEndTime/numPair stops one step short of the end: 150 points
                            // over 300 s give x from 0 to 298.
                            double xVal = j * maxEndTime / numPair;
                            dArray[j * 2] = xVal;
                            dArray[j * 2 + 1] = getTLDValue(xVal);
                        }
                        sumSet = g2D.loadDataSet(dArray, numPair);   // DataSet에 저장
                        sumSet.lineStyle = DataSet.LINE;
                        sumSet.linePen = new Pen(ColorSet.color[0], 3);

                        xAxis.attachDataSet(sumSet);
                        yAxis.attachDataSet(sumSet);
                    }

                    // OTOR peaks are each scaled by CONST so they sit on the same intensity axis
                    // as the measured data and the sum.
                    if (showEachTrapGraph || (fillTrapIndex != -1)) {
                        for (i = 0; i < peakLen; i++) {
                            OTORPeak p = otorPeakList[i];

                            for (j = 0; j < numPair; j++) {
                                double xVal = j * maxEndTime / numPair;
                                dArray[j * 2] = xVal;
                                dArray[j * 2 + 1] = peakConst * p.getValue(xVal); // (~) real (const. multified) meas. intensity
                            }
                            peakSet[i] = g2D.loadDataSet(dArray, numPair);
                            peakSet[i].lineStyle = DataSet.LINE;

                            Color col = ColorSet.color[i % 12];

                            // Peaks get width 1 beside the width-3 sum curve, or width 2 when the
                            // sum is not drawn.
                            if (showSumGraph)
                                peakSet[i].linePen = new Pen(col, 1);
                            else
                                peakSet[i].linePen = new Pen(col, 2);

                            if ((fillTrapIndex == -1) || (fillTrapIndex == i)) {
                                if (fillTrapIndex == -1) {
                                    if(fillEachTrapGraph)
                                    peakSet[i].fillBrush = new SolidBrush(Color.FromArgb(50, col));
                                } else
                                    peakSet[i].fillBrush = new SolidBrush(Color.FromArgb(75, col));
                            }

                            xAxis.attachDataSet(peakSet[i]);
                            yAxis.attachDataSet(peakSet[i]);
                        }

                        // Despite its name, this curve holds the instrument's background radiation
                        // at each temperature, scaled by CONST, on the intensity axis. In the Otor
                        // branch it is drawn only together with the peak curves.
                        if ((tlOslMode == TlOslMode.TL) || (tlOslMode == TlOslMode.TLOSL)) {// 온도 그래프
                            for (j = 0; j < numPair; j++) {
                                double time = j * maxEndTime / numPair;
                                double tempVal = tempData.getTemp(time);
                                dArray[j * 2] = time;
                                dArray[j * 2 + 1] = peakConst * instrument.getRadVal(tempVal);
                            }

                            tempSet = g2D.loadDataSet(dArray, numPair);
                            tempSet.lineStyle = DataSet.LINE;
                            tempSet.linePen = new Pen(Color.Red, 1);

                            // The background fill is dropped when a single peak is highlighted.
                            if (fillTrapIndex == -1)
                                tempSet.fillBrush = new SolidBrush(Color.FromArgb(80, Color.Red));

                            xAxis.attachDataSet(tempSet);
                            yAxis.attachDataSet(tempSet);
                        }
                    }
                }
            } else if (material.materialModel == MaterialModel.Int) {
                // sample수가 보통 150개. 따라서 150개는 보장해준다
                numPair = (gLen > 0) ? glowDataList[0].numData : 150;
                numPair = Math.Max(numPair, 150);
                dArray = new double[2 * numPair];

                if ((tempData != null) && (maxEndTime < tempData.getMeasureTime()))
                    maxEndTime = tempData.getMeasureTime();
                if ((stimLightData != null) && (maxEndTime < stimLightData.getMeasureTime()))
                    maxEndTime = stimLightData.getMeasureTime();
                
                // 전체 peak를 DataSet로
                if (showSumGraph) {
                    for (j = 0; j < numPair; j++) {
                        double xVal = j * maxEndTime / numPair;
                        dArray[j * 2] = xVal;
                        dArray[j * 2 + 1] = getTLDValue(xVal); // (~) real (const. multified) meas. intensity
                    }
                    sumSet = g2D.loadDataSet(dArray, numPair);   // DataSet에 저장
                    sumSet.lineStyle = DataSet.LINE;
                    sumSet.linePen = new Pen(ColorSet.color[0], 3);

                    xAxis.attachDataSet(sumSet);
                    yAxis.attachDataSet(sumSet);
                }

                // trap의 peak 그려줌
                if (showEachTrapGraph) {
                    // In the Int branch the background curve depends on ShowEachTrapGraph, not on
                    // FillTrapIndex.
                    if ((tlOslMode == TlOslMode.TL) || (tlOslMode == TlOslMode.TLOSL)) {
                        for (j = 0; j < numPair; j++) {
                            double time = j * maxEndTime / numPair;
                            double tempVal = tempData.getTemp(time);
                            dArray[j * 2] = time;
                            dArray[j * 2 + 1] = peakConst * instrument.getRadVal(tempVal);
                        }

                        tempSet = g2D.loadDataSet(dArray, numPair);
                        tempSet.lineStyle = DataSet.LINE;
                        tempSet.linePen = new Pen(Color.Red, 1);

                        if(fillTrapIndex == -1)
                        tempSet.fillBrush = new SolidBrush(Color.FromArgb(80, Color.Red));

                        xAxis.attachDataSet(tempSet);
                        yAxis.attachDataSet(tempSet);
                    }

                    // all calculated value plot, 각 time에 대한 각각의 n0, m0등을 detrapping solution을 풀어서 구
                    double calcTime = intGlow.calcTime;
                    // Density curves need both electron and rcHallDensity series. Every series,
                    // including cbElectronDensity and totalCharge, is read for as many samples as
                    // trapElectronDensity[0] has.
                    if ((intGlow.trapElectronDensity.Count > 0) && (intGlow.rcHallDensity.Count > 0)) {
                        // double경우 old->new뺴면 온도증가 -> step이 마이너스 -> 데이터 반대로 ...
                        // 현재는 new->old빼서 온도 증가로 변경함 ... 여튼 반대
                        numPair = intGlow.trapElectronDensity[0].Length;
                        GraphCtrl.DataSet[] ne = new DataSet[intGlow.trapElectronDensity.Count];

                        for (i = 0; i < intGlow.trapElectronDensity.Count; i++) {
                            dArray = new double[2 * numPair];
                            for (j = 0; j < numPair; j++) {
				    	        // Here x spans the calculation time in numPair-1 steps, so the
				    	        // last sample lands exactly on calcTime: 101 samples over 50 s
				    	        // step by 0.5 s from 0 to 50.
				    	        dArray[j*2  ] = j*calcTime / (numPair-1);
                                dArray[j * 2 + 1] = intGlow.trapElectronDensity[i][j];
                            }

                            ne[i] = g2D.loadDataSet(dArray, numPair);
                            ne[i].lineStyle = DataSet.LINE;

                            Color col = ColorSet.color[i % 12];
                            ne[i].linePen = new Pen(col, 2);
                            xAxis.attachDataSet(ne[i]);
                            yAxisDensity.attachDataSet(ne[i]);
                        }

                        GraphCtrl.DataSet[] nh = new DataSet[intGlow.rcHallDensity.Count];
                        for (i = 0; i < intGlow.rcHallDensity.Count; i++) {
                            dArray = new double[2 * numPair];
                            for (j = 0; j < numPair; j++) {
				    	        dArray[j*2  ] = j*calcTime / (numPair-1);
                                dArray[j * 2 + 1] = intGlow.rcHallDensity[i][j];
                            }
                            
                            nh[i] = g2D.loadDataSet(dArray, numPair);
                            nh[i].lineStyle = DataSet.LINE;

                            // rcHallDensity curves take colours from the other end of the table,
                            // so the first uses colour 11 while the first electron curve uses
                            // colour 0.
                            Color col = ColorSet.color[11-(i % 12)];
                            nh[i].linePen = new Pen(col, 2);
                            xAxis.attachDataSet(nh[i]);
                            yAxisDensity.attachDataSet(nh[i]);
                        }

                        DataSet cne = new DataSet();
                        dArray = new double[2 * numPair];
                        for (j = 0; j < numPair; j++) {
				    	    dArray[j*2  ] = j*calcTime / (numPair-1);
                            dArray[j * 2 + 1] = intGlow.cbElectronDensity[j];
                        }

                        cne = g2D.loadDataSet(dArray, numPair);
                        cne.lineStyle = DataSet.LINE;
                        cne.linePen = new Pen(Color.Black, 2);
                        // The conduction-band density curve is shaded black and the total charge
                        // curve faint red, both on the density axis.
                        cne.fillBrush = new SolidBrush(Color.FromArgb(80, Color.Black));
                        xAxis.attachDataSet(cne);
                        yAxisDensity.attachDataSet(cne);

                        DataSet crtotal = new DataSet();
                        dArray = new double[2 * numPair];
                        for (j = 0; j < numPair; j++) {
				    	    dArray[j*2  ] = j*calcTime/(numPair-1);
                            dArray[j * 2 + 1] = intGlow.totalCharge[j];
                        }

                        crtotal = g2D.loadDataSet(dArray, numPair);
                        crtotal.lineStyle = DataSet.LINE;
                        crtotal.linePen = new Pen(Color.Red, 1);
                        crtotal.fillBrush = new SolidBrush(Color.FromArgb(15, Color.Red));
                        xAxis.attachDataSet(crtotal);
                        yAxisDensity.attachDataSet(crtotal);
                    }
                }
            }
			
            // temperature, stimLight plot
			if (showTempStimLightGraph) {
				if ((tlOslMode == TlOslMode.TL) || (tlOslMode == TlOslMode.TLOSL)) {
                    // A linear profile is drawn as one straight segment from (0, T0) to (measure
                    // time, T0 + beta*time): T0 300 K, beta 2 K/s and 150 s end at 600 K.
                    if (tempData.getHeatingMethod() == HeatingMethod.Linear) { // linear
						dArray = new double[4];
						dArray[0] = 0.0;
						dArray[1] = tempData.getTemp0();
						dArray[2] = tempData.getMeasureTime();
						dArray[3] = tempData.getTemp0() + tempData.getBeta() * tempData.getMeasureTime();
						tempSet = g2D.loadDataSet(dArray, 2);
					} else {
						// Other heating methods plot the profile's stored points as they are.
						int size = tempData.getDataList().Count;
						dArray = new double[2 * size];
						for (j = 0; j < size; j++) {
                            PointD p = (PointD)(tempData.getDataList()[j]);
							dArray[j * 2	 ] = p.X;
							dArray[j * 2 + 1] = p.Y;
						}
						tempSet = g2D.loadDataSet(dArray, size);
						
					}
					
					tempSet.lineStyle = DataSet.LINE;
                    // Editable profiles show markers on their points.
                    if (tempData.getIsEditable()) {
						tempSet.marker = 10;
						tempSet.markerScale = 2.0;
					}
					tempSet.linePen = new Pen(Color.Red, 2);
					
					xAxis.attachDataSet(tempSet);
					yAxisTemp.attachDataSet(tempSet);
				}
				
                if ((tlOslMode == TlOslMode.OSL) || (tlOslMode == TlOslMode.TLOSL)) {
                    {
                        // The stimulation profile is always plotted from its stored points, with
                        // no linear shortcut.
                        int size = stimLightData.getDataList().Count;
                        double[] dArray2 = new double[2 * size];
                        for (j = 0; j < size; j++) {
                            PointD p = (PointD)(stimLightData.getDataList()[j]);
                            dArray2[j * 2] = p.X;
                            dArray2[j * 2 + 1] = p.Y;
                        }
                        stimLightSet = g2D.loadDataSet(dArray2, size);
                        stimLightSet.lineStyle = DataSet.LINE;
                        stimLightSet.linePen = new Pen(Color.Green, 2);

                        xAxis.attachDataSet(stimLightSet);
                        yAxisStim.attachDataSet(stimLightSet);
                    }

				}
			}

            // Called once, after every data set has been attached.
            g2D.PrefareGraphicBuffer();
		}
	}
}
