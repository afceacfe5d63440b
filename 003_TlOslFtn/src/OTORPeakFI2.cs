/*
 * Fills otorPeakData with Am*m*nc by advancing m, n and nc with an exponential integrator. Over
 * each substep the rate equations are treated as linear with frozen coefficients and solved
 * exactly, then solved again with coefficients taken at the substep's averaged state. The number
 * of substeps per output interval adapts to how far m - (n + nc) drifts, using the largest
 * starting population as the scale. pFtn supplies the drain rate from the inherited temperature
 * and light data, the setters raise isChanged, and remakeTLarray clears it when done. Output files
 * are opened under a random stem and removed at the end unless logging is switched on.
 */
using System;
using System.Timers;
using System.Text;
using System.IO;
using GraphCtrl;
using System.Collections.Generic;
using System.Windows;   //Vector

namespace TlOslFtn
{
    /// <summary>
    /// Finite Iteration Calculaion.
    /// </summary>
    public class OTORPeakFI2 : OTORPeak
    {
        /// <summary>
        /// Ftn and the frozen coefficients read R, N and Am as constants, while m0 and nc0 seed m
        /// and nc; n starts from the inherited n0.
        /// </summary>
        double R;	// Correlation between OD centers and OA centers	
        double N;	// the density of OA centers;
        double Am;	// the proportinality constants between the remarkably higher nonradiative rate and the radiative rate.
        double m0;	//total electrons charge for active dosimeters
        double nc0;	//initial charged Oxygen Vacancy Center

        /// <summary>
        /// The constructor assigns the five model fields directly, bypassing the change-detecting
        /// setters.
        /// </summary>
        public OTORPeakFI2(double n0, double E, double s, double sigma, double R, double N, double Am, double m0, double nc0, TempData tempData, StimLightData stimLightData)
        {
            this.setTempStimLight(tempData, stimLightData);

            this.setParameters(n0, E, s, sigma);
            this.R = R;
            this.N = N;
            this.Am = Am;
            this.m0 = m0;
            this.nc0 = nc0;
        }

        /// <summary>
        /// The base four-argument overload handles n0, E, s and sigma. The five setters then mark
        /// isChanged only for values that differ.
        /// </summary>
        public override void setParameters(double n0, double E, double s, double sigma, double R, double N, double Am, double m0, double nc0)
        {
            this.setParameters(n0, E, s, sigma);
            this.setR(R);
            this.setN(N);
            this.setAm(Am);
            this.setM0(m0);
            this.setNc0(nc0);
        }

        /// <summary>
        /// The comparison is exact, so repeating the stored value changes nothing, and a NaN always
        /// counts as a change.
        /// </summary>
        private void setR(double R)
        {
            if (this.R != R)
            {
                this.isChanged = true;
                this.R = R;
            }
        }
        private void setN(double N)
        {
            if (this.N != N)
            {
                this.isChanged = true;
                this.N = N;
            }
        }
        private void setAm(double Am)
        {
            if (this.Am != Am)
            {
                this.isChanged = true;
                this.Am = Am;
            }
        }
        private void setM0(double m0)
        {
            if (this.m0 != m0)
            {
                this.isChanged = true;
                this.m0 = m0;
            }
        }
        private void setNc0(double nc0)
        {
            if (this.nc0 != nc0)
            {
                this.isChanged = true;
                this.nc0 = nc0;
            }
        }

