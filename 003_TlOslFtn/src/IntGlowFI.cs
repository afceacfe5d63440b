/*
 * Integrates a coupled rate-equation model of traps and recombination centers to fill the
 * inherited intGlowData array with a curve sampled at numArray evenly spaced times over calcTime.
 * The constructor only forwards the trap list, the center list, the starting free-carrier value
 * nc0 and the temperature and stimulation-light data to IntGlow. remakeTLarray copies each trap's
 * and center's starting values into local arrays. It then advances the populations with
 * Runge-Kutta-Fehlberg stages whose derivatives come from Ftn1 (centers) and Ftn2 (traps). The
 * intensity at each sample is the sum of An · m · nc over the centers flagged radiative, and
 * integration stops once the populations have emptied.
 */
using System;
using System.Collections.Generic;

namespace TlOslFtn
{
    public class IntGlowFI : IntGlow
    {
        public IntGlowFI(List<Trap> trapList, List<RC> rcList, double nc0, TempData tempData, StimLightData stimLightData)
            : base(trapList, rcList, nc0, tempData, stimLightData)
        {
        }

        /// <summary>
        /// Each call starts again from the n0, m0 and nc0 values stored on the traps, the centers
        /// and the base class, so nothing from an earlier call carries into the new curve.
        /// </summary>
        protected override void remakeTLarray()
        {
            double dtm;

            int itrap, icenter;
            int numTrap = trapList.Count;
            double[] E_trap = new double[numTrap];
            double[] s_trap = new double[numTrap];
            double[] sigma_trap = new double[numTrap];
            double[] A_trap = new double[numTrap];
            double[] Nt_trap = new double[numTrap];
            double[] n_trap = new double[numTrap];
            int numCenter = rcList.Count;
            double[] A_center = new double[numCenter];
            double[] n_center = new double[numCenter];
            bool[] isRadiative = new bool[numCenter];

            double nc;

            nc = nc0;
            double sumOfTrapInit = 0.0;
            // Each trap adds its starting occupancy n0 to the total; Ftn2 reads E, s, sigma, An
            // and N from trapList itself on every call.
            for (itrap = 0; itrap < numTrap; itrap++)
            {
                E_trap[itrap] = trapList[itrap].E;
                s_trap[itrap] = trapList[itrap].s;
                sigma_trap[itrap] = trapList[itrap].sigma;
                A_trap[itrap] = trapList[itrap].An;
                Nt_trap[itrap] = trapList[itrap].N;
                n_trap[itrap] = trapList[itrap].n0;
                sumOfTrapInit += n_trap[itrap];
            }
            double sumOfCenterInit = 0.0;
            // Centers add their starting occupancy m0; the isRadiative flag decides which centers
            // count toward the intensity.
            for (icenter = 0; icenter < numCenter; icenter++)
            {
                A_center[icenter] = rcList[icenter].An;
                isRadiative[icenter] = rcList[icenter].isRadiative;
                n_center[icenter] = rcList[icenter].m0;
                sumOfCenterInit += n_center[icenter];
            }

            // Output spacing: with calcTime 100 and numArray 101, dtm is 1, and each output step
            // is later split into Npass sub-steps of 0.01.
            dtm = calcTime / (numArray - 1);

            // Charge-balance residual: total center occupancy minus trapped electrons minus free
            // carriers. For example, centers 10, traps 8 and nc 2 give 0.
            double criteria = sumOfCenterInit - (sumOfTrapInit + nc);

            double tm = 0, nc_min = Math.Max(sumOfTrapInit, Math.Max(nc, sumOfCenterInit));
            // Sets the number of equal sub-steps per output interval; the step size is never
            // adapted, so accuracy rests only on dtm / Npass.
            int Npass = 100;
            bool isFull = false;
            int numIT = 0;

            double lastOTOR = 0;
            // Sample 0 comes straight from the starting populations, before any integration.
            intGlowData[0] = 0.0;

            for (icenter = 0; icenter < numCenter; icenter++)
            {
                if (isRadiative[icenter]) intGlowData[0] += A_center[icenter] * n_center[icenter] * nc;
            }
            // lastOTOR accumulates a rectangle-rule integral of the intensity, with each sample
            // weighted by dtm.
            lastOTOR = lastOTOR + (intGlowData[0] * dtm);

            double[] vk1, vk2, vk3, vk4, vk5, vk6;
            double[] yk1, yk2, yk3, yk4, yk5, yk6;
            double[] vx1;
            double[] yx1;
            vk1 = new double[numTrap];
            yk1 = new double[numCenter];
            vk2 = new double[numTrap];
            yk2 = new double[numCenter];
            vk3 = new double[numTrap];
            yk3 = new double[numCenter];
            vk4 = new double[numTrap];
            yk4 = new double[numCenter];
            vk5 = new double[numTrap];
            yk5 = new double[numCenter];
            vk6 = new double[numTrap];
            yk6 = new double[numCenter];

            // Each output step integrates from tm to tm + dtm in Npass sub-steps on trial copies,
            // so n_trap, n_center and nc change only once the whole interval is done.
            for (int it = 1; it < numArray; it++)
            {
                //
                // R-K method
                //
                double dtmTrial = dtm / Npass;
                double tmTrial = tm;
                double ncTrial = nc;
                double[] n_trapTrial = new double[numTrap];
                Array.Copy(n_trap, n_trapTrial, numTrap);
                double[] nt_centerTrial = new double[numCenter];
                Array.Copy(n_center, nt_centerTrial, numCenter);
                // tmPassed, criteriaKvar4 and the two Delta arrays hold the change accumulated
                // since the start of the interval; trial states are always rebuilt as start value
                // plus this running total.
                double tmPassed = 0;
                double criteriaKvar4 = 0;
                double[] n_trapDelta = new double[numTrap];
                double[] n_centerDelta = new double[numCenter];
                double sumOfTrapTrial, sumOfCenterTrial;
                double criteriaK1, criteriaK2, criteriaK3, criteriaK4, criteriaK5, criteriaK6, criteriaKvar;

                for (int ipass = 0; ipass < Npass; ipass++)
                {
                    // Stage 1: each derivative times dtmTrial at the current trial state. Every
                    // stage evaluates all centers with Ftn1 and all traps with Ftn2, and both use
                    // the same stage value of nc.
                    sumOfCenterTrial = 0;
                    for (icenter = 0; icenter < numCenter; icenter++)
                    {
                        yk1[icenter] = dtmTrial * Ftn1(icenter, tmTrial, nt_centerTrial[icenter], ncTrial);
                        sumOfCenterTrial += yk1[icenter];
                    }
                    sumOfTrapTrial = 0;
                    for (itrap = 0; itrap < numTrap; itrap++)
                    {
                        vk1[itrap] = dtmTrial * Ftn2(itrap, tmTrial, n_trapTrial[itrap], ncTrial);
                        sumOfTrapTrial += vk1[itrap];
                    }
                    // The free-carrier increment is the summed center change minus the summed trap
                    // change. Carriers freed from traps therefore balance carriers lost to
                    // recombination, and the residual total centers − (total traps + nc) stays
                    // fixed apart from rounding.
                    criteriaK1 = sumOfCenterTrial - sumOfTrapTrial;

                    sumOfCenterTrial = 0;
                    for (icenter = 0; icenter < numCenter; icenter++)
                    {
                        // Stages 2 to 6 use the Runge-Kutta-Fehlberg nodes 1/4, 3/8, 12/13, 1 and
                        // 1/2 with their tableau weights. The same combination is applied to the
                        // center increments yk, the trap increments vk and the nc increments
                        // criteriaK, which keeps the three consistent.
                        yk2[icenter] = dtmTrial * Ftn1(icenter, tmTrial + dtmTrial / 4.0, nt_centerTrial[icenter] + yk1[icenter] / 4.0, ncTrial + criteriaK1 / 4.0);
                        sumOfCenterTrial += yk2[icenter];
                    }
                    sumOfTrapTrial = 0;
                    for (itrap = 0; itrap < numTrap; itrap++)
                    {
                        vk2[itrap] = dtmTrial * Ftn2(itrap, tmTrial + dtmTrial / 4.0, n_trapTrial[itrap] + vk1[itrap] / 4.0, ncTrial + criteriaK1 / 4.0);
                        sumOfTrapTrial += vk2[itrap];
                    }
                    criteriaK2 = sumOfCenterTrial - sumOfTrapTrial;

                    sumOfCenterTrial = 0;
                    for (icenter = 0; icenter < numCenter; icenter++)
                    {
                        yk3[icenter] = dtmTrial * Ftn1(icenter, tmTrial + 3.0 * dtmTrial / 8.0, nt_centerTrial[icenter]
                            + 3.0 * yk1[icenter] / 32.0 + 9.0 * yk2[icenter] / 32.0, ncTrial + 3.0 * criteriaK1 / 32.0 + 9.0 * criteriaK2 / 32.0);
                        sumOfCenterTrial += yk3[icenter];
                    }
                    sumOfTrapTrial = 0;
                    for (itrap = 0; itrap < numTrap; itrap++)
                    {
                        vk3[itrap] = dtmTrial * Ftn2(itrap, tmTrial + 3.0 * dtmTrial / 8.0,
                            n_trapTrial[itrap] + 3.0 * vk1[itrap] / 32.0 + 9.0 * vk2[itrap] / 32.0, ncTrial + 3.0 * criteriaK1 / 32.0 + 9.0 * criteriaK2 / 32.0);
                        sumOfTrapTrial += vk3[itrap];
                    }
                    criteriaK3 = sumOfCenterTrial - sumOfTrapTrial;

                    sumOfCenterTrial = 0;
                    for (icenter = 0; icenter < numCenter; icenter++)
                    {
                        yk4[icenter] = dtmTrial * Ftn1(icenter, tmTrial + 12.0 * dtmTrial / 13.0, nt_centerTrial[icenter]
                            + 1932.0 * yk1[icenter] / 2197.0 - 7200.0 * yk2[icenter] / 2197.0 + 7296 * yk3[icenter] / 2197.0, ncTrial + 1932.0 * criteriaK1 / 2197.0 - 7200.0 * criteriaK2 / 2197.0 + 7296 * criteriaK3 / 2197.0);
                        sumOfCenterTrial += yk4[icenter];
                    }
                    sumOfTrapTrial = 0;
                    for (itrap = 0; itrap < numTrap; itrap++)
                    {
                        vk4[itrap] = dtmTrial * Ftn2(itrap, tmTrial + 12.0 * dtmTrial / 13.0,
                            n_trapTrial[itrap] + 1932.0 * vk1[itrap] / 2197.0 - 7200.0 * vk2[itrap] / 2197.0 + 7296 * vk3[itrap] / 2197.0, ncTrial + 1932.0 * criteriaK1 / 2197.0 - 7200.0 * criteriaK2 / 2197.0 + 7296 * criteriaK3 / 2197.0);
                        sumOfTrapTrial += vk4[itrap];
                    }
                    criteriaK4 = sumOfCenterTrial - sumOfTrapTrial;

                    sumOfCenterTrial = 0;
                    for (icenter = 0; icenter < numCenter; icenter++)
                    {
                        yk5[icenter] = dtmTrial * Ftn1(icenter, tmTrial + dtmTrial, nt_centerTrial[icenter]
                            + 439.0 * yk1[icenter] / 216.0 - 8.0 * yk2[icenter] + 3680.0 * yk3[icenter] / 513.0 - 845.0 * yk4[icenter] / 4104.0, ncTrial + 439.0 * criteriaK1 / 216.0 - 8.0 * criteriaK2 + 3680.0 * criteriaK3 / 513.0 - 845.0 * criteriaK4 / 4104.0);
                        sumOfCenterTrial += yk5[icenter];
                    }
                    sumOfTrapTrial = 0;
                    for (itrap = 0; itrap < numTrap; itrap++)
                    {
                        vk5[itrap] = dtmTrial * Ftn2(itrap, tmTrial + dtmTrial,
                            n_trapTrial[itrap] + 439.0 * vk1[itrap] / 216.0 - 8.0 * vk2[itrap] + 3680.0 * vk3[itrap] / 513.0 - 845.0 * vk4[itrap] / 4104.0, ncTrial + 439.0 * criteriaK1 / 216.0 - 8.0 * criteriaK2 + 3680.0 * criteriaK3 / 513.0 - 845.0 * criteriaK4 / 4104.0);
                        sumOfTrapTrial += vk5[itrap];
                    }
                    criteriaK5 = sumOfCenterTrial - sumOfTrapTrial;

                    sumOfCenterTrial = 0;
                    for (icenter = 0; icenter < numCenter; icenter++)
                    {
                        yk6[icenter] = dtmTrial * Ftn1(icenter, tmTrial + dtmTrial / 2.0, nt_centerTrial[icenter]
                            - 8.0 * yk1[icenter] / 27.0 + 2.0 * yk2[icenter] - 3544.0 * yk3[icenter] / 2565.0 + 1859.0 * yk4[icenter] / 4104.0 - 11.0 * yk5[icenter] / 40.0, ncTrial - 8.0 * criteriaK1 / 27.0 + 2.0 * criteriaK2 - 3544.0 * criteriaK3 / 2565.0 + 1859.0 * criteriaK4 / 4104.0 - 11.0 * criteriaK5 / 40.0);
                        sumOfCenterTrial += yk6[icenter];
                    }
                    sumOfTrapTrial = 0;
                    for (itrap = 0; itrap < numTrap; itrap++)
                    {
                        vk6[itrap] = dtmTrial * Ftn2(itrap, tmTrial + dtmTrial / 2.0,
                            n_trapTrial[itrap] - 8.0 * vk1[itrap] / 27.0 + 2.0 * vk2[itrap] - 3544.0 * vk3[itrap] / 2565.0 + 1859.0 * vk4[itrap] / 4104.0 - 11.0 * vk5[itrap] / 40.0, ncTrial - 8.0 * criteriaK1 / 27.0 + 2.0 * criteriaK2 - 3544.0 * criteriaK3 / 2565.0 + 1859.0 * criteriaK4 / 4104.0 - 11.0 * criteriaK5 / 40.0);
                        sumOfTrapTrial += vk6[itrap];
                    }
                    criteriaK6 = sumOfCenterTrial - sumOfTrapTrial;

                    yx1 = new double[numCenter];
                    vx1 = new double[numTrap];

                    // Weights 25/216, 1408/2565, 2197/4104 and −1/5 form the fourth-order Fehlberg
                    // step for nc; the same weights are applied to every center and trap below.
                    criteriaKvar = 25.0 * criteriaK1 / 216.0 + 1408.0 * criteriaK3 / 2565.0 + 2197.0 * criteriaK4 / 4104.0 - criteriaK5 / 5.0;
                    for (icenter = 0; icenter < numCenter; icenter++)
                    {
                        yx1[icenter] = 25.0 * yk1[icenter] / 216.0 + 1408.0 * yk3[icenter] / 2565.0 + 2197.0 * yk4[icenter] / 4104.0 - yk5[icenter] / 5.0;
                    }
                    for (itrap = 0; itrap < numTrap; itrap++)
                    {
                        vx1[itrap] = 25.0 * vk1[itrap] / 216.0 + 1408.0 * vk3[itrap] / 2565.0 + 2197.0 * vk4[itrap] / 4104.0 - vk5[itrap] / 5.0;
                    }

                    // The time is rebuilt as tm plus the sub-steps taken, and ncTrial as nc plus
                    // the accumulated change, rather than by incrementing the previous trial
                    // value.
                    tmPassed += dtmTrial;
                    tmTrial = tm + tmPassed;
                    criteriaKvar4 += criteriaKvar;
                    ncTrial = nc + criteriaKvar4;
                    for (itrap = 0; itrap < numTrap; itrap++)
                    {
                        n_trapDelta[itrap] += vx1[itrap];
                        // The trial value is always the committed start value plus the running
                        // delta.
                        n_trapTrial[itrap] = n_trap[itrap] + n_trapDelta[itrap];
                    }
                    for (icenter = 0; icenter < numCenter; icenter++)
                    {
                        n_centerDelta[icenter] += yx1[icenter];
                        nt_centerTrial[icenter] = n_center[icenter] + n_centerDelta[icenter];
                    }
                }
                // tm is derived from the step index rather than summed, so sub-step rounding never
                // drifts into the time base; at it = 10 with dtm 1, tm is exactly 10.
                tm = dtm * it;
                // Only here are the accumulated changes committed to nc and to the populations,
                // after all Npass sub-steps.
                nc += criteriaKvar4;
                for (itrap = 0; itrap < numTrap; itrap++)
                {
                    n_trap[itrap] += n_trapDelta[itrap];
                }
                for (icenter = 0; icenter < numCenter; icenter++)
                {
                    n_center[icenter] += n_centerDelta[icenter];
                }
                // The totals are recomputed from the committed populations, for the stop test and
                // the balance residual.
                sumOfTrapInit = 0;
                for (itrap = 0; itrap < numTrap; itrap++)
                {
                    sumOfTrapInit += n_trap[itrap];
                }
                sumOfCenterInit = 0;
                for (icenter = 0; icenter < numCenter; icenter++)
                {
                    sumOfCenterInit += n_center[icenter];
                }
                criteria = sumOfCenterInit - (sumOfTrapInit + nc);

                // numIT counts the total number of sub-steps taken.
                numIT += Npass;

                // Intensity comes from the committed state. Non-radiative centers still change
                // through Ftn1 but add nothing here.
                intGlowData[it] = 0;
                for (icenter = 0; icenter < numCenter; icenter++)
                {
                    if (isRadiative[icenter]) intGlowData[it] += A_center[icenter] * n_center[icenter] * nc;
                }
                lastOTOR = lastOTOR + (intGlowData[it] * dtm);
                // Stops when free carriers and trapped electrons are both below 1e-5, or when the
                // centers are below 1e-5. ncTrial equals the committed nc at this point, because
                // both were formed from the same start value plus criteriaKvar4. The current
                // sample keeps its value, and every later sample is set to 0.
                if ((ncTrial < 0.00001 && sumOfTrapInit < 0.00001) || sumOfCenterInit < 0.00001)
                {
                    for (int it2 = it + 1; it2 < IntGlow.numArray; it2++)
                    {
                        intGlowData[it2] = 0;
                    }
                    break;
                }
            }

            // Clearing isChanged marks intGlowData as matching the current inputs.
            isChanged = false;
        }


        /// <summary>
        /// Rate of change of a center's occupancy mm: −An · mm · ncm, depletion by recombination
        /// with free carriers.
        /// </summary>
        private double Ftn1(int iR, double tm, double mm, double ncm)
        {
            double A;            
            A = rcList[iR].An;
            return -A * mm * ncm;
        }

        /// <summary>
        /// Rate of change of a trap's occupancy nm: release −nm · pFtn(E, s, sigma, tm) from the
        /// base class, plus retrapping An · (N − nm) · ncm into empty states. Retrapping vanishes
        /// when nm equals N.
        /// </summary>
        private double Ftn2(int iT, double tm, double nm, double ncm)
        {
            double E, s, sigma, A, Nt;

            E = trapList[iT].E;
            s = trapList[iT].s;
            sigma = trapList[iT].sigma;
            A = trapList[iT].An;
            Nt = trapList[iT].N;

            return -nm * pFtn(E, s, sigma, tm) + A * (Nt - nm) * ncm;
        }
    }
}
