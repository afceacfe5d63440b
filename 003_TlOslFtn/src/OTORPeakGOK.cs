using System;
namespace TlOslFtn
{
	/// <summary>
	/// General-order kinetics peak with order b, driven by heating, light or both.
	/// </summary>
	public class OTORPeakGOK : OTORPeak
	{
		private double b;
		/// <summary>
		/// Assigns b directly, so construction never goes through setB's change check.
		/// </summary>
		public OTORPeakGOK(double n0, double E, double s, double sigma, double b, TempData tempData, StimLightData stimLightData)
		{
			this.setTempStimLight(tempData, stimLightData);
			this.setParameters(n0, E, s, sigma);
			this.b = b;
		}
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
			double num = this.calcTime / (double)(OTORPeak.numArray - 1);
			if (this.tempData != null && this.stimLightData == null)
			{
				for (int i = 0; i < OTORPeak.numArray; i++)
				{
					double num2 = num * (double)i;
					double temp = this.tempData.getTemp(num2);
					double num3 = this.tempData.ft(this.s, this.E, num2);
					double num4 = this.s * TLmath.Boltzman(this.E, temp);
					double num5 = (this.b - 1.0) * num3;
					// Uses n0 times rate divided by Ex((b-1)F) raised to b*F, where F is the
					// integrated rate. TLmath.Ex is not shown here.
					this.otorPeakData[i] = this.n0 * num4 / Math.Pow(TLmath.Ex(num5), this.b * num3);
				}
			}
			else if (this.tempData == null && this.stimLightData != null)
			{
				for (int i = 0; i < OTORPeak.numArray; i++)
				{
					double num2 = num * (double)i;
					double stimLight = this.stimLightData.getStimLight(num2);
					double num3 = this.stimLightData.ft(this.sigma, num2);
					double num4 = this.sigma * stimLight;
					double num5 = (this.b - 1.0) * num3;
					this.otorPeakData[i] = this.n0 * num4 / Math.Pow(TLmath.Ex(num5), this.b * num3);
				}
			}
			else if (this.tempData != null && this.stimLightData != null)
			{
				for (int i = 0; i < OTORPeak.numArray; i++)
				{
					double num2 = num * (double)i;
					double temp = this.tempData.getTemp(num2);
					double stimLight = this.stimLightData.getStimLight(num2);
					// Under combined stimulation, the thermal and optical integrated rates and
					// instantaneous rates add together.
					double num3 = this.tempData.ft(this.s, this.E, num2) + this.stimLightData.ft(this.sigma, num2);
					double num4 = this.s * TLmath.Boltzman(this.E, temp) + this.sigma * stimLight;
					double num5 = (this.b - 1.0) * num3;
					this.otorPeakData[i] = this.n0 * num4 / Math.Pow(TLmath.Ex(num5), this.b * num3);
				}
			}
			else
			{
				// With no stimulation source, the peak is zero throughout.
				for (int i = 0; i < OTORPeak.numArray; i++)
				{
					this.otorPeakData[i] = 0.0;
				}
			}
			this.isChanged = false;
		}
	}
}
