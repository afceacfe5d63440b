/*
 * Lets the user create, edit, remove or revert one RC parameter set of the current treatment, with
 * a graph of the glow function redrawn after each change. In editing mode, Load takes the RC at
 * currRCIndex and its m0 exposure parameter and keeps copies for revert. It then builds one
 * ValueUC slider row for m0 plus one per RC parameter. In copy mode the remove button is disabled,
 * and an RC is created only when a model is picked in the combo box, which adds it to the
 * composer. Slider events write value, min or max straight into the live objects, and closing with
 * any result other than OK calls revertAll.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using TlOslData;
using TlOslFtn;
using GraphCtrl;

namespace TlOslUserCtrl
{
    /// <summary>
    /// Carries one double from a ValueUC slider event; the dialog's handlers read it through Val to
    /// set a value, a minimum or a maximum.
    /// </summary>
    public class ValChangeEventArgs : System.EventArgs
    {
        private double val ;

        public ValChangeEventArgs(double val)
        {
            this.val = val ;
        }

        public double Val 
        {
            get { return val ;}
        }
    }

	public class RCParamDialog : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btRevert;
        private System.Windows.Forms.Button btRemove;
        private System.Windows.Forms.Panel plVauleUC;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbRCModel;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btOK;
        private Graph2D gdGraph;
        private CheckBox cbIsRadiative;


        /// <summary>
        /// currTreatment, composer and currRCIndex must be set before the form loads; Load and the
        /// handlers index the treatment's RC list and the exposures' m0 lists with currRCIndex.
        /// </summary>
        public Treatment currTreatment = null;
        public Composer  composer      = null;
        public int       currRCIndex   = 0;   // 0 base
        /// <summary>
        /// ParamDialog can be used copy mode and editing mode 
        /// In copy mode : source param was copy in destnation param</summary>
        public bool      isEditingMode = false;
        
        /// <summary>
        /// True after Remove RC is confirmed; revertAll reads it to re-add the removed RC instead
        /// of restoring values in place.
        /// </summary>
        private bool     isDeleted     = false ;
        /// <summary>
        /// Backups are taken in editing mode only, to revert</summary>
        private RCParam         editingRC       ;
        /// <summary>
        /// editingRC and editingExposure are the live objects the sliders change, and m0Backup and
        /// rcBackup are copies of them. rc_m0ListBackup holds each exposure's m0 at this index so a
        /// removed RC can be re-added with them.
        /// </summary>
        private Parameter       editingExposure ;
        private Parameter       m0Backup        ;
        private RCParam         rcBackup        ;
        private ArrayList       rc_m0ListBackup ;
       
        /// <summary>
        /// The ValueSlider will control visible and parameters value according to type</summary>
        private ValueUC[] vsArray ;
        /// <summary>
        /// Slider rows in use: one for m0 plus one per RC parameter.
        /// </summary>
        private int numParameter = 0;
        private bool isCbRCModelEvent = true;
		/// <summary> 
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
	
		public RCParamDialog()
		{
			//
			// Windows Form 디자이너 지원에 필요합니다.
			//
			InitializeComponent();
            // The combo box offers only the standard model string, so a new RC can only be created
            // with that model.
            this.cbRCModel.Items.AddRange(new object[] { RCParam.getRCModelStr(RCModel.StdModel)});
		}   

        private void RCDialog_Load(object sender, System.EventArgs e)
        {
            if(this.isEditingMode) 
            {
                // Editing mode: the RC and its m0 come from the live model and are copied, so
                // revertAll can restore them after edits or after a removal.
                this.editingRC = this.currTreatment.material.intModel.rcParamList[this.currRCIndex];
                this.editingExposure = this.currTreatment.exposure.m0List[this.currRCIndex];
                this.m0Backup = new Parameter(this.editingExposure);
                this.rcBackup = new RCParam(this.editingRC);
                this.rc_m0ListBackup = new ArrayList(); 

                // Keeps each exposure's m0 entry at this RC index, so that a revert after Remove
                // RC can pass them back to composer.addRC.
                System.Collections.Generic.List<Exposure> expL = this.composer.exposureList;
                for(int i=0; i<expL.Count; i++) 
                    this.rc_m0ListBackup.Add( expL[i].m0List[this.currRCIndex] );
            } 
            else
            {
                // Copy mode starts with no RC at currRCIndex, so there is nothing to remove yet.
                this.btRemove.Enabled = false;
            }
            plotGraph();
            // The array is created after plotGraph and filled by adjustValueSlider; its nine slots
            // hold m0 plus up to eight RC parameters.
            this.vsArray = new ValueUC[9];
            this.adjustValueSlider() ;
        }
  
        private void adjustValueSlider()
        {
            // Rows are rebuilt from scratch: old sliders leave the panel and are disposed before
            // new ones are made for the current editingRC; with no RC the panel stays empty.
            this.plVauleUC.Controls.Clear();
            for(int i=0; i<9; i++) 
                if( this.vsArray[i]!=null) 
            {
                this.vsArray[i].Dispose();
            }

            // The combo box is enabled only while an RC exists, or in copy mode, where picking a
            // model creates one.
            this.cbRCModel.Enabled = false ;
            if(this.editingRC!=null) {
                this.cbRCModel.Enabled = true ;
                this.isCbRCModelEvent = false  ;
                this.cbRCModel.SelectedItem = RCParam.getRCModelStr(editingRC.rcModel)  ;
                this.isCbRCModelEvent = true  ;

                // Example: an RC with three parameters gives four rows, placed at y = 12, 42, 72
                // and 102 inside the scrolling panel.
                this.numParameter = this.editingRC.getNumParameters()+1 ;

                int i=0;
                for(; i<this.numParameter; i++) 
                {
                    this.vsArray[i] = new ValueUC();
                    this.vsArray[i].Location = new System.Drawing.Point(8, 12 + 30*i);
                    this.vsArray[i].Size = new System.Drawing.Size(465, 25);
                    this.vsArray[i].TabIndex = 1 + i;
                    this.vsArray[i].MinValChange += new ValueUC.MinValChangeHandler(this.vsArray_MinValChange);
                    this.vsArray[i].ValChange +=  new ValueUC.ValChangeHandler(this.vsArray_ValChange);
                    this.vsArray[i].MaxValChange += new ValueUC.MaxValChangeHandler(this.vsArray_MaxValChange);

                    plVauleUC.Controls.AddRange(new System.Windows.Forms.Control[] { this.vsArray[i]});
                }

                // Row 0 always shows the m0 exposure parameter, and row i for i ≥ 1 shows
                // editingRC.param[i-1]; the slider handlers reverse this mapping.
                this.vsArray[0].setParameter(editingExposure);

                int id;
                for(i=1; i<this.numParameter; i++) 
                {
                    id = i-1;
                    this.vsArray[i].setParameter(editingRC.param[id]);
                }
                // Setting Checked raises CheckedChanged when the value differs, which writes the
                // same value back and replots.
                this.cbIsRadiative.Checked = editingRC.isRadiative;
            }
            if(!this.isEditingMode) this.cbRCModel.Enabled = true ;

        }

        private void cbIsRadiative_CheckedChanged(object sender, System.EventArgs e)
        {
            // Without an RC there is nothing to mark radiative, so the checkbox has no effect.
            if(this.editingRC==null) return ;
            this.editingRC.isRadiative = this.cbIsRadiative.Checked ;
            this.plotGraph() ;
        }


        /// <summary>
        /// Writes the new value into the live parameter behind the slider that fired and replots;
        /// e.g. an event from row 3 sets editingRC.param[2].val.
        /// </summary>
        private void vsArray_ValChange(object sender, ValChangeEventArgs e)
        {
            double val = e.Val ;
            int which_set= this.which_vsArray(sender);

            if(which_set==0) 
            {
                this.editingExposure.val = val;
            }
            else {
                int id = which_set-1;
                this.editingRC.param[id].val = val;
            }
            plotGraph();

        }

        /// <summary>
        /// Updates only the lower limit, with the same row mapping as ValChange and without
        /// replotting.
        /// </summary>
        private void vsArray_MinValChange(object sender, ValChangeEventArgs e)
        {
            double val = e.Val ;
            int which_set= this.which_vsArray(sender);
            if(which_set==0) 
            {
                this.editingExposure.minVal = val;
            }
            else {
                int id = which_set-1;
                this.editingRC.param[id].minVal = val;
            }

        }
        /// <summary>
        /// Updates only the upper limit, with the same row mapping as ValChange and without
        /// replotting.
        /// </summary>
        private void vsArray_MaxValChange(object sender, ValChangeEventArgs e)
        {
            double val = e.Val ;
            int which_set= this.which_vsArray(sender);
            if(which_set==0) 
            {
                this.editingExposure.maxVal = val;
            }
            else {
                int id = which_set-1;
                this.editingRC.param[id].maxVal = val;
            }

        }
        /// <summary>
        /// Finds the sender's row by scanning vsArray in order, returning -1 when no slot matches.
        /// </summary>
        private int which_vsArray(object sender)
        {
            for(int i=0; i<this.vsArray.Length; i++) {
                if(this.vsArray[i].Equals(sender)) 	return i ;
            }
            return -1 ;
        }

        /// <summary>
        /// Picking a model either switches the existing RC to that model or, with no RC yet,
        /// creates one. A new RC gets one default m0 parameter, tagged "m0", for each exposure in
        /// the composer and is inserted at currRCIndex. editingExposure then points at the current
        /// treatment's entry. In both cases the glow function is rebuilt before the sliders and
        /// graph refresh.
        /// </summary>
        private void cbRCModel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(this.editingRC!=null) {
                // SelectedItem is compared with the current model's string as object references;
                // on a match the model is left unchanged.
                if(this.cbRCModel.SelectedItem==(object)RCParam.getRCModelStr(this.editingRC.rcModel)) return ;

                this.editingRC.changeRCModel(RCParam.getRCModel((string)this.cbRCModel.SelectedItem));
 
            } else {
                //new RCParam
                this.editingRC = new RCParam(RCParam.getRCModel((string)this.cbRCModel.SelectedItem));
                ArrayList expList = new ArrayList();
                int i;
                for(i=0; i<this.composer.exposureList.Count; i++) {
                    Parameter pm = Exposure.getDefaultExpParameter();
                    pm.tag = "m0";
                    expList.Add(pm);
                }
                this.composer.addRC(this.currRCIndex, this.editingRC, expList);
                this.editingExposure = this.currTreatment.exposure.m0List[this.currRCIndex];
            }
            this.currTreatment.createGlowFtn();
            this.adjustValueSlider() ;
            this.plotGraph();
        }

        /// <summary>
        /// Recomputes the treatment's glow function from the current parameters, hands it to the
        /// graph and repaints; does nothing before currTreatment is set.
        /// </summary>
        private void plotGraph()
        {
            if(this.currTreatment!=null) {
                this.currTreatment.adjustGlowFtn() ;
                this.currTreatment.setGraph(this.gdGraph);
                this.gdGraph.Invalidate();
            }
         }

        /// <summary>
        /// After confirmation the RC is removed from the composer, and editingRC is cleared so the
        /// slider panel empties; isDeleted lets Revert or Cancel restore it.
        /// </summary>
        private void btRemove_Click(object sender, System.EventArgs e)
        {
            if(MessageBox.Show("Are you sure to remove "+(this.currRCIndex+1)+"(th) rc? \n\n"+
                " If remove RC, The RC imformation can not recover", "Alert - Remove RC", MessageBoxButtons.OKCancel, MessageBoxIcon.Information)==DialogResult.OK) {
                this.composer.removeRC(this.currRCIndex) ;
                this.isDeleted = true ;
                this.btRemove.Enabled = false ;
                this.editingRC = null;
                this.currTreatment.createGlowFtn() ;
                this.adjustValueSlider() ;
                this.plotGraph();
            }
        }

        private void btRevert_Click(object sender, System.EventArgs e)
        {
            this.revertAll() ;
            this.adjustValueSlider() ;
            this.plotGraph();
        }

        /// <summary>
        /// Brings the model back to its state at Load. In editing mode a removed RC is re-added
        /// with the saved m0 entries; otherwise the live objects take the backed-up values. In copy
        /// mode any RC created by picking a model is removed. The glow function is rebuilt in every
        /// case.
        /// </summary>
        private void revertAll()
        {
            if(this.isEditingMode) {
                if(this.isDeleted) {
                    this.isDeleted = false;			
                    this.btRemove.Enabled = true ;					
                    
                    // The backup is copied again so that a later revert still has an untouched
                    // copy. The m0 list holds the live objects, so the edited m0 is restored.
                    this.editingRC = new RCParam(this.rcBackup);
                    this.composer.addRC(this.currRCIndex, this.editingRC, this.rc_m0ListBackup);
                    this.editingExposure.setParameter(this.m0Backup);

                } else {

                    this.editingExposure.setParameter(this.m0Backup);
                    this.editingRC.setRC(this.rcBackup);
                }
            } else {
 
                if(this.editingRC!=null) {
                    this.composer.removeRC(currRCIndex) ;
                    this.editingRC = null;
                }
            }
            this.currTreatment.createGlowFtn() ;
        }

        /// <summary>
        /// Any close other than OK, including Cancel and the window's close box, undoes the
        /// session's changes through revertAll.
        /// </summary>
        private void RCDialog_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            if(DialogResult != System.Windows.Forms.DialogResult.OK) revertAll();
        }


		/// <summary> 
		/// 사용된 모든 리소스를 정리합니다.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 구성 요소 디자이너에서 생성한 코드
		/// <summary> 
		/// 디자이너 지원에 필요한 메서드입니다. 이 메서드의 내용을 
		/// 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel1 = new System.Windows.Forms.Panel();
            this.btRevert = new System.Windows.Forms.Button();
            this.btRemove = new System.Windows.Forms.Button();
            this.plVauleUC = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.cbRCModel = new System.Windows.Forms.ComboBox();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.gdGraph = new GraphCtrl.Graph2D();
            this.cbIsRadiative = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbIsRadiative);
            this.panel1.Controls.Add(this.btRevert);
            this.panel1.Controls.Add(this.btRemove);
            this.panel1.Controls.Add(this.plVauleUC);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.cbRCModel);
            this.panel1.Controls.Add(this.btCancel);
            this.panel1.Controls.Add(this.btOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 354);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(497, 232);
            this.panel1.TabIndex = 8;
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
            this.btRemove.Text = "Remove RC";
            this.btRemove.UseVisualStyleBackColor = false;
            this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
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
            this.label1.Location = new System.Drawing.Point(207, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 24);
            this.label1.TabIndex = 16;
            this.label1.Text = "RC Model";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbRCModel
            // 
            this.cbRCModel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbRCModel.Location = new System.Drawing.Point(294, 8);
            this.cbRCModel.Name = "cbRCModel";
            this.cbRCModel.Size = new System.Drawing.Size(191, 20);
            this.cbRCModel.TabIndex = 15;
            this.cbRCModel.Text = "choose RC Model";
            this.cbRCModel.SelectedIndexChanged += new System.EventHandler(this.cbRCModel_SelectedIndexChanged);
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
            this.gdGraph.Location = new System.Drawing.Point(-1, 0);
            this.gdGraph.Name = "gdGraph";
            this.gdGraph.Size = new System.Drawing.Size(499, 370);
            this.gdGraph.TabIndex = 7;
            // 
            // cbIsRadiative
            // 
            this.cbIsRadiative.AutoSize = true;
            this.cbIsRadiative.Location = new System.Drawing.Point(11, 9);
            this.cbIsRadiative.Name = "cbIsRadiative";
            this.cbIsRadiative.Size = new System.Drawing.Size(75, 16);
            this.cbIsRadiative.TabIndex = 20;
            this.cbIsRadiative.Text = "Radiative";
            this.cbIsRadiative.UseVisualStyleBackColor = true;
            this.cbIsRadiative.CheckedChanged += new System.EventHandler(this.cbIsRadiative_CheckedChanged);
            // 
            // RCParamDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(497, 586);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.gdGraph);
            this.Name = "RCParamDialog";
            this.Text = "RCParamDialog";
            this.Load += new System.EventHandler(this.RCDialog_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RCDialog_FormClosed);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
