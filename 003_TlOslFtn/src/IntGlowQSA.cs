/*
 * Integrates densities over calcTime and fills the base class's output arrays at numArray evenly
 * spaced times. The densities are one per trap, one per recombination centre, plus the band value
 * nc. Each output interval is split into localIter substeps. In each substep, every density
 * follows the exact solution of dx/dt = r - k·x with r and k held constant, computed in two
 * passes. The first pass evaluates the coefficients at the substep's start. The second
 * re-evaluates them at the state averaged over that substep. Intensity is the sum of An·m·nc over
 * radiative centres. The substep count adapts to the change in charge balance, and the run stops
 * early once the densities fall near zero.
 */
using System;
using System.Collections.Generic;
namespace TlOslFtn
{
	public class IntGlowQSA : IntGlow
	{
		protected override void remakeTLarray()
		{
			double nc = nc0;
			int numTrap = trapList.Count;
			double[] e = new double[numTrap];
			double[] s = new double[numTrap];
			double[] sigma = new double[numTrap];
			double[] an = new double[numTrap];
			double[] Nt = new double[numTrap];
			double[] n = new double[numTrap];
			double sumOfTrap = 0.0;
			for (int i = 0; i < numTrap; i++)
			{
				e[i] = trapList[i].E;
				s[i] = trapList[i].s;
				sigma[i] = trapList[i].sigma;
				an[i] = trapList[i].An;
				Nt[i] = trapList[i].N;
				n[i] = trapList[i].n0;
				sumOfTrap += n[i];
			}
			double sumOfCenter = 0.0;
			int numCenter = rcList.Count;
			double[] rcAn = new double[numCenter];
			double[] m = new double[numCenter];
			bool[] isRadiative = new bool[numCenter];
			for (int i = 0; i < numCenter; i++)
			{
				rcAn[i] = rcList[i].An;
				isRadiative[i] = rcList[i].isRadiative;
				m[i] = rcList[i].m0;
				sumOfCenter += m[i];
			}
			// Charge balance: centre total minus trap total minus nc. Each interval's value is
			// stored in totalCharge.
			double totalCharge0 = sumOfCenter - (sumOfTrap + nc);
			for (int i = 0; i < numTrap; i++)
			{
				trapElectronDensity[i][0] = n[i];
			}
			for (int i = 0; i < numCenter; i++)
			{
				rcHallDensity[i][0] = m[i];
			}
			cbElectronDensity[0] = nc;
			totalCharge[0] = totalCharge0;
			// Example: calcTime 100 and numArray 101 give a step of 1.
			double calcTimeStep = calcTime / (numArray - 1);
			// Taken from the initial state only; it scales the balance error for every interval.
			double maxDensity = Math.Max(sumOfTrap, Math.Max(nc, sumOfCenter));
			double tm = 0.0;
			int localIter = 10;
			bool isFixedIter = false;
			int globalIter = 0;
			double TLarea = 0.0;
			intGlowData[0] = 0.0;
			for (int i = 0; i < numCenter; i++)
			{
				if (isRadiative[i])
				{
					intGlowData[0] += rcAn[i] * m[i] * nc;
				}
			}
			TLarea += intGlowData[0] * calcTimeStep;
			for (int i = 1; i < numArray; i++)
			{
				// Each output interval is split into localIter substeps, and localIter adapts between
				// intervals.
				double dt = calcTimeStep / localIter;
				double tm_next = tm;
				double nc_next = nc;
				double[] n_next = new double[numTrap];
				double[] m_next = new double[numCenter];
				Array.Copy(n, n_next, numTrap);
				Array.Copy(m, m_next, numCenter);
				double dtm_sum = 0.0;
				double dnc_sum = 0.0;
				double[] dn_sum = new double[numTrap];
				double[] dm_sum = new double[numCenter];
				for (int j = 0; j < localIter; j++)
				{
					double[] p = new double[numTrap];
					double beta = 0.0;
					double alpha = 0.0;
					double[] gamma = new double[numCenter];
					double[] rho = new double[numTrap];
					double[] eta = new double[numTrap];
					for (int k = 0; k < numTrap; k++)
					{
						// The rate p is evaluated at the substep midpoint, tm_next + dt/2.
						p[k] = pFtn(e[k], s[k], sigma[k], tm_next + dt / 2.0);
						beta += p[k] * n_next[k];
						// The band loss rate alpha gathers capture into empty trap states, plus
						// recombination into centres below.
						alpha += an[k] * (Nt[k] - n_next[k]);
						rho[k] = an[k] * Nt[k] * nc_next;
						eta[k] = p[k] + an[k] * nc_next;
					}
					for (int k = 0; k < numCenter; k++)
					{
						alpha += rcAn[k] * m_next[k];
						gamma[k] = rcAn[k] * nc_next;
					}
					// For dx/dt = beta - alpha·x, the change over dt is (x -
					// beta/alpha)(e^(-alpha·dt) - 1). Traps use rho and eta the same way, and
					// centres use rate gamma with no source term.
					double dnc1 = (nc_next - beta / alpha) * expMinus1Ftn(-alpha * dt);
					double[] dn1 = new double[numTrap];
					double[] dm1 = new double[numCenter];
					for (int k = 0; k < numTrap; k++)
					{
						dn1[k] = (n_next[k] - rho[k] / eta[k]) * expMinus1Ftn(-eta[k] * dt);
					}
					for (int k = 0; k < numCenter; k++)
					{
						dm1[k] = m_next[k] * expMinus1Ftn(-gamma[k] * dt);
					}
					// This is the time average of x(t) - x0 over the substep: (x0 - x∞)[(1 -
					// e^(-k·dt))/(k·dt) - 1]. The second pass uses it as the representative state.
					double dnc2 = -dnc1 / alpha / dt - (nc_next - beta / alpha);
					double[] dn2 = new double[numTrap];
					double[] dm2 = new double[numCenter];
					for (int k = 0; k < numTrap; k++)
					{
						dn2[k] = -dn1[k] / eta[k] / dt - (n_next[k] - rho[k] / eta[k]);
					}
					for (int k = 0; k < numCenter; k++)
					{
						// When gamma is 0, m stays constant through the substep, so its averaged
						// change is 0 and the division is avoided.
						if (gamma[k] != 0.0)
						{
							dm2[k] = -dm1[k] / gamma[k] / dt - m_next[k];
						}
						else
						{
							dm2[k] = 0.0;
						}
					}
					// Second pass: coefficients come from the averaged state (x + dx2), but each
					// exponential update still starts from the substep's start values.
					beta = 0.0;
					alpha = 0.0;
					for (int k = 0; k < numTrap; k++)
					{
						beta += p[k] * (n_next[k] + dn2[k]);
						alpha += an[k] * (Nt[k] - (n_next[k] + dn2[k]));
						rho[k] = an[k] * Nt[k] * (nc_next + dnc2);
						eta[k] = p[k] + an[k] * (nc_next + dnc2);
					}
					for (int k = 0; k < numCenter; k++)
					{
						alpha += rcAn[k] * (m_next[k] + dm2[k]);
						gamma[k] = rcAn[k] * (nc_next + dnc2);
					}
					dnc1 = (nc_next - beta / alpha) * expMinus1Ftn(-alpha * dt);
					for (int k = 0; k < numTrap; k++)
					{
						dn1[k] = (n_next[k] - rho[k] / eta[k]) * expMinus1Ftn(-eta[k] * dt);
					}
					for (int k = 0; k < numCenter; k++)
					{
						dm1[k] = m_next[k] * expMinus1Ftn(-gamma[k] * dt);
					}
					// Changes accumulate relative to the interval's start values n, m and nc.
					// Those values stay untouched until every substep is done.
					tm_next = tm + (dtm_sum += dt);
					nc_next = nc + (dnc_sum += dnc1);
					for (int k = 0; k < numTrap; k++)
					{
						dn_sum[k] += dn1[k];
						n_next[k] = n[k] + dn_sum[k];
					}
					for (int k = 0; k < numCenter; k++)
					{
						dm_sum[k] += dm1[k];
						m_next[k] = m[k] + dm_sum[k];
					}
				}
				// tm is set to exactly i steps, independent of the summed dt values.
				tm = calcTimeStep * i;
				nc += dnc_sum;
				for (int k = 0; k < numTrap; k++)
				{
					n[k] += dn_sum[k];
				}
				for (int k = 0; k < numCenter; k++)
				{
					m[k] += dm_sum[k];
				}
				sumOfTrap = 0.0;
				double dn_total = 0.0;
				for (int k = 0; k < numTrap; k++)
				{
					sumOfTrap += n[k];
					dn_total += dn_sum[k];
				}
				sumOfCenter = 0.0;
				double dm_total = 0.0;
				for (int k = 0; k < numCenter; k++)
				{
					sumOfCenter += m[k];
					dm_total += dm_sum[k];
				}
				double qDy = sumOfCenter - (sumOfTrap + nc);
				// Change in charge balance over the interval; exact conservation would make this
				// zero.
				double qDy_error = dm_total - (dn_total + dnc_sum);
				// Example: an imbalance of 1e-9 of maxDensity gives -9, so localIter grows by -2. A
				// zero imbalance gives log of 0, which is minus infinity, and the int cast of that
				// is undefined.
				int errorOrder = (int)Math.Log10(Math.Abs(qDy_error / maxDensity));
				// isFixedIter is never set in this method, so the adjustment runs every interval. localIter
				// stays within 10 to 500.
				if (!isFixedIter)
				{
					localIter += errorOrder + 7;
					if (localIter < 10)
					{
						localIter = 10;
					}
					else if (localIter > 500)
					{
						localIter = 500;
					}
				}
				// Total substeps used; this method does not read it.
				globalIter += localIter;
				intGlowData[i] = 0.0;
				for (int k = 0; k < numCenter; k++)
				{
					if (isRadiative[k])
					{
						intGlowData[i] += rcAn[k] * m[k] * nc;
					}
				}
				TLarea += intGlowData[i] * calcTimeStep;
				for (int k = 0; k < numTrap; k++)
				{
					trapElectronDensity[k][i] = n[k];
				}
				for (int k = 0; k < numCenter; k++)
				{
					rcHallDensity[k][i] = m[k];
				}
				cbElectronDensity[i] = nc;
				totalCharge[i] = qDy;
				// Stops when the band and trap totals are both below 1e-5, or when the centre
				// total is. Later intensities are set to 0 and the last densities are copied
				// forward. TLarea is not updated after the break.
				if ((nc < 1E-05 && sumOfTrap < 1E-05) || sumOfCenter < 1E-05)
				{
					for (int k = i + 1; k < numArray; k++)
					{
						intGlowData[k] = 0.0;
					}
					for (int k = i + 1; k < numArray; k++)
					{
						for (int l = 0; l < numTrap; l++)
						{
							trapElectronDensity[l][k] = n[l];
						}
						for (int l = 0; l < numCenter; l++)
						{
							rcHallDensity[l][k] = m[l];
						}
						cbElectronDensity[k] = nc;
						totalCharge[k] = qDy;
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
		/// For |x| &lt; 1e-4 it uses the fifth-order Taylor series of e^x - 1, which avoids the
		/// cancellation in Math.Exp(x) - 1. Example: x = 1e-5 gives about 1.000005e-5.
		/// </summary>
		private double expMinus1Ftn(double x)
		{
			if (-0.0001 < x && x < 0.0001)
			{
				return x * (1.0 + x * (0.5 + x * (1.0 / 6.0 + x * (1.0 / 24.0 + x / 120.0))));
			}
			return Math.Exp(x) - 1.0;
		}
	}
}
