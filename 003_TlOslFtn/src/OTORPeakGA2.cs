/*
 * Computes a curve from the implicit relation gn(n) = ft(t), like OTORPeakGA, but gn here also
 * depends on q = n0 · (1 − alpha) / alpha. remakeTLarray walks through numArray times, seeds each
 * n from the previous one, refines it by Newton iterations with gp as slope, and stores the
 * backward difference −dn/dt. The setters for R, N and alpha raise isChanged only on a differing
 * value, while q is recomputed whenever setAlpha runs.
 */
using System;
using GraphCtrl;

namespace TlOslFtn
{
    public class OTORPeakGA2 : OTORPeak
    {
        double R;
        double N;
        double alpha;
        double q;

        public OTORPeakGA2(double n0, double E, double s, double sigma, double R, double N, double alpha, TempData tempData, StimLightData stimLightData)
        {
            setTempStimLight(tempData, stimLightData);
            setParameters(n0, E, s, sigma);
            this.R = R;
            this.N = N;
            this.alpha = alpha;
            // Example: n0 1000 and alpha 0.5 give q 1000; alpha 2 gives q −500.
            q = n0*(1-alpha)/alpha;
        }
        public override void setParameters(double n0, double E, double s, double sigma, double R, double N, double alpha)
        {
            // setAlpha runs last, so q uses the n0 in place after setParameters(n0, E, s, sigma)
            // returns.
            setParameters(n0, E, s, sigma);
            setR(R);
            setN(N);
            setAlpha(alpha);
        }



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
        private void setAlpha(double alpha)
        {
            if(this.alpha != alpha)
            {
                isChanged = true;
                this.alpha = alpha;
            }
            // q is recomputed even when alpha is unchanged, so a new n0 still reaches q.
            q = n0 * (1 - alpha) / alpha;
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
            // gn(n0) is 0 whatever Ex returns, because its two Ex terms cancel at nx = n0. A
            // non-negative gp there sends all later n to 0, which gives one spike n0/dtm at index
            // 1.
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

                    nx[it] = nx[it - 1] + (ftm - ftm0) / gp(nx[it - 1]);//using last n value
                    ftm0 = ftm;
                    nx[it] = Math.Max(nx[it], 1e-07);
                    // With a negative q, n is held above −q so that nx + q stays positive inside
                    // the logarithm; q −500 puts the floor at 500.0000001.
                    if (q < 0)
                    {//adjustment for q(=n_t0*(1-alpha)/alpha) is negative
                        nx[it] = Math.Max(nx[it], -q+1e-07);
                    }

                    ipls = 0;
                    // Runs at most 16 Newton passes, stopping once the relative change is at most
                    // 0.1 %. If fewer than one then remains, later samples are 0.
                    do
                    {
                        ipls++;
                        nx0 = nx[it];
                        nx[it] = nx0 - (gn(nx0) - ftm) / gp(nx0);
                    } while (ipls <= 15 && Math.Abs(nx[it] / nx0 - 1) > 0.001);
                    if (nx[it] < 1) isTempOver = true;
                }
                otorPeakData[it] = -(nx[it] - nx[it - 1]) / dtm;
            }
            isChanged = false;
        }

        private double gn(double nx)
        {
            double ret = 0;

            ret += -Math.Log(nx / n0) + R * Math.Log((nx + q) / (n0 + q));
            ret += -R*N/n0 * Math.Log(TLmath.Ex(q/n0)) + R*N/nx * Math.Log(TLmath.Ex(q/nx));

            return ret;
        }

        private double gp(double nx)
        {
            // Serves as the slope in both the seed step and the Newton update; its denominator nx
            // · (nx + q) relies on the clamps above staying positive.
            return -(nx + q + R * (N - nx)) / (nx * (nx + q));
        }
    }
}
