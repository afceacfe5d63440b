/*
 * Describes a heating run as temperature against time, either as a straight line (start
 * temperature plus rate times time) or as a list of time/temperature points joined by straight
 * segments. getTemp answers the temperature at a time, and ft answers the integral of s times
 * Boltzman(E, T(t)) from time zero, which the peak classes use to compute glow curves. Linear and
 * QuasiLinear profiles integrate in closed form through TLmath.IntegralExponential. Random
 * profiles use a lazily built table of integrals over an energy-time grid. Point edits only take
 * effect after setIsEditable(true), and each edit clears isMadeIntArray so the table is rebuilt on
 * the next ft call.
 */
using System;
using System.Xml;
using System.Collections;

namespace TlOslFtn
{
  /// <summary>
  /// Tempreture data
  /// </summary>
  public class TempData
  {
    #region constructor
    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="beta">heating rate [K/sec]</param>
    /// <param name="temp0">start temperature[K]</param>
    /// <param name="measureTime">measurement time length[sec]</param>
    public TempData(double beta, double temp0, double measureTime)
    {
      // The list must exist before setTempData, which clears it and then adds the two end points.
      dataList = new ArrayList(5);
      setTempData(beta, temp0, measureTime);
    }

    private void setTempData(double beta, double temp0, double measureTime)
    {
      heatingMethod = HeatingMethod.Linear;
      this.beta = beta;
      this.temp0 = temp0;
      this.measureTime = measureTime;
      // With measureTime 100 s and numTp 50, the ft table step is 2 s.
      this.Tinterval = measureTime / numTp;
      dataList.Clear();
      dataList.Add(new PointD(0, this.temp0));
      // For beta 2, temp0 300 and measureTime 100, the points are (0, 300) and (100, 500).
      dataList.Add(new PointD(this.measureTime, (this.temp0 + this.measureTime * this.beta)));
    }

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="tempProtocol">temperature protocol</param>
    public TempData(TempProtocol tempProtocol)
    {
      heatingMethod = HeatingMethod.Linear;
      this.beta = tempProtocol.beta;
      this.temp0 = tempProtocol.tempStart;
      // Going from 300 K to 500 K at 2 K/s gives 100 s.
      this.measureTime = (tempProtocol.tempEnd - tempProtocol.tempStart) / tempProtocol.beta;
      this.Tinterval = measureTime / numTp;
      dataList = new ArrayList(5);
      dataList.Add(new PointD(0.0, temp0));
      dataList.Add(new PointD(measureTime, (temp0 + measureTime * beta)));
    }

    /// <summary>
    /// constructor Method2
    /// </summary>
    /// <param name="timeArray">[sec]</param>
    /// <param name="tempArray">[K]</param>
    public TempData(double[] timeArray, double[] tempArray)
    {
      dataList = new ArrayList(5);
      setTempData(timeArray, tempArray);
    }

    private void setTempData(double[] timeArray, double[] tempArray)
    {
      // getTemp searches these points by bisection, so times must be ascending; tempArray needs at
      // least as many entries as timeArray, and an empty timeArray fails at the last-index lookup.
      heatingMethod = HeatingMethod.Random;
      dataList.Clear();
      for (int i = 0; i < timeArray.Length; ++i)
      {
        dataList.Add(new PointD(timeArray[i], tempArray[i]));
      }
      // Duration is measured from the first time point, while the ft table spans time zero to
      // the last time point.
      measureTime = timeArray[timeArray.Length - 1] - timeArray[0];
      Tinterval = timeArray[timeArray.Length - 1] / numTp;
      // A new point list needs a new integral table.
      isMadeIntArray = false;
    }
    #endregion constructor

    #region for controling Temperature procedure