        /// <summary>
        /// Rebuilds otorPeakData. Index 0 is zero, and each later index holds Am*m*nc at the end of
        /// an interval Dt, integrated with an adaptive number of exponential substeps.
        /// </summary>
        protected override void remakeTLarray()
        {
            /////////////////////////////////////////////////////////
            //              Assign the start value                 //
            /////////////////////////////////////////////////////////
            bool isReportLogFile = false;
            // The log is always opened, and the end-of-run lines and finish message are written to
            // it regardless of the flag. With logging off, the file is deleted again at the end.
            string tempFileStr = randomString(5, false);
            string logFileName = "FI2_" + tempFileStr + ".csv";
            string OslFileName = "FI2_" + tempFileStr + "_TL.csv";

            StreamWriter logFile = new StreamWriter(logFileName, false);
            string msg;

            GraphCtrl.SystemTimer sysTimer = new GraphCtrl.SystemTimer();
            sysTimer.Start();
                        
            bool isOverInf = false;
            // The numArray points span calcTime in numArray-1 equal intervals; for example, 100
            // over 101 points gives Dt = 1.
            double Dt = calcTime / (OTORPeak.numArray - 1);

            if (isReportLogFile)
            {
                msg = string.Format("Log File Create {0:G}, Log Full Iteration", DateTime.Now);
                logFile.WriteLine(msg);

                msg = string.Format("R, Am, An, s, E, sigma, N, n0, m0, nc0, q0");
                logFile.WriteLine(msg);

                msg = string.Format("{0:G}, {1:E}, {2:E}, {3:E}, {4:G}, {5:E}, {6:E}, {7:E}, {8:E}, {9:G}, {10:G}", R, Am, R * Am, s, E, sigma, N, n0, m0, nc0, m0 - n0 - nc0);
                logFile.WriteLine(msg);

                msg = string.Format("Dt={0:G}", Dt);
                logFile.WriteLine(msg);

                msg = string.Format("path, #iter, t, dt, m, (m0 - m), n, (n0 - n), nc, p, TL, q, q - q0, m-n-nc-q0, index, qD, Math.Abs(qD / refQ),  alpha, beta, gamma, rho, eta");
                logFile.WriteLine(msg);
            }

            double m_prev = m0;
            double n_prev = n0;
            double nc_prev = nc0;
            // q0, the value of m - (n + nc) that exact integration keeps, serves as the log's
            // baseline.
            double qDy_prev = m0 - (n0 + nc0);
            // The largest starting population turns the conservation error into a relative figure
            // for choosing the substep count.
            double refQ = Math.Max(n0, Math.Max(nc0, m0));

            /////////////////////////////////////////////////////////
            //           Calculate and Show Result                 //
            /////////////////////////////////////////////////////////
            double tm = 0;

            // This is the starting substep count. It is revised after every interval, so it
            // governs only the first one.
            int localIter = 20;
            int globalIter = 0;

            // These hold the last coefficients so the log can print them after the inner loop.
            double p = 0;
            double TLarea = 0;
            double alpha = 0;
            double beta = 0;
            double gamma = 0;
            double rho = 0;
            double eta = 0;

            otorPeakData[0] = 0;

            for (int index = 1; index < OTORPeak.numArray; index++)
            {
                //////////////////////////////////
                //     Update at Each Dt step   //
                //////////////////////////////////
                double dt = Dt / localIter;

                // The _next locals are the running state inside the interval and the _sum locals
                // its accumulated increments, both reset at each interval. dt = Dt/localIter uses
                // the count chosen after the previous interval.
                double tm_next = tm;
                double nc_next = nc_prev;
                double n_next = n_prev;
                double m_next = m_prev;

                double dtm_sum = 0;
                double dnc_sum = 0;
                double dn_sum = 0;
                double dm_sum = 0;

                for (int n_ops = 0; n_ops < localIter; n_ops++)
                {
                    // p is taken at the substep midpoint and held for both passes.
                    p = pFtn(tm_next + dt / 2);
                    // With these frozen coefficients, dnc/dt = beta - alpha*nc, dn/dt = rho -
                    // eta*n and dm/dt = -gamma*m. For example, beta - alpha*nc expands to p*n -
                    // (R*Am*(N - n) + Am*m)*nc.
                    beta = p * n_next;
                    alpha = R * Am * (N - n_next) + Am * m_next;
                    gamma = Am * nc_next;
                    rho = R * Am * N * nc_next;
                    eta = p + R * Am * nc_next;

                    // This is the exact change over dt with the coefficients fixed: nc moves
                    // toward beta/alpha by the factor exp(-alpha*dt) - 1, n moves toward rho/eta
                    // and m toward zero. For example, nc = 1, beta/alpha = 0 and alpha*dt = 0.1
                    // give dnc1 = exp(-0.1) - 1 ≈ -0.095.
                    double dnc1 = (nc_next - beta / alpha) * expMinus1Ftn(-alpha * dt);
                    double dn1 = (n_next - rho / eta) * expMinus1Ftn(-eta * dt);
                    double dm1 = m_next * expMinus1Ftn(-gamma * dt);

                    // dnc2 and dn2 are the mean changes from the start value over the substep,
                    // since the average of exp(-a*t) - 1 over [0, dt] is -(exp(-a*dt) - 1)/(a*dt)
                    // - 1. With a*dt = 0.1 this factor is about -0.048, roughly half of -0.095.
                    double dnc2 = -dnc1 / alpha / dt - (nc_next - beta / alpha);
                    double dn2 = -dn1 / eta / dt - (n_next - rho / eta);
                    // When gamma is 0, dm1 is also 0 and the expression would be 0/0. The limit of
                    // the mean change is 0, so that value is used.
                    double dm2 = gamma == 0 ? 0 : -dm1 / gamma / dt - m_next;

                    // The coefficients are re-evaluated at the averaged state, while p keeps its
                    // midpoint value.
                    beta = p * (n_next + dn2);
                    alpha = R * Am * (N - (n_next + dn2)) + Am * (m_next + dm2);
                    gamma = Am * (nc_next + dnc2);
                    rho = R * Am * N * (nc_next + dnc2);
                    eta = p + R * Am * (nc_next + dnc2);

                    // The increments are recomputed from the substep's start state with the
                    // corrected coefficients, replacing the first-pass values.
                    dnc1 = (nc_next - beta / alpha) * expMinus1Ftn(-alpha * dt);
                    dn1 = (n_next - rho / eta) * expMinus1Ftn(-eta * dt);
                    dm1 = m_next * expMinus1Ftn(-gamma * dt);

                    dtm_sum += dt;
                    dnc_sum += dnc1;
                    dn_sum += dn1;
                    dm_sum += dm1;

                    // State is rebuilt from the state at the start of this Dt step plus accumulated
                    // sums rather than by adding each increment onto the previous substep.
                    tm_next = tm + dtm_sum;
                    nc_next = nc_prev + dnc_sum;
                    n_next = n_prev + dn_sum;
                    m_next = m_prev + dm_sum;

                    // The end condition is m below 1e-10, or both n and nc below it. The flag is
                    // acted on only once the interval's substeps are all done.
                    bool isFinished = (nc_next < 1.0E-10 && n_next < 1.0E-10) || m_next < 1.0E-10;

                    if (isFinished)
                    {
                        isOverInf = true;
                    }

                }
                // Time is set from the index rather than summed, so substep rounding does not
                // carry across intervals.
                tm = Dt * index;

                nc_prev += dnc_sum;
                n_prev += dn_sum;
                m_prev += dm_sum;

                double qDy = m_prev - (n_prev + nc_prev);
                // Exact equations leave m - (n + nc) unchanged, so the net change of that quantity
                // over this interval measures the integration error.
                double qDy_error = dm_sum - (dn_sum + dnc_sum);

                // The (int) cast truncates toward zero. A relative error of 1e-12 gives -12 and
                // the count drops by 5, while 1e-5 gives -5 and the count rises by 2. Errors near
                // 1e-7 leave it unchanged, and the new count applies from the next interval.
                int tmp = (int)Math.Log10(Math.Abs(qDy_error / refQ));
                localIter += tmp + 7;
                // The count is kept at 10 or more, and any value above 500 is set to 200.
                if (localIter < 10) localIter = 10;
                else if (localIter > 500) localIter = 200;

                // This adds the count just chosen, which is the one the next interval will use.
                globalIter += localIter;

                otorPeakData[index] = Am * m_prev * nc_prev;
                // The glow area is a rectangle sum of each sample times Dt, reported only in the
                // log.
                TLarea += otorPeakData[index] * Dt;

                if (isReportLogFile)
                {
                    msg =
                        string.Format("{0:G},{1:G},{2:G},{3:G},{4:G},{5:G},{6:G},{7:G},{8:G}, {9:G}, {10:G},{11:G},{12:G},{13:G},{14:G}, {15:G}, {16:G}, {17:G}, {18:G}, {19:G}, {20:G}, {21:G}",
                        index,
                        localIter,
                        tm,
                        dt,
                        m_prev,
                        m0 - m_prev,
                        n_prev,
                        n0 - n_prev,
                        nc_prev,
                        p,
                        otorPeakData[index],
                        qDy,
                        qDy - qDy_prev,
                        m_prev - (n_prev + nc_prev) - qDy_prev,
                        tmp, qDy_error, Math.Abs(qDy_error / refQ),
                        beta,
                        alpha,
                        gamma,
                        rho,
                        eta);
                    logFile.WriteLine(msg);
                }

                // After the end condition fires, all later samples are set to zero and integration
                // stops.
                if (isOverInf)
                {
                    for (int i = (index + 1); i < OTORPeak.numArray; i++)
                    {
                        otorPeakData[i] = 0;
                    }
                    msg = string.Format("Finished : All electron Exhausted");
                    logFile.WriteLine(msg);
                    break;
                }
            }
            // Clearing the flag marks the array as current for these parameters.
            isChanged = false;
            long ellapsed = sysTimer.GetElapsedTime(GraphCtrl.SystemTimer.TIME_UNIT.MicroSec, true);

            logFile.WriteLine(string.Format("FI2 ellapsed Time(us): {0:G}",ellapsed));
            logFile.WriteLine(string.Format("total Iter: {0:G}",globalIter));
            logFile.WriteLine(string.Format("total Glow: {0:G}",TLarea));
            logFile.Close();

            // File.Delete does not throw for a missing file. This matters for the TL file, which
            // is never created while logging is off.
            if (!isReportLogFile)
            {
                File.Delete(logFileName);
                File.Delete(OslFileName);
            }

            if (isReportLogFile)
            {
                reportTLData(OslFileName);
            }
        }


