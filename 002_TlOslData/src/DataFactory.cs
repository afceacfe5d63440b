/*
 * Builds synthetic glow curves for tests. Each make...data method wraps one trap in a new Material
 * and gets a peak function from it, using the first dose in the exposure and the instrument's V0
 * value. It samples that function once per second over the protocol time and converts each sample
 * through the instrument. It returns a Composer holding the resulting GlowData and also writes the
 * samples to a text file. The stimulation-light and temperature helpers build the protocol inputs
 * those methods take, with each time equal to its sample index.
 */
using System;
using TlOslFtn;
using System.IO;

namespace TlOslData
{

	// <summary>
	// This class is to make simulated OSL or TOSL data.
	// The object is to create instances of Composer, GlowData, StimLightData, TempData for test.
	// </summary>
	public class DataFactory{

		/// <summary>
		/// The instrument supplies the V0 value for every peak function and the getMeasVal
		/// conversion, and it is handed to each Composer that is returned.
		/// </summary>
		private Instrument instrument;


		// ------------------------------------------------------
		// Constructors
		// -----------------------------------------------------
		// <summary>
		// The contructor
		// </summary>
		public DataFactory(Instrument instrument){
			this.instrument = instrument;
		}

		// ------------------------------------------------------
		// For Making OSL Data / TOSL Data
		// -----------------------------------------------------
		public Composer makeOSLdata(string glowDataFileFullName, OTOR trap,
			Exposure exposure, StimLightData stimLightData){
			// OSL variant: the peak function gets null temperature data, so only the stimulation
			// light drives it.
			Material material = new Material();
			material.addOTOR(trap);

			// Only the first entry of n0List is used as the initial occupancy; further doses in
			// the exposure are ignored here.
			OTORPeak peak = trap.createPeakFtn(exposure.n0List[0].val, this.instrument.paramArray[(int)Instrument.INDEX.V0].val,
				null, stimLightData);

			double t = stimLightData.getMeasureTime();
			double deltaT = 1.0;//Data points created per 1 second
			// Points cover both ends at one-second steps, and the cast truncates: a 100.5 s
			// protocol gives (int)100.5 + 1 = 101 points at 0 to 100 s.
			int num = (int)(t / deltaT) + 1;

			double[] measVal = new double[num];
			double[] time = new double[num];
			double[] stimLight = new double[num];

			for (int i = 0; i < num; i++)
			{
				double sampleTime = i * deltaT;
				time[i] = sampleTime;
				stimLight[i] = stimLightData.getStimLight(sampleTime);
				// There is no temperature data here, so getMeasVal gets 0 K and adds no blackbody glow.
				measVal[i] = this.instrument.getMeasVal(peak.getValue(sampleTime), 0);
			}
			GlowData glow = new GlowData(exposure, time, stimLight, measVal);
			Composer composer = new Composer(material, this.instrument);
			composer.addData(glow);

			//Write to Text File
			StreamWriter writer = new StreamWriter(glowDataFileFullName, false);
			// Each line holds time, light and signal separated by a comma and three spaces, and
			// the false flag above overwrites any existing file.
			for (int i = 0; i < num; i++)
			{
				writer.WriteLine(time[i] + ",   " + stimLight[i] + ",   " + measVal[i]);
			}
			writer.Close();

			return composer;
		}

		public Composer makeTLOSLdata(string glowDataFileFullName, OTOR trap,
			Exposure exposure, TempData tempData, StimLightData stimLightData)
		{
			Material material = new Material();
			material.addOTOR(trap);

			// TL-OSL variant: the peak function gets both the heating and the light protocol.
			OTORPeak peak = trap.createPeakFtn(exposure.n0List[0].val, this.instrument.paramArray[(int)Instrument.INDEX.V0].val,
				tempData, stimLightData);

			// The run lasts as long as the longer protocol, so the shorter one is also sampled
			// after its own last time point.
			double t = Math.Max(stimLightData.getMeasureTime(), tempData.getMeasureTime());
			double deltaT = 1.0;//Data points created per 1 second
			int num = (int)(t / deltaT) + 1;

			double[] measVal = new double[num];
			double[] time = new double[num];
			double[] temp = new double[num];
			double[] stimLight = new double[num];

			for (int i = 0; i < num; i++){
				double sampleTime = i * deltaT;
				time[i] = sampleTime;
				temp[i] = tempData.getTemp(sampleTime);
				stimLight[i] = stimLightData.getStimLight(sampleTime);
				measVal[i] = this.instrument.getMeasVal(peak.getValue(sampleTime), temp[i]);
			}
			GlowData glow = new GlowData(exposure, time, temp, stimLight, measVal, new TempProtocol(false));
			Composer composer = new Composer(material, this.instrument);
			composer.addData(glow);

			//Write to Text File
			StreamWriter writer = new StreamWriter(glowDataFileFullName, false);
			for (int i = 0; i < num; i++){
				// Column order here is time, temperature, light, signal, unlike the three columns
				// written by the other two methods.
				writer.WriteLine(time[i] + ",   " + temp[i] + ",   " + stimLight[i] + ",   " + measVal[i]);
			}
			writer.Close();

			return composer;
		}


