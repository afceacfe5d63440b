/*
 * Computes a curve for a trap population governed by the implicit relation gn(n) = ft(t), where ft
 * comes from the temperature data, the light data or both, and R and N shape gn. remakeTLarray
 * steps through numArray times, solving for n at each one with Newton iterations seeded from the
 * previous value, and stores −dn/dt as a backward difference. R and N come from the constructor or
 * the six-argument setParameters.
 */
using System;
using GraphCtrl;

namespace TlOslFtn
{
    public class OTORPeakGA : OTORPeak
    {
        double R;
        double N;

        public OTORPeakGA(double n0, double E, double s, double sigma, double R, double N, TempData tempData, StimLightData stimLightData)
        {
            setTempStimLight(tempData, stimLightData);
            setParameters(n0, E, s, sigma);
            this.R = R;
            this.N = N;
        }
        public override void setParameters(double n0, double E, double s, double sigma, double R, double N)
        {
            setParameters(n0, E, s, sigma);
            setR(R);
            setN(N);
        }

        /// <summary>
        /// Raises isChanged only when R actually differs; setting the same value leaves the flag
        /// alone. setN below works the same way.
        /// </summary>
        private void setR(double R)
        {
            if(this.R != R)
            {
                isChanged = true;
                this.R = R;
            }
        }
        private void setN(double N)
        {
            if(this.N != N)
            {
                isChanged = true;
                this.N = N;
            }
        }

        protected override void remakeTLarray()
        {
            double dtm;
            int it;

            dtm = calcTime / (numArray - 1);

            double[] nx = new double[numArray];
            nx[0] = n0;
            otorPeakData[0] = 0.0;
            bool isTempOver = false;
            // gn(n0) is 0, so n starts at n0. If gp(n0) is not negative, every later n is 0 and
            // the whole population appears as one spike n0/dtm at index 1.
            if (gp(nx[0]) >= 0) isTempOver = true;
            double ftm0 = 0;
            double ftm, nx0;
            int ipls;
            for (it = 1; it < numArray; it++)
            {
                if (isTempOver)
                {
                    nx[it] = 0.0;
                }
                else
                {
                    double tm;
                    tm = dtm * it;
                    ftm = 0;
                    if (tempData != null && stimLightData == null)
                    {
                        ftm = tempData.ft(s, E, tm);
                    }
                    else if (tempData == null && stimLightData != null)
                    {
                        ftm = stimLightData.ft(sigma, tm);
                    }
                    else if (tempData != null && stimLightData != null)
                    {
                        ftm = tempData.ft(s, E, tm) + stimLightData.ft(sigma, tm);
                    }

                    // Seeds n from a first-order step using the previous slope, clamped at 1e-07
                    // so that Log(nx / n0) stays defined.
                    nx[it] = nx[it - 1] + (ftm - ftm0) / gp(nx[it - 1]);//using last n value
                    ftm0 = ftm;
                    nx[it] = Math.Max(nx[it], 1e-07);
                    ipls = 0;
                    // Newton iterations on gn(n) − ftm run at most 16 times, stopping once n
                    // changes by no more than 0.1 %.
                    do
                    {
                        ipls++;
                        nx0 = nx[it];
                        nx[it] = nx0 - (gn(nx0) - ftm) / gp(nx0);
                    } while (ipls <= 15 && Math.Abs(nx[it] / nx0 - 1) > 0.001);
                    // Once fewer than one remains, the next sample drops to 0.
                    if (nx[it] < 1) isTempOver = true;
                }
                otorPeakData[it] = -(nx[it] - nx[it - 1]) / dtm;
            }
            isChanged = false;
        }

        /// <summary>
        /// gp is the derivative of gn. With R = 0, gn is −ln(n / n0), so n = n0 · exp(−ft), the
        /// first-order case.
        /// </summary>
        private double gn(double nx)
        {
            return (R - 1) * Math.Log(nx / n0) + R * N * (1 / nx - 1 / n0);
        }

        private double gp(double nx)
        {
            return (R - 1) / nx - R * N / nx / nx;
        }
    }
}