    /// <summary>
    /// check Linearity
    /// </summary>
    public void checkLinearity()
    {
      double Xt = 0, Xk = 0;
      int dataV = dataList.Count;
      if (heatingMethod == HeatingMethod.Linear) return;
      // A Linear profile or one with two or fewer points is left unchanged. Otherwise the fit
      // decides: r-square above 0.99 gives Linear, above 0.975 gives QuasiLinear, and anything
      // lower keeps the point list as it is. For example, (0,300), (10,320), (20,340) fits with
      // r-square 1, so the profile becomes Linear with beta 2 and temp0 300.
      if (dataV <= 2) return;
      double[] tArray = new double[dataV];
      double[] kArray = new double[dataV];
      for (int i = 0; i < dataV; ++i)
      {
        PointD dp = (PointD)dataList[i];
        tArray[i] = dp.X;
        kArray[i] = dp.Y;
      }
      // Both arrays have the same length and at least three entries here, so the result always has
      // three elements: slope, intercept and r-square.
      double[] linearAnalyze = linearRegression(tArray, kArray);
      if (linearAnalyze[2] > 0.99)
      {
        heatingMethod = HeatingMethod.Linear;
      }
      else if (linearAnalyze[2] > 0.975)
      {
        heatingMethod = HeatingMethod.QuasiLinear;
      }
      else return;
      beta = linearAnalyze[0];
      // temp0 is the fitted line evaluated at time zero, as getTemp and ft take it.
      temp0 = linearAnalyze[1];
    }

    /// <summary>
    /// Internal least square method
    /// calculates a, b & r-square
    /// </summary>
    private double[] linearRegression(double[] x, double[] y)
    {
      if (x.Length != y.Length)
        return new double[1];
      if (x.Length < 2)
        return new double[1];

      double sumX = 0.0; double sumY = 0.0;
      double sumXY = 0.0;
      double sumXX = 0.0; double sumYY = 0.0;
      int N = x.Length;
      for (int i = 0; i < N; ++i)
      {
        sumX += x[i];
        sumY += y[i];
        sumXY += x[i] * y[i];
        sumXX += x[i] * x[i];
        sumYY += y[i] * y[i];
      }
      // If every time is equal, this line and r divide zero by zero, giving NaN. The same happens
      // for r when every temperature is equal. NaN fails both threshold tests, so checkLinearity
      // returns without changing anything.
      double a = (N * sumXY - sumX * sumY) / (N * sumXX - sumX * sumX);
      double b = (sumY - a * sumX) / N;
      double r = (N * sumXY - sumX * sumY) / Math.Sqrt((N * sumXX - sumX * sumX) * (N * sumYY - sumY * sumY));
      double rSquare = r * r;
      double[] rtn = new double[3];
      rtn[0] = a;
      rtn[1] = b;
      rtn[2] = rSquare;
      return rtn;
    }

    /// <summary>
    /// convert linear heating method to random heating method
    /// </summary>
    public void convertLinear2Random()
    {
      // A Linear profile is sampled into 101 points spaced measureTime/100 apart, for example
      // every 1 s over 100 s. Tinterval is left unchanged; it already equals measureTime/numTp,
      // because the points start at zero.
      if (heatingMethod != HeatingMethod.Linear) return;
      heatingMethod = HeatingMethod.Random;
      dataList.Clear();
      for (int i = 0; i <= 100; ++i)
      {
        double t = measureTime / 100.0 * i;
        dataList.Add(new PointD(t, temp0 + beta * t));
      }
      isMadeIntArray = false;
    }

    /// <summary>
    /// when you want to know, what's the time is near to you.
    /// </summary>
    /// <param name="timeValue"></param>
    public int getNodeNum(double timeValue)
    {
      if (!isEditable) return -1;
      // Times within 0.01 s of either end return -1, so the end nodes are never picked. Otherwise
      // the result is the first node within 0.001 s of the time, or -1 if there is none.
      if ((timeValue <= 0.01) || (timeValue >= measureTime - 0.01)) return -1;
      for (int i = 0; i < dataList.Count; ++i)
      {
        PointD p = (PointD)dataList[i];
        double pTime = p.X;
        if (isNear(pTime, timeValue)) return i;
      }
      return -1;
    }

    /// <summary>
    /// delete node
    /// </summary>
    /// <param name="index"></param>
    public void deleteNode(int index)
    {
      if (!isEditable) return;
      // The first and last nodes cannot be deleted, so the time span of the profile stays fixed.
      if ((index <= 0) || (index >= dataList.Count - 1)) return;
      dataList.RemoveAt(index);
      isMadeIntArray = false;
    }

