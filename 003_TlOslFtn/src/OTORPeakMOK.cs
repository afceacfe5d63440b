/*
 * Works out a mixed-order OTOR glow curve on a uniform time grid under heating, optical
 * stimulation or both, by adding the thermal and optical rates and their time integrals. The base
 * class supplies the grid size, run length, parameters and change flag; this class adds alpha,
 * which shapes the curve. remakeTLarray fills the output array and clears isChanged, and setAlpha
 * sets the flag again only when alpha really changes.
 */
using System;

namespace TlOslFtn
{
    public class OTORPeakMOK:OTORPeak
    {
        double alpha;
        double q; // n0*(1-alpha)/alpha; constant after alpha is set.

        public OTORPeakMOK(double n0, double E, double s, double sigma, double alpha, TempData tempData, StimLightData stimLightData)
        {
            setTempStimLight(tempData, stimLightData);
            setParameters(n0, E, s, sigma);
            this.alpha = alpha;
            this.q = n0 * ( 1 - alpha ) / alpha;
        }

        public override void setParameters( double n0, double E, double s, double sigma, double alpha)
        {
            // The shared parameters are set first, so when setAlpha recomputes q it uses the new
            // n0.
            setParameters(n0, E, s, sigma);
            setAlpha(alpha);
        }

        private void setAlpha(double alpha)
        {
            if (this.alpha != alpha)
            {
                isChanged = true;
                this.alpha = alpha;
                q = n0 * (1 - alpha) / alpha;
            }
        }

        protected override void remakeTLarray()
        {
            // The grid covers 0 to calcTime inclusive; for example, calcTime 100 with numArray 101
            // gives a 1 s step.
            double del = calcTime / (numArray - 1);
            if (tempData != null && stimLightData == null)
            {
                for (int i = 0; i < numArray; i++)
                {
                    double t = del * i;
                    double k = tempData.getTemp(t); // temp
                    // ft is the running integral of the escape rate up to t, and p is the rate at
                    // t.
                    double ft = tempData.ft(s, E, t);
                    double p = s * TLmath.Boltzman(E, k);
                    otorPeakData[i] = n0 * intFtn( ft, p, alpha );
                }
            }
            else if (tempData == null && stimLightData != null)
            {
                for (int i = 0; i < numArray; i++)
                {
                    double t = del * i;
                    double phi = stimLightData.getStimLight(t); // stimulation light
                    double ft = stimLightData.ft(sigma, t);
                    double p = sigma * phi;
                    otorPeakData[i] = n0 * intFtn(ft, p, alpha);
                }
            }
            else if (tempData != null && stimLightData != null)
            {
                for (int i = 0; i < numArray; i++)
                {
                    double t = del * i;
                    double k = tempData.getTemp(t); // temp
                    double phi = stimLightData.getStimLight(t); // stimulation light
                    // Rates and integrals add when both stimulations act, so each mechanism
                    // contributes independently.
                    double ft = tempData.ft(s, E, t) + stimLightData.ft(sigma, t);
                    double p = s * TLmath.Boltzman(E, k) + sigma * phi;
                    otorPeakData[i] = n0 * intFtn(ft, p, alpha);
                }
            }
            else
            {
                // With no profile at all the curve is flat zero.
                for (int i = 0; i < numArray; i++)
                {
                    otorPeakData[i] = 0.0;
                }
            }
            isChanged = false;
        }

        /// <summary>
        /// Returns (1 − alpha)·p·e^ft / (e^ft − alpha)². For example, alpha 0.5 and ft 0 give
        /// 0.5·p/0.25 = 2p; with alpha 0 the expression becomes p·e^−ft.
        /// </summary>
        private double intFtn( double ft, double p, double alpha )
        {
            double val = 0;
            // Beyond 150 the value is below about p·e^−150, so it is taken as zero, which also
            // keeps Math.Exp away from very large arguments.
            if ( ft < 150)
            {
                double ef = Math.Exp(ft);
                double d = ef - alpha;
                val = (1 - alpha) * p * ef / (d * d);
            }
            else
            {// OTOR version gives 0.
                val = 0.0;
            }
            return val;
        }
    }
}