        /// <summary>
        /// Writes "index,value" per sample followed by the plain sum of the samples. The sum is not
        /// scaled by Dt, unlike TLarea.
        /// </summary>
        private void reportTLData(string fileName)
        {
            StreamWriter tlPlotData = new StreamWriter(fileName, false);
            string msg;

            double oslSum = 0;
            for (int i = 0; i < otorPeakData.Length; i++)
            {
                msg = string.Format("{0:G},{1:G}", i, otorPeakData[i]);
                tlPlotData.WriteLine(msg);
                oslSum += otorPeakData[i];
            }

            msg = string.Format("Sum:, {0:E6}", oslSum);
            tlPlotData.WriteLine(msg);
            tlPlotData.Close();
        }

        /// <summary>
        /// Returns exp(x) - 1. For |x| below 1e-4 it uses the Taylor series through x^5/120,
        /// avoiding the cancellation in subtracting 1 from a number very close to 1. For example, x
        /// = 1e-5 gives about 1.000005e-5.
        /// </summary>
        private double expMinus1Ftn(double x)
        {
            if (-0.0001 < x && x < 0.0001)
            {
                return (x * (1 + x * (0.5 + x * (1.0 / 6 + x * (1.0 / 24 + x / 120)))));
            }
            else
            {
                return Math.Exp(x) - 1;
            }
        }
        #region previous calc method

