/*
 * Drives the main form through the Material menu, the material, exposure, instrument and unknowns
 * tables and their dialogs, then checks the composer's model objects behind them. Each UI case
 * builds a main form with glow data and usually one trap. It queues the dialog answers with
 * Ui.Answer before the click that opens the dialog, because the click blocks in the dialog's modal
 * loop and Answer's timer acts only from inside it. Each case disposes the form at the end. One
 * case builds kinetic model objects directly and compares which parameter indices count as
 * unknowns in each data mode.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TlOslData;
using TlOslFtn;
using TlOslUserCtrl;
using Xunit;

namespace Tests
{
    /// <summary>The Material menu's jobs and the clicks in the material, exposure, instrument and unknowns tables.</summary>
    public class MaterialJobTests
    {
        /// <summary>Picks the combo's entry (which makes the trap in an Add dialog), then presses a button.</summary>
        static Action<Form> Pick(string combo, int index, string button = "Ok")
        {
            // The action runs inside the dialog's modal loop through Ui.Answer. Ui.Press compares
            // button text exactly once ampersands are removed, so "Ok" and "OK" name different
            // buttons.
            return f => { Ui.Get<ComboBox>(f, combo).SelectedIndex = index; Ui.Press(button)(f); };
        }

        /// <summary>Presses a button that asks first, answering its message box with OK.</summary>
        static void PressConfirmed(Form f, string button)
        {
            // The answer is queued before the press because the press opens a message box that
            // blocks until it is answered. Answer's timer then finds that box as the newest
            // visible modal form and presses its OK.
            Ui.Answer(Ui.Press("OK"));
            Ui.Press(button)(f);
        }

        /// <summary>
        /// Looks up a field or property of the main form's composerUC by reflection. Ui.Get walks
        /// base types, so private members are found too.
        /// </summary>
        static object Part(Form main, string name)
        {
            return Ui.Get<object>(Ui.Get<object>(main, "composerUC"), name);
        }

        /// <summary>
        /// Two reflective lookups in a row, for example the tbTrap table inside ucMaterialUC.
        /// </summary>
        static Table Table(Form main, string uc, string table)
        {
            return Ui.Get<Table>(Part(main, uc), table);
        }

        /// <summary>
        /// PerformClick on the returned entry raises its Click without opening the menu.
        /// </summary>
        static ToolStripItem TrapItem(Form main, string menu, int index)
        {
            return Ui.Get<ToolStripMenuItem>(main, menu).DropDownItems[index];
        }

        /// <summary>TL glow data with one trap of the kinetic model at combo index model (4: General Approx.).</summary>
        static Form WithTrap(string fileName, int model = 4)
        {
            Form main = Ui.WithGlowData(fileName);
            // The returned form already holds one trap and the first exposure's n0 for it.
            Ui.AddTrap(main, model);
            return main;
        }

        [Fact]
        public void AddTrapFromTheMenuAddsTheChosenModel()
        {
            // Combo index 2 gives the general-order model. The asserts check it through the OTOR
            // list, the single n0, the trap table's first row and the number of unknowns.
            Form main = WithTrap("material-addtrap.txt", 2);
            Composer composer = Ui.Composer(main);
            Assert.Equal(OTORKineticModel.GOK, composer.material.otorList.Single().kineticModel);
            Assert.Single(composer.exposureList[0].n0List);
            Assert.Equal(new[] { "General order K.", "1", "2", "3" }, Table(main, "ucMaterialUC", "tbTrap").Cont[0].Take(4));
            Assert.Equal(4, composer.unknowns.Length);   // E, s, b and n0
            main.Dispose();
        }

        [Fact]
        public void InteractionModelAddsTrapsFromTheMenuAndRCsFromTheTable()
        {
            Form main = WithTrap("material-addint.txt");
            Composer composer = Ui.Composer(main);
            object material = Part(main, "ucMaterialUC");
            // Following this link switches to the interaction model with one trap and one RC. The
            // next Add Trap and Add RC therefore each raise a count from one to two.
            Ui.Link(Ui.Get<LinkLabel>(material, "lbChangeModel"));
            Ui.Answer(Pick("cbTrapModel", 0));
            Ui.Click(main, "tmiAddTrap_Click");
            Ui.Answer(Pick("cbRCModel", 0));
            Ui.Link(Ui.Get<LinkLabel>(material, "lbAddRC"));
            // Here each added trap also adds an n0 to the first exposure and each RC an m0, so all
            // four lists reach two.
            Assert.Equal(2, composer.material.intModel.trapParamList.Count);
            Assert.Equal(2, composer.material.intModel.rcParamList.Count);
            Assert.Equal(2, composer.exposureList[0].n0List.Count);
            Assert.Equal(2, composer.exposureList[0].m0List.Count);
            Assert.Equal(2, Ui.Get<Table>(material, "tbRC").Cont.Length);
            // The first interval of the curve is interpolated, as every other interval is.
            Treatment t = composer.treatmentList[0];
            // Takes steps of a 300th of the measuring time. If the first interval is linear, the
            // mean of the values at 0 and dt equals the value at dt/2, so the ratio is 1 to nine
            // decimals.
            double dt = t.tempData.getMeasureTime() / 300;
            Assert.Equal(1, (t.getTLValue(0) + t.getTLValue(dt)) / 2 / t.getTLValue(dt / 2), 9);

            // The Material menu lists the two traps and reaches them, not the OTOR list or the RCs.
            TrapParam first = composer.material.intModel.trapParamList[0], second = composer.material.intModel.trapParamList[1];
            // Read first so the edit of menu entry 1 can be shown to leave the first trap's E
            // alone.
            double firstE = first.param[0].val;
            Assert.Equal(2, Ui.Get<ToolStripMenuItem>(main, "tmiRemoveTrap").DropDownItems.Count);
            // vsArray[1] is the slider that sets param[0] of the edited trap. OnValChange is
            // raised by reflection, as a move of the slider would raise it.
            Ui.Answer(f => { Ui.Call(Ui.Get<ValueUC[]>(f, "vsArray")[1], "OnValChange", new ValChangeEventArgs(1.7)); Ui.Press("Ok")(f); });
            TrapItem(main, "tmiEditTrap", 1).PerformClick();
            Assert.Equal(1.7, second.param[0].val);
            Assert.Equal(firstE, first.param[0].val);
            // Remove asks first, so OK is queued. Removing entry 0 drops the first trap and its
            // n0, and the Edit submenu shrinks to one entry.
            Ui.Answer(Ui.Press("OK"));
            TrapItem(main, "tmiRemoveTrap", 0).PerformClick();
            Assert.Same(second, composer.material.intModel.trapParamList.Single());
            Assert.Single(composer.exposureList[0].n0List);
            Assert.Single(Ui.Get<ToolStripMenuItem>(main, "tmiEditTrap").DropDownItems.Cast<ToolStripItem>());
            main.Dispose();
        }

        [Fact]
        public void CancelledAddsLeaveTheMaterialAsItWas()
        {
            Form main = WithTrap("material-canceladd.txt");
            Composer composer = Ui.Composer(main);
            object material = Part(main, "ucMaterialUC");
            // Pick sets the combo first, which makes the item, so Cancel must drop it again. The
            // same holds for the trap and RC links below.
            Ui.Answer(Pick("cbKineticModel", 0, "Cancel"));
            Ui.Click(main, "tmiAddTrap_Click");
            Assert.Single(composer.material.otorList);
            // The model switch itself leaves one trap and one RC, which the asserts after the two
            // cancelled adds expect unchanged.
            Ui.Link(Ui.Get<LinkLabel>(material, "lbChangeModel"));
            Ui.Answer(Pick("cbTrapModel", 0, "Cancel"));
            Ui.Link(Ui.Get<LinkLabel>(material, "lbAddTrap"));
            Ui.Answer(Pick("cbRCModel", 0, "Cancel"));
            Ui.Link(Ui.Get<LinkLabel>(material, "lbAddRC"));
            Assert.Single(composer.material.intModel.trapParamList);
            Assert.Single(composer.material.intModel.rcParamList);
            Assert.Single(composer.exposureList[0].n0List);
            Assert.Single(composer.exposureList[0].m0List);
            main.Dispose();
        }

        [Fact]
        public void EditTrapChangesItsModelAndValuesAndCanRemoveIt()
        {
            Form main = WithTrap("material-edit.txt");
            Composer composer = Ui.Composer(main);
            OTOR otor = composer.material.otorList[0];
            Ui.Answer(f =>
            {
                // getPosition maps the current E to a pixel x, and y is the control's middle, so
                // the press lands on the current value.
                ValueUC energy = Ui.Get<ValueUC[]>(f, "vsArray")[1];
                int x = (int)(double)Ui.Call(energy, "getPosition", otor.param[0].val), y = energy.Height / 2;
                // A left press, a move 40 pixels right and a release imitate a drag. Afterwards
                // only E > 1.5 is required, together with the OK1 model picked at combo index 0.
                Ui.Call(energy, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                Ui.Call(energy, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x + 40, y, 0));
                Ui.Call(energy, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x + 40, y, 0));
                Pick("cbKineticModel", 0)(f);
            });
            TrapItem(main, "tmiEditTrap", 0).PerformClick();
            Assert.Equal(OTORKineticModel.OK1, otor.kineticModel);
            Assert.True(otor.param[0].val > 1.5);

            // Records the trap count from inside the dialog: 0 right after the confirmed remove
            // and 1 after Revert. The second remove is then kept with Ok.
            var counts = new System.Collections.Generic.List<int>();
            Ui.Answer(f =>
            {
                PressConfirmed(f, "Remove Trap");
                counts.Add(composer.material.otorList.Count);
                Ui.Press("Revert")(f);
                counts.Add(composer.material.otorList.Count);
                PressConfirmed(f, "Remove Trap");
                Ui.Press("Ok")(f);
            });
            // A click on the trap row's first cell opens the dialog answered above.
            Ui.ClickCell(Table(main, "ucMaterialUC", "tbTrap"), 0, 0);
            Assert.Equal(new[] { 0, 1 }, counts);
            Assert.Empty(composer.material.otorList);
            Assert.Empty(composer.exposureList[0].n0List);
            main.Dispose();
        }

        [Fact]
        public void GeneralOrderToSecondOrderRaisesEAsFirstOrderToSecondOrderDoes()
        {
            // The trap starts as general order (index 2), and index 1 then switches it to OK2. E
            // must rise by 0.5 to six decimals, so an E of 1.0 must read 1.5.
            Form main = WithTrap("material-gok.txt", 2);
            OTOR otor = Ui.Composer(main).material.otorList[0];
            double e = otor.param[0].val;
            Ui.Answer(Pick("cbKineticModel", 1));
            TrapItem(main, "tmiEditTrap", 0).PerformClick();
            Assert.Equal(OTORKineticModel.OK2, otor.kineticModel);
            Assert.Equal(e + 0.5, otor.param[0].val, 6);
            main.Dispose();
        }

        [Fact]
        public void CancelAfterRemovingAnEditedTrapOrRCRestoresItsN0OrM0()
        {
            Form main = WithTrap("material-removeedited.txt");
            Exposure exposure = Ui.Composer(main).exposureList[0];
            object material = Part(main, "ucMaterialUC");
            // Each dialog moves its n0 or m0 slider, removes its trap or RC, then is cancelled.
            Func<string, Action<Form>> editRemoveCancel = remove => f =>
            {
                // vsArray[0] is the dialog's n0 or m0 slider. After the move to 1.5e11 and the
                // removal, Cancel must restore the value read before the dialog opened.
                Ui.Call(Ui.Get<ValueUC[]>(f, "vsArray")[0], "OnValChange", new ValChangeEventArgs(1.5e11));
                PressConfirmed(f, remove);
                Ui.Press("Cancel")(f);
            };
            double otorN0 = exposure.n0List[0].val;
            Ui.Answer(editRemoveCancel("Remove Trap"));
            TrapItem(main, "tmiEditTrap", 0).PerformClick();
            Assert.Equal(otorN0, exposure.n0List[0].val);

            // The switch to the interaction model gives new n0 and m0 entries, so the baseline
            // values are read after it.
            Ui.Link(Ui.Get<LinkLabel>(material, "lbChangeModel"));
            double trapN0 = exposure.n0List[0].val, rcM0 = exposure.m0List[0].val;
            Ui.Answer(editRemoveCancel("Remove Trap"));
            TrapItem(main, "tmiEditTrap", 0).PerformClick();
            Ui.Answer(editRemoveCancel("Remove RC"));
            // The RC dialog opens from the RC table's first cell and takes the same move, remove
            // and Cancel steps.
            Ui.ClickCell(Ui.Get<Table>(material, "tbRC"), 0, 0);
            Assert.Equal(new[] { trapN0, rcM0 }, new[] { exposure.n0List[0].val, exposure.m0List[0].val });
            main.Dispose();
        }

        [Fact]
        public void RemoveTrapFromTheMenuAsksFirst()
        {
            Form main = WithTrap("material-remove.txt");
            Composer composer = Ui.Composer(main);
            // Cancel on the confirmation box keeps the trap. OK then removes it and its n0, and
            // leaves the table's Cont null rather than empty.
            Ui.Answer(Ui.Press("Cancel"));
            TrapItem(main, "tmiRemoveTrap", 0).PerformClick();
            Assert.Single(composer.material.otorList);
            Ui.Answer(Ui.Press("OK"));
            TrapItem(main, "tmiRemoveTrap", 0).PerformClick();
            Assert.Empty(composer.material.otorList);
            Assert.Empty(composer.exposureList[0].n0List);
            Assert.Null(Table(main, "ucMaterialUC", "tbTrap").Cont);
            main.Dispose();
        }

        [Fact]
        public void ChangeModelTurnsOtorTrapsIntoInteractionTraps()
        {
            Form main = WithTrap("material-change.txt");
            Composer composer = Ui.Composer(main);
            object material = Part(main, "ucMaterialUC");
            // The single OTOR trap becomes one interaction trap and one RC is added, with its m0
            // and nc0. The link hides itself and Add RC appears.
            Ui.Link(Ui.Get<LinkLabel>(material, "lbChangeModel"));
            Assert.Equal(MaterialModel.Int, composer.material.materialModel);
            Assert.Single(composer.material.intModel.trapParamList);
            Assert.Single(composer.material.intModel.rcParamList);
            Assert.Single(composer.exposureList[0].m0List);
            Assert.Single(composer.exposureList[0].nc0List);
            Assert.Equal(new[] { "Model", "E", "s", "An", "N", "" }, Ui.Get<Table>(material, "tbTrap").Head);
            Assert.False(Ui.Get<LinkLabel>(material, "lbChangeModel").Visible);
            Assert.True(Ui.Get<LinkLabel>(material, "lbAddRC").Visible);
            main.Dispose();
        }

        [Fact]
        public void TableClicksFixAndFreeParametersAndTheUnknownsTableEditsARange()
        {
            Form main = WithTrap("material-fix.txt");
            Composer composer = Ui.Composer(main);
            // A click in column 1 flips a parameter's fixed flag. The trap's E becomes fixed and
            // its cell reads "Fix", the exposure's n0 becomes fixed, and the instrument's noise
            // level becomes free.
            Ui.ClickCell(Table(main, "ucMaterialUC", "tbTrap"), 0, 1);
            Assert.True(composer.material.otorList[0].param[0].isFixed);
            Assert.Equal("Fix", Table(main, "ucMaterialUC", "tbTrap").Cont[0][1]);
            Ui.ClickCell(Table(main, "ucExposureUC", "tbExposure"), 0, 1);
            Assert.True(composer.exposureList[0].n0List[0].isFixed);
            Ui.ClickCell(Table(main, "ucInstrumentUC", "tbInstrument"), 0, 1);
            Parameter noise = composer.instrument.paramArray[0];
            Assert.False(noise.isFixed);
            // With E and n0 fixed, the unknowns are s, R, N and the noise level in that order, so
            // row 3 of tbUnknown is the noise level.
            Assert.Equal(new[] { "s", "R", "N", "Noise Level" }, Enumerable.Range(0, 4).Select(i => composer.getUnknownParameter(i).tag));

            Ui.Answer(f =>
            {
                // The Leave handler is raised by hand because setting Text alone does not leave
                // the box. Fixing the noise level then leaves three unknowns.
                Ui.Get<TextBox>(f, "tbMaxVal").Text = "400";
                Ui.Call(f, "tbMaxVal_Leave", f, EventArgs.Empty);
                Ui.Get<CheckBox>(f, "cbIsFixed").Checked = true;
                Ui.Press("Ok")(f);
            });
            Ui.ClickCell((Table)Part(main, "tbUnknown"), 3, 1);
            Assert.Equal(400, noise.maxVal);
            Assert.True(noise.isFixed);
            Assert.Equal(3, composer.unknowns.Length);
            main.Dispose();
        }

        [Fact]
        public void TableClicksReachTheParameterTheirColumnNames()
        {
            // TL data: the Full Iteration trap shows seven of its eight parameters (no σ).
            Form main = WithTrap("material-columns.txt", 6);
            OTOR otor = Ui.Composer(main).material.otorList[0];
            Table traps = Table(main, "ucMaterialUC", "tbTrap");
            Assert.Equal("R", traps.Head[3]);
            // Column 0 is the model and σ (param 2) is hidden, so column 3 reaches param 3. Only
            // that parameter may end up fixed.
            Ui.ClickCell(traps, 0, 3);
            Assert.Equal(new[] { 3 }, Enumerable.Range(0, 8).Where(i => otor.param[i].isFixed));
            Ui.ClickCell(traps, 0, 8);   // the empty last column
            Assert.Equal(new[] { 3 }, Enumerable.Range(0, 8).Where(i => otor.param[i].isFixed));
            main.Dispose();

            // OSL data: the instrument table's third row is the stimulation light, not the blackbody.
            main = Ui.MainForm();
            // A tld file of 50 samples 0.2 apart at stimulation 1, decaying exponentially over a
            // background of 10. Adding it switches the composer to OSL mode.
            string path = Ui.TempFile("material-osl.tld", "<tld><glow tag='osl' filePath=''><glowData heatingMethod='None' dataType='time:stim:glow'>"
                + string.Concat(Enumerable.Range(0, 50).Select(i => "<data><t>" + 0.2 * i + "</t><s>1</s><i>" + (10 + 1000 * Math.Exp(-0.3 * i)) + "</i></data>"))
                + "</glowData></glow></tld>");
            // Filter index 1 is used here rather than the text format's 2 that WithGlowData uses.
            Ui.Answer(Ui.File(Ui.Get<FileDialog>(main, "openFileDialog"), path, 1), Ui.Press("Ok"));
            Ui.Click(main, "tmiAddGlowData_Click");
            Assert.Equal(TlOslMode.OSL, Ui.Composer(main).tlOslMode);
            Table instrument = Table(main, "ucInstrumentUC", "tbInstrument");
            Assert.Equal("Stim.", instrument.Cont[2][0]);
            // Each click flips its row's flag: the stimulation (param 2) becomes fixed and the
            // acceptance (param 1) becomes free. The untouched noise level (param 0) stays fixed.
            Ui.ClickCell(instrument, 2, 1);
            Ui.ClickCell(instrument, 1, 1);   // the acceptance
            Assert.Equal(new[] { true, false, true, false }, Ui.Composer(main).instrument.paramArray.Select(p => p.isFixed));
            main.Dispose();
        }

        [Fact]
        public void EachDataModeMakesTheSameTrapParametersUnknownEverywhere()
        {
            // TL data leaves out σ (index 2), OSL data E and s (0, 1); TL+OSL keeps all, no data none.
            foreach (TlOslMode mode in Enum.GetValues(typeof(TlOslMode)))
            {
                // kept gives the indices a mode makes unknown. For TL with eight parameters it
                // yields 0, 1 and 3 to 7.
                Func<int, bool> kept = j => mode == TlOslMode.TLOSL || (mode == TlOslMode.TL && j != 2) || (mode == TlOslMode.OSL && j > 1);
                foreach (OTORKineticModel model in Enum.GetValues(typeof(OTORKineticModel)))
                {
                    OTOR otor = new OTOR(model);
                    // For each model, the kept indices below its parameter count must match two
                    // things: the membership test over all eight slots, and the map from the k-th
                    // unknown to its parameter index.
                    int[] unknown = Enumerable.Range(0, otor.getNumParameters()).Where(kept).ToArray();
                    Assert.Equal(unknown, Enumerable.Range(0, 8).Where(j => otor.isContainedUnknownParameter(j, mode)));
                    Assert.Equal(unknown, Enumerable.Range(0, otor.getNumParametersConsiderTlOslMode(mode)).Select(k => otor.getIndex(k, mode)));
                }
                TrapParam trap = new TrapParam();
                // The same rule is checked for TrapParam over five slots, so OSL, for example,
                // keeps 2, 3 and 4.
                int[] trapUnknown = Enumerable.Range(0, 5).Where(kept).ToArray();
                Assert.Equal(trapUnknown, Enumerable.Range(0, 5).Where(j => trap.isContainedUnknownParameter(j, mode)));
                Assert.Equal(trapUnknown, Enumerable.Range(0, trap.getNumParametersConsiderTlOslMode(mode)).Select(k => trap.getIndex(k, mode)));
            }
        }

        [Fact]
        public void FiniteIterationTrapsGiveOneCurveAndLogEachStep()
        {
            string cwd = Environment.CurrentDirectory, logs = Path.Combine(Path.GetTempPath(), "tolanal-tests", "fi-logs");
            // Deleting first means only this run's logs are read below, and the finally restores
            // the working directory even if an assert fails.
            if (Directory.Exists(logs)) Directory.Delete(logs, true);
            Environment.CurrentDirectory = Directory.CreateDirectory(logs).FullName; // FI_sca writes its log there
            try
            {
                Form main = WithTrap("material-fi.txt", 6);
                Ui.AddTrap(main, 7);   // FI2: the same eight parameters and equations
                Treatment t = Ui.Composer(main).treatmentList[0];
                double dt = t.tempData.getMeasureTime() / 300;
                // The curves of the two traps must agree to two decimals of their ratio at every
                // 20th of the 300 steps.
                for (int i = 1; i < 300; i += 20)
                    Assert.Equal(1, t.otorPeakList[1].getValue(i * dt) / t.otorPeakList[0].getValue(i * dt), 2);
                // The first interval is interpolated from the zero first sample, as every other interval is.
                Assert.Equal(t.otorPeakList[0].getValue(dt) / 2, t.otorPeakList[0].getValue(dt / 2), 9);
                foreach (string log in Directory.GetFiles(logs, "FI1_?????.csv"))
                {
                    // A data row has thirteen comma-separated fields and starts with a digit,
                    // which skips header lines. The first fields must run 1 to 300 in order.
                    string[] rows = File.ReadAllLines(log).Where(l => l.Split(',').Length == 13 && char.IsDigit(l[0])).ToArray();
                    Assert.Equal(Enumerable.Range(1, 300).Select(i => "" + i), rows.Select(l => l.Split(',')[0]));
                }
                main.Dispose();
            }
            finally { Environment.CurrentDirectory = cwd; }
        }

        [Fact]
        public void GeneralOrderTwoGivesTheSecondOrderCurve()
        {
            Form main = WithTrap("material-gok.txt", 1);
            Ui.AddTrap(main, 2);
            Composer composer = Ui.Composer(main);
            OTOR second = composer.material.otorList[0], general = composer.material.otorList[1];
            // Both traps get the same n0 and E, the second trap's s is scaled by n0, and param[3]
            // is set to 2. The curves must then agree to six decimals at all 299 inner steps.
            composer.exposureList[0].n0List[1].val = composer.exposureList[0].n0List[0].val;
            general.param[0].val = second.param[0].val;
            general.param[1].val = second.param[1].val * composer.exposureList[0].n0List[0].val;   // s'' = n0 s'
            general.param[3].val = 2;
            Treatment t = composer.treatmentList[0];
            // The parameters were set directly rather than through a dialog, so the glow function
            // is rebuilt before the comparison.
            t.createGlowFtn();
            double dt = t.tempData.getMeasureTime() / 300;
            for (int i = 1; i < 300; i++)
                Assert.Equal(1, t.otorPeakList[1].getValue(i * dt) / t.otorPeakList[0].getValue(i * dt), 6);
            main.Dispose();
        }

        [Fact]
        public void GeneralApproximation2FollowsANewN0()
        {
            Form main = WithTrap("material-ga2.txt", 5);
            Treatment t = Ui.Composer(main).treatmentList[0];
            // After Ok sets n0 to 3e9, the curve the program refreshed must match one rebuilt from
            // scratch by createGlowFtn to nine decimals.
            Ui.Answer(f => { Ui.Call(Ui.Get<ValueUC[]>(f, "vsArray")[0], "OnValChange", new ValChangeEventArgs(3e9)); Ui.Press("Ok")(f); });
            TrapItem(main, "tmiEditTrap", 0).PerformClick();
            double mid = t.tempData.getMeasureTime() / 2, adjusted = t.getTLValue(mid);
            t.createGlowFtn();
            Assert.Equal(1, adjusted / t.getTLValue(mid), 9);
            main.Dispose();
        }

        [Fact]
        public void KineticModelComboGivesEachModelOnceAndCancelRestoresTheTrap()
        {
            Form main = WithTrap("material-combo.txt");
            OTOR otor = Ui.Composer(main).material.otorList[0];
            var chosen = new System.Collections.Generic.List<OTORKineticModel>();
            Ui.Answer(f =>
            {
                ComboBox combo = Ui.Get<ComboBox>(f, "cbKineticModel");
                // Each selection sets the trap's model at once, so, once sorted, the recorded list
                // must hold every enum value once. Cancel then restores GA, the model that combo
                // index 4 made.
                for (int i = 0; i < combo.Items.Count; i++)
                {
                    combo.SelectedIndex = i;
                    chosen.Add(otor.kineticModel);
                }
                Ui.Press("Cancel")(f);
            });
            TrapItem(main, "tmiEditTrap", 0).PerformClick();
            Assert.Equal(Enum.GetValues(typeof(OTORKineticModel)).Cast<OTORKineticModel>().OrderBy(m => m), chosen.OrderBy(m => m));
            Assert.Equal(OTORKineticModel.GA, otor.kineticModel);
            main.Dispose();
        }
    }
}
