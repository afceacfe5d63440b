/*
 * Fills otorPeakData with the curve Am*m*nc by integrating the coupled populations m, n and nc
 * through time with Runge-Kutta-Fehlberg stages. remakeTLarray cuts each of the numArray-1 output
 * intervals into 1000 fixed substeps and calls Ftn1, Ftn2 and Ftn3 for dm/dt, dn/dt and dnc/dt.
 * Ftn2 reads the drain rate of n from pFtn, which uses the inherited tempData, stimLightData, s, E
 * and sigma. The setters raise isChanged only when a value differs, and remakeTLarray clears it
 * once the array is rebuilt. Each run writes a per-step CSV log and a TL listing that share a
 * random five-letter stem.
 */
using System;
using System.Timers;
using System.Text;
using System.IO;
using GraphCtrl;
using System.Windows;   //Vector

namespace TlOslFtn
{
    /// <summary>
    /// Finite Iteration Calculaion with Runge-Kutta 4.5
    /// </summary>
    public class OTORPeakFI : OTORPeak
    {
        /// <summary>
        /// Ftn1 and Ftn2 read R, N and Am as constants, while m0 and nc0 seed m and nc; n starts
        /// from the inherited n0. The equations keep m - n - nc fixed at q0 = m0 - n0 - nc0.
        /// </summary>
        double R;	// Correlation between OD centers and OA centers	
        double N;	// the density of OA centers;
        double Am;	// the proportinality constants between the remarkably higher nonradiative rate and the radiative rate.
        double m0;	//total electrons charge for active dosimeters
        double nc0;	//initial charged Oxygen Vacancy Center

        /// <summary>
        /// The constructor assigns the five model fields directly, so it never passes through the
        /// change-detecting setters below.
        /// </summary>
        public OTORPeakFI(double n0, double E, double s, double sigma, double R, double N, double Am, double m0, double nc0, TempData tempData, StimLightData stimLightData)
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
        /// The base four-argument overload handles n0, E, s and sigma, and the five private setters
        /// then raise isChanged only for model values that actually differ.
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
        /// The comparison is exact, so passing the stored value leaves isChanged alone while any
        /// other value, however close, marks the curve for rebuilding. A NaN never compares equal,
        /// so it always marks a change.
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
        /// Builds size uppercase letters: 26*NextDouble() lies in [0, 26), so adding 65 and
        /// flooring gives codes 65 to 90. For example, 0.5 gives 78, which is 'N'. One Random
        /// instance serves the whole string.
        /// </summary>
        private string randomString(int size, bool lowerCase)
        {
            StringBuilder builder = new StringBuilder();
            Random random = new Random();
            char ch;

            for (int index = 0; index < size; index++)
            {
                // The pause costs at least one millisecond per letter, so the five-letter stem
                // adds at least five milliseconds to each run.
                System.Threading.Thread.Sleep(1);
                ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
                builder.Append(ch);
            }
            if (lowerCase)
                return builder.ToString().ToLower();
            return builder.ToString();
        }