        /// <summary>
        /// Integrates over a transformed variable with adaptive step dx, then interpolates the
        /// points onto the uniform time grid. It is not called.
        /// </summary>
        private void remakeTLarrayBackup()
        {
            bool isReportLogFile = true;

            // The log name is "logFile" followed by seven random uppercase letters and ".txt".
            StreamWriter logFile = new StreamWriter("logFile" + this.randomString(7, false) + ".txt", false);
             string msg;

            GraphCtrl.SystemTimer sysTimer = new GraphCtrl.SystemTimer();
            sysTimer.Start();

            double Dt = this.calcTime / (OTORPeak.numArray - 1);

            double m_prev = this.m0;
            double n_prev = this.n0;
            double nc_prev = this.nc0;

            // Collects (time, intensity) points at uneven times for the interpolation at the end.
            List<Vector> logVector = new List<Vector>();
            double tm = 0;

            // Here tm is the integration variable x, not time. Since dm/dt = -Am*m*nc, m =
            // m0*exp(-Am*x) with dx = nc*dt, and ncDy collects real time through dt = dx/nc.
            double dx = 0.1;
            double q0 = m0 - n0 - nc0;
            double ncDy = 0;
            double qDy = 0;

            if (isReportLogFile)
            {
                msg = string.Format("Log File Create {0:G}", DateTime.Now);
                logFile.WriteLine(msg);

                msg = string.Format("R={0:G}, Am={1:E}, An={2:E}, s={3:E}, E={4:G}, N={5:E}, n0={6:E}, m0={7:E}, nc0={8:G}, q0={9:G}", R, Am, R * Am, s, E, N, n0, m0, nc0, q0);
                logFile.WriteLine(msg);

                msg = string.Format("dx={0:G}, Dt={1:G}", dx, Dt);
                logFile.WriteLine(msg);
            }

            // The curve starts at time 0 with intensity 0.
            logVector.Add(new Vector(ncDy, qDy));
            tm += dx;

            // The first step is a single Euler step in x. nc is then estimated from m0*nc0/m
            // scaled by p(t)/p(0) rather than from conservation.
            m_prev = m0 * Math.Exp(-Am * tm);
            double dm = (1 / nc_prev) * dx;

            n_prev += Ftn(ncDy, n_prev, nc_prev) * dx;
            ncDy += dm;

            nc_prev = m0 * nc0 / m_prev * (pFtn(ncDy) / pFtn(0));
            
            qDy = Am * m_prev * nc_prev;

            logVector.Add(new Vector(ncDy, qDy));
            double qDyError = (m_prev - n_prev - nc_prev) - q0;

            if (isReportLogFile)
            {
                msg = string.Format("x,dx, t, dt, m, (m0 - m), n, (n0 - n), nc, dq, ncPrime, nPrime, Log_m, a, b, c");
                logFile.WriteLine(msg);

                msg = string.Format("{0:G},{1:G},{2:G},{3:G},{4:E},{5:G},{6:E},{7:G},{8:G}, {9:G} ", tm, dx, ncDy, dm, m_prev, m0 - m_prev, n_prev, n0 - n_prev, nc_prev, qDyError);
            }

            // Each pass advances x by dx with one predictor and three corrector passes. n uses Ftn
            // as dn/dx, time uses 1/nc as dt/dx, and nc is always taken from conservation as m - n
            // - q0.
            while (true)
            {
                tm += dx;
                m_prev = m0 * Math.Exp(-Am * tm);

                double f1 = Ftn(ncDy, n_prev, nc_prev);
                double ncPce1 = ncDy + (1 / nc_prev) * dx;
                double nPce1 = n_prev + f1 * dx;
                double q1 = m_prev - nPce1 - q0;

                double ncDy1 = ncDy + (1 / nc_prev + 1 / q1) * dx / 2;
                double nP2 = n_prev + (f1 + Ftn(ncPce1, nPce1, q1)) * dx / 2;
                double q2 = m_prev - nP2 - q0;

                double ncDy2 = ncDy + (1 / nc_prev + 1 / q2) * dx / 2;
                double nP3 = n_prev + (f1 + Ftn(ncDy1, nP2, q2)) * dx / 2;
                double q3 = m_prev - nP3 - q0;

                double ncDy3 = ncDy + (1 / nc_prev + 1 / q3) * dx / 2;
                double nP4 = n_prev + (f1 + Ftn(ncDy2, nP3, q3)) * dx / 2;
                double q4 = m_prev - nP4 - q0;

                // dm here is the amount of real time covered by this step in x.
                dm = ncDy3 - ncDy;
                ncDy = ncDy3;
                n_prev = nP4;
                nc_prev = q4;

                qDyError = m_prev - n_prev - nc_prev - q0;

                if (isReportLogFile)
                {
                    msg = string.Format("{0:G},{1:G},{2:G},{3:G},{4:E10},{5:G},{6:E10},{7:G},{8:G},{9:G}", tm,//1
                    dx,//2
                    ncDy, //3
                    dm,//4
                    m_prev, //5
                    m0-m_prev,//6
                    n_prev,//7
                    n0-n_prev,//8
                    q4,     //9
                    qDyError);//10
                    logFile.WriteLine(msg);
                }

                // The loop stops once n reaches zero or below, before this step's point is added.
                if (n_prev <= 0) break;

                qDy = Am * m_prev * q4;
                logVector.Add(new Vector(ncDy, qDy));

                // Step control in x: dx halves when a step covered more than 0.1 of time and
                // doubles when it covered less than 0.01.
                if (dm > 0.1) dx /= 2;
                else if (dm < 0.01) dx *= 2;

                // Integration ends once the accumulated time reaches calcTime.
                if (ncDy >= calcTime)
                {
                    break;
                }
            }

            long ellapsed = sysTimer.GetElapsedTime(GraphCtrl.SystemTimer.TIME_UNIT.MicroSec, true);

            logFile.WriteLine(string.Format("FI2 ellapsed Time(us): {0:G}", ellapsed));

            logFile.Close();
            
            //linear normalization
            int index = 0;
            // Maps the uneven points onto the grid i*Dt. index advances until logVector[index].X
            // passes the sample time, so the sample lies between entries index-1 and index.
            // Samples beyond the last point become 0.
            bool isOverInfinite = false;

            for (int i = 0; i < otorPeakData.Length; ++i)
            {
                double time = i * Dt;
                while (isOverInfinite == false && time >= logVector[index].X)
                {
                    ++index;
                    if (index >= logVector.Count)
                    {
                        isOverInfinite = true;
                        break;
                    }
                }

                if (isOverInfinite == false)
                {
                    double x1 = logVector[index - 1].X;
                    double x2 = logVector[index].X;
                    double y1 = logVector[index - 1].Y;
                    double y2 = logVector[index].Y;
                    // This is linear interpolation. For example, x1 = 1, x2 = 2, y1 = 10, y2 = 20
                    // and time 1.5 give 0.5*10 + 0.5*20 = 15.
                    otorPeakData[i] = ((time - x2) / (x1 - x2)) * y1 + ((time - x1) / (x2 - x1)) * y2;
                }
                else
                {
                    otorPeakData[i] = 0;
                }
            }
            // Clearing the flag marks the array as current for these parameters.
            this.isChanged = false;

            return;
        }
        #endregion

