/*
 * Fills otorPeakData at numArray evenly spaced times over calcTime with a general-order decay
 * curve using n0 and b. The rate and its time integral come from the temperature data, the
 * stimulation light, or the sum of both, depending on which of the two is non-null. With neither,
 * every point is 0. isChanged is cleared once the array is rebuilt.
 */
using System;
namespace TlOslFtn
{
	public class OTORPeakGOK : OTORPeak
	{
		private double b;
		/// <summary>
		/// b is assigned directly here, not through setB, so this line does not set isChanged.
		/// </summary>
		public OTORPeakGOK(double n0, double E, double s, double sigma, double b, TempData tempData, StimLightData stimLightData)
		{
			this.setTempStimLight(tempData, stimLightData);
			this.setParameters(n0, E, s, sigma);
			this.b = b;
		}
		/// <summary>
		/// setB raises isChanged only when b actually differs from the stored value.
		/// </summary>
		public override void setParameters(double n0, double E, double s, double sigma, double b)
		{
			this.setParameters(n0, E, s, sigma);
			this.setB(b);
		}
		private void setB(double b)
		{
			if (this.b != b)
			{
				this.isChanged = true;
				this.b = b;
			}
		}
		protected override void remakeTLarray()
		{
			double measInterval = this.calcTime / (numArray - 1);
			if (this.tempData != null && this.stimLightData == null)
			{
				for (int i = 0; i < numArray; i++)
				{
					double tm = measInterval * i;
					double temp = this.tempData.getTemp(tm);
					double ftm = this.tempData.ft(this.s, this.E, tm);
					double prob = this.s * TLmath.Boltzman(this.E, temp);
					double exArg = (this.b - 1.0) * ftm;
					// Uses n0 times rate divided by Ex((b-1)F) raised to b*F, where F is the
					// integrated rate.
					this.otorPeakData[i] = this.n0 * prob / Math.Pow(TLmath.Ex(exArg), this.b * ftm);
				}
			}
			else if (this.tempData == null && this.stimLightData != null)
			{
				for (int i = 0; i < numArray; i++)
				{
					double tm = measInterval * i;
					double stimLight = this.stimLightData.getStimLight(tm);
					double ftm = this.stimLightData.ft(this.sigma, tm);
					double prob = this.sigma * stimLight;
					double exArg = (this.b - 1.0) * ftm;
					this.otorPeakData[i] = this.n0 * prob / Math.Pow(TLmath.Ex(exArg), this.b * ftm);
				}
			}
			else if (this.tempData != null && this.stimLightData != null)
			{
				for (int i = 0; i < numArray; i++)
				{
					double tm = measInterval * i;
					double temp = this.tempData.getTemp(tm);
					double stimLight = this.stimLightData.getStimLight(tm);
					// With both sources present, the integrated rates are added, and so are the
					// instantaneous rates on the next line.
					double ftm = this.tempData.ft(this.s, this.E, tm) + this.stimLightData.ft(this.sigma, tm);
					double prob = this.s * TLmath.Boltzman(this.E, temp) + this.sigma * stimLight;
					double exArg = (this.b - 1.0) * ftm;
					this.otorPeakData[i] = this.n0 * prob / Math.Pow(TLmath.Ex(exArg), this.b * ftm);
				}
			}
			else
			{
				for (int i = 0; i < numArray; i++)
				{
					this.otorPeakData[i] = 0.0;
				}
			}
			this.isChanged = false;
		}
	}
}