    /// <summary>
    /// insert one node
    /// </summary>
    /// <param name="insertTimeValue"></param>
    /// <param name="tempVal"></param>
    public int insertOnePoint(double insertTimeValue, double tempVal)
    {
      int insertIndex = -1;
      if (!isEditable) return insertIndex;
      if ((insertTimeValue <= 0.01) || (insertTimeValue >= measureTime - 0.01)) return insertIndex;
      // Any edit makes the profile Random, so that getTemp reads the point list instead of beta
      // and temp0.
      heatingMethod = HeatingMethod.Random;
      for (int i = 0; i < dataList.Count; ++i)
      {
        PointD p = (PointD)dataList[i];
        double pTime = p.X;
        if (isNear(pTime, insertTimeValue))
        {
          // A node already within 0.001 s of the time is moved to the new temperature and its
          // index is returned, so no duplicate time is inserted.
          p.Y = tempVal;
          isMadeIntArray = false;
          return i;
        }
        if (pTime > insertTimeValue)
        {
          insertIndex = i;
          break;
        }
      }
      // Otherwise the new point goes just before the first node that lies later in time, which
      // keeps the times in ascending order.
      dataList.Insert(insertIndex, new PointD(insertTimeValue, tempVal));
      isMadeIntArray = false;
      return insertIndex;
    }

    /// <summary>
    /// change one node value
    /// </summary>
    /// <param name="index"></param>
    /// <param name="tempVal"></param>
    public void changeOneNode(int index, double tempVal)
    {
      if (!isEditable) return;
      // Unlike deleteNode, this accepts the first and last nodes.
      if ((index < 0) || (index >= dataList.Count)) return;
      PointD p = (PointD)dataList[index];
      p.Y = tempVal;
      isMadeIntArray = false;
    }

    public void setIsEditable(bool isEditable)
    {
      // Starts out false, so getNodeNum, deleteNode, insertOnePoint and changeOneNode do nothing
      // until this is called with true.
      this.isEditable = isEditable;
    }

    public bool getIsEditable()
    {
      return isEditable;
    }
    #endregion for controling Temperature procedure

    #region field
    /// <summary>
    /// back up to numEp
    /// </summary>
    private static int numEp = 100;
    /// <summary>
    /// back up to numTp
    /// </summary>
    private static int numTp = 50;
    private double beta;
    private double temp0;
    private double measureTime;
    private HeatingMethod heatingMethod;
    /// <summary>
    /// The table has 101 energy rows by 51 time columns. Row i holds energy Estart plus i times
    /// Einterval, and column j holds the integral from zero to j times Tinterval.
    /// </summary>
    private double[,] intArray = new double[numEp + 1, numTp + 1];
    /// <summary>
    /// A step of 0.025 eV, so the rows run from 0.5 eV to 3.0 eV.
    /// </summary>
    private double Einterval = 2.5 / numEp;
    private double Estart = 0.5;
    private double Tinterval;
    public string Tag
    {
      get
      {
        return __tag;
      }
      set
      {
        __tag = value;
      }
    }
    private string __tag = "";
    private ArrayList dataList;
    private bool isEditable = false;
    private bool isMadeIntArray = false;
    #endregion field

    #region public behavior
    /// <summary>
    /// check similarity between target and this
    /// </summary>
    /// <param name="refData"></param>
    /// <returns></returns>
    public bool isSimilar(ref TempData refData)
    {
      // A profile that is not Linear is given by its point list, so the lists must match too.
      bool isSameList = (heatingMethod == HeatingMethod.Linear) || (dataList.Count == refData.dataList.Count);
      for (int i = 0; isSameList && heatingMethod != HeatingMethod.Linear && i < dataList.Count; ++i)
      {
        isSameList = isNear(((PointD)dataList[i]).X, ((PointD)refData.dataList[i]).X)
          && isNear(((PointD)dataList[i]).Y, ((PointD)refData.dataList[i]).Y);
      }
      if ((heatingMethod == refData.heatingMethod)
        && (isNear(beta, refData.beta))
        && (isNear(temp0, refData.temp0))
        && (isNear(measureTime, refData.measureTime))
        && isSameList)
      {
        // Because refData is passed by ref, on a match the caller's variable is pointed at this
        // instance.
        refData = this;
        return true;
      }
      return false;
    }

