using System;
using System.Collections.Generic;

namespace TlOslFtn
{
  /// <summary>
  /// abstract class of IntGlow peak
  /// </summary>
  public abstract class IntGlow
  {
    #region field

    public List<Trap> trapList;
    public List<RC> rcList;
    /// <summary>
    /// electrons occupying traps [1/m**3]
    /// </summary>
    public List<double[]> trapElectronDensity = new List<double[]>();
    /// <summary>
    /// positive holes on RC [1/m**3]
    /// </summary>
    public List<double[]> rcHallDensity = new List<double[]>();
    public double nc0
    {
      get
      {
        return nc0__;
      }
      set
      {
        if (nc0__ != value)
        {
          // Only a real change marks the model stale.
          isChanged__ = true;
          nc0__ = value;
        }
      }
    }
    /// <summary>
    /// electrons on conducting band [1/m**3]
    /// </summary>
    protected double nc0__;
    public double[] cbElectronDensity = new double[numArray];
    public double[] totalCharge = new double[numArray];
    protected TempData tempData;
    protected StimLightData stimLightData;
    public double calcTime;

    /// <summary>
    /// The model counts as stale if it or any trap or centre has changed; setting it applies the
    /// flag to all of them.
    /// </summary>
    protected bool isChanged
    {
      get
      {
        if (isChanged__) return true;
        foreach (Trap t in trapList)
        {
          if (t.isChanged)
            return true;
        }
        foreach (RC r in rcList)
        {
          if (r.isChanged)
            return true;
        }
        return false;
      }
      set
      {
        isChanged__ = value;
        foreach (Trap t in trapList)
        {
          t.isChanged = value;
        }
        foreach (RC r in rcList)
        {
          r.isChanged = value;
        }
      }
    }
    protected bool isChanged__ = true;
    /// <summary>
    /// number of calculation points in time
    /// </summary>
    protected static int numArray = 301;
    /// <summary>
    /// glow intensity in time
    /// </summary>
    protected double[] intGlowData = new double[numArray];
    #endregion field

    #region constructor
    /// <summary>
    /// OTOR model of 1st to 2nd order kinetics
    /// </summary>
    /// <param name="trapList"></param>
    /// <param name="rcList">recombination or non-radiative recombinatoin center</param>
    /// <param name="nc0">electrons on conducting band [1/m**3]</param>
    /// <param name="tempData">heating procedure</param>
    /// <param name="stimLightData">stimulating photon flux prosedure</param>
    public IntGlow(List<Trap> trapList, List<RC> rcList, double nc0, TempData tempData, StimLightData stimLightData)
    {
      setTempStimLight(tempData, stimLightData);
      this.trapList = trapList;
      this.rcList = rcList;
      this.nc0 = nc0;
      // One density history of numArray samples per trap and per centre, in list order; lists
      // changed later keep the old arrays.
      foreach (Trap t in this.trapList)
      {
        trapElectronDensity.Add(new double[numArray]);
      }
      foreach (RC r in this.rcList)
      {
        rcHallDensity.Add(new double[numArray]);
      }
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
      calcTime = Math.Max(tdTime, sldTime);
      // Only the model's own flag is set; traps and centres keep theirs.
      isChanged__ = true;
    }

    public void setStimLight(StimLightData stimLightData)
    {
      setTempStimLight(tempData, stimLightData);
    }
    #endregion constructor

    #region phisics
    /// <summary>
    /// release rate of trapped electrons by heat and light [1/sec]
    /// </summary>
    protected double pFtn(double E, double s, double sigma, double tm)
    {
      double rtnVal = 0.0;
      // Same case split as the OTOR peaks; with neither source present the rate is zero.
      if ((tempData != null) && (stimLightData == null))
      {
        double T = tempData.getTemp(tm);
        rtnVal = s * TLmath.Boltzman(E, T);
      }
      else if ((tempData == null) && (stimLightData != null))
      {
        double phPerSec = stimLightData.getStimLight(tm);
        rtnVal = sigma * phPerSec;
      }
      else if ((tempData != null) && (stimLightData != null))
      {
        double T = tempData.getTemp(tm);
        double phPerSec = stimLightData.getStimLight(tm);
        rtnVal = s * TLmath.Boltzman(E, T) + sigma * phPerSec;
      }
      return rtnVal;
    }
    #endregion phisics

    #region get value
    /// <summary>
    /// TL intensity [A.U.]
    /// </summary>
    /// <param name="time">for calc [sec]</param>
    /// <returns></returns>
    public double getValue(double time)
    {
      if (isChanged)
        remakeTLarray();
      double rtnVal;
      double measInterval = calcTime / (numArray - 1);
      int valueIndex = Convert.ToInt32(Math.Floor(time / measInterval));
      double restTime = time - measInterval * valueIndex;
      if (valueIndex >= numArray - 1)
        return intGlowData[numArray - 1];
      if (valueIndex < 0)
        return intGlowData[0];
      rtnVal = intGlowData[valueIndex] * (measInterval - restTime) / measInterval
        + intGlowData[valueIndex + 1] * restTime / measInterval;
      // The interpolated intensity is clamped at zero.
      return Math.Max(rtnVal, 0.0);
    }

    /// <summary>
    /// get value of trapElectronDensity
    /// </summary>
    /// <param name="time">for calc [sec]</param>
    /// <param name="valArray">trapElectronDensity[i] or rcHallData[i]</param>
    /// <returns></returns>
    public double getArrayValue(double time, double[] valArray)
    {
      double rtnVal;
      double measInterval = calcTime / (numArray - 1);
      int valueIndex = Convert.ToInt32(Math.Floor(time / measInterval));
      double restTime = time - measInterval * valueIndex;
      if (valueIndex >= numArray - 1)
        return valArray[numArray - 1];
      if (valueIndex < 0)
        return valArray[0];
      rtnVal = valArray[valueIndex] * (measInterval - restTime) / measInterval
        + valArray[valueIndex + 1] * restTime / measInterval;
      if (rtnVal >= 0.0)
        return rtnVal;
      else
        return 0.0;
    }
    #endregion get value

    #region make
    /// <summary>
    /// Implementations fill intGlowData and the density histories and clear isChanged, which also
    /// clears the traps' and centres' flags.
    /// </summary>
    protected abstract void remakeTLarray();
    #endregion make
  }
}
