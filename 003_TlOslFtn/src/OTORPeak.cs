using System;

namespace TlOslFtn
{
  /// <summary>
  /// abstract class of OTORPeak
  /// </summary>
  public abstract class OTORPeak
  {
    #region constructor
    /// <summary>
    /// empty constructor
    /// </summary>
    public OTORPeak()
    {}
    #endregion constructor

    #region variable
    /// <summary>
    /// electron concentration of valence band
    /// </summary>
    protected double n0;
    /// <summary>
    /// activation Energy [eV]
    /// </summary>
    protected double E;
    /// <summary>
    /// frequency factor [1/sec]
    /// </summary>
    protected double s;
    /// <summary>
    /// photo transition factor [1/sec/J]
    /// </summary>
    protected double sigma;
    /// <summary>
    /// heating procedure
    /// </summary>
    protected TempData tempData;
    /// <summary>
    /// stimulating photon flux procedure
    /// </summary>
    protected StimLightData stimLightData;
    /// <summary>
    /// time length for calculation
    /// </summary>
    protected double calcTime;

    /// <summary>
    /// Starts true so the first getValue builds the curve.
    /// </summary>
    protected bool isChanged = true;
    /// <summary>
    /// number of calculation points in time
    /// </summary>
    protected static int numArray = 301;
    /// <summary>
    /// TL intensity in time
    /// </summary>
    protected double[] otorPeakData = new double[numArray];
    #endregion variable

    #region partial behavior
    /// <summary>
    /// Oh.. It's really not desirable,
    /// but when you changed heat or photon flux shape inside,
    /// you really have to call this anyway as far as you don't calc again.
    /// (but steel you need to remake otorPeakData)
    /// </summary>
    public void forceRecalStage()
    {
      isChanged = true;
    }

    /// <summary>
    /// set temp & stimLight at once
    /// </summary>
    /// <param name="tempData">heat time duration</param>
    /// <param name="stimLightData">stimulating photon flux time duration</param>
    public void setTempStimLight(TempData tempData, StimLightData stimLightData)
    {
      this.tempData = tempData;
      this.stimLightData = stimLightData;
      double tdTime;
      if (tempData != null)
        tdTime = tempData.getMeasureTime();
      else
        tdTime = 0.0;
      double sldTime;
      if (stimLightData != null)
        sldTime = stimLightData.getMeasureTime();
      else
        sldTime = 0.0;
      // The run covers the longer of the heating and the light durations; a missing source counts
      // as zero length.
      calcTime = Math.Max(tdTime, sldTime);
      isChanged = true;
    }

    public void setStimLight(StimLightData stimLightData)
    {
      // The run covers the longer of the heating and the light durations, as setTempStimLight sets it.
      setTempStimLight(tempData, stimLightData);
    }

    /// <summary>
    /// set all parameters of OTORPeak of 1st and 2nd order at once
    /// </summary>
    /// <param name="n0">electron concentration of valence band</param>
    /// <param name="E">activation Energy [eV]</param>
    /// <param name="s">frequency factor [1/sec]</param>
    /// <param name="sigma">photo transition factor [1/sec/J]</param>
    public void setParameters(double n0, double E, double s, double sigma)
    {
      // Each setter raises isChanged only when its value actually differs, so passing the same
      // values skips recomputation.
      setN0(n0); setE(E); setS(s); setSigma(sigma);
    }

    /// <summary>
    /// set parameters of GOT of mixture order
    /// </summary>
    /// <param name="n0">electron concentration of valence band</param>
    /// <param name="E">activation Energy [eV]</param>
    /// <param name="s">frequency factor [1/sec]</param>
    /// <param name="sigma">photo transition factor [1/sec/J]</param>
    /// <param name="b">order of kinetics</param>
    public virtual void setParameters(double n0, double E, double s, double sigma, double b)
    {
    }