		public Composer makeTLdata(string glowDataFileFullName, OTOR trap,
			Exposure exposure, TempData tempData){
			Material material = new Material();
			material.addOTOR(trap);

			// TL variant: the stimulation light passed to the peak function is null, so only the
			// heating drives it.
			OTORPeak peak = trap.createPeakFtn(exposure.n0List[0].val, this.instrument.paramArray[(int)Instrument.INDEX.V0].val,
				tempData, null);

			double t = tempData.getMeasureTime();
			double deltaT = 1.0;//Data points created per 1 second
			int num = (int)(t / deltaT) + 1;

			double[] measVal = new double[num];
			double[] time = new double[num];
			double[] temp = new double[num];

			for (int i = 0; i < num; i++){
				double sampleTime = i * deltaT;
				time[i] = sampleTime;
				temp[i] = tempData.getTemp(sampleTime);
				measVal[i] = this.instrument.getMeasVal(peak.getValue(sampleTime), temp[i]);
			}
			GlowData glow = new GlowData(exposure, time, temp, measVal, new TempProtocol(false));
			Composer composer = new Composer(material, this.instrument);
			composer.addData(glow);

			//Write to Text File
			StreamWriter writer = new StreamWriter(glowDataFileFullName, false);
			for (int i = 0; i < num; i++){
				writer.WriteLine(time[i] + ",   " + temp[i] + ",   " + measVal[i]);
			}
			writer.Close();

			return composer;
		}

		// ------------------------------------------------------
		// For Making Stimulation Light Data
		// -----------------------------------------------------
		public StimLightData makeStimLightData_LM(int numDataPoint, double beta){
			// Linearly modulated light starting at zero: beta 0.5 with 4 points gives 0, 0.5, 1.0,
			// 1.5 at 0 to 3 s.
			double[] time = new double[numDataPoint];
			double[] stimLight = new double[numDataPoint];

			for (int i = 0; i < time.Length; i++){
				time[i] = i;
				stimLight[i] = i * beta;
			}

			return new StimLightData(time, stimLight);
		}

		public StimLightData makeStimLightData_CW(int numDataPoint, double lightIntensity){
			// Continuous light: the same intensity at every whole second.
			double[] time = new double[numDataPoint];
			double[] stimLight = new double[numDataPoint];

			for (int i = 0; i < time.Length; i++){
				time[i] = i;
				stimLight[i] = lightIntensity;
			}

			return new StimLightData(time, stimLight);
		}

		public StimLightData makeStimLightData_PULSE(int numDataPoint, int duty1, int duty2, double lightIntensity){
			double[] time = new double[numDataPoint];
			double[] stimLight = new double[numDataPoint];

			for (int i = 0; i < time.Length; i++){
				time[i] = i;
				// The period is duty1 + duty2 seconds and the test is inclusive: with duty1 2 and
				// duty2 3 the light is off at remainders 0 to 2 and on at 3 and 4. A zero period
				// throws DivideByZeroException.
				if (i % (duty1 + duty2) <= duty1)
					stimLight[i] = 0.0;
				else
					stimLight[i] = lightIntensity;
			}

			return new StimLightData(time, stimLight);
		}

		// ------------------------------------------------------
		// For Making TL Data
		// -----------------------------------------------------
		public TempData makeTempData_LM(int numDataPoint, double startTemp, double beta){
			// Linear heating from startTemp: 300 with beta 2 gives 300, 302, 304 at 0, 1, 2 s.
			double[] time = new double[numDataPoint];
			double[] temp = new double[numDataPoint];

			for (int i = 0; i < time.Length; i++){
				time[i] = i;
				temp[i] = startTemp + i * beta;
			}

			return new TempData(time, temp);
		}
	}
}
