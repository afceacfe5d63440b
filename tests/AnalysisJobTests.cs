/*
 * Fits a synthetic first-order glow curve through the main form's Deconvolution handler, reading
 * the dialog's status before and after iterating. It also checks that a composer's XML keeps what
 * a project needs and that the fitting method survives a registry save. Each fitting test copies a
 * fresh OptimaProtocol into the form's registry, changes only the fields it studies, and hands Fit
 * to Ui.Answer before clicking the handler. The registry test deletes the settings key afterwards
 * only if it was absent at the start.
 */
using System;
using System.Collections;
using System.Linq;
using System.Xml;
using Microsoft.Win32;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TlOslData;
using TlOslFtn;
using Optimize;
using Xunit;

namespace Tests
{
    /// <summary>The Analysis menu's job (Deconvolution through OptimaDialog), and the stored names projects and settings rest on.</summary>
    public class AnalysisJobTests
    {
        /// <summary>A first-order TL peak (n0 1e9, E 1.2 eV, s 1e13) as the program's own model and instrument give it, 300..600 K at 10 K/s.</summary>
        static string FirstOrderPeak()
        {
            OTORPeak peak = new OTORPeak1OK(1e9, 1.2, 1e13, 0, new TempData(10, 300, 30), null);
            StringBuilder sb = new StringBuilder();
            // Takes 61 samples, every 5 K from 300 to 600 inclusive, each read at the time the 10
            // K/s ramp reaches t, so 450 K is read at (450 - 300) / 10 = 15 s; a line holds the
            // temperature, a space, then the instrument's measured value.
            for (int t = 300; t <= 600; t += 5)
                sb.AppendLine(t + " " + new Instrument().getMeasVal(peak.getValue((t - 300) / 10.0), t));
            return sb.ToString();
        }

        /// <summary>Presses Iterate, waits for the search to end, keeps the status line, then closes with the given button.</summary>
        static Action<Form> Fit(string close, string[] status)
        {
            return f =>
            {
                status[0] = Ui.Get<Label>(f, "lbTolerate").Text;
                Ui.Press("Iterate")(f);
                // Polls up to 6000 times with 5 ms sleeps, at least about 30 s, until the caption
                // returns to "&Iterate"; Application.DoEvents lets queued messages, the caption
                // change included, be handled while waiting. If the limit runs out, the status is
                // still read and the dialog closed.
                for (int i = 0; i < 6000 && Ui.Get<Button>(f, "btIterate").Text != "&Iterate"; i++) { Application.DoEvents(); Thread.Sleep(5); }
                status[1] = Ui.Get<Label>(f, "lbTolerate").Text;
                // The tests expect "Ok (Keep)" to keep the fitted values and "Cancel (Discard)" to
                // restore the starting ones.
                Ui.Press(close)(f);
            };
        }

