namespace TlOslFtn
{
  /// <summary>
  /// OTOR model of 2nd order kinetics
  /// </summary>
  public class OTORPeak2OK : OTORPeak
  {
    /// <summary>
    /// 2nd order kinetics OTOR model
    /// </summary>
    /// <param name="n0">electron concentration of valence band</param>
    /// <param name="E">activation Energy [eV]</param>
    /// <param name="s">frequency factor [1/sec]</param>
    /// <param name="sigma">photo transition factor [1/sec/J]</param>
    /// <param name="tempData">heating procedure</param>
    /// <param name="stimLightData">stimulating photon flux procedure</param>
    public OTORPeak2OK(double n0, double E, double s, double sigma, TempData tempData, StimLightData stimLightData)
    {
      // Timing is set first so calcTime is known before the parameters mark the curve as changed.
      setTempStimLight(tempData, stimLightData);
      setParameters(n0, E, s, sigma);
    }

    /// <summary>
    /// make inside array
    /// </summary>
    protected override void remakeTLarray()
    {
      // Sample spacing here must match the spacing getValue uses.
      double measInterval = calcTime / (numArray - 1);
      //
      // otorPeakData make
      //
      if ((tempData != null) && (stimLightData == null))
      {
        for (int i = 0; i < numArray; ++i)
        {
          double tm = measInterval * i;
          double T = tempData.getTemp(tm);
          double tmpntm = tempData.ft(s, E, tm);
          double valenceBandPhoton = s * TLmath.Boltzman(E, T);
          double denominator = 1.0 + n0 * tmpntm;
          // Second-order OTOR: I = n0^2 p / (1 + n0 F)^2, where p is the release rate and F its
          // time integral.
          otorPeakData[i] = n0 * n0 * valenceBandPhoton / denominator / denominator;
        }
      }
      else if ((tempData == null) && (stimLightData != null))
      {
        for (int i = 0; i < numArray; ++i)
        {
          double tm = measInterval * i;
          double phPerSec = stimLightData.getStimLight(tm);
          double tmpntm = stimLightData.ft(sigma, tm);
          double valenceBandPhoton = sigma * phPerSec;
          double denominator = 1.0 + n0 * tmpntm;
          otorPeakData[i] = n0 * n0 * valenceBandPhoton / denominator / denominator;
        }
      }
      else if ((tempData != null) && (stimLightData != null))
      {
        for (int i = 0; i < numArray; ++i)
        {
          double tm = measInterval * i;
          double T = tempData.getTemp(tm);
          double phPerSec = stimLightData.getStimLight(tm);
          // Heat and light release add, both in the rate and in its integral.
          double tmpntm = tempData.ft(s, E, tm) + stimLightData.ft(sigma, tm);
          double valenceBandPhoton = s * TLmath.Boltzman(E, T) + sigma * phPerSec;
          double denominator = 1.0 + n0 * tmpntm;
          otorPeakData[i] = n0 * n0 * valenceBandPhoton / denominator / denominator;
        }
      }
      else
      {
        // With neither heat nor light, no charge is released and the curve is flat zero.
        for (int i = 0; i < numArray; ++i)
        {
          otorPeakData[i] = 0.0;
        }
      }
      isChanged = false;
    }
  }
}