        /// <summary>
        /// Builds size uppercase letters from codes 65 to 90 using one Random instance, pausing at
        /// least a millisecond per letter.
        /// </summary>
        private string randomString(int size, bool lowerCase)
        {
            StringBuilder builder = new StringBuilder();
            Random random = new Random();
            char ch;

            for (int index = 0; index < size; index++)
            {
                System.Threading.Thread.Sleep(1);
                ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
                builder.Append(ch);
            }
            if (lowerCase)
                return builder.ToString().ToLower();
            return builder.ToString();
        }

        /// <summary>
        /// Returns a, b and c of y = a*x^2 + b*x + c through three points by eliminating b between
        /// the differences from point 1. The X values must be distinct. For example, (0,0), (1,1)
        /// and (2,4) give a = 2/2 = 1, b = 0 and c = 0.
        /// </summary>
        private double[] CalcQuadraticCoef(double X1, double X2, double X3, double Y1, double Y2, double Y3)
        {
            double[] coef = new double[3];
            coef[0] = ((Y2 - Y1) * (X1 - X3) + (Y3 - Y1) * (X2 - X1)) / ((X1 - X3) * (X2 * X2 - X1 * X1) + (X2 - X1) * (X3 * X3 - X1 * X1));
            coef[1] = (Y2 - Y1 - coef[0] * (X2 * X2 - X1 * X1)) / (X2 - X1);
            coef[2] = Y1 - coef[0] * X1 * X1 - coef[1] * X1;
            return coef;
        }