    /// <summary>
    /// set parameters of Mandowski of sub process order
    /// </summary>
    /// <param name="n0">electron concentration of valence band</param>
    /// <param name="E">activation Energy [eV]</param>
    /// <param name="s">frequency factor [1/sec]</param>
    /// <param name="sigma">photo transition factor [1/sec/J]</param>
    /// <param name="R">ratio of activated traps Vs occupied traps</param>
    /// <param name="N">number of traps</param>
    public virtual void setParameters(double n0, double E, double s, double sigma, double R, double N)
    {
    }

    /// <summary>
    /// set parameters of Mandowski of driving force order
    /// </summary>
    /// <param name="n0">electron concentration of valence band</param>
    /// <param name="E">activation Energy [eV]</param>
    /// <param name="s">frequency factor [1/sec]</param>
    /// <param name="sigma">photo transition factor [1/sec/J]</param>
    /// <param name="R">ratio of activated traps Vs occupied traps</param>
    /// <param name="N">number of traps</param>
    /// <param name="alpha">driving force index</param>
    public virtual void setParameters(double n0, double E, double s, double sigma, double R, double N, double alpha)
    {
    }

    /// <summary>
    /// set parameters of Mandowski of dynamical order
    /// </summary>
    /// <param name="n0">electron concentration of valence band</param>
    /// <param name="E">activation Energy [eV]</param>
    /// <param name="s">frequency factor [1/sec]</param>
    /// <param name="sigma">photo transition factor [1/sec/J]</param>
    /// <param name="R">ratio of occupied traps Vs number of holes</param>
    /// <param name="N">number of holes</param>
    /// <param name="Am">transition factor</param>
    /// <param name="m0">initial concentration of guest interstitial atoms</param>
    /// <param name="nc0">initial concentration of conducting electron</param>
    public virtual void setParameters(double n0, double E, double s, double sigma, double R, double N,
      double Am, double m0, double nc0)
    {
    }
    #endregion partial behavior

    #region private behavior
    private void setN0(double n0)
    {
      if (this.n0 != n0)
      {
        isChanged = true;
        this.n0 = n0;
      }
    }

    private void setE(double E)
    {
      if (this.E != E)
      {
        isChanged = true;
        this.E = E;
      }
    }

    private void setS(double s)
    {
      if (this.s != s)
      {
        isChanged = true;
        this.s = s;
      }
    }

    private void setSigma(double sigma)
    {
      if (this.sigma != sigma)
      {
        isChanged = true;
        this.sigma = sigma;
      }
    }
    #endregion private behavior

    #region public behavior
    /// <summary>
    /// TL intensity [A.U.]
    /// </summary>
    /// <param name="time">for calc [sec]</param>
    public double getValue(double time)
    {
      // The curve is rebuilt lazily, on the first read after any change.
      if (isChanged)
        remakeTLarray();
      double rtnVal;
      // The 301 samples span calcTime evenly; for example, 300 s gives 1 s per step.
      double measInterval = calcTime / (numArray - 1);
      // A calcTime of zero makes measInterval zero and the index NaN-derived, so callers need a
      // positive measuring time.
      int valueIndex = Convert.ToInt32(Math.Floor(time / measInterval));
      double restTime = time - measInterval * valueIndex;
      if (valueIndex >= numArray - 1)
        return otorPeakData[numArray - 1];
      // Times before the start return the first sample; the first interval is interpolated.
      if (valueIndex < 0)
        return otorPeakData[0];
      // Linear interpolation between neighbouring samples; a negative result is clamped to zero.
      rtnVal = otorPeakData[valueIndex] * (measInterval - restTime) / measInterval
        + otorPeakData[valueIndex + 1] * restTime / measInterval;
      if (rtnVal >= 0.0)
        return rtnVal;
      else
        return 0.0;
    }

    /// <summary>
    /// Implementations must fill all numArray entries and clear isChanged.
    /// </summary>
    protected abstract void remakeTLarray();
    #endregion public behavior
  }
}
