/*
 * Fills otorPeakData with the curve n0 · p(t) · exp(−ft) sampled at numArray evenly spaced times.
 * The rate p and the exponent ft are built from whichever of tempData and stimLightData is set.
 * The constructor stores both sources and the four parameters through inherited setters before any
 * curve is computed.
 */
using System;
using GraphCtrl;

namespace TlOslFtn
{
    public class OTORPeak1OK : OTORPeak
    {
        public OTORPeak1OK(double n0, double E, double s, double sigma, TempData tempData, StimLightData stimLightData)
        {
            setTempStimLight(tempData, stimLightData);
            setParameters(n0, E, s, sigma);
        }
        protected override void remakeTLarray()
        {
            double dtm;
            int it;

            dtm = calcTime / (numArray - 1);

            // The branch is chosen by which sources are non-null. Thermal only uses s ·
            // TLmath.Boltzman(E, T) with tempData.ft; optical only uses sigma times the
            // stimulation intensity with stimLightData.ft.
            if (tempData != null && stimLightData == null)
            {
                for (it = 0; it < numArray; it++)
                {
                    double ttemp, tm, ftm, prob;
                    tm = dtm * it;
                    ttemp = tempData.getTemp(tm);
                    ftm = tempData.ft(s, E, tm);
                    prob = s * TLmath.Boltzman(E, ttemp);
                    otorPeakData[it] = n0 * prob * Math.Exp(-ftm);
                }
            }
            else if (tempData == null && stimLightData != null)
            {
                for (it = 0; it < numArray; it++)
                {
                    double tm, ftm, prob, stimLight;
                    tm = dtm * it;
                    stimLight = stimLightData.getStimLight(tm);
                    ftm = stimLightData.ft(sigma, tm);
                    prob = sigma * stimLight;
                    otorPeakData[it] = n0 * prob * Math.Exp(-ftm);
                }
            }
            else if (tempData != null && stimLightData != null)
            {
                for (it = 0; it < numArray; it++)
                {
                    double ttemp, tm, ftm, prob, stimLight;
                    tm = dtm * it;
                    ttemp = tempData.getTemp(tm);
                    stimLight = stimLightData.getStimLight(tm);
                    // With both sources, the two rates and the two exponent terms are added.
                    ftm = tempData.ft(s, E, tm) + stimLightData.ft(sigma, tm);
                    prob = s * TLmath.Boltzman(E, ttemp) + sigma * stimLight;
                    otorPeakData[it] = n0 * prob * Math.Exp(-ftm);
                }
            }
            else
            {
                // With neither source the curve is all zeros.
                for (it = 0; it < numArray; it++)
                {
                    otorPeakData[it] = 0.0;
                }
            }
            isChanged = false;
        }
    }
}
