/*
 * Edits three settings objects on three tab pages. setProtocol copies their values into the
 * controls and the user edits them freely. Only btOK_Click copies the control values back, parsing
 * each text box and keeping the old value when its text does not parse. Cancel has no Click
 * handler, so leaving with it changes nothing. setProtocol must run before the dialog is shown,
 * because btOK_Click writes through the objects it stores.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using TlOslFtn;
using Optimize;

namespace TolAnal {
    /// <summary>
    /// Option dialog with three pages: TL/OSL data (TempProtocol), fitting strategy
    /// (OptimaProtocol and its SimplexProtocol) and view (ViewProtocol). The protocols given to
    /// setProtocol are the registry's live objects; only OK writes the edits into them.
    /// </summary>
    public class OptionDialog : System.Windows.Forms.Form {
        /// <summary>
        /// The order in which the pages are added sets the values of Index: TL/OSL data 0, fitting
        /// 1, view 2.
        /// </summary>
        private System.Windows.Forms.TabControl tcOption;
        private System.Windows.Forms.TabPage tpTLOSLData;
        private System.Windows.Forms.TabPage tpFitting;
        private System.Windows.Forms.TabPage tpView;

        /// <summary>
        /// The TL/OSL data page: each control maps to one TempProtocol field.
        /// </summary>
        private System.Windows.Forms.CheckBox cbAbsolute;
        private System.Windows.Forms.Label lbBeta;
        private System.Windows.Forms.TextBox tbBeta;
        private System.Windows.Forms.CheckBox cbFixedRange;
        private System.Windows.Forms.Label lbTempStart;
        private System.Windows.Forms.TextBox tbTempStart;
        private System.Windows.Forms.Label lbTempEnd;
        private System.Windows.Forms.TextBox tbTempEnd;

        /// <summary>
        /// The fitting page: gbOptima edits OptimaProtocol and gbSimplex edits the SimplexProtocol
        /// it holds.
        /// </summary>
        private System.Windows.Forms.GroupBox gbOptima;
        private System.Windows.Forms.Label lbMethod;
        private System.Windows.Forms.ComboBox cbMethod;
        private System.Windows.Forms.Label lbTolerance;
        private System.Windows.Forms.TextBox tbTolerance;
        private System.Windows.Forms.Label lbInternalLoop;
        private System.Windows.Forms.TextBox tbInternalLoop;
        private System.Windows.Forms.Label lbGridNumber;
        private System.Windows.Forms.TextBox tbGridNumber;
        private System.Windows.Forms.Label lbStepSize;
        private System.Windows.Forms.TextBox tbStepSize;
        private System.Windows.Forms.Label lbRandomLoop;
        private System.Windows.Forms.TextBox tbRandomLoop;
        private System.Windows.Forms.GroupBox gbSimplex;
        private System.Windows.Forms.Label lbExpFactor;
        private System.Windows.Forms.TextBox tbExpFactor;
        private System.Windows.Forms.Label lbConFactor;
        private System.Windows.Forms.TextBox tbConFactor;
        private System.Windows.Forms.Label lbPrcntInitCoef;
        private System.Windows.Forms.TextBox tbPrcntInitCoef;

        /// <summary>
        /// The view page: one check box per ViewProtocol flag.
        /// </summary>
        private System.Windows.Forms.CheckBox cbShowData;
        private System.Windows.Forms.CheckBox cbShowTempGraph;
        private System.Windows.Forms.CheckBox cbShowEachTrapGraph;
        private System.Windows.Forms.CheckBox cbFillEachTrapGraph;
        private System.Windows.Forms.CheckBox cbShowSumGraph;

        /// <summary>
        /// Both buttons carry a DialogResult, so either one closes the modal dialog, but only OK
        /// has a Click handler that saves.
        /// </summary>
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;

        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // The caller's live objects; written only in btOK_Click.
        private TempProtocol tempProtocol;
        private OptimaProtocol optimaProtocol;
        private ViewProtocol viewProtocol;

        // Item order of cbMethod.
        private static readonly OptimaMethod[] methods =
            { OptimaMethod.Simplex, OptimaMethod.Hessian, OptimaMethod.Both };

        public OptionDialog() {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the three protocol objects and shows their values.
        /// </summary>
        public void setProtocol(TempProtocol tempProtocol, OptimaProtocol optimaProtocol, ViewProtocol viewProtocol) {
            this.tempProtocol = tempProtocol;
            this.optimaProtocol = optimaProtocol;
            this.viewProtocol = viewProtocol;

            cbAbsolute.Checked = tempProtocol.isAbsolute;
            tbBeta.Text = tempProtocol.beta.ToString();
            cbFixedRange.Checked = tempProtocol.isFixedRange;
            tbTempStart.Text = tempProtocol.tempStart.ToString();
            tbTempEnd.Text = tempProtocol.tempEnd.ToString();

            // Maps the enum to a combo position through methods. For example, Hessian is at
            // position 1 in methods, which selects the second item, "Hessian".
            cbMethod.SelectedIndex = Array.IndexOf(methods, optimaProtocol.optimaMethod);
            // ToString and the TryParse calls in btOK_Click both use the current culture, so a
            // number shown here parses back in the same format.
            tbTolerance.Text = optimaProtocol.Tolerance.ToString();
            tbInternalLoop.Text = optimaProtocol.InternalLoop.ToString();
            tbGridNumber.Text = optimaProtocol.GridNumber.ToString();
            tbStepSize.Text = optimaProtocol.StepSize.ToString();
            tbRandomLoop.Text = optimaProtocol.RandomLoop.ToString();
            tbExpFactor.Text = optimaProtocol.simplexProtocol.ExpFactor.ToString();
            tbConFactor.Text = optimaProtocol.simplexProtocol.ConFactor.ToString();
            tbPrcntInitCoef.Text = optimaProtocol.simplexProtocol.PrcntInitCoef.ToString();

            cbShowData.Checked = viewProtocol.showData;
            cbShowTempGraph.Checked = viewProtocol.showTempGraph;
            cbShowEachTrapGraph.Checked = viewProtocol.showEachTrapGraph;
            cbFillEachTrapGraph.Checked = viewProtocol.fillEachTrapGraph;
            cbShowSumGraph.Checked = viewProtocol.showSumGraph;
        }

        /// <summary>
        /// Page shown first: 0 TL/OSL data, 1 fitting strategy, 2 view.
        /// </summary>
        public int Index {
            // Set before the dialog is shown, this picks the opening page; read afterwards, it
            // gives the page that was last selected.
            get { return tcOption.SelectedIndex; }
            set { tcOption.SelectedIndex = value; }
        }

        protected override void Dispose( bool disposing ) {
            if( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Writes every page into the live objects. A box whose text is not a number keeps the
        /// old value.
        /// </summary>
        private void btOK_Click(object sender, System.EventArgs e) {
            // Check boxes are copied as they are; text boxes go through parseDouble or parseInt,
            // so a bad entry in one box does not block the others.
            tempProtocol.isAbsolute = cbAbsolute.Checked;
            tempProtocol.beta = parseDouble(tbBeta.Text, tempProtocol.beta);
            tempProtocol.isFixedRange = cbFixedRange.Checked;
            tempProtocol.tempStart = parseDouble(tbTempStart.Text, tempProtocol.tempStart);
            tempProtocol.tempEnd = parseDouble(tbTempEnd.Text, tempProtocol.tempEnd);

            // The selected position indexes methods directly, so the cbMethod items and the
            // methods array must stay in the same order.
            optimaProtocol.optimaMethod = methods[cbMethod.SelectedIndex];
            optimaProtocol.Tolerance = parseDouble(tbTolerance.Text, optimaProtocol.Tolerance);
            optimaProtocol.InternalLoop = parseInt(tbInternalLoop.Text, optimaProtocol.InternalLoop);
            optimaProtocol.GridNumber = parseInt(tbGridNumber.Text, optimaProtocol.GridNumber);
            optimaProtocol.StepSize = parseDouble(tbStepSize.Text, optimaProtocol.StepSize);
            optimaProtocol.RandomLoop = parseInt(tbRandomLoop.Text, optimaProtocol.RandomLoop);
            // This local is only a shorter name: the edits land in the object that optimaProtocol
            // holds.
            SimplexProtocol simplexProtocol = optimaProtocol.simplexProtocol;
            simplexProtocol.ExpFactor = parseDouble(tbExpFactor.Text, simplexProtocol.ExpFactor);
            simplexProtocol.ConFactor = parseDouble(tbConFactor.Text, simplexProtocol.ConFactor);
            simplexProtocol.PrcntInitCoef = parseDouble(tbPrcntInitCoef.Text, simplexProtocol.PrcntInitCoef);
            // The simplex search runs on its own Tolerance and InternalLoop; the registry copies
            // them from the fitting settings on start-up (ReadOptimaProtocol), so the same is
            // done here for the edit to take effect at once.
            simplexProtocol.Tolerance = optimaProtocol.Tolerance;
            simplexProtocol.InternalLoop = optimaProtocol.InternalLoop;

            viewProtocol.showData = cbShowData.Checked;
            viewProtocol.showTempGraph = cbShowTempGraph.Checked;
            viewProtocol.showEachTrapGraph = cbShowEachTrapGraph.Checked;
            viewProtocol.fillEachTrapGraph = cbFillEachTrapGraph.Checked;
            viewProtocol.showSumGraph = cbShowSumGraph.Checked;
        }

        /// <summary>
        /// Returns oldValue when the text is empty or is not a number. For example, "abc" in tbBeta
        /// leaves beta as it was.
        /// </summary>
        private static double parseDouble(string text, double oldValue) {
            double value;
            return Double.TryParse(text, out value) ? value : oldValue;
        }

        /// <summary>
        /// The same fallback as parseDouble, for integers. For example, "12.5" or "3000000000"
        /// fails to parse, so the old count is kept.
        /// </summary>
        private static int parseInt(string text, int oldValue) {
            int value;
            return Int32.TryParse(text, out value) ? value : oldValue;
        }

        #region Designer generated code
        /// <summary>
        /// The layout of a fixed-size dialog. It fills cbMethod with Simplex, Hessian and Both in
        /// the order of methods, sets OK and Cancel as the accept and cancel buttons, and wires
        /// btOK_Click.
        /// </summary>
        private void InitializeComponent() {
            this.tcOption = new System.Windows.Forms.TabControl();
            this.tpTLOSLData = new System.Windows.Forms.TabPage();
            this.cbAbsolute = new System.Windows.Forms.CheckBox();
            this.lbBeta = new System.Windows.Forms.Label();
            this.tbBeta = new System.Windows.Forms.TextBox();
            this.cbFixedRange = new System.Windows.Forms.CheckBox();
            this.lbTempStart = new System.Windows.Forms.Label();
            this.tbTempStart = new System.Windows.Forms.TextBox();
            this.lbTempEnd = new System.Windows.Forms.Label();
            this.tbTempEnd = new System.Windows.Forms.TextBox();
            this.tpFitting = new System.Windows.Forms.TabPage();
            this.gbOptima = new System.Windows.Forms.GroupBox();
            this.lbMethod = new System.Windows.Forms.Label();
            this.cbMethod = new System.Windows.Forms.ComboBox();
            this.lbTolerance = new System.Windows.Forms.Label();
            this.tbTolerance = new System.Windows.Forms.TextBox();
            this.lbInternalLoop = new System.Windows.Forms.Label();
            this.tbInternalLoop = new System.Windows.Forms.TextBox();
            this.lbGridNumber = new System.Windows.Forms.Label();
            this.tbGridNumber = new System.Windows.Forms.TextBox();
            this.lbStepSize = new System.Windows.Forms.Label();
            this.tbStepSize = new System.Windows.Forms.TextBox();
            this.lbRandomLoop = new System.Windows.Forms.Label();
            this.tbRandomLoop = new System.Windows.Forms.TextBox();
            this.gbSimplex = new System.Windows.Forms.GroupBox();
            this.lbExpFactor = new System.Windows.Forms.Label();
            this.tbExpFactor = new System.Windows.Forms.TextBox();
            this.lbConFactor = new System.Windows.Forms.Label();
            this.tbConFactor = new System.Windows.Forms.TextBox();
            this.lbPrcntInitCoef = new System.Windows.Forms.Label();
            this.tbPrcntInitCoef = new System.Windows.Forms.TextBox();
            this.tpView = new System.Windows.Forms.TabPage();
            this.cbShowData = new System.Windows.Forms.CheckBox();
            this.cbShowTempGraph = new System.Windows.Forms.CheckBox();
            this.cbShowEachTrapGraph = new System.Windows.Forms.CheckBox();
            this.cbFillEachTrapGraph = new System.Windows.Forms.CheckBox();
            this.cbShowSumGraph = new System.Windows.Forms.CheckBox();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.tcOption.SuspendLayout();
            this.tpTLOSLData.SuspendLayout();
            this.tpFitting.SuspendLayout();
            this.gbOptima.SuspendLayout();
            this.gbSimplex.SuspendLayout();
            this.tpView.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcOption
            // 
            this.tcOption.Controls.Add(this.tpTLOSLData);
            this.tcOption.Controls.Add(this.tpFitting);
            this.tcOption.Controls.Add(this.tpView);
            this.tcOption.Location = new System.Drawing.Point(8, 8);
            this.tcOption.Name = "tcOption";
            this.tcOption.SelectedIndex = 0;
            this.tcOption.Size = new System.Drawing.Size(384, 344);
            this.tcOption.TabIndex = 0;
            // 
            // tpTLOSLData
            // 
            this.tpTLOSLData.Controls.Add(this.cbAbsolute);
            this.tpTLOSLData.Controls.Add(this.lbBeta);
            this.tpTLOSLData.Controls.Add(this.tbBeta);
            this.tpTLOSLData.Controls.Add(this.cbFixedRange);
            this.tpTLOSLData.Controls.Add(this.lbTempStart);
            this.tpTLOSLData.Controls.Add(this.tbTempStart);
            this.tpTLOSLData.Controls.Add(this.lbTempEnd);
            this.tpTLOSLData.Controls.Add(this.tbTempEnd);
            this.tpTLOSLData.Location = new System.Drawing.Point(4, 22);
            this.tpTLOSLData.Name = "tpTLOSLData";
            this.tpTLOSLData.Padding = new System.Windows.Forms.Padding(3);
            this.tpTLOSLData.Size = new System.Drawing.Size(376, 318);
            this.tpTLOSLData.TabIndex = 0;
            this.tpTLOSLData.Text = "TL/OSL Data";
            this.tpTLOSLData.UseVisualStyleBackColor = true;
            // 
            // cbAbsolute
            // 
            this.cbAbsolute.Location = new System.Drawing.Point(16, 16);
            this.cbAbsolute.Name = "cbAbsolute";
            this.cbAbsolute.Size = new System.Drawing.Size(344, 24);
            this.cbAbsolute.TabIndex = 0;
            this.cbAbsolute.Text = "Absolute Degree (Kelvin)";
            // 
            // lbBeta
            // 
            this.lbBeta.Location = new System.Drawing.Point(16, 52);
            this.lbBeta.Name = "lbBeta";
            this.lbBeta.Size = new System.Drawing.Size(176, 16);
            this.lbBeta.TabIndex = 1;
            this.lbBeta.Text = "Heating Rate (K/sec)";
            // 
            // tbBeta
            // 
            this.tbBeta.Location = new System.Drawing.Point(200, 49);
            this.tbBeta.Name = "tbBeta";
            this.tbBeta.Size = new System.Drawing.Size(96, 21);
            this.tbBeta.TabIndex = 2;
            // 
            // cbFixedRange
            // 
            this.cbFixedRange.Location = new System.Drawing.Point(16, 84);
            this.cbFixedRange.Name = "cbFixedRange";
            this.cbFixedRange.Size = new System.Drawing.Size(344, 24);
            this.cbFixedRange.TabIndex = 3;
            this.cbFixedRange.Text = "Use Fixed Temperature Range";
            // 
            // lbTempStart
            // 
            this.lbTempStart.Location = new System.Drawing.Point(32, 120);
            this.lbTempStart.Name = "lbTempStart";
            this.lbTempStart.Size = new System.Drawing.Size(160, 16);
            this.lbTempStart.TabIndex = 4;
            this.lbTempStart.Text = "Initial Temperature (K)";
            // 
            // tbTempStart
            // 
            this.tbTempStart.Location = new System.Drawing.Point(200, 117);
            this.tbTempStart.Name = "tbTempStart";
            this.tbTempStart.Size = new System.Drawing.Size(96, 21);
            this.tbTempStart.TabIndex = 5;
            // 
            // lbTempEnd
            // 
            this.lbTempEnd.Location = new System.Drawing.Point(32, 150);
            this.lbTempEnd.Name = "lbTempEnd";
            this.lbTempEnd.Size = new System.Drawing.Size(160, 16);
            this.lbTempEnd.TabIndex = 6;
            this.lbTempEnd.Text = "Terminal Temperature (K)";
            // 
            // tbTempEnd
            // 
            this.tbTempEnd.Location = new System.Drawing.Point(200, 147);
            this.tbTempEnd.Name = "tbTempEnd";
            this.tbTempEnd.Size = new System.Drawing.Size(96, 21);
            this.tbTempEnd.TabIndex = 7;
            // 
            // tpFitting
            // 
            this.tpFitting.Controls.Add(this.gbOptima);
            this.tpFitting.Controls.Add(this.gbSimplex);
            this.tpFitting.Location = new System.Drawing.Point(4, 22);
            this.tpFitting.Name = "tpFitting";
            this.tpFitting.Padding = new System.Windows.Forms.Padding(3);
            this.tpFitting.Size = new System.Drawing.Size(376, 318);
            this.tpFitting.TabIndex = 1;
            this.tpFitting.Text = "Fitting Strategy";
            this.tpFitting.UseVisualStyleBackColor = true;
            // 
            // gbOptima
            // 
            this.gbOptima.Controls.Add(this.lbMethod);
            this.gbOptima.Controls.Add(this.cbMethod);
            this.gbOptima.Controls.Add(this.lbTolerance);
            this.gbOptima.Controls.Add(this.tbTolerance);
            this.gbOptima.Controls.Add(this.lbInternalLoop);
            this.gbOptima.Controls.Add(this.tbInternalLoop);
            this.gbOptima.Controls.Add(this.lbGridNumber);
            this.gbOptima.Controls.Add(this.tbGridNumber);
            this.gbOptima.Controls.Add(this.lbStepSize);
            this.gbOptima.Controls.Add(this.tbStepSize);
            this.gbOptima.Controls.Add(this.lbRandomLoop);
            this.gbOptima.Controls.Add(this.tbRandomLoop);
            this.gbOptima.Location = new System.Drawing.Point(8, 6);
            this.gbOptima.Name = "gbOptima";
            this.gbOptima.Size = new System.Drawing.Size(360, 194);
            this.gbOptima.TabIndex = 0;
            this.gbOptima.TabStop = false;
            this.gbOptima.Text = "Optimization";
            // 
            // lbMethod
            // 
            this.lbMethod.Location = new System.Drawing.Point(12, 24);
            this.lbMethod.Name = "lbMethod";
            this.lbMethod.Size = new System.Drawing.Size(176, 16);
            this.lbMethod.TabIndex = 0;
            this.lbMethod.Text = "Optimization Method";
            // 
            // cbMethod
            // 
            this.cbMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMethod.Items.AddRange(new object[] {
            "Simplex",
            "Hessian",
            "Both"});
            this.cbMethod.Location = new System.Drawing.Point(192, 21);
            this.cbMethod.Name = "cbMethod";
            this.cbMethod.Size = new System.Drawing.Size(112, 20);
            this.cbMethod.TabIndex = 1;
            // 
            // lbTolerance
            // 
            this.lbTolerance.Location = new System.Drawing.Point(12, 54);
            this.lbTolerance.Name = "lbTolerance";
            this.lbTolerance.Size = new System.Drawing.Size(176, 16);
            this.lbTolerance.TabIndex = 2;
            this.lbTolerance.Text = "Tolerance";
            // 
            // tbTolerance
            // 
            this.tbTolerance.Location = new System.Drawing.Point(192, 51);
            this.tbTolerance.Name = "tbTolerance";
            this.tbTolerance.Size = new System.Drawing.Size(112, 21);
            this.tbTolerance.TabIndex = 3;
            // 
            // lbInternalLoop
            // 
            this.lbInternalLoop.Location = new System.Drawing.Point(12, 84);
            this.lbInternalLoop.Name = "lbInternalLoop";
            this.lbInternalLoop.Size = new System.Drawing.Size(176, 16);
            this.lbInternalLoop.TabIndex = 4;
            this.lbInternalLoop.Text = "Internal Loop";
            // 
            // tbInternalLoop
            // 
            this.tbInternalLoop.Location = new System.Drawing.Point(192, 81);
            this.tbInternalLoop.Name = "tbInternalLoop";
            this.tbInternalLoop.Size = new System.Drawing.Size(112, 21);
            this.tbInternalLoop.TabIndex = 5;
            // 
            // lbGridNumber
            // 
            this.lbGridNumber.Location = new System.Drawing.Point(12, 114);
            this.lbGridNumber.Name = "lbGridNumber";
            this.lbGridNumber.Size = new System.Drawing.Size(176, 16);
            this.lbGridNumber.TabIndex = 6;
            this.lbGridNumber.Text = "Grid Number";
            // 
            // tbGridNumber
            // 
            this.tbGridNumber.Location = new System.Drawing.Point(192, 111);
            this.tbGridNumber.Name = "tbGridNumber";
            this.tbGridNumber.Size = new System.Drawing.Size(112, 21);
            this.tbGridNumber.TabIndex = 7;
            // 
            // lbStepSize
            // 
            this.lbStepSize.Location = new System.Drawing.Point(12, 144);
            this.lbStepSize.Name = "lbStepSize";
            this.lbStepSize.Size = new System.Drawing.Size(176, 16);
            this.lbStepSize.TabIndex = 8;
            this.lbStepSize.Text = "Step Size";
            // 
            // tbStepSize
            // 
            this.tbStepSize.Location = new System.Drawing.Point(192, 141);
            this.tbStepSize.Name = "tbStepSize";
            this.tbStepSize.Size = new System.Drawing.Size(112, 21);
            this.tbStepSize.TabIndex = 9;
            // 
            // lbRandomLoop
            // 
            this.lbRandomLoop.Location = new System.Drawing.Point(12, 171);
            this.lbRandomLoop.Name = "lbRandomLoop";
            this.lbRandomLoop.Size = new System.Drawing.Size(176, 16);
            this.lbRandomLoop.TabIndex = 10;
            this.lbRandomLoop.Text = "Random Loop";
            // 
            // tbRandomLoop
            // 
            this.tbRandomLoop.Location = new System.Drawing.Point(192, 168);
            this.tbRandomLoop.Name = "tbRandomLoop";
            this.tbRandomLoop.Size = new System.Drawing.Size(112, 21);
            this.tbRandomLoop.TabIndex = 11;
            // 
            // gbSimplex
            // 
            this.gbSimplex.Controls.Add(this.lbExpFactor);
            this.gbSimplex.Controls.Add(this.tbExpFactor);
            this.gbSimplex.Controls.Add(this.lbConFactor);
            this.gbSimplex.Controls.Add(this.tbConFactor);
            this.gbSimplex.Controls.Add(this.lbPrcntInitCoef);
            this.gbSimplex.Controls.Add(this.tbPrcntInitCoef);
            this.gbSimplex.Location = new System.Drawing.Point(8, 206);
            this.gbSimplex.Name = "gbSimplex";
            this.gbSimplex.Size = new System.Drawing.Size(360, 104);
            this.gbSimplex.TabIndex = 1;
            this.gbSimplex.TabStop = false;
            this.gbSimplex.Text = "Simplex";
            // 
            // lbExpFactor
            // 
            this.lbExpFactor.Location = new System.Drawing.Point(12, 24);
            this.lbExpFactor.Name = "lbExpFactor";
            this.lbExpFactor.Size = new System.Drawing.Size(176, 16);
            this.lbExpFactor.TabIndex = 0;
            this.lbExpFactor.Text = "Expansion Factor";
            // 
            // tbExpFactor
            // 
            this.tbExpFactor.Location = new System.Drawing.Point(192, 21);
            this.tbExpFactor.Name = "tbExpFactor";
            this.tbExpFactor.Size = new System.Drawing.Size(112, 21);
            this.tbExpFactor.TabIndex = 1;
            // 
            // lbConFactor
            // 
            this.lbConFactor.Location = new System.Drawing.Point(12, 51);
            this.lbConFactor.Name = "lbConFactor";
            this.lbConFactor.Size = new System.Drawing.Size(176, 16);
            this.lbConFactor.TabIndex = 2;
            this.lbConFactor.Text = "Contraction Factor";
            // 
            // tbConFactor
            // 
            this.tbConFactor.Location = new System.Drawing.Point(192, 48);
            this.tbConFactor.Name = "tbConFactor";
            this.tbConFactor.Size = new System.Drawing.Size(112, 21);
            this.tbConFactor.TabIndex = 3;
            // 
            // lbPrcntInitCoef
            // 
            this.lbPrcntInitCoef.Location = new System.Drawing.Point(12, 78);
            this.lbPrcntInitCoef.Name = "lbPrcntInitCoef";
            this.lbPrcntInitCoef.Size = new System.Drawing.Size(176, 16);
            this.lbPrcntInitCoef.TabIndex = 4;
            this.lbPrcntInitCoef.Text = "Percentage Initial Coef. (%)";
            // 
            // tbPrcntInitCoef
            // 
            this.tbPrcntInitCoef.Location = new System.Drawing.Point(192, 75);
            this.tbPrcntInitCoef.Name = "tbPrcntInitCoef";
            this.tbPrcntInitCoef.Size = new System.Drawing.Size(112, 21);
            this.tbPrcntInitCoef.TabIndex = 5;
            // 
            // tpView
            // 
            this.tpView.Controls.Add(this.cbShowData);
            this.tpView.Controls.Add(this.cbShowTempGraph);
            this.tpView.Controls.Add(this.cbShowEachTrapGraph);
            this.tpView.Controls.Add(this.cbFillEachTrapGraph);
            this.tpView.Controls.Add(this.cbShowSumGraph);
            this.tpView.Location = new System.Drawing.Point(4, 22);
            this.tpView.Name = "tpView";
            this.tpView.Padding = new System.Windows.Forms.Padding(3);
            this.tpView.Size = new System.Drawing.Size(376, 318);
            this.tpView.TabIndex = 2;
            this.tpView.Text = "View";
            this.tpView.UseVisualStyleBackColor = true;
            // 
            // cbShowData
            // 
            this.cbShowData.Location = new System.Drawing.Point(16, 16);
            this.cbShowData.Name = "cbShowData";
            this.cbShowData.Size = new System.Drawing.Size(344, 24);
            this.cbShowData.TabIndex = 0;
            this.cbShowData.Text = "List TL/OSL Data";
            // 
            // cbShowTempGraph
            // 
            this.cbShowTempGraph.Location = new System.Drawing.Point(16, 46);
            this.cbShowTempGraph.Name = "cbShowTempGraph";
            this.cbShowTempGraph.Size = new System.Drawing.Size(344, 24);
            this.cbShowTempGraph.TabIndex = 1;
            this.cbShowTempGraph.Text = "Plot Temperature / Stimulation Light Graph";
            // 
            // cbShowEachTrapGraph
            // 
            this.cbShowEachTrapGraph.Location = new System.Drawing.Point(16, 76);
            this.cbShowEachTrapGraph.Name = "cbShowEachTrapGraph";
            this.cbShowEachTrapGraph.Size = new System.Drawing.Size(344, 24);
            this.cbShowEachTrapGraph.TabIndex = 2;
            this.cbShowEachTrapGraph.Text = "Plot Each Trap Graph";
            // 
            // cbFillEachTrapGraph
            // 
            this.cbFillEachTrapGraph.Location = new System.Drawing.Point(32, 106);
            this.cbFillEachTrapGraph.Name = "cbFillEachTrapGraph";
            this.cbFillEachTrapGraph.Size = new System.Drawing.Size(328, 24);
            this.cbFillEachTrapGraph.TabIndex = 3;
            this.cbFillEachTrapGraph.Text = "Fill Each Trap Graph";
            // 
            // cbShowSumGraph
            // 
            this.cbShowSumGraph.Location = new System.Drawing.Point(16, 136);
            this.cbShowSumGraph.Name = "cbShowSumGraph";
            this.cbShowSumGraph.Size = new System.Drawing.Size(344, 24);
            this.cbShowSumGraph.TabIndex = 4;
            this.cbShowSumGraph.Text = "Plot Theoretical TL/OSL Graph";
            // 
            // btOK
            // 
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(200, 360);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(88, 24);
            this.btOK.TabIndex = 1;
            this.btOK.Text = "&Ok";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(300, 360);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(88, 24);
            this.btCancel.TabIndex = 2;
            this.btCancel.Text = "Cancel";
            // 
            // OptionDialog
            // 
            this.AcceptButton = this.btOK;
            this.CancelButton = this.btCancel;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(400, 392);
            this.Controls.Add(this.tcOption);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Option";
            this.tcOption.ResumeLayout(false);
            this.tpTLOSLData.ResumeLayout(false);
            this.tpTLOSLData.PerformLayout();
            this.tpFitting.ResumeLayout(false);
            this.gbOptima.ResumeLayout(false);
            this.gbOptima.PerformLayout();
            this.gbSimplex.ResumeLayout(false);
            this.gbSimplex.PerformLayout();
            this.tpView.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