        /// <summary>
        /// Rebuilds otorPeakData from scratch. Index 0 is fixed at zero, and every later index
        /// holds Am*m*nc after one more interval of length Dt. The log and TL files are written as
        /// side effects.
        /// </summary>
        protected override void remakeTLarray()
        {
            /////////////////////////////////////////////////////////
            //                    Assign the start value
            /////////////////////////////////////////////////////////
            bool isReportLogFile = true;
            // Both names share the random stem, so a log and its TL listing pair up. The writers
            // open with append set to false, so an existing file of the same name is overwritten.
            string tempFileStr = randomString(5, false);
            string logFileName = "FI1_" + tempFileStr + ".csv";
            string OslFileName = "FI1_" + tempFileStr + "_TL.csv";

            StreamWriter logFile = new StreamWriter(logFileName, false);
            string msg;

            GraphCtrl.SystemTimer sysTimer = new GraphCtrl.SystemTimer();
            sysTimer.Start();

            /////////////////////////////////////////////////////////
            //                    Calculate and Show Result
            /////////////////////////////////////////////////////////
            
            bool isOverInf = false;
            // The numArray output points span calcTime, so there are numArray-1 intervals. For
            // example, calcTime 100 with 101 points gives Dt = 1.
            double Dt = this.calcTime / (OTORPeak.numArray - 1);
            // Every interval is split into this many equal substeps. With Dt = 1, each substep is
            // 0.001.
            int localIter = 1000;   //this makes RK 4.5 iteration number.

            if (isReportLogFile)
            {
                msg = string.Format("Log File Create {0:G}, Log Full Iteration", DateTime.Now);
                logFile.WriteLine(msg);

                msg = string.Format("R, Am, An, s, E, N, n0, m0, nc0, q0");
                logFile.WriteLine(msg);

                // q0 = m0 - n0 - nc0 is written here and serves as the baseline for the drift
                // column in each row.
                msg = string.Format("{0:G}, {1:E}, {2:E}, {3:E}, {4:G}, {5:E}, {6:E}, {7:E}, {8:G}, {9:G}", R, Am, R * Am, s, E, N, n0, m0, nc0, m0 - n0 - nc0);
                logFile.WriteLine(msg);

                msg = string.Format("# iteration={0:G}, Dt={1:G}", localIter, Dt);
                logFile.WriteLine(msg);

                msg = string.Format("# it, t, m, (m0 - m), n, (n0 - n), nc, m-n-nc, m-n-nc-q0, TL");
                logFile.WriteLine(msg);

            }
            
            double tm = 0;
            double m_prev = m0;
            double n_prev = n0;
            double nc_prev = nc0;
            // Only the log reads qDy_prev, where it shows how far m - n - nc has moved from its
            // starting value.
            double qDy_prev = m0 - n0 - nc0;

            // The first sample is set to zero rather than Am*m0*nc0.
            otorPeakData[0] = 0;
            for (int index = 1; index < OTORPeak.numArray; index++)
            {
                double dt = Dt / localIter;
                // mave, nave and ncave sum the substep increments, so after the inner loop they
                // hold the total change of m, n and nc over this interval.
                double mave = 0;

                // The locals starting with n are the running state inside the interval, seeded
                // from its start values. s_prev is the time elapsed within the interval.
                double ntm = tm,
                   nn = n_prev,
                   ncn = nc_prev,
                   nm = m_prev,
                   s_prev = 0,
                   nave = 0,
                   ncave = 0;


                // Each pass is one Fehlberg step. Its stages sit at offsets 0, dt/4, 3dt/8,
                // 12dt/13 and dt, and every stage evaluates all three derivatives at the same
                // trial state.
                for (int n_ops = 1; n_ops <= localIter; n_ops++)
                {
                    // m1, n1 and nc1 receive Ftn1, Ftn2 and Ftn3 (dm/dt, dn/dt and dnc/dt) times dt.
                    // The same pairing continues through every stage and into the state update below.
                    double m1 = dt * Ftn1(ntm, nm, nn, ncn);//Non-radiative, m loss
                    double n1 = dt * Ftn2(ntm, nm, nn, ncn);
                    double nc1 = dt * Ftn3(ntm, nm, nn, ncn);//Radiative, nc loss

                    double m2 = dt * Ftn1(ntm + dt / 4, nm + m1 / 4, nn + n1 / 4, ncn + nc1 / 4);
                    double n2 = dt * Ftn2(ntm + dt / 4, nm + m1 / 4, nn + n1 / 4, ncn + nc1 / 4);
                    double nc2 = dt * Ftn3(ntm + dt / 4, nm + m1 / 4, nn + n1 / 4, ncn + nc1 / 4);

                    double m3 = dt * Ftn1(ntm + 3 * dt / 8, nm + 3 * m1 / 32 + 9 * m2 / 32, nn + 3 * n1 / 32 + 9 * n2 / 32, ncn + 3 * nc1 / 32 + 9 * nc2 / 32);
                    double n3 = dt * Ftn2(ntm + 3 * dt / 8, nm + 3 * m1 / 32 + 9 * m2 / 32, nn + 3 * n1 / 32 + 9 * n2 / 32, ncn + 3 * nc1 / 32 + 9 * nc2 / 32);
                    double nc3 = dt * Ftn3(ntm + 3 * dt / 8, nm + 3 * m1 / 32 + 9 * m2 / 32, nn + 3 * n1 / 32 + 9 * n2 / 32, ncn + 3 * nc1 / 32 + 9 * nc2 / 32);

                    double m4 = dt * Ftn1(ntm + 12 * dt / 13, nm + 1932 * m1 / 2197 - 7200 * m2 / 2197 + 7296 * m3 / 2197, nn + 1932 * n1 / 2197 - 7200 * n2 / 2197 + 7296 * n3 / 2197, ncn + 1932 * nc1 / 2197 - 7200 * nc2 / 2197 + 7296 * nc3 / 2197);
                    double n4 = dt * Ftn2(ntm + 12 * dt / 13, nm + 1932 * m1 / 2197 - 7200 * m2 / 2197 + 7296 * m3 / 2197, nn + 1932 * n1 / 2197 - 7200 * n2 / 2197 + 7296 * n3 / 2197, ncn + 1932 * nc1 / 2197 - 7200 * nc2 / 2197 + 7296 * nc3 / 2197);
                    double nc4 = dt * Ftn3(ntm + 12 * dt / 13, nm + 1932 * m1 / 2197 - 7200 * m2 / 2197 + 7296 * m3 / 2197, nn + 1932 * n1 / 2197 - 7200 * n2 / 2197 + 7296 * n3 / 2197, ncn + 1932 * nc1 / 2197 - 7200 * nc2 / 2197 + 7296 * nc3 / 2197);

                    double m5 = dt * Ftn1(ntm + dt, nm + 439 * m1 / 216 - 8 * m2 + 3680 * m3 / 513 - 845 * m4 / 4104,
                                          nn + 439 * n1 / 216 - 8 * n2 + 3680 * n3 / 513 - 845 * n4 / 4104,
                                          ncn + 439 * nc1 / 216 - 8 * nc2 + 3680 * nc3 / 513 - 845 * nc4 / 4104);

                    double n5 = dt * Ftn2(ntm + dt, nm + 439 * m1 / 216 - 8 * m2 + 3680 * m3 / 513 - 845 * m4 / 4104,
                                          nn + 439 * n1 / 216 - 8 * n2 + 3680 * n3 / 513 - 845 * n4 / 4104,
                                          ncn + 439 * nc1 / 216 - 8 * nc2 + 3680 * nc3 / 513 - 845 * nc4 / 4104);

                    double nc5 = dt * Ftn3(ntm + dt, nm + 439 * m1 / 216 - 8 * m2 + 3680 * m3 / 513 - 845 * m4 / 4104,
                                          nn + 439 * n1 / 216 - 8 * n2 + 3680 * n3 / 513 - 845 * n4 / 4104,
                                          ncn + 439 * nc1 / 216 - 8 * nc2 + 3680 * nc3 / 513 - 845 * nc4 / 4104);

                    double m6 = dt * Ftn1(ntm + dt / 2, nm - 8 * m1 / 27 + 2 * m2 - 3544 * m3 / 2565 + 1859 * m4 / 4104 - 11 * m5 / 40,
                        nn - 8 * n1 / 27 + 2 * n2 - 3544 * n3 / 2565 + 1859 * n4 / 4104 - 11 * n5 / 40,
                        ncn - 8 * nc1 / 27 + 2 * nc2 - 3544 * nc3 / 2565 + 1859 * nc4 / 4104 - 11 * nc5 / 40);

                    double n6 = dt * Ftn2(ntm + dt / 2, nm - 8 * m1 / 27 + 2 * m2 - 3544 * m3 / 2565 + 1859 * m4 / 4104 - 11 * m5 / 40,
                        nn - 8 * n1 / 27 + 2 * n2 - 3544 * n3 / 2565 + 1859 * n4 / 4104 - 11 * n5 / 40,
                        ncn - 8 * nc1 / 27 + 2 * nc2 - 3544 * nc3 / 2565 + 1859 * nc4 / 4104 - 11 * nc5 / 40);

                    double nc6 = dt * Ftn3(ntm + dt / 2, nm - 8 * m1 / 27 + 2 * m2 - 3544 * m3 / 2565 + 1859 * m4 / 4104 - 11 * m5 / 40,
                        nn - 8 * n1 / 27 + 2 * n2 - 3544 * n3 / 2565 + 1859 * n4 / 4104 - 11 * n5 / 40,
                        ncn - 8 * nc1 / 27 + 2 * nc2 - 3544 * nc3 / 2565 + 1859 * nc4 / 4104 - 11 * nc5 / 40);

                    // The fourth-order Fehlberg combination uses stages 1, 3, 4 and 5 with weights
                    // 25/216, 1408/2565, 2197/4104 and -1/5, which sum to one. Stage 2 enters only
                    // through the later stages.
                    double rm = 25 * m1 / 216 + 1408 * m3 / 2565 + 2197 * m4 / 4104 - m5 / 5;
                    double rn = 25 * n1 / 216 + 1408 * n3 / 2565 + 2197 * n4 / 4104 - n5 / 5;
                    double rnc = 25 * nc1 / 216 + 1408 * nc3 / 2565+ 2197 * nc4 / 4104 - nc5 / 5;

                    s_prev += dt;
                    mave += rm;
                    nave += rn;
                    ncave += rnc;

                    // The state is rebuilt from the interval's start plus the running sums. The
                    // result is the same as adding rm, rn and rnc onto the previous substep.
                    ntm = tm + s_prev;
                    nm = m_prev + mave;
                    nn = n_prev + nave;
                    ncn = nc_prev + ncave;

                    // The run ends when m drops below 1e-10, or when n and nc both do. A NaN
                    // compares false against these thresholds, so it needs its own test. The flag
                    // acts only after the full interval, so the remaining substeps still run.
                    bool isFinished = (ncn < 1.0E-10 && nn < 1.0E-10) || nm < 1.0E-10;

                    if (isFinished)
                    {
                        isOverInf = true;
                    }
                    else if (double.IsNaN(ncn) || double.IsNaN(nn) || double.IsNaN(nm))
                    {
                        isOverInf = true;
                    }

                }

                // Time is recomputed from the index instead of being summed, so rounding in s_prev
                // does not carry from one interval to the next.
                tm = Dt * index;

                m_prev += mave;
                n_prev += nave;
                nc_prev += ncave;

                // The stored intensity Am*m*nc equals -dm/dt from Ftn1. Negative products are
                // clipped to zero.
                otorPeakData[index] = (Am * m_prev * nc_prev);

                if (otorPeakData[index] < 0) otorPeakData[index] = 0;

                if (isReportLogFile)
                {
                    // Each row holds the index, time, populations, their drops from the start, the
                    // m - n - nc columns and the intensity. The last three values are dm/dt, dn/dt
                    // and dnc/dt at the stored state.
                    msg = string.Format("{0:G}, {1:G}, {2:G}, {3:G}, {4:G}, {5:G}, {6:G}, {7:G}, {8:G}, {9:G}, {10:G}, {11:G}, {12:G}",
                        index,
                        tm,
                        m_prev,
                        m0 - m_prev,
                        n_prev,
                        n0 - n_prev,
                        nc_prev,
                        m_prev - n_prev - nc_prev,
                        m_prev - n_prev - nc_prev - qDy_prev,
                        otorPeakData[index],
                        Ftn1(tm, m_prev, n_prev, nc_prev),
                        Ftn2(tm, m_prev, n_prev, nc_prev),
                        Ftn3(tm, m_prev, n_prev, nc_prev));
                    logFile.WriteLine(msg);
                }

                // Once the end condition fires, every later sample is set to zero and the outer
                // loop stops.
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

            // Clearing the flag marks otorPeakData as matching the current parameters.
            isChanged = false;
            long ellapsed = sysTimer.GetElapsedTime(GraphCtrl.SystemTimer.TIME_UNIT.MicroSec, true);

            logFile.WriteLine(string.Format("FI:  ellapsed Time(us): {0:G}",ellapsed));
            logFile.Close();

            // The TL listing is written only after the log has been closed.
            this.reportTLData(OslFileName);
        }

        /// <summary>
        /// Writes one "index,value" line per sample and then the plain sum of all samples. The sum
        /// is not multiplied by Dt, so it equals the area only when Dt is 1.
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
        /// Gives the rate p that drains n in Ftn2. With only tempData set it is
        /// s*TLmath.Boltzman(E, T(tm)), and with only stimLightData set it is sigma times the light
        /// intensity. With both set it is their sum, and with neither it is 0, which leaves only
        /// the refill term acting on n.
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

        #region funtion for finite solution
        /// <summary>
        /// dm/dt
        /// </summary>
        private double Ftn1(double tm, double mm, double nm, double ncm)
        {
            // m falls in proportion to both m and nc, so m stays fixed while nc is zero.
            return (-Am * mm * ncm);
        }
        /// <summary>
        /// dn/dt
        /// </summary>
        private double Ftn2(double tm, double mm, double nm, double ncm)
        {
            // n loses n*p(tm) and gains R*Am*(N - n)*nc. The gain vanishes once n reaches N or nc
            // reaches zero.
            return (-nm * pFtn(tm) + R * Am * (N - nm) * ncm );
        }
        /// <summary>
        /// dnc/dt
        /// </summary>
        private double Ftn3(double tm, double mm, double nm, double ncm)
        {
            // dnc/dt is set so that d(m - n - nc)/dt is zero, keeping m - n - nc constant.
            return (Ftn1(tm, mm, nm, ncm) - Ftn2(tm, mm, nm, ncm));
        }
        /// <summary>
        /// These variants take the logarithms of the populations as arguments; they are not called.
        /// </summary>
        private double Ftn1Ln(double tm, double mm, double nm, double ncm)
        {
            // With ncm holding ln nc, this is d(ln m)/dt = (dm/dt)/m = -Am*nc. The mm argument is
            // not read.
            return (-Am * Math.Exp(ncm));
        }

        private double Ftn2Ln(double tm, double mm, double nm, double ncm)
        {
            // This is d(ln n)/dt = -p + R*Am*(N - n)*nc/n, because N*exp(ncm - nm) = N*nc/n and
            // exp(ncm) = nc.
            double val = (-pFtn(tm) +R * Am * (N*Math.Exp(ncm-nm) - Math.Exp(ncm)));
            return val;
        }

        private double Ftn3Ln(double tm, double mm, double nm, double ncm)
        {
            // This is d(ln nc)/dt = (dm/dt - dn/dt)/nc = -Am*m + p*n/nc - R*Am*(N - n), written
            // with exponentials of the log arguments.
            return (-Am * Math.Exp(mm) + pFtn(tm) * Math.Exp(nm-ncm) - R * Am * (N - Math.Exp(nm)));
        }
        #endregion
    }
}
