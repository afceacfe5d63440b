/*
 * Edits one trap of a glow-function model in place while showing the resulting curve, and undoes
 * the edits unless the dialog closes with OK. The caller sets currTreatment, composer,
 * currTrapIndex and isEditingMode before the form loads. Load picks up the live trap and its n0
 * parameter and, in editing mode, keeps copies for revert. Sliders built by adjustValueSlider
 * write straight into those live objects, and plotGraph redraws the curve. Choosing a model,
 * removing or reverting changes the trap list through composer, then currTreatment.createGlowFtn
 * rebuilds the function before the sliders and graph are refreshed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TlOslUserCtrl;
using TlOslFtn;
using TlOslData;


namespace TlOslUserCtrl
{
    public partial class TrapParamDialog : Form
    {


        // Trap
        public Treatment currTreatment;

        /// <summary>
        /// Holds the trap lists: addTrap and removeTrap insert or drop a trap at currTrapIndex,
        /// together with a list of n0 parameters sized to composer.exposureList.
        /// </summary>
        public Composer composer;
        public int currTrapIndex;
        /// <summary>
        /// Set by Remove Trap and cleared by revert; it makes revertAll re-add the trap rather than
        /// restore its values in place.
        /// </summary>
        private bool isDeleted = false;
        private int numParameter = 0;

        /// <summary>
        /// False means the dialog creates a new trap at currTrapIndex, which exists only after a
        /// model is chosen in the combo.
        /// </summary>
        public bool isEditingMode;

        /// <summary>
        /// These are the live objects from the model, not copies, so each slider change reaches the
        /// glow function at once. They are null while no trap exists: before a model is chosen in
        /// creation mode, or after removal.
        /// </summary>
        private TrapParam editingTrap;
        private Parameter editingExposure;

        /// <summary>
        /// Value copies made on load in editing mode. trap_n0ListBackup instead holds this trap's
        /// n0 object from every exposure, so a re-added trap gets those same objects back.
        /// </summary>
        private Parameter n0Backup;
        private TrapParam trapBackup;
        private System.Collections.ArrayList trap_n0ListBackup;


        /// <summary>
        /// Nine slots, so a trap can show at most eight parameters besides n0; slot 0 is always n0.
        /// </summary>
        private ValueUC[] vsArray;

        private bool isCbTrapModelEvent = true;

        public TrapParamDialog()
        {
            InitializeComponent();
            cbTrapModel.Items.AddRange(new object[] { TlOslData.TrapParam.getTrapModelStr(TrapModel.TrapModel_STD) });
            
        }

        private void TrapDialog_Load(object sender, EventArgs e)
        {
            if (isEditingMode)
            {
                editingTrap = currTreatment.material.intModel.trapParamList[currTrapIndex];
                editingExposure = currTreatment.exposure.n0List[currTrapIndex];

                // The copies are taken before any slider can touch the live objects; revertAll
                // restores from them.
                n0Backup = new Parameter(editingExposure);

                trapBackup = new TrapParam(editingTrap);

                trap_n0ListBackup = new System.Collections.ArrayList();
                List<Exposure> l = composer.exposureList;
                for (int ii = 0; ii < l.Count; ii++)
                    trap_n0ListBackup.Add(l[ii].n0List[currTrapIndex]);
            }
            else
            {
                btRemove.Enabled = false;
            }


            // Set before the first plot and reset to -1 when the form closes.
            currTreatment.FillTrapIndex = currTrapIndex;
            plotGraph();


            vsArray = new ValueUC[9];
            adjustValueSlider();
        }

        private void adjustValueSlider()
        {
            // Old sliders are detached and disposed before new ones are built; their array slots
            // keep the disposed objects until overwritten.
            plVauleUC.Controls.Clear();
            for (int ii = 0; ii < 9; ii++)
                if (vsArray[ii] != null)
                {
                    vsArray[ii].Dispose();
                }

            // The combo is usable when a trap exists, or in creation mode so that a model can be
            // chosen. After a removal in editing mode it stays disabled.
            cbTrapModel.Enabled = false;

            if (editingTrap != null)
            {
                cbTrapModel.Enabled = true;

                isCbTrapModelEvent = false;
                cbTrapModel.SelectedItem = TrapParam.getTrapModelStr(editingTrap.trapModel);
                isCbTrapModelEvent = true;

                // Example: a trap with 3 parameters in the current mode gives 4 sliders, slot 0
                // for n0 and slots 1 to 3 for the parameters.
                numParameter = editingTrap.getNumParametersConsiderTlOslMode(composer.tlOslMode) + 1; //cons n0

                for (int ii = 0; ii < numParameter; ii++)
                {
                    vsArray[ii] = new ValueUC();
                    // Sliders stack 30 pixels apart from y=12, so slot 3 sits at y=102; the panel
                    // scrolls when they overflow its height.
                    vsArray[ii].Location = new System.Drawing.Point(8, 12 + 30 * ii);
                    vsArray[ii].Size = new System.Drawing.Size(465, 25);
                    vsArray[ii].TabIndex = 1 + ii;
                    vsArray[ii].MinValChange += new ValueUC.MinValChangeHandler(vsArray_MinValChange);
                    vsArray[ii].ValChange += new ValueUC.ValChangeHandler(vsArray_ValChange);
                    vsArray[ii].MaxValChange += new ValueUC.MaxValChangeHandler(vsArray_MaxValChange);
                    plVauleUC.Controls.AddRange(new System.Windows.Forms.Control[] { vsArray[ii] });
                }
                vsArray[0].setParameter(editingExposure);
                for (int ii = 1; ii < numParameter; ii++)
                {
                    // Slider ii shows parameter position ii-1 for composer.tlOslMode. getIndex
                    // maps that position to an index in editingTrap.param, and the vsArray_*
                    // handlers use the same mapping when writing back.
                    int ind = editingTrap.getIndex(ii - 1, composer.tlOslMode);
                    vsArray[ii].setParameter(editingTrap.param[ind]);
                }
            }
            if (isEditingMode == false)
                cbTrapModel.Enabled = true;

        }

        /// <summary>
        /// Writes the new value into the live n0 or trap parameter and replots. The min and max
        /// handlers below change only bounds and do not redraw.
        /// </summary>
        private void vsArray_ValChange(object sender, ValChangeEventArgs e)
        {
            double val = e.Val;
            int which = which_vsArray(sender);
            if (which == 0)
            {
                editingExposure.val = val;
            }
            else
            {
                int ind = editingTrap.getIndex(which - 1, composer.tlOslMode);
                editingTrap.param[ind].val = val;
            }
            plotGraph();
        }
        private void vsArray_MinValChange(object sender, ValChangeEventArgs e)
        {
            double val = e.Val;
            int which = which_vsArray(sender);
            if (which == 0)
            {
                editingExposure.minVal = val;
            }
            else
            {
                int ind = editingTrap.getIndex(which - 1, composer.tlOslMode);
                editingTrap.param[ind].minVal = val;
            }
        }
        private void vsArray_MaxValChange(object sender, ValChangeEventArgs e)
        {
            double val = e.Val;
            int which = which_vsArray(sender);
            if (which == 0)
            {
                editingExposure.maxVal = val;
            }
            else
            {
                int ind = editingTrap.getIndex(which - 1, composer.tlOslMode);
                editingTrap.param[ind].maxVal = val;
            }
        }

        /// <summary>
        /// Sliders fill slots from 0 upward, so a current slider is matched before any empty slot;
        /// an unknown sender gives -1.
        /// </summary>
        private int which_vsArray(object sender)
        {
            for (int ii = 0; ii < vsArray.Length; ii++)
                if (vsArray[ii].Equals(sender))
                    return ii;

            return -1;
        }

        /// <summary>
        /// Picking the current model again returns without change. Otherwise an existing trap
        /// switches model; with no trap, a new one is inserted at currTrapIndex with a default n0
        /// for each exposure. editingExposure is then read back from the treatment's own n0 list.
        /// </summary>
        private void cbTrapModel_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (editingTrap != null)
            {
                if (cbTrapModel.SelectedItem == TrapParam.getTrapModelStr(editingTrap.trapModel))
                    return;

                editingTrap.changeTrapModel(TrapParam.getTrapModel((string)cbTrapModel.SelectedItem));
            }
            else
            {
                editingTrap = new TrapParam(TrapParam.getTrapModel((string)cbTrapModel.SelectedItem));
                System.Collections.ArrayList n0List = new System.Collections.ArrayList();
                for (int ii = 0; ii < composer.exposureList.Count; ii++)
                {
                    Parameter temp = TlOslFtn.Exposure.getDefaultExpParameter();
                    n0List.Add(temp);
                }
                composer.addTrap(currTrapIndex, editingTrap, n0List);
                editingExposure = currTreatment.exposure.n0List[currTrapIndex];
            }
            // The glow function is rebuilt from the changed trap list before the sliders and plot
            // read it.
            currTreatment.createGlowFtn();
            adjustValueSlider();
            plotGraph();
        }

        private void plotGraph()
        {

            // With no treatment nothing is drawn; otherwise the glow function is updated, handed
            // to the graph and repainted.
            if (currTreatment != null)
            {
                currTreatment.adjustGlowFtn();
                currTreatment.setGraph(gdGraph);
                gdGraph.Invalidate();
            }

        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            // The prompt shows the 1-based trap number, so index 0 appears as 1.
            if (MessageBox.Show("Are you sure to remove " + (currTrapIndex + 1) + "(th) trap? \n\n If remove trap, The trap imformation can not recover", "Alert - Remove Trap", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                composer.removeTrap(currTrapIndex);
                isDeleted = true;
                btRemove.Enabled = false;
                // Trap
                editingTrap = null;
                currTreatment.createGlowFtn();
                adjustValueSlider();
                plotGraph();
            }
        }

        private void btRevert_Click(object sender, EventArgs e)
        {
            revertAll();
            adjustValueSlider();
            plotGraph();
        }
        /// <summary>
        /// In editing mode a removed trap is re-added from the backups; otherwise the live objects
        /// take the backed-up values. In creation mode, a trap created by a model choice is removed
        /// again. The glow function is rebuilt on every path.
        /// </summary>
        private void revertAll()
        {
            if (isEditingMode)
            {
                if (isDeleted)
                {
                    isDeleted = false;
                    btRemove.Enabled = true;
                    // A fresh copy is re-added so that trapBackup stays intact for another revert.
                    // The n0 list holds the live objects, so the edited n0 is restored.
                    editingTrap = new TrapParam(trapBackup);
                    composer.addTrap(currTrapIndex, editingTrap, trap_n0ListBackup);
                    editingExposure.setParameter(n0Backup);
                }
                else
                {
                    editingExposure.setParameter(n0Backup);
                    editingTrap.setTrap(trapBackup);
                }
            }
            else
            {
                

                if (editingTrap != null)
                {
                    composer.removeTrap(currTrapIndex);
                    
                    editingTrap = null;
                }
            }
            
            currTreatment.createGlowFtn();
        }

        private void TrapDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            currTreatment.FillTrapIndex = -1;

            // Any result other than OK, including Cancel, undoes all edits made while the dialog
            // was open.
            if (DialogResult != DialogResult.OK)
                revertAll();
        }
    }
}
