using System;
using System.Collections.Generic;
namespace TlOslFtn
{
	/// <summary>
	/// Integrates trap, recombination-centre and conduction-band densities with an exponential step
	/// per substep, predicted once and corrected once, and fills the per-sample arrays plus
	/// intGlowData.
	/// </summary>
	public class IntGlowQSA : IntGlow
	{
		protected override void remakeTLarray()
		{
			double num = nc0;
			int num2 = trapList.Count;
			double[] e = new double[num2];
			double[] s = new double[num2];
			double[] sigma = new double[num2];
			double[] an = new double[num2];
			double[] n = new double[num2];
			double[] array = new double[num2];
			double num3 = 0.0;
			for (int i = 0; i < num2; i++)
			{
				e[i] = trapList[i].E;
				s[i] = trapList[i].s;
				sigma[i] = trapList[i].sigma;
				an[i] = trapList[i].An;
				n[i] = trapList[i].N;
				array[i] = trapList[i].n0;
				num3 += array[i];
			}
			double num4 = 0.0;
			int num5 = rcList.Count;
			double[] rcAn = new double[num5];
			double[] m = new double[num5];
			bool[] isRadiative = new bool[num5];
			for (int i = 0; i < num5; i++)
			{
				rcAn[i] = rcList[i].An;
				isRadiative[i] = rcList[i].isRadiative;
				m[i] = rcList[i].m0;
				num4 += m[i];
			}
			// Net charge is holes minus trapped and free electrons; it is stored per sample so
			// that drift can be seen.
			double num6 = num4 - (num3 + num);
			for (int i = 0; i < num2; i++)
			{
				trapElectronDensity[i][0] = array[i];
			}
			for (int i = 0; i < num5; i++)
			{
				rcHallDensity[i][0] = m[i];
			}
			cbElectronDensity[0] = num;
			totalCharge[0] = num6;
			// Samples are spaced so that the first lies at time zero and the last at calcTime,
			// which requires numArray of at least 2.
			double calcTimeStep = calcTime / (double)(numArray - 1);
			// Scale used later to judge how large the per-step charge imbalance is relative to the
			// largest population.
			double maxDensity = Math.Max(num3, Math.Max(num, num4));
			double num7 = 0.0;
			int num8 = 10;
			bool flag = false;
			int num9 = 0;
			double num10 = 0.0;
			intGlowData[0] = 0.0;
			for (int i = 0; i < num5; i++)
			{
				if (isRadiative[i])
				{
					intGlowData[0] += rcAn[i] * m[i] * num;
				}
			}
			num10 += intGlowData[0] * calcTimeStep;
			for (int i = 1; i < numArray; i++)
			{
				// Each output interval is split into num8 substeps, and num8 adapts between
				// intervals.
				double num11 = calcTimeStep / (double)num8;
				double num12 = num7;
				double num13 = num;
				double[] array2 = new double[num2];
				double[] array3 = new double[num5];
				Array.Copy(array, array2, num2);
				Array.Copy(m, array3, num5);
				double num14 = 0.0;
				double num15 = 0.0;
				double[] array4 = new double[num2];
				double[] array5 = new double[num5];
				for (int j = 0; j < num8; j++)
				{
					double[] array6 = new double[num2];
					double num16 = 0.0;
					double num17 = 0.0;
					double[] array7 = new double[num5];
					double[] array8 = new double[num2];
					double[] array9 = new double[num2];
					for (int k = 0; k < num2; k++)
					{
						// The release rate is taken at the substep midpoint.
						array6[k] = pFtn(e[k], s[k], sigma[k], num12 + num11 / 2.0);
						num16 += array6[k] * array2[k];
						num17 += an[k] * (n[k] - array2[k]);
						array8[k] = an[k] * n[k] * num13;
						array9[k] = array6[k] + an[k] * num13;
					}
					for (int k = 0; k < num5; k++)
					{
						num17 += rcAn[k] * array3[k];
						array7[k] = rcAn[k] * num13;
					}
					// Exact solution of dx/dt = -k(x - x_eq) over one substep: delta = (x -
					// x_eq)(e^(-k h) - 1).
					double num18 = (num13 - num16 / num17) * expMinus1Ftn((0.0 - num17) * num11);
					double[] array10 = new double[num2];
					double[] array11 = new double[num5];
					for (int k = 0; k < num2; k++)
					{
						array10[k] = (array2[k] - array8[k] / array9[k]) * expMinus1Ftn((0.0 - array9[k]) * num11);
					}
					for (int k = 0; k < num5; k++)
					{
						array11[k] = array3[k] * expMinus1Ftn((0.0 - array7[k]) * num11);
					}
					// Average increment over the substep, used as the corrected free-electron
					// density for the second pass.
					double num19 = (0.0 - num18) / num17 / num11 - (num13 - num16 / num17);
					double[] array12 = new double[num2];
					double[] array13 = new double[num5];
					for (int k = 0; k < num2; k++)
					{
						array12[k] = (0.0 - array10[k]) / array9[k] / num11 - (array2[k] - array8[k] / array9[k]);
					}
					for (int k = 0; k < num5; k++)
					{
						// A zero rate would divide by zero, and with no capture there is no change
						// either.
						if (array7[k] != 0.0)
						{
							array13[k] = (0.0 - array11[k]) / array7[k] / num11 - array3[k];
						}
						else
						{
							array13[k] = 0.0;
						}
					}
					// Corrector pass: the rates are rebuilt from the predictor-averaged densities,
					// and only these increments are kept.
					num16 = 0.0;
					num17 = 0.0;
					for (int k = 0; k < num2; k++)
					{
						num16 += array6[k] * (array2[k] + array12[k]);
						num17 += an[k] * (n[k] - (array2[k] + array12[k]));
						array8[k] = an[k] * n[k] * (num13 + num19);
						array9[k] = array6[k] + an[k] * (num13 + num19);
					}
					for (int k = 0; k < num5; k++)
					{
						num17 += rcAn[k] * (array3[k] + array13[k]);
						array7[k] = rcAn[k] * (num13 + num19);
					}
					num18 = (num13 - num16 / num17) * expMinus1Ftn((0.0 - num17) * num11);
					for (int k = 0; k < num2; k++)
					{
						array10[k] = (array2[k] - array8[k] / array9[k]) * expMinus1Ftn((0.0 - array9[k]) * num11);
					}
					for (int k = 0; k < num5; k++)
					{
						array11[k] = array3[k] * expMinus1Ftn((0.0 - array7[k]) * num11);
					}
					// Time and densities advance from the interval start plus accumulated
					// increments, so rounding does not compound across intervals.
					num12 = num7 + (num14 += num11);
					num13 = num + (num15 += num18);
					for (int k = 0; k < num2; k++)
					{
						array4[k] += array10[k];
						array2[k] = array[k] + array4[k];
					}
					for (int k = 0; k < num5; k++)
					{
						array5[k] += array11[k];
						array3[k] = m[k] + array5[k];
					}
				}
				num7 = calcTimeStep * (double)i;
				num += num15;
				for (int k = 0; k < num2; k++)
				{
					array[k] += array4[k];
				}
				for (int k = 0; k < num5; k++)
				{
					m[k] += array5[k];
				}
				num3 = 0.0;
				double num20 = 0.0;
				for (int k = 0; k < num2; k++)
				{
					num3 += array[k];
					num20 += array4[k];
				}
				num4 = 0.0;
				double num21 = 0.0;
				for (int k = 0; k < num5; k++)
				{
					num4 += m[k];
					num21 += array5[k];
				}
				double num22 = num4 - (num3 + num);
				double num23 = num21 - (num20 + num15);
				// Example: an imbalance of 1e-9 of maxDensity gives -9, so num8 grows by -2. A
				// zero imbalance gives log of 0, which is minus infinity, and the int cast of that
				// is undefined.
				int num24 = (int)Math.Log10(Math.Abs(num23 / maxDensity));
				// flag is never set in this method, so the adjustment runs every interval. num8
				// stays within 10 to 500.
				if (!flag)
				{
					num8 += num24 + 7;
					if (num8 < 10)
					{
						num8 = 10;
					}
					else if (num8 > 500)
					{
						num8 = 500;
					}
				}
				num9 += num8;
				intGlowData[i] = 0.0;
				for (int k = 0; k < num5; k++)
				{
					if (isRadiative[k])
					{
						intGlowData[i] += rcAn[k] * m[k] * num;
					}
				}
				num10 += intGlowData[i] * calcTimeStep;
				for (int k = 0; k < num2; k++)
				{
					trapElectronDensity[k][i] = array[k];
				}
				for (int k = 0; k < num5; k++)
				{
					rcHallDensity[k][i] = m[k];
				}
				cbElectronDensity[i] = num;
				totalCharge[i] = num22;
				// Once the free and trapped electrons are exhausted, or the holes are, the state
				// is frozen for the remaining samples and the glow is zero.
				if ((num < 1E-05 && num3 < 1E-05) || num4 < 1E-05)
				{
					for (int k = i + 1; k < numArray; k++)
					{
						intGlowData[k] = 0.0;
					}
					for (int k = i + 1; k < numArray; k++)
					{
						for (int l = 0; l < num2; l++)
						{
							trapElectronDensity[l][k] = array[l];
						}
						for (int l = 0; l < num5; l++)
						{
							rcHallDensity[l][k] = m[l];
						}
						cbElectronDensity[k] = num;
						totalCharge[k] = num22;
					}
					break;
				}
			}
			isChanged = false;
		}
		public IntGlowQSA(List<Trap> trapList, List<RC> rcList, double nc0, TempData tempData, StimLightData stimLightData)
			: base(trapList, rcList, nc0, tempData, stimLightData)
		{
		}
		/// <summary>
		/// Returns e^x - 1. Near zero a fifth-order Taylor series avoids the cancellation in Exp(x)
		/// - 1.
		/// </summary>
		private double expMinus1Ftn(double x)
		{
			if (-0.0001 < x && x < 0.0001)
			{
				return x * (1.0 + x * (0.5 + x * (0.16666666666666666 + x * (1.0 / 24.0 + x / 120.0))));
			}
			return Math.Exp(x) - 1.0;
		}
	}
}
