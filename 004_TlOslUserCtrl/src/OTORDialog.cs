/*
 * Edits one trap of the current treatment, meaning an OTOR kinetic model together with its n0
 * exposure parameter, and replots the treatment's glow function after every change. On load in
 * editing mode it saves copies of the OTOR and of this treatment's n0, plus the n0 objects of
 * every exposure for the trap; in add mode, picking a kinetic model creates the OTOR through
 * composer.addOTOR. adjustValueSlider rebuilds the ValueUC sliders whenever the model or trap
 * changes: slot 0 edits n0 and the other slots edit OTOR parameters mapped through getIndex.
 * Slider events write straight into the live objects. revertAll restores the saved state on
 * Revert, or when the dialog closes without OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using TlOslFtn;
using TlOslData;

namespace TlOslUserCtrl
{
	public class OTORDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btRevert;
		private System.Windows.Forms.Button btRemove;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel plVauleUC;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbKineticModel;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btOK;
		private GraphCtrl.Graph2D gdGraph;
        /// <summary>
        /// The caller sets these before showing the dialog. Load uses currTreatment without a null
        /// check, and uses composer as well in editing mode, so both must be assigned first.
        /// </summary>
        public TlOslData.Treatment currTreatment = null;
        public TlOslData.Composer composer = null;
        /// <summary>
        /// Index into material.otorList and into every exposure's n0List; both lists are read at
        /// this same position.
        /// </summary>
        public int currTrapIndex = -1;
        /// <summary>
        /// True edits an existing trap at currTrapIndex; false adds a new one there once a kinetic
        /// model is picked.
        /// </summary>
        public bool isEditingMode = false;

        /// <summary>
        /// The live OTOR in the material list. It is null in add mode until a model is chosen, and
        /// after Remove.
        /// </summary>
        private OTOR editingOTOR = null;
        private Parameter editingExposure = null;
        
        /// <summary>
        /// Separate objects built from the live n0 and OTOR at load; revertAll copies them back.
        /// </summary>
        private Parameter n0Backup = null;
        private OTOR otorBackup = null;
       
       
        /// <summary>
        /// Holds the n0 objects themselves from every exposure in composer.exposureList, so the
        /// trap can be reinserted after removal.
        /// </summary>
        private ArrayList trap_n0ListBackup = null;

        /// <summary>
        /// Nine slots; only the first numParameter are filled for the current model.
        /// </summary>
        private ValueUC[] vsArray = null;

        private bool isDeleted = false;

        /// <summary>
        /// The model's parameter count for the current tlOslMode plus one, for the n0 slider in
        /// slot 0.
        /// </summary>
        private int numParameter = 0;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Cleared while adjustValueSlider selects the model itself, so the handler does not
        /// re-seed param[6] for that selection.
        /// </summary>
        private bool isCbKineticModelEvent = true;

		public OTORDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The combo holds the display names; the handler turns the selected name back into a
			// model with getKineticModel.
			cbKineticModel.Items.AddRange(new object[] {
                                                        OTOR.getKineticModelStr(OTORKineticModel.OK1),
                                                        OTOR.getKineticModelStr(OTORKineticModel.OK2),
                                                        OTOR.getKineticModelStr(OTORKineticModel.GOK),
                                                        OTOR.getKineticModelStr(OTORKineticModel.MOK),
                                                        OTOR.getKineticModelStr(OTORKineticModel.GA),
                                                        OTOR.getKineticModelStr(OTORKineticModel.GA2),
                                                        OTOR.getKineticModelStr(OTORKineticModel.FI_sca),
                                                        OTOR.getKineticModelStr(OTORKineticModel.FI2)});
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose call, not during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btRevert = new System.Windows.Forms.Button();
            this.btRemove = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.plVauleUC = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.cbKineticModel = new System.Windows.Forms.ComboBox();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.gdGraph = new GraphCtrl.Graph2D();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btRevert
            // 
            this.btRevert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btRevert.Location = new System.Drawing.Point(126, 200);
            this.btRevert.Name = "btRevert";
            this.btRevert.Size = new System.Drawing.Size(80, 24);
            this.btRevert.TabIndex = 19;
            this.btRevert.Text = "&Revert";
            this.btRevert.Click += new System.EventHandler(this.btRevert_Click);
            // 
            // btRemove
            // 
            this.btRemove.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btRemove.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.btRemove.Location = new System.Drawing.Point(6, 200);
            this.btRemove.Name = "btRemove";
            this.btRemove.Size = new System.Drawing.Size(112, 24);
            this.btRemove.TabIndex = 18;
            this.btRemove.Text = "Remove Trap";
            this.btRemove.UseVisualStyleBackColor = false;
            this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btRevert);
            this.panel1.Controls.Add(this.btRemove);
            this.panel1.Controls.Add(this.plVauleUC);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.cbKineticModel);
            this.panel1.Controls.Add(this.btCancel);
            this.panel1.Controls.Add(this.btOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 354);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(497, 232);
            this.panel1.TabIndex = 3;
            // 
            // plVauleUC
            // 
            this.plVauleUC.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.plVauleUC.AutoScroll = true;
            this.plVauleUC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.plVauleUC.Location = new System.Drawing.Point(2, 32);
            this.plVauleUC.Name = "plVauleUC";
            this.plVauleUC.Size = new System.Drawing.Size(495, 160);
            this.plVauleUC.TabIndex = 17;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(150, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 16);
            this.label1.TabIndex = 16;
            this.label1.Text = "Approximation Method";
            // 
            // cbKineticModel
            // 
            this.cbKineticModel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbKineticModel.Location = new System.Drawing.Point(294, 8);
            this.cbKineticModel.Name = "cbKineticModel";
            this.cbKineticModel.Size = new System.Drawing.Size(191, 20);
            this.cbKineticModel.TabIndex = 15;
            this.cbKineticModel.Text = "choose Kinetic Model";
            this.cbKineticModel.SelectedIndexChanged += new System.EventHandler(this.cbKineticModel_SelectedIndexChanged);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(382, 200);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(96, 24);
            this.btCancel.TabIndex = 14;
            this.btCancel.Text = "Cancel";
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(270, 200);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(104, 24);
            this.btOK.TabIndex = 13;
            this.btOK.Text = "&Ok";
            // 
            // gdGraph
            // 
            this.gdGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gdGraph.DataBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.gdGraph.Location = new System.Drawing.Point(0, 0);
            this.gdGraph.Name = "gdGraph";
            this.gdGraph.Size = new System.Drawing.Size(499, 370);
            this.gdGraph.TabIndex = 4;
            // 
            // TrapDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(497, 586);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.gdGraph);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(505, 620);
            this.Name = "TrapDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Trap Edit";
            this.Load += new System.EventHandler(this.OTORDialog_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OTORDialog_FormClosed);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Saves backups in editing mode and disables Remove in add mode. It then marks the
        /// treatment's fill trap, plots, and builds the sliders.
        /// </summary>
        private void OTORDialog_Load(object sender, System.EventArgs e)
        {
            if (isEditingMode)
            {
                // The OTOR and its n0 share currTrapIndex, which pairs them.
                editingOTOR = currTreatment.material.otorList[currTrapIndex];
                editingExposure = currTreatment.exposure.n0List[currTrapIndex];

                // Copies are taken before any slider can change the live objects.
                n0Backup = new Parameter(editingExposure);
                otorBackup = new OTOR(editingOTOR);
                
                trap_n0ListBackup = new ArrayList();
                List<Exposure> ExposureList = composer.exposureList;
                for (int i = 0; i < ExposureList.Count; i++)
                    trap_n0ListBackup.Add(ExposureList[i].n0List[currTrapIndex]);
            }
            else
            {
                btRemove.Enabled = false;
            }
            
            // Set for as long as the dialog is open; FormClosed sets it back to -1.
            currTreatment.FillTrapIndex = currTrapIndex;

            plotGraph(); //show the figure when first step 

            // adjustValueSlider assumes numParameter never exceeds these nine slots.
            vsArray = new ValueUC[9];
            adjustValueSlider();

        }

        /// <summary>
        /// Clears and disposes the old sliders, then shows one slider per parameter of editingOTOR.
        /// With no OTOR the panel stays empty, and the combo is enabled only in add mode, so after
        /// a removal in editing mode only Revert can bring the trap back.
        /// </summary>
        private void adjustValueSlider()
        {
            plVauleUC.Controls.Clear();

            for (int i = 0; i < 9; i++)
                if (vsArray[i] != null)
                {
                    vsArray[i].Dispose();
                }

            cbKineticModel.Enabled = false;
            if (editingOTOR != null)
            {
                cbKineticModel.Enabled = true;

                isCbKineticModelEvent = false;
                // Selecting the current model makes the handler return early, because the names
                // match.
                cbKineticModel.SelectedItem = OTOR.getKineticModelStr(editingOTOR.kineticModel);
                isCbKineticModelEvent = true;

                // For example, a model reporting 4 parameters in this mode gives 5 sliders.
                numParameter = editingOTOR.getNumParametersConsiderTlOslMode(composer.tlOslMode) + 1;
                for (int i = 0; i < numParameter; i++)
                {
                    vsArray[i] = new ValueUC();
                    // Sliders stack 30 px apart, so slot 3 sits at y = 12 + 90 = 102.
                    vsArray[i].Location = new Point(8, 12 + 30 * i);
                    vsArray[i].Size = new System.Drawing.Size(465, 25);
                    vsArray[i].TabIndex = 1 + i;
                    vsArray[i].MinValChange += new ValueUC.MinValChangeHandler(vsArray_MinValChange);
                    vsArray[i].ValChange += new ValueUC.ValChangeHandler(vsArray_ValChange);
                    vsArray[i].MaxValChange += new ValueUC.MaxValChangeHandler(vsArray_MaxValChange);

                    plVauleUC.Controls.AddRange(new Control[] { vsArray[i] });
                }

                vsArray[0].setParameter(editingExposure);
                for (int i = 1; i < numParameter; i++)
                {
                    // Slider i shows the parameter at position i - 1 for this mode; the value
                    // handlers use the same mapping, so each slider stays tied to its parameter.
                    int idx = editingOTOR.getIndex(i - 1, composer.tlOslMode);
                    vsArray[i].setParameter(editingOTOR.param[idx]);
                }
            }

            if (!isEditingMode)
                cbKineticModel.Enabled = true;
        }

        /// <summary>
        /// Writes the new value into the live n0 or OTOR parameter, then replots at once.
        /// </summary>
        private void vsArray_ValChange(object sender, ValChangeEventArgs e)
        {
            Double val = e.Val;

            int idx = which_vsArray(sender);

            if (idx == 0)
            {
                editingExposure.val = val;
            }
            else
            {
                int paramIdx = editingOTOR.getIndex(idx - 1, composer.tlOslMode);
                editingOTOR.param[paramIdx].val = val;
            }

            plotGraph();
        }

        /// <summary>
        /// The min and max handlers only store bounds and do not replot.
        /// </summary>
        private void vsArray_MinValChange(object sender, ValChangeEventArgs e)
        {
            Double val = e.Val;

            int idx = which_vsArray(sender);

            if (idx == 0)
            {
                editingExposure.minVal = val;
            }
            else
            {
                int paramIdx = editingOTOR.getIndex(idx - 1, composer.tlOslMode);
                editingOTOR.param[paramIdx].minVal = val;

            }
        }

        private void vsArray_MaxValChange(object sender, ValChangeEventArgs e)
        {
            Double val = e.Val;

            int idx = which_vsArray(sender);

            if (idx == 0)
            {
                editingExposure.maxVal = val;
            }
            else
            {
                int paramIdx = editingOTOR.getIndex(idx - 1, composer.tlOslMode);
                editingOTOR.param[paramIdx].maxVal = val;
            }
        }

        /// <summary>
        /// Returns the slot of the slider that raised the event, or -1 if no slot matches.
        /// </summary>
        private int which_vsArray(object sender)
        {
            for (int i = 0; i < vsArray.Length; i++)
            {
                if (vsArray[i].Equals(sender))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// With an existing OTOR, the model is changed in place. Without one, a new trap is created
        /// and inserted. Either way, the glow function, sliders and graph are rebuilt afterwards.
        /// </summary>
        private void cbKineticModel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (editingOTOR != null)
            {
                // Nothing to do when the selection already equals the current model.
                if (cbKineticModel.SelectedItem == OTOR.getKineticModelStr(editingOTOR.kineticModel))
                    return;

                // Kept for the check below on whether the model is entering the FI group.
                OTORKineticModel pre_kineticModel = editingOTOR.kineticModel;

                editingOTOR.changeKineticModel(OTOR.getKineticModel((string)cbKineticModel.SelectedItem), editingExposure);

                // Switching into FI_sca or FI2 from a model that is
                // neither seeds param[6] from the trap's current exposure n0 and tags it "m0".
                // Switching between those two models does not re-seed it.
                if (pre_kineticModel != OTORKineticModel.FI_sca && pre_kineticModel != OTORKineticModel.FI2 &&
                    (cbKineticModel.SelectedItem == OTOR.getKineticModelStr(OTORKineticModel.FI_sca) ||
                    cbKineticModel.SelectedItem == OTOR.getKineticModelStr(OTORKineticModel.FI2)))
                {
                    if (isCbKineticModelEvent)
                    {
                        editingOTOR.param[6].setParameter(editingExposure);
                        editingOTOR.param[6].tag = "m0";
                    }
                }
            }
            else
            {
                editingOTOR = new OTOR(OTOR.getKineticModel((string)cbKineticModel.SelectedItem));

                ArrayList n0List = new ArrayList();
                for (int i = 0; i < composer.exposureList.Count; i++)
                {
                    // One default n0 per exposure, so every exposure's n0List gains an entry at
                    // currTrapIndex.
                    Parameter exp_n0 = Exposure.getDefaultExpParameter();
                    n0List.Add(exp_n0);
                }

                composer.addOTOR(currTrapIndex, editingOTOR, n0List);

                // Read back after addOTOR, so that slot 0 edits this treatment's own n0 for the
                // new trap.
                editingExposure = currTreatment.exposure.n0List[currTrapIndex];
            }

            // The trap set or the model changed, so the glow function is rebuilt before the
            // sliders and the plot use it.
            currTreatment.createGlowFtn();
            adjustValueSlider();

            plotGraph();
        }

        /// <summary>
        /// Does nothing while currTreatment is null; otherwise it updates the glow function, passes
        /// gdGraph to the treatment and forces a repaint.
        /// </summary>
        private void plotGraph()
        {
            if (currTreatment != null)
            {
                currTreatment.adjustGlowFtn();
                currTreatment.setGraph(gdGraph);
                gdGraph.Invalidate();
            }
        }

        private void btRemove_Click(object sender, System.EventArgs e)
        {
            if (MessageBox.Show("Are you sure to remove " + (currTrapIndex + 1) + "(th) trap? \n\n If remove trap, The trap imformation can not recover", "Alert - Remove Trap", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                // The removal only marks the trap as deleted in this dialog. revertAll can
                // reinsert it from otorBackup and trap_n0ListBackup while the dialog is open.
                composer.removeOTOR(currTrapIndex);
                // Lets revertAll know that it must reinsert the trap rather than only copy values
                // back.
                isDeleted = true;

                btRemove.Enabled = false;
                // With editingOTOR null, adjustValueSlider empties the panel and leaves the combo
                // disabled in editing mode.
                editingOTOR = null;

                currTreatment.createGlowFtn();
                adjustValueSlider();

                plotGraph();
            }
        }

        private void btRevert_Click(object sender, System.EventArgs e)
        {
            // State is restored first, so the rebuilt sliders bind to the restored objects.
            revertAll();

            adjustValueSlider();

            plotGraph();
        }

        /// <summary>
        /// In editing mode it either reinserts a removed trap or copies the backups into the live
        /// objects. In add mode it removes any trap the dialog created. The glow function is
        /// rebuilt in every case.
        /// </summary>
        private void revertAll()
        {
            if (isEditingMode)
            {
                if (isDeleted)
                {
                    isDeleted = false;

                    btRemove.Enabled = true;

                    // A fresh copy is made so that otorBackup stays unchanged if the user reverts
                    // again later. The n0 list holds the live objects, so the edited n0 is restored.
                    editingOTOR = new OTOR(otorBackup);
                    composer.addOTOR(currTrapIndex, editingOTOR, trap_n0ListBackup);
                    // editingExposure still refers to the object held in trap_n0ListBackup, so
                    // restoring it also fixes the reinserted entry.
                    editingExposure.setParameter(n0Backup);
                }
                else
                {
                    editingExposure.setParameter(n0Backup);
                    // The values are copied into the existing objects, so references held by the
                    // treatment and the sliders stay valid.
                    editingOTOR.setOTOR(otorBackup);
                }
            }
            else
            {
                if (editingOTOR != null)
                {
                    // Undoes the addOTOR made by the combo handler.
                    composer.removeOTOR(currTrapIndex);
                    editingOTOR = null;
                }
            }

            currTreatment.createGlowFtn();
        }

        /// <summary>
        /// Clears the fill trap index, then rolls back every change unless the dialog closed with
        /// OK, for example on Cancel or the close box.
        /// </summary>
        private void OTORDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            currTreatment.FillTrapIndex = -1;

            if (DialogResult != DialogResult.OK)
                revertAll();
        }
    }
}
