/*
 * A Windows Forms control that shows a Composer in two parts: a tab control with one page per
 * treatment, each holding a TreatmentUC, and a scrolling side panel that stacks the material,
 * exposure and instrument tables above a min/value/max table of unknown parameters. The caller
 * assigns composer and viewProtocol and then calls allAdjust. That call passes the composer to the
 * three child tables, rebuilds every tab, and lays out the side panel when a composer is present.
 * Edits from the child tables, the unknowns table and the context menus lead back into allAdjust
 * or redrawTable. The selected tab index is kept in selectedPageNumber__, and the menu handlers
 * use it to index composer.treatmentList.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TlOslFtn;
using TlOslData;

namespace TlOslUserCtrl {
	public class ComposerUC : System.Windows.Forms.UserControl {
        /// <summary>
        /// Writing this field directly skips both the SelectedPageNumberChange event and the
        /// forward to the material table, which the property setter performs. tcAllDataAdjust
        /// restores the tab at this index after each rebuild.
        /// </summary>
        public int selectedPageNumber__ = 0;
        /// <summary>
        /// UnknownsChange is raised at the start of every redrawTable, so listeners hear of it on
        /// each side-panel refresh, not only when the unknowns actually differ.
        /// </summary>
        public event UnknownsChangeHandler UnknownsChange;
        public event SelectedPageNumberChangeHandler SelectedPageNumberChange;
        public event GlowDataSaveHandler GlowDataSave;
        public delegate void UnknownsChangeHandler(object sender, EventArgs e);
        public delegate void SelectedPageNumberChangeHandler(object sender, EventArgs e);
        public delegate void GlowDataSaveHandler(object sender, EventArgs e);

        Composer composer__;
        /// <summary>
        /// Setting the composer only stores the reference; nothing is refreshed until allAdjust
        /// runs.
        /// </summary>
        public Composer composer {
            set { composer__ = value; }
        }

        ViewProtocol viewProtocol__;

        /// <summary>
        /// It is set only by tUC_RightClickOnTab, and the glow-data menu items return early while
        /// it is null.
        /// </summary>
        TreatmentUC editingTreatmentUC__;
        public TreatmentUC editingTreatmentUC {
            get { return editingTreatmentUC__; }
        }
        /// <summary>
        /// Row height in pixels for the unknowns table, also used as the gap under its label. Four
        /// unknowns give a table (4+1)*15 = 75 pixels high.
        /// </summary>
        int lspace = 15;
        // The cell draws share these fonts and the value column's brush instead of making new ones per cell.
        static readonly Font fontBold9 = new Font("Courier", 9, FontStyle.Bold), font9 = new Font("Courier", 9, FontStyle.Regular);
        static readonly Brush valueBrush = new SolidBrush(Color.FromArgb(240,240,255));

		private System.Windows.Forms.TabControl tcAllData;
		private System.Windows.Forms.Panel panel1;

		private  System.Windows.Forms.Label lbUnknown;
        private  TlOslUserCtrl.Table tbUnknown;
        private System.ComponentModel.IContainer components = null;
        private ContextMenuStrip cmsOnTreatmentTab;
        private ToolStripMenuItem tsmShowTreatmentinfo;
        private ToolStripMenuItem tsmRemoveTreatment;
        private ContextMenuStrip cmsOnGlowDataTap;
        private ToolStripMenuItem tsmShowGlowDataInfo;
        private ToolStripMenuItem tsmRemoveGlowData;
        private ToolStripMenuItem tsmSaveGlowData;
        private TableMaterialUC ucMaterialUC;
        private TableExposureUC ucExposureUC;
        private TableInstrumentUC ucInstrumentUC;
/// <summary>
/// The composer is still null here, so allAdjust passes null to the children, empties the tabs and
/// skips redrawTable.
/// </summary>
public ComposerUC() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            initialSetting();
            allAdjust();
        }

        public ViewProtocol viewProtocol {
            get { return viewProtocol__; }
            set { viewProtocol__ = value; }
        }
        public void initialSetting() {
            string[] h = { "min", "value", "max" };
            tbUnknown.Head = h;
        }
        /// <summary>
        /// The child tables get the composer before the tabs are rebuilt. redrawTable runs only
        /// with a composer, because it reads composer__.unknowns.
        /// </summary>
        public void allAdjust() {
            ucMaterialUC.composer = composer__;
            ucMaterialUC.allAdjust();
            ucExposureUC.composer = composer__;

            ucExposureUC.allAdjust();
            ucInstrumentUC.composer = composer__;
            ucInstrumentUC.allAdjust();
            tcAllDataAdjust();
            if (composer__ != null) redrawTable();
        }
		/// <summary>
		/// Stacks the side-panel controls vertically. With no scrolling and heights of 81, 86 and
		/// 86, the exposure table lands at 81, the instrument table at 167, the label at 253 and
		/// the unknowns table at 268.
		/// </summary>
		void redrawTable() {
            OnUnknownsChange(new EventArgs());
            // AutoScrollPosition.Y is zero or negative, so starting from it places each control
            // correctly inside the scrolled panel.
            int y = panel1.AutoScrollPosition.Y;
            // The material table's Top is never moved; only its height feeds the running offset.
            ucMaterialUC.redrawTable();
            y += ucMaterialUC.Height;
            
            ucExposureUC.redrawTable();
			ucExposureUC.Top = y;
			y += ucExposureUC.Height;
            
            ucInstrumentUC.redrawTable();
			ucInstrumentUC.Top = y;
			y += ucInstrumentUC.Height;

			lbUnknown.Top = y;
			y += lspace;
			tbUnknown.Top = y;
            // The Invalidate call repaints the table, so tbUnknown_TableDraw runs again against
            // the new content.
            unknownTableRewrite();
            tbUnknown.Invalidate();
        }

		/// <summary>
		/// Copies the index first, because removing and adding pages can raise
		/// SelectedIndexChanged, which writes selectedPageNumber__ through the property.
		/// </summary>
		public void tcAllDataAdjust() {
            int pageNumber = selectedPageNumber__;
            // Focus is taken out of the pages before they go: Mono moves it from a removed page to
            // the next control while tcAllData still points at the removed tab, and throws.
            if (tcAllData.TabCount > 0) tcAllData.Select();
            // The old pages and their TreatmentUCs are disposed once they are out of the tab control.
            Control[] oldPages = new Control[tcAllData.Controls.Count];
            // The pages are copied out before Clear so they can still be reached and disposed
            // afterwards.
            tcAllData.Controls.CopyTo(oldPages, 0);
            tcAllData.Controls.Clear();
            foreach (Control oldPage in oldPages) oldPage.Dispose();
            if (composer__ != null) {
                for (int i = 0; i < composer__.treatmentList.Count; i++) {
                    Treatment gr = composer__.treatmentList[i];
                    TabPage tpi = new TabPage();
                    tcAllData.Controls.Add(tpi);
                    // Finds the index of this treatment's exposure in exposureList; the last match
                    // wins, and 0 is used when none matches. A third treatment whose exposure sits
                    // at index 1 gets the tab text "Set 3, E2".
                    int eNo = 0;
                    for (int j = 0; j < composer__.exposureList.Count; j++)
                        if (composer__.exposureList[j] == gr.exposure) {
                            eNo = j;
						}
                    tpi.Text = "Set " + (i + 1) + ", E" + (eNo + 1);
					TreatmentUC tUC = new TreatmentUC();
					tUC.treatment = gr;
					// viewProtocol must be set before this runs with a composer. The graph flags
					// are written onto the Treatment itself, so they stay with the model object.
					tUC.ShowData = viewProtocol__.showData;
					tUC.treatment.ShowTempStimLightGraph = viewProtocol__.showTempGraph;
					tUC.treatment.ShowEachTrapGraph = viewProtocol__.showEachTrapGraph;
					tUC.treatment.FillEachTrapGraph = viewProtocol__.fillEachTrapGraph;
					tUC.treatment.ShowSumGraph = viewProtocol__.showSumGraph;

                    tUC.Dock = System.Windows.Forms.DockStyle.Fill;
                    // Every tab is rebuilt on each call, so a new handler is attached to each new
                    // TreatmentUC; the old controls are disposed above.
                    tUC.RightClickOnTab += new TreatmentUC.RightClickOnTabHandler(tUC_RightClickOnTab);
                    tpi.Controls.Add(tUC);
                    tUC.allAdjust();
				}
                // Restores the earlier selection by position, not by treatment.
                tcAllData.SelectedIndex = pageNumber;
            }
			
		}
        /// <summary>
        /// Remembers which TreatmentUC the glow-data menu acts on, and shows the menu at the click
        /// point relative to that control.
        /// </summary>
        void tUC_RightClickOnTab(object sender, MouseEventArgs e) {
            editingTreatmentUC__ = (TreatmentUC)sender;
            cmsOnGlowDataTap.Show(editingTreatmentUC__, e.Location);
        }
        /// <summary>
        /// Copies the view flags onto the existing tabs without rebuilding them. The cast assumes
        /// every page holds only TreatmentUCs, which is true while pages come only from
        /// tcAllDataAdjust.
        /// </summary>
        public void setGraphViewProtocol() {

			for (int i = 0; i < tcAllData.Controls.Count; i++)
				for (int j = 0; j < tcAllData.Controls[i].Controls.Count; j++) {
					TreatmentUC tUC = (TreatmentUC)tcAllData.Controls[i].Controls[j];
					tUC.ShowData = viewProtocol__.showData;
					tUC.treatment.ShowTempStimLightGraph = viewProtocol__.showTempGraph;
					tUC.treatment.ShowEachTrapGraph = viewProtocol__.showEachTrapGraph;
					tUC.treatment.FillEachTrapGraph = viewProtocol__.fillEachTrapGraph;
					tUC.treatment.ShowSumGraph = viewProtocol__.showSumGraph;

				}
		}
		public void redrawAll() {
            redrawGraph();
            redrawTable();
        }
        public void redrawGraph() {
			for (int i = 0; i < tcAllData.Controls.Count; i++)
				for (int j = 0; j < tcAllData.Controls[i].Controls.Count; j++) {
					TreatmentUC tUC = (TreatmentUC)tcAllData.Controls[i].Controls[j];
					tUC.redrawAll();
				}
		}

        /// <summary>
        /// The Int material model opens the trap dialog; every other model opens the OTOR dialog. A
        /// composer must be set.
        /// </summary>
        public void addTrapDialog() {
            // The menu adds a trap of the material's model, as the table's "Add Trap" link does.
            if (composer__.material.materialModel == MaterialModel.Int) ucMaterialUC.addTrapDialog();
            else ucMaterialUC.addOTORDialog(); 
        }
        /// <summary>
        /// Formats in scientific notation with six decimals and a minimum width of 5, so 1234.5
        /// becomes "1.234500E+003" under a culture that uses a period as decimal separator.
        /// </summary>
        private string getStr(double val) { return String.Format("{0,5:E}", val); }

        /// <summary>
        /// The extra row in the height is the header. With no unknowns, Cont becomes null and the
        /// height drops to one row.
        /// </summary>
        void unknownTableRewrite() {
			int nunk = composer__.unknowns.Length;
            tbUnknown.Height = (nunk + 1) * lspace;
            if (nunk > 0) {
                string[][] tmp = new string[nunk][];
                for (int i = 0; i < nunk; i++) {
                    TlOslFtn.Parameter p = composer__.getUnknownParameter(i);
                    tmp[i] = new string[] { getStr(p.minVal), getStr(p.val), getStr(p.maxVal) };
                }
                tbUnknown.Cont = tmp;
            } else
                tbUnknown.Cont = null;
        }

        /// <summary>
        /// Row -1 is the header and column -1 the row labels. Data cells parse the formatted
        /// strings back with the same culture that produced them, so bounds are compared at
        /// six-decimal precision.
        /// </summary>
        void tbUnknown_TableDraw(object sender, TableEventArgs e) {
            if (e.Row == -1)
                tbUnknown.setCellFormat(Brushes.White, Brushes.Black, fontBold9);
            else if (e.Col == -1)
                tbUnknown.setCellFormat(Brushes.Red, Brushes.White, fontBold9);
            else {
                double min = Convert.ToDouble(tbUnknown.Cont[e.Row][0]);
                double val = Convert.ToDouble(tbUnknown.Cont[e.Row][1]);
                double max = Convert.ToDouble(tbUnknown.Cont[e.Row][2]);
                // A value at or below min turns the min and value cells red; a value at or above
                // max turns the value and max cells red. For min 1.0, value 1.0 and max 5.0,
                // columns 0 and 1 go red.
                if (val <= min && (e.Col == 0 || e.Col == 1))
                    tbUnknown.setCellFormat(Brushes.White, Brushes.Red, font9);
                else if (val >= max && (e.Col == 1 || e.Col == 2))
                    tbUnknown.setCellFormat(Brushes.White, Brushes.Red, font9);
                else if (e.Col == 0 || e.Col == 2)
                    tbUnknown.setCellFormat(Brushes.White, Brushes.Black, font9);
                else
                    tbUnknown.setCellFormat(valueBrush, Brushes.Black, font9);
            }

        }

        public void editOTORDialog(int otorNumber) {
            ucMaterialUC.editOTORDialog(otorNumber);
        }
        public void editTrapDialog(int trapNumber) {
            ucMaterialUC.editTrapDialog(trapNumber);
        }
        /// <summary>
        /// Only body cells open the editor. The dialog edits a copy, and only OK writes it back,
        /// marks the composer modified, resets the unknowns and redraws everything; Cancel leaves
        /// the parameter untouched.
        /// </summary>
        void tbUnknown_TableClick(object sender, TableEventArgs e) {
            int col = e.Col;
            int row = e.Row;
            if (row >= 0 && col >= 0) {
                Parameter p = composer__.getUnknownParameter(row);
                if (p != null) {
                    ParamDialog pD = new ParamDialog();
                    pD.param = new Parameter(p);
                    pD.Text = "Editing : " + (1 + row) + "th Unknown (" + p.tag + ")";
                    if (pD.ShowDialog() == DialogResult.OK) {
                        composer__.isModified = true;
                        p.setParameter(pD.param);
                        composer__.resetUnknowns();
                        redrawAll();
                    }
                    pD.Dispose();
                }
            }
        }
        private void lbAddTrap_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
        }

        /// <summary>
        /// When there are no tabs, SelectedIndex is -1, and the property setter ignores it.
        /// </summary>
        private void tcAllData_SelectedIndexChanged(object sender, EventArgs e) {
            selectedPageNumber = tcAllData.SelectedIndex;
        }
        protected virtual void OnUnknownsChange(EventArgs e) {
            if (UnknownsChange != null)
                UnknownsChange(this, e);
        }
        protected virtual void OnSelectedPageNumberChange(EventArgs e) {
            if (SelectedPageNumberChange != null)
                SelectedPageNumberChange(this, e);
        }
        protected virtual void OnGlowDataSaveChange(EventArgs e) {
            if ( GlowDataSave != null )
                GlowDataSave(this, e);
        }
        public int selectedPageNumber {
            get { return selectedPageNumber__; }
            // Negative values are dropped silently. Any non-negative value raises the event, even
            // if it equals the current one.
            set {
                if (value >= 0) {
                    selectedPageNumber__ = value;
                    OnSelectedPageNumberChange(new EventArgs());
                    ucMaterialUC.selectedPageNumber = value;
                }
            }
        }

        /// <summary>
        /// A right-click on a tab header opens the treatment menu and then selects that tab. The
        /// explicit property assignment makes sure the menu items see the clicked index even when
        /// SelectedIndexChanged does not fire because the index is unchanged.
        /// </summary>
        private void tcAllData_MouseUp(object sender, MouseEventArgs e) {
            int k = 0;
            bool show = false;
            if (e.Button == MouseButtons.Right) {
                for (int i = 0; i < tcAllData.TabCount; i++) {
                    if (tcAllData.GetTabRect(i).Contains(e.Location)) {
                        cmsOnTreatmentTab.Show(this, e.Location);
                        k = i;
                        show = true;
                        break;
                    }
                }
                if (show) {
                    tcAllData.SelectedIndex = k;
                    selectedPageNumber = k;
                }
            }
        }

        private void tsmShowTreatmentinfo_Click(object sender, EventArgs e) {
            // Tab positions and treatmentList share the same order, so the selected page number
            // indexes the treatment directly.
            Treatment treatment = composer__.treatmentList[selectedPageNumber];
            TreatmentInfoDialog treatmentInfoDialog = new TreatmentInfoDialog();
            treatmentInfoDialog.Text = "Data Set #" + (selectedPageNumber + 1);
            treatmentInfoDialog.treatment = treatment;
            treatmentInfoDialog.composer = composer__;
            treatmentInfoDialog.ShowDialog();
        }

        private void tsmRemoveTreatment_Click(object sender, EventArgs e) {
            String msg = " This Data Set will be removed\r\n\r\n  Are You Sure to remove it?   \r\n";
            msg += "  [There is no way to recover it!]";
            if (MessageBox.Show(msg, "Confirm - Remove Data Set", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                return;
            // After the removal, allAdjust rebuilds every tab and the side panel from the changed
            // composer.
            Treatment treatment = composer__.treatmentList[selectedPageNumber];
            composer__.removeTreatment(treatment);
            allAdjust();
        }

        private void tsmShowGlowDataInfo_Click(object sender, EventArgs e) {
            if (editingTreatmentUC__ == null)
                return;

            // The glow data is picked by the inner TreatmentUC's own page index, and the treatment
            // by this control's selected tab.
            GlowData glowData = editingTreatmentUC__.treatment.glowDataList[editingTreatmentUC__.selectedPageNumber];
            Treatment treatment = composer__.treatmentList[selectedPageNumber];
            GlowDataInfoDialog glowDataInfoDialog = new GlowDataInfoDialog();
            glowDataInfoDialog.Text = "Data Set #" + (selectedPageNumber + 1) + " - Glow Data #" + (editingTreatmentUC__.selectedPageNumber + 1);
            glowDataInfoDialog.glowData = glowData;
            glowDataInfoDialog.treatment = treatment;
            glowDataInfoDialog.composer = composer__;
            glowDataInfoDialog.ShowDialog();
        }

        private void tsmRemoveGlowData_Click(object sender, EventArgs e) {
            if (editingTreatmentUC__ == null)
                return;
            String msg = " This Glow Data will be removed\r\n\r\n  Are You Sure to remove it?   \r\n";
            msg += "  [There are no way to recover it!]";
            if (MessageBox.Show(msg, "Confirm - Remove Glow Data", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                return;

            GlowData glowData = editingTreatmentUC__.treatment.glowDataList[editingTreatmentUC__.selectedPageNumber];
            // As with a treatment removal, the whole view is rebuilt through allAdjust.
            composer__.removeData(glowData);
            allAdjust();
        }

        private void tsmSaveGlowData_Click(object sender, EventArgs e) {
            OnGlowDataSaveChange(new EventArgs());
        }

        /// <summary>
        /// A material change can alter the treatments, so it triggers a full rebuild. Exposure and
        /// instrument changes only re-lay the side panel.
        /// </summary>
        private void ucMaterialUC_MaterialChange(object sender, EventArgs e) {
            allAdjust();
        }

        private void ucExposureUC_ExposureChange(object sender, EventArgs e) {
            redrawTable();
        }

        private void ucInstrumentUC_InstrumentChange(object sender, EventArgs e) {
            redrawTable();
        }

        /// <summary>
        /// components owns both context menus, because they were created with it as their
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Designer layout places the panel to the right of the tab control. redrawTable later
        /// overrides the tops set here for the exposure table, instrument table, label and unknowns
        /// table.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.tcAllData = new System.Windows.Forms.TabControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ucInstrumentUC = new TlOslUserCtrl.TableInstrumentUC();
            this.ucExposureUC = new TlOslUserCtrl.TableExposureUC();
            this.ucMaterialUC = new TlOslUserCtrl.TableMaterialUC();
            this.tbUnknown = new TlOslUserCtrl.Table();
            this.lbUnknown = new System.Windows.Forms.Label();
            this.cmsOnTreatmentTab = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmShowTreatmentinfo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRemoveTreatment = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsOnGlowDataTap = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmSaveGlowData = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmShowGlowDataInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRemoveGlowData = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            this.cmsOnTreatmentTab.SuspendLayout();
            this.cmsOnGlowDataTap.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcAllData
            // 
            this.tcAllData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tcAllData.Location = new System.Drawing.Point(0, 0);
            this.tcAllData.Name = "tcAllData";
            this.tcAllData.SelectedIndex = 0;
            this.tcAllData.Size = new System.Drawing.Size(410, 416);
            this.tcAllData.TabIndex = 0;
            this.tcAllData.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tcAllData_MouseUp);
            this.tcAllData.SelectedIndexChanged += new System.EventHandler(this.tcAllData_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.ucInstrumentUC);
            this.panel1.Controls.Add(this.ucExposureUC);
            this.panel1.Controls.Add(this.ucMaterialUC);
            this.panel1.Controls.Add(this.tbUnknown);
            this.panel1.Controls.Add(this.lbUnknown);
            this.panel1.Location = new System.Drawing.Point(416, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(360, 416);
            this.panel1.TabIndex = 1;
            // 
            // ucInstrumentUC
            // 
            this.ucInstrumentUC.Location = new System.Drawing.Point(0, 173);
            this.ucInstrumentUC.Name = "ucInstrumentUC";
            this.ucInstrumentUC.Size = new System.Drawing.Size(330, 86);
            this.ucInstrumentUC.TabIndex = 15;
            this.ucInstrumentUC.InstrumentChange += new TlOslUserCtrl.TableInstrumentUC.InstrumentChangeHandler(this.ucInstrumentUC_InstrumentChange);
            // 
            // ucExposureUC
            // 
            this.ucExposureUC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            this.ucExposureUC.Location = new System.Drawing.Point(0, 81);
            this.ucExposureUC.Name = "ucExposureUC";
            this.ucExposureUC.Size = new System.Drawing.Size(330, 86);
            this.ucExposureUC.TabIndex = 14;
            this.ucExposureUC.ExposureChange += new TlOslUserCtrl.TableExposureUC.ExposureChangeHandler(this.ucExposureUC_ExposureChange);
            // 
            // ucMaterialUC
            // 
            this.ucMaterialUC.BackColor = System.Drawing.Color.Ivory;
            this.ucMaterialUC.Location = new System.Drawing.Point(0, 3);
            this.ucMaterialUC.Name = "ucMaterialUC";
            this.ucMaterialUC.Size = new System.Drawing.Size(330, 81);
            this.ucMaterialUC.TabIndex = 13;
            this.ucMaterialUC.MaterialChange += new TlOslUserCtrl.TableMaterialUC.MaterialChangeHandler(this.ucMaterialUC_MaterialChange);
            // 
            // tbUnknown
            // 
            this.tbUnknown.Cols = 3;
            this.tbUnknown.ColWidth = null;
            this.tbUnknown.Cont = null;
            this.tbUnknown.Head = null;
            this.tbUnknown.Location = new System.Drawing.Point(0, 280);
            this.tbUnknown.Name = "tbUnknown";
            this.tbUnknown.Rows = 3;
            this.tbUnknown.Size = new System.Drawing.Size(330, 128);
            this.tbUnknown.TabIndex = 4;
            this.tbUnknown.TableDraw += new TlOslUserCtrl.Table.TableDrawHandler(this.tbUnknown_TableDraw);
            this.tbUnknown.TableClick += new TlOslUserCtrl.Table.TableClickHandler(this.tbUnknown_TableClick);
            // 
            // lbUnknown
            // 
            this.lbUnknown.AutoSize = true;
            this.lbUnknown.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbUnknown.ForeColor = System.Drawing.Color.Purple;
            this.lbUnknown.Location = new System.Drawing.Point(5, 256);
            this.lbUnknown.Name = "lbUnknown";
            this.lbUnknown.Size = new System.Drawing.Size(174, 16);
            this.lbUnknown.TabIndex = 10;
            this.lbUnknown.Text = "Unknown Parameter List";
            // 
            // cmsOnTreatmentTab
            // 
            this.cmsOnTreatmentTab.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmShowTreatmentinfo,
            this.tsmRemoveTreatment});
            this.cmsOnTreatmentTab.Name = "cmsOnTreatmentTab";
            this.cmsOnTreatmentTab.ShowImageMargin = false;
            this.cmsOnTreatmentTab.Size = new System.Drawing.Size(187, 48);
            // 
            // tsmShowTreatmentinfo
            // 
            this.tsmShowTreatmentinfo.Name = "tsmShowTreatmentinfo";
            this.tsmShowTreatmentinfo.Size = new System.Drawing.Size(186, 22);
            this.tsmShowTreatmentinfo.Text = "Edit Data Set Information";
            this.tsmShowTreatmentinfo.Click += new System.EventHandler(this.tsmShowTreatmentinfo_Click);
            // 
            // tsmRemoveTreatment
            // 
            this.tsmRemoveTreatment.Name = "tsmRemoveTreatment";
            this.tsmRemoveTreatment.Size = new System.Drawing.Size(186, 22);
            this.tsmRemoveTreatment.Text = "Remove Data Set";
            this.tsmRemoveTreatment.Click += new System.EventHandler(this.tsmRemoveTreatment_Click);
            // 
            // cmsOnGlowDataTap
            // 
            this.cmsOnGlowDataTap.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSaveGlowData,
            this.tsmShowGlowDataInfo,
            this.tsmRemoveGlowData});
            this.cmsOnGlowDataTap.Name = "cmsOnGlowDataTap";
            this.cmsOnGlowDataTap.ShowImageMargin = false;
            this.cmsOnGlowDataTap.Size = new System.Drawing.Size(197, 70);
            // 
            // tsmSaveGlowData
            // 
            this.tsmSaveGlowData.Name = "tsmSaveGlowData";
            this.tsmSaveGlowData.Size = new System.Drawing.Size(196, 22);
            this.tsmSaveGlowData.Text = "Save Glow Data...";
            this.tsmSaveGlowData.Click += new System.EventHandler(this.tsmSaveGlowData_Click);
            // 
            // tsmShowGlowDataInfo
            // 
            this.tsmShowGlowDataInfo.Name = "tsmShowGlowDataInfo";
            this.tsmShowGlowDataInfo.Size = new System.Drawing.Size(196, 22);
            this.tsmShowGlowDataInfo.Text = "Edit Glow Data Information";
            this.tsmShowGlowDataInfo.Click += new System.EventHandler(this.tsmShowGlowDataInfo_Click);
            // 
            // tsmRemoveGlowData
            // 
            this.tsmRemoveGlowData.Name = "tsmRemoveGlowData";
            this.tsmRemoveGlowData.Size = new System.Drawing.Size(196, 22);
            this.tsmRemoveGlowData.Text = "Remove Glow Data";
            this.tsmRemoveGlowData.Click += new System.EventHandler(this.tsmRemoveGlowData_Click);
            // 
            // ComposerUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tcAllData);
            this.Name = "ComposerUC";
            this.Size = new System.Drawing.Size(776, 440);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.cmsOnTreatmentTab.ResumeLayout(false);
            this.cmsOnGlowDataTap.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

	}
}
