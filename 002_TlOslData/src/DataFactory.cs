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
			Material material = new Material();
			material.addOTOR(trap);

			OTORPeak peak = trap.createPeakFtn(exposure.n0List[0].val, this.instrument.paramArray[3].val,
				null, stimLightData);

			double t = stimLightData.getMeasureTime();
			// The sampling step is fixed at 1 s. For example, a measure time of 100.5 s gives 101
			// points, at t = 0 to 100.
			double deltaT = 1.0;//Data points created per 1 second
			int num = (int)(t / deltaT) + 1;

			double[] measVal = new double[num];
			double[] time = new double[num];
			double[] meas2 = new double[num];

			for (int i = 0; i < num; i++)
			{
				double t2 = i * deltaT;
				time[i] = t2;
				meas2[i] = stimLightData.getStimLight(t2);
				// There is no temperature data here, so getMeasVal gets 0 K and adds no blackbody glow.
				measVal[i] = this.instrument.getMeasVal(peak.getValue(t2), 0);
			}
			GlowData glow = new GlowData(exposure, time, meas2, measVal);
			Composer composer = new Composer(material, this.instrument);
			composer.addData(glow);

			//Write to Text File
			StreamWriter write1 = new StreamWriter(glowDataFileFullName, false);
			for (int i = 0; i < num; i++)
			{
				write1.WriteLine(time[i] + ",   " + meas2[i] + ",   " + measVal[i]);
			}
			write1.Close();

			return composer;
		}

		public Composer makeTLOSLdata(string glowDataFileFullName, OTOR trap,
			Exposure exposure, TempData tempData, StimLightData stimLightData)
		{
			Material material = new Material();
			material.addOTOR(trap);

			OTORPeak peak = trap.createPeakFtn(exposure.n0List[0].val, this.instrument.paramArray[3].val,
				tempData, stimLightData);

			// The longer of the two profiles sets the sampling span, so the shorter one is sampled
			// past its own end.
			double t = Math.Max(stimLightData.getMeasureTime(), tempData.getMeasureTime());
			double deltaT = 1.0;//Data points created per 1 second
			int num = (int)(t / deltaT) + 1;

			double[] measVal = new double[num];
			double[] time = new double[num];
			double[] temp = new double[num];
			double[] meas2 = new double[num];

			for (int i = 0; i < num; i++){
				double t2 = i * deltaT;
				time[i] = t2;
				temp[i] = tempData.getTemp(t2);
				meas2[i] = stimLightData.getStimLight(t2);
				measVal[i] = this.instrument.getMeasVal(peak.getValue(t2), temp[i]);
			}
			GlowData glow = new GlowData(exposure, time, temp, meas2, measVal, new TempProtocol(false));
			Composer composer = new Composer(material, this.instrument);
			composer.addData(glow);

			//Write to Text File
			StreamWriter write1 = new StreamWriter(glowDataFileFullName, false);
			for (int i = 0; i < num; i++){
				// Each line holds time, temperature, light and signal.
				write1.WriteLine(time[i] + ",   " + temp[i] + ",   " + meas2[i] + ",   " + measVal[i]);
			}
			write1.Close();

			return composer;
		}


		public Composer makeTLdata(string glowDataFileFullName, OTOR trap,
			Exposure exposure, TempData tempData){
			Material material = new Material();
			material.addOTOR(trap);

			// No stimulation light is passed, so the peak depends on temperature alone.
			OTORPeak peak = trap.createPeakFtn(exposure.n0List[0].val, this.instrument.paramArray[3].val,
				tempData, null);

			double t = tempData.getMeasureTime();
			double deltaT = 1.0;//Data points created per 1 second
			int num = (int)(t / deltaT) + 1;

			double[] measVal = new double[num];
			double[] time = new double[num];
			double[] temp = new double[num];

			for (int i = 0; i < num; i++){
				double t2 = i * deltaT;
				time[i] = t2;
				temp[i] = tempData.getTemp(t2);
				measVal[i] = this.instrument.getMeasVal(peak.getValue(t2), temp[i]);
			}
			GlowData glow = new GlowData(exposure, time, temp, measVal, new TempProtocol(false));
			Composer composer = new Composer(material, this.instrument);
			composer.addData(glow);

			//Write to Text File
			StreamWriter write1 = new StreamWriter(glowDataFileFullName, false);
			for (int i = 0; i < num; i++){
				write1.WriteLine(time[i] + ",   " + temp[i] + ",   " + measVal[i]);
			}
			write1.Close();

			return composer;
		}

		// ------------------------------------------------------
		// For Making Stimulation Light Data
		// -----------------------------------------------------
		public StimLightData makeStimLightData_LM(int numDataPoint, double beta){
			double[] time = new double[numDataPoint];
			double[] meas1 = new double[numDataPoint];

			for (int i = 0; i < time.Length; i++){
				double j = (double)i;
				time[i] = j;
				meas1[i] = j * beta;
			}

			return new StimLightData(time, meas1);
		}

		public StimLightData makeStimLightData_CW(int numDataPoint, double lightIntensity){
			double[] time = new double[numDataPoint];
			double[] meas1 = new double[numDataPoint];

			for (int i = 0; i < time.Length; i++){
				double j = (double)i;
				time[i] = j;
				meas1[i] = lightIntensity;
			}

			return new StimLightData(time, meas1);
		}

		/// <summary>
		/// With one period equal to duty1 + duty2, the light is off while the position in the
		/// period is at most duty1. So the off phase lasts duty1 + 1 points and the on phase lasts
		/// duty2 - 1 points.
		/// </summary>
		public StimLightData makeStimLightData_PULSE(int numDataPoint, int duty1, int duty2, double lightIntensity){
			double[] time = new double[numDataPoint];
			double[] meas1 = new double[numDataPoint];

			for (int i = 0; i < time.Length; i++){
				time[i] = (double)i;
				if (i % (duty1 + duty2) <= duty1)
					meas1[i] = 0.0;
				else
					meas1[i] = lightIntensity;
			}

			return new StimLightData(time, meas1);
		}

		// ------------------------------------------------------
		// For Making TL Data
		// -----------------------------------------------------
		public TempData makeTempData_LM(int numDataPoint, double startTemp, double beta){
			double[] time = new double[numDataPoint];
			double[] temp = new double[numDataPoint];

			for (int i = 0; i < time.Length; i++){
				double j = (double)i;
				time[i] = j;
				temp[i] = startTemp + j * beta;
			}

			return new TempData(time, temp);
		}
	}
}