    bool isNear(double one, double other)
    {
      // The same absolute tolerance is used for seconds, kelvin and K/s.
      double tmp = Math.Abs(one - other);
      if (tmp < 0.001)
        return true;
      return false;
    }

    public string TinyReport()
    {
      string rtnStr = "";
      switch (heatingMethod)
      {
        case HeatingMethod.Linear:
          // Only a Linear profile reports its parameters; the other kinds give a fixed text.
          rtnStr += "heating method = Linear, ";
          rtnStr += "heating ratio = " + beta + "K/s, ";
          rtnStr += "start T = " + temp0 + "K, ";
          rtnStr += "measure time = " + measureTime + "s, ";
          break;
        case HeatingMethod.Random:
        case HeatingMethod.QuasiLinear:
          rtnStr += "heating method = Quasi Linear or Random";
          break;
      }
      return rtnStr;
    }

    #region convert tempdata
    public XmlElement ToXML(XmlDocument doc)
    {
      XmlElement physData = doc.CreateElement("tempData");
      physData.SetAttribute("tag", __tag);
      // The enum name is written here, and setFromXML compares against that same text when
      // reading.
      physData.SetAttribute("heatingMethod", "" + heatingMethod);
      switch (heatingMethod)
      {
        case HeatingMethod.Linear:

          XmlElement Beta = doc.CreateElement("beta");
          XmlElement Temp0 = doc.CreateElement("temp0");
          XmlElement MeasureTime = doc.CreateElement("measureTime");
          Beta.InnerText = "" + beta;
          Temp0.InnerText = "" + temp0;
          MeasureTime.InnerText = "" + measureTime;
          physData.AppendChild(Beta);
          physData.AppendChild(Temp0);
          physData.AppendChild(MeasureTime);

          break;
        case HeatingMethod.Random:
        case HeatingMethod.QuasiLinear:
          for (int i = 0; i < dataList.Count; ++i)
          {
            XmlElement dataOfDataList = doc.CreateElement("data");
            XmlElement parmTime = doc.CreateElement("t");
            XmlElement parmTemp = doc.CreateElement("k");
            parmTime.InnerText = "" + ((PointD)dataList[i]).X;
            parmTemp.InnerText = "" + ((PointD)dataList[i]).Y;
            dataOfDataList.AppendChild(parmTime);
            dataOfDataList.AppendChild(parmTemp);
            physData.AppendChild(dataOfDataList);
          }
          break;
      }
      return physData;
    }

    public void setFromXML(XmlElement tempDataElement)
    {
      __tag = tempDataElement.GetAttribute("tag");
      string heatingMethodStr = tempDataElement.GetAttribute("heatingMethod");
      // setTempData overwrites heatingMethod in both branches below. The point-list branch always
      // sets Random, so a profile saved as QuasiLinear is read back as Random.
      if (heatingMethodStr == "" + HeatingMethod.Linear)
      {
        heatingMethod = HeatingMethod.Linear;
      }
      else if (heatingMethodStr == "" + HeatingMethod.QuasiLinear)
      {
        heatingMethod = HeatingMethod.QuasiLinear;
      }
      else
      {
        heatingMethod = HeatingMethod.Random;
      }
      if ((heatingMethodStr == "linear") || (heatingMethod == HeatingMethod.Linear))
      {//For old file read
        double Beta = Convert.ToDouble(tempDataElement.SelectSingleNode("beta").InnerText);
        double Temp0 = Convert.ToDouble(tempDataElement.SelectSingleNode("temp0").InnerText);
        double MeasureTime = Convert.ToDouble(tempDataElement.SelectSingleNode("measureTime").InnerText);
        setTempData(Beta, Temp0, MeasureTime);
      }
      else
      {
        XmlNodeList nodeList = tempDataElement.SelectNodes("data");
        double[] tArray = new double[nodeList.Count];
        double[] kArray = new double[nodeList.Count];
        for (int i = 0; i < nodeList.Count; ++i)
        {
          XmlElement dataOfDataList = (XmlElement)nodeList.Item(i);
          tArray[i] = Convert.ToDouble(dataOfDataList.SelectSingleNode("t").InnerText);
          kArray[i] = Convert.ToDouble(dataOfDataList.SelectSingleNode("k").InnerText);
        }
        setTempData(tArray, kArray);
      }
    }
    #endregion convert tempdate
    #endregion public behavior