        [Fact]
        public void DeconvolutionFitsAFirstOrderPeakOkKeepsCancelRestores()
        {
            Form main = Ui.WithGlowData("firstorder.txt", FirstOrderPeak());
            Ui.Get<TolAnal.TLRegistry>(main, "registry").optimaProtocol.Copy(new OptimaProtocol()); // shipped fit settings, whatever the registry holds
            Composer composer = Ui.Composer(main);
            ToolStripMenuItem deconvolution = Ui.Get<ToolStripMenuItem>(main, "tmiDeconvolution");
            // The menu is opened before and after Ui.AddTrap, because Deconvolution must be
            // disabled while there is no trap and enabled once there is one.
            Ui.OpenMenu(main, "tmiAnalysis");
            Assert.False(deconvolution.Enabled);
            Ui.AddTrap(main);
            Ui.OpenMenu(main, "tmiAnalysis");
            Assert.True(deconvolution.Enabled);
            Parameter energy = composer.material.otorList[0].param[0];
            double start = composer.getAllError(), startE = energy.val;

            string[] status = new string[2];
            Ui.Answer(Fit("Cancel (Discard)", status));
            Ui.Click(main, "tmiDeconvolution_Click");
            // After Cancel, status[1] still shows the deviation the search reached, yet the energy
            // and the total error must equal their starting values to 9 decimal places.
            Assert.StartsWith("Dev=2.02", status[0]);
            Assert.StartsWith("Dev=0.000", status[1]);
            Assert.Equal(startE, energy.val, 9);
            Assert.Equal(start, composer.getAllError(), 9);

            Ui.Get<TolAnal.TLRegistry>(main, "registry").optimaProtocol.Tolerance = 0; // the last round searches on past the best point
            Ui.Get<TolAnal.TLRegistry>(main, "registry").optimaProtocol.RandomLoop = 2;
            Ui.Answer(Fit("Ok (Keep)", status));
            Ui.Click(main, "tmiDeconvolution_Click");
            Assert.True(composer.getAllError() < 0.001);
            // The figure of merit is rounded to three decimals, e.g. 0.01234 gives
            // Math.Round(12.34) / 1000 = 0.012, so the status must end with "FOM=0.012%".
            Assert.EndsWith("FOM=" + Math.Round(composer.getFOMvalue() * 1000) / 1000 + "%", status[1]);
            // After Ok the fitted energy must lie within 0.01 of the 1.2 the curve was built with.
            Assert.InRange(energy.val, 1.19, 1.21);
            main.Dispose();
        }

        [Fact]
        public void DeconvolutionWithTheHessianMethodLowersDev()
        {
            Form main = Ui.WithGlowData("firstorder.txt", FirstOrderPeak());
            OptimaProtocol protocol = Ui.Get<TolAnal.TLRegistry>(main, "registry").optimaProtocol;
            protocol.Copy(new OptimaProtocol());
            protocol.optimaMethod = OptimaMethod.Hessian;
            protocol.RandomLoop = 3; // ends before the 4th round's simplex refinements
            Ui.AddTrap(main);

            string[] status = new string[2];
            Ui.Answer(Fit("Ok (Keep)", status));
            Ui.Click(main, "tmiDeconvolution_Click");
            Assert.StartsWith("Dev=2.02", status[0]);
            Assert.StartsWith("Dev=0.000", status[1]);
            main.Dispose();
        }

        [Fact]
        public void DeconvolutionKeepsTheSimplexLastStepAndRedrawsOnTheUiThread()
        {
            Form main = Ui.WithGlowData("firstorder.txt", FirstOrderPeak());
            OptimaProtocol protocol = Ui.Get<TolAnal.TLRegistry>(main, "registry").optimaProtocol;
            protocol.Copy(new OptimaProtocol());
            protocol.RandomLoop = 1;
            protocol.simplexProtocol.InternalLoop = 8; // the 8th step finds the best point (Dev=0.4532..., the 7th leaves 0.5253...)
            Ui.AddTrap(main);

            string[] status = new string[2];
            bool offUiThread = false;
            Ui.Answer(f =>
            {
                // Each graph or-s into the flag whether it was invalidated from a thread other
                // than its own, so a single off-thread redraw keeps it true.
                foreach (Control graph in Ui.Get<Control[]>(f, "gdGraph"))
                    graph.Invalidated += delegate { offUiThread |= graph.InvokeRequired; };
                Fit("Cancel (Discard)", status)(f);
            });
            Ui.Click(main, "tmiDeconvolution_Click");
            Assert.StartsWith("Dev=0.4532", status[1]);
            Assert.False(offUiThread);
            main.Dispose();
        }

        /// <summary>What a project must keep (lowerVal and upperVal are written but, by design, not read back).</summary>
        static string Kept(XmlElement composer)
        {
            // Joins with spaces, in document order, the texts of the listed attributes and
            // elements anywhere in the subtree, so two composers match only when these values
            // agree and appear in the same order.
            return string.Join(" ", composer.SelectNodes(".//@kind|.//@heatingMethod|.//@isFixed|.//val|.//minVal|.//maxVal|.//k").Cast<XmlNode>().Select(n => n.InnerText));
        }

