namespace TlOslUserCtrl
{
    partial class TrapParamDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btRevert = new System.Windows.Forms.Button();
            this.btRemove = new System.Windows.Forms.Button();
            this.plVauleUC = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.cbTrapModel = new System.Windows.Forms.ComboBox();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.gdGraph = new GraphCtrl.Graph2D();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btRevert);
            this.panel1.Controls.Add(this.btRemove);
            this.panel1.Controls.Add(this.plVauleUC);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.cbTrapModel);
            this.panel1.Controls.Add(this.btCancel);
            this.panel1.Controls.Add(this.btOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 354);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(497, 232);
            this.panel1.TabIndex = 6;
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
            this.label1.Location = new System.Drawing.Point(207, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 24);
            this.label1.TabIndex = 16;
            this.label1.Text = "Trap Model";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbTrapModel
            // 
            this.cbTrapModel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbTrapModel.Location = new System.Drawing.Point(294, 8);
            this.cbTrapModel.Name = "cbTrapModel";
            this.cbTrapModel.Size = new System.Drawing.Size(191, 20);
            this.cbTrapModel.TabIndex = 15;
            this.cbTrapModel.Text = "choose Trap Model";
            this.cbTrapModel.SelectedIndexChanged += new System.EventHandler(this.cbTrapModel_SelectedIndexChanged);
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
            this.gdGraph.TabIndex = 5;
            // 
            // TrapParamDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(497, 586);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.gdGraph);
            this.Name = "TrapParamDialog";
            this.Text = "TrapParamDialog";
            this.Load += new System.EventHandler(this.TrapDialog_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TrapDialog_FormClosed);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private GraphCtrl.Graph2D gdGraph;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btRevert;
        private System.Windows.Forms.Button btRemove;
        private System.Windows.Forms.Panel plVauleUC;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbTrapModel;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btOK;
    }
}