    #region physics
    /// <summary>
    /// get temp
    /// </summary>
    /// <param name="time"></param>
    public double getTemp(double time)
    {
      switch (heatingMethod)
      {
        case HeatingMethod.Linear:
          return temp0 + beta * time;
        case HeatingMethod.Random:
        case HeatingMethod.QuasiLinear:
          int leftIndex = 0;
          int rightIndex = dataList.Count - 1;
          // Times outside the point range return the temperature of the nearest end point.
          if (time < ((PointD)dataList[leftIndex]).X) return ((PointD)this.dataList[0]).Y;
          if (time > ((PointD)dataList[rightIndex]).X) return ((PointD)this.dataList[rightIndex]).Y;
          // The bisection keeps the left node at or before the time and the right node at or after
          // it. For points (0,300) and (10,320) at time 4, the result is 300 + 20 × 4/10 = 308.
          while ((rightIndex - leftIndex) > 1)
          {
            int midIndex = leftIndex + (rightIndex - leftIndex) / 2;
            if (time < ((PointD)dataList[midIndex]).X)
            {
              rightIndex = midIndex;
            }
            else if (time > ((PointD)dataList[midIndex]).X)
            {
              leftIndex = midIndex;
            }
            else
              return ((PointD)dataList[midIndex]).Y;
          }
          return ((PointD)dataList[leftIndex]).Y + (((PointD)dataList[rightIndex]).Y - ((PointD)dataList[leftIndex]).Y)
            * (time - ((PointD)dataList[leftIndex]).X) / (((PointD)dataList[rightIndex]).X - ((PointD)dataList[leftIndex]).X);
        default:
          return 0.0;
      }
    }

    /// <summary>
    /// integral of s * Boltzman(E, T(t)) from 0 to time
    /// </summary>
    /// <param name="s">frequency factor [1/sec]</param>
    /// <param name="E">activation Energy [eV]</param>
    /// <param name="time">[sec]</param>
    public double ft(double s, double E, double time)
    {
      // E divided by the Boltzmann constant gives an energy in kelvin, for example 1 eV gives
      // about 11605 K.
      double ETemp = E / TLmath.BoltzmanConst;
      switch (heatingMethod)
      {
        case HeatingMethod.Linear:
        case HeatingMethod.QuasiLinear:
          double T = temp0 + beta * time;
          // With T = temp0 + beta·t, we have dt = dT/beta, and substituting u = T/ETemp turns the
          // integral into ETemp/beta times the integral of exp(-1/u). QuasiLinear uses the fitted
          // line, not the stored points.
          return s / beta * ETemp * (TLmath.IntegralExponential(T / ETemp) - TLmath.IntegralExponential(temp0 / ETemp));
        case HeatingMethod.Random:
          if (!isMadeIntArray)
            makeIntArray();
          // The table gives the integral up to the start of the time cell, and intBoltzman adds
          // the rest up to the requested time. This is done for two neighbouring energy rows, the
          // results are interpolated in E, and the total is scaled by s.
          int tIndex = Convert.ToInt32(Math.Floor(time / Tinterval));
          // For E = 1.01 eV: eIndex = floor(0.51/0.025) = 20, eLow is 1.0, and the weight on the
          // higher row is 0.4.
          int eIndex = Convert.ToInt32(Math.Floor((E - Estart) / Einterval));
          double startTime = Tinterval * tIndex;
          double eLow;
          double lowVal = 0.0;
          double highVal = 0.0;
          if (eIndex < 0)
          {
            eLow = Estart;
            lowVal = intArray[0, tIndex] + intBoltzman(eLow, startTime, time);
            highVal = intArray[1, tIndex] + intBoltzman(eLow + Einterval, startTime, time);
          }
          else if (eIndex < intArray.GetLength(0) - 1)
          {
            eLow = Estart + Einterval * eIndex;
            lowVal = intArray[eIndex, tIndex] + intBoltzman(eLow, startTime, time);
            highVal = intArray[eIndex + 1, tIndex] + intBoltzman(eLow + Einterval, startTime, time);
          }
          else
          {
            eLow = Estart + Einterval * (intArray.GetLength(0) - 2);
            lowVal = intArray[intArray.GetLength(0) - 2, tIndex] + intBoltzman(eLow, startTime, time);
            highVal = intArray[intArray.GetLength(0) - 1, tIndex] + intBoltzman(eLow + Einterval, startTime, time);
          }
          return s * (lowVal + (highVal - lowVal) * (E - eLow) / Einterval);
        default:
          return 0.0;
      }
    }

