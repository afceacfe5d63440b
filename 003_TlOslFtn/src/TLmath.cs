using System;

namespace TlOslFtn
{
  /// <summary>
  /// Static math helping object.
  /// </summary>
  public class TLmath
  {
    #region Boltzman
    private static double intInterval = 0.0001; // 1/ex(1/0.0001) is small enough
    public const double BoltzmanConst = 8.61738641488E-05;
    private const int numArrayIntBltz = 1000;
    private static double[] intBltz;
    private static bool isMadeIntBltz = false;

    public TLmath()
    {}

    public static double Boltzman(double Energy, double Temperature)
    {
      return Math.Exp(-Energy / (Temperature * BoltzmanConst));
    }

    // y = e**(-1/x)
    // calc. of exponential integral
    //                    d      -1/tau
    // (1) IntBltz(tau) = ---  [e     ]/n
    //                    d tau
    //
    private static double bmExp(double tau)
    {
      if (tau < 0)
        throw (new ArgumentOutOfRangeException("Argument should be positive"));
      else if (tau < 0.002)
        return 0.0;
      else
        return Math.Exp(-1.0 / tau);
    }

    // Gauss Lobatto integral of e**(-1/tau) in tinyInterval
    private static double intBmExp(double startV, double endV)
    {
      // Eight equal sub-steps give nine nodes; the weights 989, 5888, -928, 10496, -4540 are the
      // 9-point closed Newton-Cotes rule, scaled by 4/14175 and symmetric about the midpoint.
      double h1 = (endV - startV) / 8.0;
      double y1 = bmExp(startV);
      double y2 = bmExp(startV + h1);
      double y3 = bmExp(startV + 2 * h1);
      double y4 = bmExp(startV + 3 * h1);
      double y5 = bmExp(startV + 4 * h1);
      double y6 = bmExp(startV + 5 * h1);
      double y7 = bmExp(startV + 6 * h1);
      double y8 = bmExp(startV + 7 * h1);
      double y9 = bmExp(endV);
      return h1 * (4.0 / 14175) * (
        989 * y1 + 5888 * y2 - 928 * y3 +
        10496 * y4 - 4540 * y5 + 989 * y9 +
        5888 * y8 - 928 * y7 + 10496 * y6);
    }

    /// <summary>
    /// Calc. exponential integral
    /// </summary>
    /// <param name="tau"></param>
    public static double IntegralExponential(double tau)
    {
      double startV, endV;
      int tauIndex;
      // The cumulative table is built once, on first call, and shared by all callers; it covers
      // tau from 0 to 0.0999 in steps of 0.0001.
      if (isMadeIntBltz == false)
      {
        intBltz = new double[numArrayIntBltz];
        intBltz[0] = 0.0;
        for (int i = 1; i < numArrayIntBltz; ++i)
        {
          startV = (i - 1) * intInterval;
          endV = i * intInterval;
          intBltz[i] = intBltz[i - 1] + intBmExp(startV, endV);
        }
        isMadeIntBltz = true;
      }

      if (tau < 0)
        return 0;
      // For example, tau = 0.00035 gives index 3: the table value up to 0.0003, plus a single
      // quadrature over the remaining 0.00005.
      tauIndex = Convert.ToInt32(Math.Floor(tau / intInterval));
      if (tauIndex < numArrayIntBltz)
      {
        return intBltz[tauIndex] + intBmExp(tauIndex * intInterval, tau);
      }
      else
      {
        // Past the table, the whole remainder from 0.0999 up to tau is covered by one nine-point
        // step, so accuracy drops as tau grows.
        return intBltz[numArrayIntBltz - 1] + intBmExp((numArrayIntBltz - 1) * intInterval, tau);
      }
    }
    #endregion Boltzman

    #region Ex
    /// <summary>
    /// (1 + x)**(1/x)
    /// </summary>
    /// <param name="x">the value x</param>
    public static double Ex(double x)
    {
      // Clamping keeps 1 + x positive, so the logarithm stays defined.
      if (x < -0.9999)
        x = -0.9999;
      // Near zero the series of ln(1 + x) / x avoids dividing a tiny log by a tiny x; at x = 0
      // the result is e.
      if (Math.Abs(x) < 0.01)
        return Math.Exp(1.0 - x * (0.5 - x * (1.0 / 3.0 - x * (0.25 - x * (0.2 - x / 6.0)))));
      else
        return Math.Exp(Math.Log(1.0 + x) / x);
    }
    #endregion Ex
  }
}
