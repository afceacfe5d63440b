/*
 * Runs the main form's File-menu handlers end to end, by handler name or menu item, and checks
 * what they do to the composer's treatment list, its modified flag, the window title and the files
 * written. The tests cover adding glow data from text in several column layouts, New, Open, Save
 * and Save As of projects, saving glow data and materials, the recent-project list and Exit.
 * SavedProject and Columns build inputs that other tests reopen or add, and GlowElement compares
 * saved files. The three tests that note whether the registry settings key existed delete it
 * afterwards only if it did not.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using TlOslData;
using TlOslFtn;
using TlOslUserCtrl;
using Xunit;

namespace Tests
{
    /// <summary>The File menu's jobs, run through MainForm's own handlers and dialogs.</summary>
    public class FileJobTests
    {
        /// <summary>
        /// The dialog answer is set up before the click, because the handler itself opens the save
        /// dialog.
        /// </summary>
        static void Save(Form main, string handler, string path)
        {
            Ui.Answer(Ui.File(Ui.Get<FileDialog>(main, "saveFileDialog"), path, 1));
            Ui.Click(main, handler);
        }

        /// <summary>A project of one data set saved to name.tlp.</summary>
        static string SavedProject(string name)
        {
            Form main = Ui.WithGlowData(name + ".txt");
            string tlp = Ui.TempFile(name + ".tlp");
            Save(main, "tmiSaveProject_Click", tlp);
            // A successful save clears the modified flag, whereas the unwritable-file test expects
            // it to stay set when saving fails.
            Assert.False(Ui.Composer(main).isModified);
            main.Dispose();
            return tlp;
        }

        /// <summary>The root element of a saved file, without the dated comment before it.</summary>
        static string GlowElement(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            return doc.DocumentElement.OuterXml;
        }

        /// <summary>The glow curve of Ui.GlowText in columns picked by format from {0} time, {1} temperature, {2} intensity.</summary>
        static string Columns(string format)
        {
            return string.Concat(Ui.GlowText().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(line =>
            {
                string[] v = line.Trim().Split(' ');
                // Each input line holds temperature then intensity; time is derived as (T - 320) /
                // 2, so a line at 330 K gets time 5, which gives the heating rate of 2 the format
                // test asserts.
                return string.Format(format, (double.Parse(v[0]) - 320) / 2, v[0], v[1]) + "\n";
            }));
        }

        [Fact]
        public void AddGlowDataFromTextMakesADataSetTab()
        {
            Form main = Ui.WithGlowData("format2.txt");
            Composer composer = Ui.Composer(main);
            // Sixty points form one glow curve in one treatment with one data tab, and the unsaved
            // addition marks the project modified.
            Assert.Single(composer.treatmentList);
            Assert.Equal(60, composer.treatmentList[0].glowDataList[0].numData);
            Assert.Equal(1, Ui.Get<TabControl>(Ui.Get<object>(main, "composerUC"), "tcAllData").TabCount);
            Assert.True(composer.isModified);
            main.Dispose();
        }

        [Fact]
        public void NewProjectAsksFirstAndCancelKeepsTheProject()
        {
            Form main = Ui.WithGlowData("new.txt");
            Composer old = Ui.Composer(main);
            // Cancel at the save question must leave the very same composer object in place, not a
            // replacement.
            Ui.Answer(Ui.Press("Cancel"));
            Ui.Click(main, "tmiNew_Click");
            Assert.Same(old, Ui.Composer(main));
            // Yes, then Cancel in the Save Project dialog, saves nothing and so keeps the project too.
            Ui.Answer(Ui.Press("Yes"), Ui.Press("Cancel"));
            Ui.Click(main, "tmiNew_Click");
            Assert.Same(old, Ui.Composer(main));
            // Only No replaces the composer, and the new one is empty and unmodified.
            Ui.Answer(Ui.Press("No"));
            Ui.Click(main, "tmiNew_Click");
            Assert.NotSame(old, Ui.Composer(main));
            Assert.Empty(Ui.Composer(main).treatmentList);
            Assert.False(Ui.Composer(main).isModified);
            main.Dispose();
        }

        [Fact]
        public void ProjectOpensFromOpenProjectAndFromRecentProject()
        {
            string tlp = SavedProject("open");
            Form main = Ui.MainForm();
            Ui.Answer(Ui.File(Ui.Get<FileDialog>(main, "openFileDialog"), tlp, 1));
            Ui.Click(main, "tmiOpenProject_Click");
            Assert.Single(Ui.Composer(main).treatmentList);
            // No answer is handed over here, so the test relies on New going through without
            // asking for a project that was just opened and left unchanged.
            Ui.Click(main, "tmiNew_Click");
            Assert.Empty(Ui.Composer(main).treatmentList);
            // The first recent-project entry must be the file just opened; clicking it reopens the
            // single data set and puts the file name at the end of the window title.
            Ui.Get<ToolStripMenuItem>(main, "tmiRecentProject").DropDownItems[0].PerformClick();
            Assert.Single(Ui.Composer(main).treatmentList);
            Assert.EndsWith("open.tlp", main.Text);
            // A file that is not a whole project is refused with a message; the open project stays.
            string caption = null;
            // The content is cut off inside the second element, so the file is not well-formed
            // XML.
            Ui.Answer(Ui.File(Ui.Get<FileDialog>(main, "openFileDialog"), Ui.TempFile("cut.tlp", "<composer><instrument"), 1),
                f => { caption = f.Text; Ui.Press("OK")(f); });
            Ui.Click(main, "tmiOpenProject_Click");
            Assert.Equal("Fail to Open Project", caption);
            Assert.Single(Ui.Composer(main).treatmentList);
            Assert.EndsWith("open.tlp", main.Text);
            main.Dispose();
        }

        [Fact]
        public void SaveProjectAsMakesTheNewFileTheProjectFile()
        {
            string first = SavedProject("first");
            Form main = Ui.MainForm(first);
            string second = Ui.TempFile("second.tlp");
            Save(main, "tmiSaveProjectAs_Click", second);
            Ui.AddGlowData(main, Ui.TempFile("more.txt", Ui.GlowText()), 2);
            // After Save As the project file is the second path, so this save writes the added
            // data set there and leaves the first file with one data set.
            Ui.Click(main, "tmiSaveProject_Click");
            // The "All files" filter saves the project too.
            string third = Ui.TempFile("third.tlp");
            Ui.Answer(Ui.File(Ui.Get<FileDialog>(main, "saveFileDialog"), third, 3));
            Ui.Click(main, "tmiSaveProjectAs_Click");
            main.Dispose();
            Assert.True(File.Exists(third));
            // Expected treatment counts: the first file keeps 1, the second and third hold 2, each
            // data set with 60 points.
            foreach (var expected in new[] { Tuple.Create(first, 1), Tuple.Create(second, 2), Tuple.Create(third, 2) })
            {
                Form again = Ui.MainForm(expected.Item1);
                Assert.Equal(expected.Item2, Ui.Composer(again).treatmentList.Count);
                Assert.All(Ui.Composer(again).treatmentList, t => Assert.Equal(60, t.glowDataList[0].numData));
                again.Dispose();
            }
        }

        [Fact]
        public void SaveProjectThatCannotBeWrittenSaysSoAndKeepsTheProjectModified()
        {
            string tlp = SavedProject("unwritable");
            Form main = Ui.MainForm(tlp);
            Ui.AddGlowData(main, Ui.TempFile("unwritable-more.txt", Ui.GlowText()), 2);
            File.Delete(tlp);
            // A directory put in the file's place makes writing the project fail while the form's
            // path still names it.
            Directory.CreateDirectory(tlp);
            try
            {
                string caption = null;
                Ui.Answer(f => { caption = f.Text; Ui.Press("OK")(f); });
                Ui.Click(main, "tmiSaveProject_Click");
                Assert.Equal("Fail to Save Project", caption);
                Assert.True(Ui.Composer(main).isModified);
            }
            finally { Directory.Delete(tlp); }
            main.Dispose();
        }

        [Fact]
        public void AddGlowDataReadsTextFormats1_3_4AndRejectsOtherFiles()
        {
            Form main = Ui.MainForm();
            // The three layouts are: a leading line holding 2 followed by temperature and
            // intensity; time, temperature and intensity; and time, temperature, a constant 1 and
            // intensity.
            string[] texts = { "2\n" + Columns("{1} {2}"), Columns("{0} {1} {2}"), Columns("{0} {1} 1 {2}") };
            for (int i = 0; i < texts.Length; i++) Ui.AddGlowData(main, Ui.TempFile("format" + i + ".txt", texts[i]), 2);
            Composer composer = Ui.Composer(main);
            Assert.Equal(3, composer.treatmentList.Count);
            Assert.All(composer.treatmentList, t => Assert.Equal(60, t.glowDataList[0].numData));
            // Every layout must yield 60 points and a heating rate of 2 to six decimals, matching
            // the times Columns derives.
            Assert.All(composer.treatmentList, t => Assert.Equal(2, t.glowDataList[0].tempData.getBeta(), 6));
            // Blank lines between and after the data lines are passed over.
            Ui.AddGlowData(main, Ui.TempFile("blank.txt", Columns("{0} {1} {2}").Replace("\n", "\n\n")), 2);
            Assert.Equal(60, composer.treatmentList.SelectMany(t => t.glowDataList).Last().numData);
            // Both go to one file name, so a rejected file must not be left open.
            foreach (string bad in new[] { "1 2 3 4 5\n", "300 1\nx y\n" })
            {
                string caption = null;
                Ui.Answer(Ui.File(Ui.Get<FileDialog>(main, "openFileDialog"), Ui.TempFile("bad.txt", bad), 2),
                    f => { caption = f.Text; Ui.Press("OK")(f); });
                Ui.Click(main, "tmiAddGlowData_Click");
                Assert.Equal("Fail To Read Data", caption);
            }
            // Four curves in all, the three layouts plus the blank-line file, so neither rejected
            // file added one.
            Assert.Equal(4, composer.treatmentList.Sum(t => t.glowDataList.Count));
            main.Dispose();
        }

        [Fact]
        public void RandomHeatingProgramsOfOneLengthKeepTheirOwnProfiles()
        {
            Form main = Ui.MainForm();
            // Each line is index, temperature and intensity 10 + i, 60 lines in all, so both
            // programs have the same length.
            Func<Func<int, double>, string> text = temp => string.Concat(Enumerable.Range(0, 60).Select(i => i + " " + temp(i) + " " + (10 + i) + "\n"));
            // 320 + i²/15 gives 320 + 900/15 = 380 at i = 30, as asserted below.
            Ui.AddGlowData(main, Ui.TempFile("random1.txt", text(i => 320 + i * i / 15.0)), 2);
            // This profile rises from 556 - 59²/15 ≈ 323.9 to 556 and gives 556 - 29²/15 ≈ 499.9
            // at i = 30, so reusing the first profile would fail the check.
            Ui.AddGlowData(main, Ui.TempFile("random2.txt", text(i => 556 - (59 - i) * (59 - i) / 15.0)), 2);
            Composer composer = Ui.Composer(main);
            Assert.Equal(HeatingMethod.Random, composer.treatmentList[0].tempData.getHeatingMethod());
            Assert.Equal(380, composer.treatmentList[0].tempData.getTemp(30), 6);
            Assert.Equal(556 - 29 * 29 / 15.0, composer.treatmentList[1].tempData.getTemp(30), 6);
            main.Dispose();
        }

        [Fact]
        public void GlowDataSavedFromTheMenuAndTheTabMenuReadsBackAsTld()
        {
            Form main = Ui.WithGlowData("glow.txt");
            // The handler flips the option, as the exit test shows by clicking it once to invert
            // showData, so it is clicked only when unchecked.
            if (!Ui.Get<ToolStripMenuItem>(main, "tmiListTLOSLData").Checked) Ui.Click(main, "tmiListTLOSLData_Click");
            string menu = Ui.TempFile("menu.tld"), tab = Ui.TempFile("tab.tld");
            Ui.Answer(Ui.File(Ui.Get<FileDialog>(main, "saveFileDialog"), menu, 1));
            Ui.Get<ToolStripMenuItem>(main, "tmiSaveGlowData").DropDownItems[0].PerformClick();

            Control composerUC = Ui.Get<Control>(main, "composerUC");
            TreatmentUC treatmentUC = Ui.Controls(composerUC).OfType<TreatmentUC>().First();
            TabControl glowTabs = Ui.Get<TabControl>(treatmentUC, "tcData");
            System.Drawing.Rectangle r = glowTabs.GetTabRect(0);
            // A right-button mouse-up two pixels inside the first tab's rectangle goes straight to
            // the tab control's handler, which must bring up the glow-data context menu.
            Ui.Call(treatmentUC, "tcData_MouseUp", glowTabs, new MouseEventArgs(MouseButtons.Right, 1, r.X + 2, r.Y + 2, 0));
            ContextMenuStrip glowMenu = Ui.Get<ContextMenuStrip>(composerUC, "cmsOnGlowDataTap");
            Assert.True(glowMenu.Visible);
            Ui.Answer(Ui.File(Ui.Get<FileDialog>(main, "saveFileDialog"), tab, 1));
            glowMenu.Items["tsmSaveGlowData"].PerformClick();
            glowMenu.Close();
            // The tab menu and the main menu must write identical root elements.
            Assert.Equal(GlowElement(menu), GlowElement(tab));

            main.Dispose();

            Form again = Ui.MainForm();
            // A fresh form must read the .tld file back as one curve of 60 points.
            Ui.AddGlowData(again, tab, 1);
            Assert.Equal(60, Ui.Composer(again).treatmentList[0].glowDataList[0].numData);
            again.Dispose();
        }

        [Fact]
        public void SavedMaterialOpensFromTheMenuAndTheCommandLine()
        {
            Form main = Ui.WithGlowData("material.txt");
            Ui.AddTrap(main);
            // A distinctive n0 lets both ways of opening show that they read the saved value.
            Ui.Composer(main).exposureList[0].n0List[0].val = 3e9;
            string tlm = Ui.TempFile("material.tlm");
            Save(main, "tmiSaveMaterial_Click", tlm);
            main.Dispose();

            Form opened = Ui.MainForm();
            Ui.Answer(Ui.File(Ui.Get<FileDialog>(opened, "openFileDialog"), tlm, 1));
            Ui.Click(opened, "tmiOpenMaterial_Click");
            // TL data added to the opened material makes the trap's E and s unknown beside both n0 (Deconvolution reads them).
            Ui.AddGlowData(opened, Ui.TempFile("material-more.txt", Ui.GlowText()), 2);
            Assert.Equal(4, Ui.Composer(opened).unknowns.Length);
            foreach (Form f in new[] { opened, Ui.MainForm(tlm) })
            {
                // Each form must report one from getNumberOfParam and keep n0 at 3e9, whether the
                // material was opened through the menu or by passing its path.
                Assert.Equal(1, Ui.Composer(f).material.getNumberOfParam());
                Assert.Equal(3e9, Ui.Composer(f).exposureList[0].n0List[0].val);
                f.Dispose();
            }

            // Without exposures the material opens with a fresh exposure, whose n0 is unknown.
            XmlDocument doc = new XmlDocument();
            doc.Load(tlm);
            // The node list is copied with ToList before removal, so removing nodes does not
            // disturb the iteration.
            foreach (XmlNode exposure in doc.SelectNodes("//exposure").Cast<XmlNode>().ToList()) exposure.ParentNode.RemoveChild(exposure);
            doc.Save(tlm);
            Form bare = Ui.MainForm(tlm);
            Assert.Single(Ui.Composer(bare).unknowns);
            bare.Dispose();
        }

        [Fact]
        public void RecentProjectsOfARemovedFolderDoNotComeBackTwice()
        {
            bool hadSettings = Registry.CurrentUser.OpenSubKey(@"Software\QUANOVAN_TLD") != null;
            string kept = SavedProject("recent"), dir = Ui.TempFile("removed"), removed = Path.Combine(dir, "removed.tlp");
            Directory.CreateDirectory(dir);
            File.Copy(kept, removed, true);
            try
            {
                // Each project is opened by its path and closed through Exit, with removed opened
                // last.
                foreach (string tlp in new[] { kept, removed }) Ui.Click(Ui.MainForm(tlp), "tmiExit_Click");
                Directory.Delete(dir, true);
                // With its folder gone, the next start and exit must leave kept at the front and
                // no name listed twice.
                Ui.Click(Ui.MainForm(), "tmiExit_Click");
                Form next = Ui.MainForm();
                // Empty slots of the array are null and are filtered out before the checks.
                string[] recent = Ui.Get<TolAnal.TLRegistry>(next, "registry").baseFileName.recentProjectFileNameArray.Where(x => x != null).ToArray();
                Assert.Equal(kept, recent[0]);
                Assert.Equal(recent.Distinct().Count(), recent.Length);
                next.Dispose();
            }
            finally { if (!hadSettings) Registry.CurrentUser.DeleteSubKeyTree(@"Software\QUANOVAN_TLD", false); }
        }

        [Fact]
        public void ExitAsksToSaveAndKeepsTheViewSettingForTheNextStart()
        {
            bool hadSettings = Registry.CurrentUser.OpenSubKey(@"Software\QUANOVAN_TLD") != null;
            Form main = Ui.WithGlowData("exit.txt");
            bool showData = !Ui.Get<TolAnal.TLRegistry>(main, "registry").viewProtocol.showData;
            Ui.Click(main, "tmiListTLOSLData_Click");
            // Cancel at the save question aborts the exit, so the form must not be disposed.
            Ui.Answer(Ui.Press("Cancel"));
            Ui.Click(main, "tmiExit_Click");
            Assert.False(main.IsDisposed);
            string tlp = Ui.TempFile("exit.tlp");
            // Yes followed by a path saves the project before the form closes.
            Ui.Answer(Ui.Press("Yes"), Ui.File(Ui.Get<FileDialog>(main, "saveFileDialog"), tlp, 1));
            Ui.Click(main, "tmiExit_Click");
            try
            {
                Assert.True(main.IsDisposed);
                Assert.True(File.Exists(tlp));
                Form next = Ui.MainForm();
                Assert.Equal(showData, Ui.Get<TolAnal.TLRegistry>(next, "registry").viewProtocol.showData);
                next.Dispose();
            }
            finally
            {
                // Restores the user's settings: the key is deleted if the test created it,
                // otherwise the original showData value is written back.
                if (!hadSettings) Registry.CurrentUser.DeleteSubKeyTree(@"Software\QUANOVAN_TLD", false);
                else { TolAnal.TLRegistry registry = new TolAnal.TLRegistry(); registry.viewProtocol.showData = !showData; registry.saveAll(); }
            }
        }
    }
}
