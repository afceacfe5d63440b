/*
 * These xUnit tests drive the program's main window without user input. Each test builds a main
 * form, often loads glow data or a material into it, then opens the Edit, View, Option and Help
 * dialogs, tab context menus or graph mouse handlers, and checks the composer, data-set and
 * view-setting state that results. Controls, dialogs and settings objects are reached by their
 * field names. Any dialog a step opens is handled by a callback set up on the line just before
 * that step. Every test disposes its form at the end.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GraphCtrl;
using TlOslData;
using TlOslFtn;
using TlOslUserCtrl;
using Xunit;

namespace Tests
{
    /// <summary>The Edit, View, Option and Help jobs and the data-set tabs' menus and graph.</summary>
    public class ViewJobTests
    {
        static Control ComposerUC(Form main) { return Ui.Get<Control>(main, "composerUC"); }

        /// <summary>
        /// The data set at tab index of tcAllData is the first control on that page; the cast
        /// throws if that control is not a TreatmentUC.
        /// </summary>
        static TreatmentUC DataSet(Form main, int index)
        {
            return (TreatmentUC)Ui.Get<TabControl>(ComposerUC(main), "tcAllData").TabPages[index].Controls[0];
        }

        /// <summary>
        /// The view settings are read through the form's registry object, not from a control.
        /// </summary>
        static ViewProtocol View(Form main) { return Ui.Get<ViewProtocol>(Ui.Get<object>(main, "registry"), "viewProtocol"); }

        /// <summary>A MainForm that lists the data and plots the temperature, with one data set added.</summary>
        static Form Listed(string fileName)
        {
            Form main = Ui.MainForm();
            // Both view flags are set before any data is added.
            View(main).showData = View(main).showTempGraph = true;
            Ui.AddGlowData(main, Ui.TempFile(fileName, Ui.GlowText()), 2);
            return main;
        }

        static ToolStripMenuItem Menu(Form main, string name) { return Ui.Get<ToolStripMenuItem>(main, name); }

        /// <summary>
        /// A move with no button gets a click count of 0, and any other button gets 1; the wheel
        /// delta is always 0.
        /// </summary>
        static void Mouse(Control c, string on, MouseButtons button, Point p)
        {
            Ui.Call(c, on, new MouseEventArgs(button, button == MouseButtons.None ? 0 : 1, p.X, p.Y, 0));
        }

        /// <summary>Right-clicks tab i of tabs, then picks item of the context menu it opened.</summary>
        static void TabMenu(TabControl tabs, int i, ContextMenuStrip menu, string item)
        {
            // The point 3 pixels inside the tab's top-left corner lies on tab i, so the
            // right-button release hits that tab and not its neighbour.
            Rectangle r = tabs.GetTabRect(i);
            Mouse(tabs, "OnMouseUp", MouseButtons.Right, new Point(r.X + 3, r.Y + 3));
            Assert.True(menu.Visible);
            // The item is matched by its exact text; First throws if no item has that text.
            menu.Items.Cast<ToolStripItem>().First(x => x.Text == item).PerformClick();
            // Closing the menu keeps it from staying open into the next step.
            menu.Close();
        }

        [Fact]
        public void DataSetInformationEditsTheMaterialDescription()
        {
            Form main = Ui.WithGlowData("view-info.txt");
            // Glow data of the same heating program and a new exposure: a data set of its own that shares the profile.
            Ui.AddGlowData(main, Ui.TempFile("view-info2.txt", Ui.GlowText()), 2);
            string title = null, related = null, sameTemp = null;
            Ui.Answer(f =>
            {
                title = f.Text;
                related = Ui.Get<TextBox>(f, "tbxExposureRelatedDataSet").Text;
                sameTemp = Ui.Get<TextBox>(f, "tbxTemperatureRelatedDataSet").Text;
                Ui.Get<TextBox>(f, "tbxMaterialTag").Text = "quartz";
                Ui.Press("Ok")(f);
            });
            // Item 1 of the Edit Data Set menu opens the dialog whose title is expected to be
            // "Data Set #2".
            Menu(main, "tmiEditDataSet").DropDownItems[1].PerformClick();
            Assert.Equal("Data Set #2", title);
            Assert.Equal("only this Data Set", related);
            // The trailing space is part of the expected text.
            Assert.Equal("[Data Set 1] ", sameTemp);
            Assert.Equal("quartz", Ui.Composer(main).material.Tag);

            // Ok with nothing edited leaves the saved project unmodified.
            Ui.Answer(Ui.File(Ui.Get<FileDialog>(main, "saveFileDialog"), Ui.TempFile("view-info.tlp"), 1));
            // Saving first clears the modified flag, so the check below only sees what the
            // unedited Ok does.
            Ui.Click(main, "tmiSaveProject_Click");
            Ui.Answer(Ui.Press("Ok"));
            Menu(main, "tmiEditDataSet").DropDownItems[1].PerformClick();
            Assert.False(Ui.Composer(main).isModified);
            main.Dispose();
        }

        [Fact]
        public void GlowDataInformationFromTheEditMenuAndTheGlowTab()
        {
            Form main = Listed("view-glowinfo.txt");
            // The same GlowData object is kept and asserted after each dialog, so edits must land
            // on it in place.
            GlowData glow = Ui.Composer(main).treatmentList[0].glowDataList[0];
            string tag = glow.Tag, title = null;
            // Cancel must discard the typed tag.
            Ui.Answer(f => { Ui.Get<TextBox>(f, "tbxGlowDataTag").Text = "lost"; Ui.Press("Cancel")(f); });
            Menu(main, "tmiEditGlowData").DropDownItems[0].PerformClick();
            Assert.Equal(tag, glow.Tag);
            Ui.Answer(f => { title = f.Text; Ui.Get<TextBox>(f, "tbxGlowDataTag").Text = "sample A"; Ui.Press("Ok")(f); });
            TabMenu(Ui.Get<TabControl>(DataSet(main, 0), "tcData"), 0,
                Ui.Get<ContextMenuStrip>(ComposerUC(main), "cmsOnGlowDataTap"), "Edit Glow Data Information");
            Assert.Equal("Data Set #1 - Glow Data #1", title);
            Assert.Equal("sample A", glow.Tag);
            main.Dispose();
        }

        [Fact]
        public void TabMenusRemoveAGlowDataThenItsDataSet()
        {
            Form main = Listed("view-remove1.txt");
            // Picking exposure 0 puts the second glow data into the existing data set, which the
            // count of 2 confirms.
            Ui.AddGlowData(main, Ui.TempFile("view-remove2.txt", Ui.GlowText()), 2, f => { Ui.Get<ListBox>(f, "lbExposure").SelectedIndex = 0; Ui.Press("Ok")(f); });
            Composer composer = Ui.Composer(main);
            Assert.Equal(2, composer.treatmentList[0].glowDataList.Count);
            // The confirmation is pressed OK before the removal asks for it.
            Ui.Answer(Ui.Press("OK"));
            TabMenu(Ui.Get<TabControl>(DataSet(main, 0), "tcData"), 1,
                Ui.Get<ContextMenuStrip>(ComposerUC(main), "cmsOnGlowDataTap"), "Remove Glow Data");
            // Removing tab 1 must leave only the first file's glow data.
            Assert.EndsWith("view-remove1.txt", composer.treatmentList[0].glowDataList.Single().FilePath);
            TabControl tabs = Ui.Get<TabControl>(ComposerUC(main), "tcAllData");
            Ui.Answer(Ui.Press("OK"));
            TabMenu(tabs, 0, Ui.Get<ContextMenuStrip>(ComposerUC(main), "cmsOnTreatmentTab"), "Remove Data Set");
            Assert.Empty(composer.treatmentList);
            Assert.Equal(0, tabs.TabCount);
            main.Dispose();
        }

        [Fact]
        public void RemovingTheTLOSLDataSetLeavesTheUnknownsOfTLData()
        {
            // Format 4 (t T S I) makes a TL+OSL data set, on a new exposure (no pick) or on the TL one's (0).
            string tlosl = string.Concat(Ui.GlowText().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select((line, i) => i + " " + line.Trim().Replace(" ", " 1 ") + "\n"));
            // -1 leaves the exposure list unpicked; 0 picks the TL data set's exposure.
            foreach (int exposure in new[] { -1, 0 })
            {
                Form main = Ui.WithGlowData("view-tl.txt");
                Ui.AddTrap(main);
                Ui.AddGlowData(main, Ui.TempFile("view-tlosl.txt", tlosl), 2, f => { if (exposure == 0) Ui.Get<ListBox>(f, "lbExposure").SelectedIndex = 0; Ui.Press("Ok")(f); });
                Composer composer = Ui.Composer(main);
                Assert.Equal(TlOslMode.TLOSL, composer.tlOslMode);
                Ui.Answer(Ui.Press("OK"));
                // Tab 1 is the TL+OSL data set added above.
                TabMenu(Ui.Get<TabControl>(ComposerUC(main), "tcAllData"), 1, Ui.Get<ContextMenuStrip>(ComposerUC(main), "cmsOnTreatmentTab"), "Remove Data Set");
                Assert.Equal(TlOslMode.TL, composer.tlOslMode);
                Assert.Equal(3, composer.unknowns.Length);   // E, s and n0; σ only with OSL data
                main.Dispose();
            }
        }

        [Fact]
        public void ViewTogglesRedrawTheDataSetAndKeepTheChoice()
        {
            Form main = Ui.WithGlowData("view-toggle.txt");
            ViewProtocol view = View(main);
            // The starting flags are recorded so that the checks hold whatever the defaults are.
            bool data = view.showData, sum = view.showSumGraph, each = view.showEachTrapGraph, temp = view.showTempGraph;
            foreach (string item in new[] { "tmiListTLOSLData", "tmiPlotTheoreticalTLOSLGraph", "tmiPlotEachTrapGraph", "tmiPlotTempStimLightGraph" })
                Menu(main, item).PerformClick();
            TreatmentUC uc = DataSet(main, 0);
            // Each menu item is clicked once, so each flag must be flipped.
            Assert.Equal(new[] { !data, !sum, !each, !temp }, new[] { view.showData, view.showSumGraph, view.showEachTrapGraph, view.showTempGraph });
            // The data list shows exactly when tcData is among the data set's controls.
            Assert.Equal(!data, uc.Controls.Contains(Ui.Get<TabControl>(uc, "tcData")));
            Assert.Equal(!sum, uc.treatment.ShowSumGraph);
            Assert.Equal(!each, uc.treatment.ShowEachTrapGraph);
            // The temperature curve shows as an axis at position 3, the one Pixel uses for
            // temperature.
            Assert.Equal(!temp, uc.treatment.getGraph().getAxisList().Cast<Axis>().Any(a => a.getAxisPos() == 3));
            Assert.Equal(!temp, Menu(main, "tmiPlotTempStimLightGraph").Checked);
            main.Dispose();
        }

        [Fact]
        public void DragANodeOfTheTemperatureCurveThenDeleteIt()
        {
            Form main = Ui.MainForm();
            View(main).showTempGraph = true;
            // A material list with one OTOR material opens as a data set with a temperature
            // profile.
            string tlm = Ui.TempFile("view-profile.tlm", "<materialList><material model=\"OTOR\" tag=\"m\" /></materialList>");
            Ui.Answer(Ui.File(Ui.Get<FileDialog>(main, "openFileDialog"), tlm, 1));
            Ui.Click(main, "tmiOpenMaterial_Click");
            TreatmentUC uc = DataSet(main, 0);
            Control graph = Ui.Get<Control>(uc, "graph");
            TempData temp = uc.treatment.tempData;
            // The rounded mid time and its temperature mark the point where the drag starts.
            double mid = Math.Round(temp.getMeasureTime() / 2), t0 = temp.getTemp(mid);
            // at maps a temperature at time mid to the nearest pixel of the graph.
            Func<double, Point> at = T => Pixel(uc.treatment.getGraph(), graph.Size, mid, T);
            // Hover, press, drag 40 degrees higher and release, like a user's drag.
            Mouse(graph, "OnMouseMove", MouseButtons.None, at(t0));
            Mouse(graph, "OnMouseDown", MouseButtons.Left, at(t0));
            Mouse(graph, "OnMouseMove", MouseButtons.Left, at(t0 + 40));
            Mouse(graph, "OnMouseUp", MouseButtons.Left, at(t0 + 40));
            // The drag adds a node, giving three points, and the ±3 range allows for pixel
            // rounding of the 40-degree move.
            Assert.Equal(3, temp.getDataList().Count);
            Assert.InRange(temp.getTemp(mid), t0 + 37, t0 + 43);

            // The pointer goes back over the moved node so the menu offers to delete it.
            Mouse(graph, "OnMouseMove", MouseButtons.None, at(temp.getTemp(mid)));
            ContextMenu menu = Ui.Get<ContextMenu>(uc, "cmGraph");
            Assert.Same(menu, graph.ContextMenu);
            string item = null;
            // Mono's menu loop runs no timer, so the item is picked from a posted call; hiding the
            // popup ends the loop as a click on the item does.
            graph.BeginInvoke((Action)delegate
            {
                item = menu.MenuItems[0].Text;
                menu.MenuItems[0].PerformClick();
                Ui.Get<Control>(menu, "Wnd").Hide();
            });
            // Show returns only after the menu loop ends, so item and the node count are already
            // set when the asserts run.
            menu.Show(graph, at(temp.getTemp(mid)));
            Assert.Equal("Delete Node 1", item);
            Assert.Equal(2, temp.getDataList().Count);
            main.Dispose();
        }

        [Fact]
        public void AMouseReleaseOnAnOslGraphKeepsItsGlowTab()
        {
            Form main = Ui.MainForm();
            View(main).showData = true;
            // Twenty OSL points at t = 0.5·i with intensity 10 + 1000·e^(−0.3·i), e.g. 1010 at i =
            // 0, with no heating method.
            Ui.AddGlowData(main, Ui.TempFile("view-osl.tld", "<tld><glow tag='osl' filePath=''><glowData heatingMethod='None' dataType='time:stim:glow'>"
                + string.Concat(Enumerable.Range(0, 20).Select(i => "<data><t>" + 0.5 * i + "</t><s>1</s><i>" + (10 + 1000 * Math.Exp(-0.3 * i)) + "</i></data>"))
                + "</glowData></glow></tld>"), 1);
            TreatmentUC uc = DataSet(main, 0);
            // OSL-only data has no temperature profile.
            Assert.Null(uc.treatment.tempData);
            // A release with no temperature curve must leave the glow tabs as they were.
            Mouse(Ui.Get<Control>(uc, "graph"), "OnMouseUp", MouseButtons.Left, new Point(100, 100));
            Assert.Equal(new[] { "glow 1" }, Ui.Get<TabControl>(uc, "tcData").TabPages.Cast<TabPage>().Select(p => p.Text));
            main.Dispose();
        }

        /// <summary>The pixel of the graph nearest to (time, temperature) on its bottom and right axes.</summary>
        static Point Pixel(Graph2D g, Size size, double time, double temp)
        {
            // Every pixel column and row is tried, and the one whose axis value is nearest wins;
            // on a tie OrderBy keeps the lowest index.
            Axis x = g.getAxisList().Cast<Axis>().First(a => a.getAxisPos() == 5);
            Axis y = g.getAxisList().Cast<Axis>().First(a => a.getAxisPos() == 3);
            return new Point(Enumerable.Range(0, size.Width).OrderBy(i => Math.Abs(x.getDouble(i) - time)).First(),
                             Enumerable.Range(0, size.Height).OrderBy(i => Math.Abs(y.getDouble(i) - temp)).First());
        }

        [Fact]
        public void OptionsOkChangesTheSettingsInUseAndCancelDoesNot()
        {
            Form main = Ui.WithGlowData("view-option.txt");
            object registry = Ui.Get<object>(main, "registry");
            TempProtocol temp = Ui.Get<TempProtocol>(registry, "tempProtocol");
            Optimize.OptimaProtocol optima = Ui.Get<Optimize.OptimaProtocol>(registry, "optimaProtocol");
            ViewProtocol view = Ui.Get<ViewProtocol>(registry, "viewProtocol");
            double beta = temp.beta;
            bool data = view.showData;
            // pages collects the options tab that each menu item opens to.
            int[] pages = new int[3];
            // Cancel on the TL/OSL page must leave beta as it was.
            Ui.Answer(f => { pages[0] = Page(f); Ui.Get<TextBox>(f, "tbBeta").Text = "" + (beta + 1); Ui.Press("Cancel")(f); });
            Ui.Click(main, "tmiTLOSLdata_Click");
            // Ok applies the new tolerance to the optimizer settings in use.
            Ui.Answer(f => { pages[1] = Page(f); Ui.Get<TextBox>(f, "tbTolerance").Text = "0.0123"; Ui.Press("Ok")(f); });
            Ui.Click(main, "tmiFittingStrategy_Click");
            // Ok flips showData, which must also reach the menu check and the data set below.
            Ui.Answer(f => { pages[2] = Page(f); Ui.Get<CheckBox>(f, "cbShowData").Checked = !data; Ui.Press("Ok")(f); });
            Ui.Click(main, "tmiViewOption_Click");
            // The three menu items open the same options dialog on tabs 0, 1 and 2.
            Assert.Equal(new[] { 0, 1, 2 }, pages);
            Assert.Equal(beta, temp.beta);
            Assert.Equal(0.0123, optima.Tolerance);
            Assert.Equal(!data, view.showData);
            Assert.Equal(!data, Menu(main, "tmiListTLOSLData").Checked);
            Assert.Equal(!data, DataSet(main, 0).ShowData);
            main.Dispose();
        }

        static int Page(Form f) { return Ui.Get<TabControl>(f, "tcOption").SelectedIndex; }

        [Fact]
        public void AboutShowsTheCopyright()
        {
            Form main = Ui.MainForm();
            string text = null;
            Ui.Answer(f => { text = Ui.Get<Label>(f, "lbCopyright").Text; Ui.Press("OK")(f); });
            Ui.Click(main, "tmiAbout_Click");
            Assert.Contains("copyright", text);
            main.Dispose();
        }
    }
}