    private void makeIntArray()
    {
      // Each energy row sums the integral one time cell at a time, starting from zero at time
      // zero. It samples getTemp with the current points, which is why each point edit forces a
      // rebuild.
      for (int i = 0; i <= numEp; ++i)
      {
        double energy = Estart + Einterval * i;
        intArray[i, 0] = 0.0;
        for (int j = 1; j <= numTp; ++j)
        {
          double startTime = Tinterval * (j - 1);
          double endTime = Tinterval * j;
          intArray[i, j] = intArray[i, j - 1] + intBoltzman(energy, startTime, endTime);
        }
      }
      isMadeIntArray = true;
    }

    // Gauss Lobatto integral of Boltzman(E, T(t)) in tinyInterval
    private double intBoltzman(double E, double startTime, double endTime)
    {
      // Nine equally spaced samples. The weights sum to 28350, and 28350 times 4/14175 is 8, so a
      // constant integrand gives exactly its value times the interval length.
      double h1 = (endTime - startTime) / 8.0;
      double y1 = TLmath.Boltzman(E, getTemp(startTime));
      double y2 = TLmath.Boltzman(E, getTemp(startTime + h1));
      double y3 = TLmath.Boltzman(E, getTemp(startTime + 2 * h1));
      double y4 = TLmath.Boltzman(E, getTemp(startTime + 3 * h1));
      double y5 = TLmath.Boltzman(E, getTemp(startTime + 4 * h1));
      double y6 = TLmath.Boltzman(E, getTemp(startTime + 5 * h1));
      double y7 = TLmath.Boltzman(E, getTemp(startTime + 6 * h1));
      double y8 = TLmath.Boltzman(E, getTemp(startTime + 7 * h1));
      double y9 = TLmath.Boltzman(E, getTemp(endTime));
      return h1 * 4.0 / 14175 * (
        989 * y1 + 5888 * y2 - 928 * y3 +
        10496 * y4 - 4540 * y5 + 989 * y9 +
        5888 * y8 - 928 * y7 + 10496 * y6);
    }
    #endregion physics

    #region dll suport
    /// <summary>
    /// get time duration [sec]
    /// </summary>
    /// <returns></returns>
    public double getMeasureTime()
    {
      // IntGlow and OTORPeak read this in setTempStimLight to set calcTime, the span their sample
      // arrays cover.
      return measureTime;
    }
    /// <summary>
    /// get start temperature [K]
    /// </summary>
    /// <returns></returns>
    public double getTemp0()
    {
      return temp0;
    }

    public double getBeta()
    {
      return beta;
    }

    public HeatingMethod getHeatingMethod()
    {
      return heatingMethod;
    }
    /// <summary>
    /// get dataList
    /// </summary>
    /// <returns></returns>
    public ArrayList getDataList()
    {
      // This hands out the list object itself. Changes made through it do not clear
      // isMadeIntArray.
      return dataList;
    }
    #endregion dll support
  }
}