        /// <summary>
        /// Rate draining n: the thermal term when only tempData is set, sigma times light when only
        /// stimLightData is set, their sum when both are set, and 0 otherwise.
        /// </summary>
        private double pFtn(double tm)
        {
            double p = 0;
            if (this.tempData !=null && this.stimLightData == null)
            {
                double temp = tempData.getTemp(tm);
                p = (s * TLmath.Boltzman(E, temp));
            }
            else if (this.tempData == null && this.stimLightData != null)
            {
                double stim = this.stimLightData.getStimLight(tm);
                p = (sigma * stim);
            }
            else if (this.tempData != null && this.stimLightData != null)
            {
                double temp = tempData.getTemp(tm);
                double stim = this.stimLightData.getStimLight(tm);
                p = (s * TLmath.Boltzman(E, temp) + sigma * stim);
            }
            return p;
        }

        #region funtion for quasi solution

        /// <summary>
        /// This is dn/dx for the backup scheme, that is, dn/dt divided by nc: (-p*n + R*Am*(N -
        /// n)*nc)/nc. Callers pass real time, not x, as the first argument.
        /// </summary>
        private double Ftn(double tm, double nm, double ncm)
        {
            return (-pFtn(tm) * nm / ncm + R * Am * (N - nm));
        }

        #endregion
    }
}