        [Fact]
        public void ProjectXmlKeepsKineticModelsValuesAndHeatingMethodNames()
        {
            Composer composer = new Composer(new Material(), new Instrument());
            composer.setTempProtocol(new TempProtocol());
            // Forty points, t = 0..39, with glow 10 + t(40 - t), e.g. 410 at t = 20.
            double[] time = Enumerable.Range(0, 40).Select(i => (double)i).ToArray(), glow = time.Select(t => 10 + t * (40 - t)).ToArray();
            // The three data sets differ only in temperature: 5 per step, 5 per step plus a
            // sawtooth of 2.2 × (t mod 10), and t²/4; the assertion below expects them stored as
            // Linear, QuasiLinear and Random.
            composer.addData(new GlowData(new Exposure(0), time.Select(t => 300 + 5 * t).ToArray(), glow, new TempProtocol()));
            composer.addData(new GlowData(new Exposure(0), time, time.Select(t => 300 + 5 * t + 2.2 * (t % 10)).ToArray(), glow, new TempProtocol()));
            composer.addData(new GlowData(new Exposure(0), time, time.Select(t => 300 + t * t / 4).ToArray(), glow, new TempProtocol()));
            OTORKineticModel[] models = { OTORKineticModel.OK1, OTORKineticModel.OK2, OTORKineticModel.GOK, OTORKineticModel.MOK,
                OTORKineticModel.GA, OTORKineticModel.GA2, OTORKineticModel.FI_sca, OTORKineticModel.FI2 };
            for (int i = 0; i < models.Length; i++)
            {
                OTOR trap = new OTOR(models[i], 0.9 + i / 10.0);
                // Even-numbered traps fix their second parameter, so both isFixed values get
                // written.
                trap.param[1].isFixed = i % 2 == 0;
                composer.addOTOR(i, trap, new ArrayList(composer.exposureList.Select(x => Exposure.getDefaultExpParameter()).ToArray()));
                // Trap i's n0 on exposure i mod 3 is set to 2e6 × (i + 1), e.g. trap 4 puts 1e7 on
                // the second exposure.
                composer.exposureList[i % 3].n0List[i].val = 2e6 * (i + 1);
            }
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(composer.ToXML(doc, false));
            Assert.Equal(new[] { "Linear", "QuasiLinear", "Random" }, doc.SelectNodes("//glowData/@heatingMethod").Cast<XmlNode>().Select(a => a.Value));

            Composer read = new Composer(new Material(), new Instrument());
            read.setTempProtocol(new TempProtocol());
            // A fresh composer reads the document and writes it out again, so the comparison
            // covers both reading and writing.
            read.setFromXML(doc.DocumentElement);
            Assert.Equal(Kept(doc.DocumentElement), Kept(read.ToXML(new XmlDocument(), false)));
        }

        [Fact]
        public void OptimaMethodSurvivesTheRegistry()
        {
            bool hadSettings = Registry.CurrentUser.OpenSubKey(@"Software\QUANOVAN_TLD") != null;
            TolAnal.TLRegistry registry = new TolAnal.TLRegistry();
            try
            {
                // The last value is the method the registry loaded on creation, so the loop leaves
                // the stored setting as it found it.
                foreach (OptimaMethod method in new[] { OptimaMethod.Hessian, OptimaMethod.Both, registry.optimaProtocol.optimaMethod })
                {
                    registry.optimaProtocol.optimaMethod = method;
                    registry.saveAll();
                    Assert.Equal(method, new TolAnal.TLRegistry().optimaProtocol.optimaMethod);
                }
            }
            finally { if (!hadSettings) Registry.CurrentUser.DeleteSubKeyTree(@"Software\QUANOVAN_TLD"); }
        }
    }
}
