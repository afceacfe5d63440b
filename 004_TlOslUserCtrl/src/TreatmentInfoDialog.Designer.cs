namespace TlOslUserCtrl
{
    partial class TreatmentInfoDialog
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
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tbxMaterialTag = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.gbTemp = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbxTemperatureRelatedDataSet = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbxTemperatureTag = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbxExposureRelatedDataSet = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbxExposureTag = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.groupBox3.SuspendLayout();
            this.gbTemp.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tbxMaterialTag);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Location = new System.Drawing.Point(11, 4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(347, 88);
            this.groupBox3.TabIndex = 30;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Material (Common to All Data Set)";
            // 
            // tbxMaterialTag
            // 
            this.tbxMaterialTag.Location = new System.Drawing.Point(20, 32);
            this.tbxMaterialTag.Multiline = true;
            this.tbxMaterialTag.Name = "tbxMaterialTag";
            this.tbxMaterialTag.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbxMaterialTag.Size = new System.Drawing.Size(321, 50);
            this.tbxMaterialTag.TabIndex = 7;
            this.tbxMaterialTag.TextChanged += new System.EventHandler(this.tbxMaterialTag_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 17);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(123, 12);
            this.label5.TabIndex = 6;
            this.label5.Text = "Description (Editible)";
            // 
            // gbTemp
            // 
            this.gbTemp.Controls.Add(this.label4);
            this.gbTemp.Controls.Add(this.tbxTemperatureRelatedDataSet);
            this.gbTemp.Controls.Add(this.label2);
            this.gbTemp.Controls.Add(this.tbxTemperatureTag);
            this.gbTemp.Location = new System.Drawing.Point(11, 255);
            this.gbTemp.Name = "gbTemp";
            this.gbTemp.Size = new System.Drawing.Size(347, 144);
            this.gbTemp.TabIndex = 29;
            this.gbTemp.TabStop = false;
            this.gbTemp.Text = "Temperature Profile";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 21);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 12);
            this.label4.TabIndex = 8;
            this.label4.Text = "Description";
            // 
            // tbxTemperatureRelatedDataSet
            // 
            this.tbxTemperatureRelatedDataSet.Location = new System.Drawing.Point(20, 100);
            this.tbxTemperatureRelatedDataSet.Multiline = true;
            this.tbxTemperatureRelatedDataSet.Name = "tbxTemperatureRelatedDataSet";
            this.tbxTemperatureRelatedDataSet.ReadOnly = true;
            this.tbxTemperatureRelatedDataSet.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbxTemperatureRelatedDataSet.Size = new System.Drawing.Size(321, 38);
            this.tbxTemperatureRelatedDataSet.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 80);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(276, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = "Data Set (which have same temperature profile)";
            // 
            // tbxTemperatureTag
            // 
            this.tbxTemperatureTag.Location = new System.Drawing.Point(20, 36);
            this.tbxTemperatureTag.Multiline = true;
            this.tbxTemperatureTag.Name = "tbxTemperatureTag";
            this.tbxTemperatureTag.ReadOnly = true;
            this.tbxTemperatureTag.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbxTemperatureTag.Size = new System.Drawing.Size(321, 38);
            this.tbxTemperatureTag.TabIndex = 4;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbxExposureRelatedDataSet);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tbxExposureTag);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(11, 95);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(347, 156);
            this.groupBox1.TabIndex = 28;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Exposure";
            // 
            // tbxExposureRelatedDataSet
            // 
            this.tbxExposureRelatedDataSet.Location = new System.Drawing.Point(20, 111);
            this.tbxExposureRelatedDataSet.Multiline = true;
            this.tbxExposureRelatedDataSet.Name = "tbxExposureRelatedDataSet";
            this.tbxExposureRelatedDataSet.ReadOnly = true;
            this.tbxExposureRelatedDataSet.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbxExposureRelatedDataSet.Size = new System.Drawing.Size(321, 39);
            this.tbxExposureRelatedDataSet.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 91);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(224, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "Data Set (which have same exposure)";
            // 
            // tbxExposureTag
            // 
            this.tbxExposureTag.Location = new System.Drawing.Point(20, 35);
            this.tbxExposureTag.Multiline = true;
            this.tbxExposureTag.Name = "tbxExposureTag";
            this.tbxExposureTag.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbxExposureTag.Size = new System.Drawing.Size(321, 50);
            this.tbxExposureTag.TabIndex = 3;
            this.tbxExposureTag.TextChanged += new System.EventHandler(this.tbxExposureTag_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(123, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "Description (Editible)";
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(273, 406);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(85, 24);
            this.btCancel.TabIndex = 27;
            this.btCancel.Text = "Cancel";
            // 
            // btOK
            // 
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(182, 406);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(85, 24);
            this.btOK.TabIndex = 26;
            this.btOK.Text = "&Ok";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // TreatmentInfoDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(369, 435);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.gbTemp);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TreatmentInfoDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Data Set Information";
            this.Load += new System.EventHandler(this.TreatmentInfoDialog_Load);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.gbTemp.ResumeLayout(false);
            this.gbTemp.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox tbxMaterialTag;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox gbTemp;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbxTemperatureRelatedDataSet;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbxTemperatureTag;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbxExposureRelatedDataSet;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbxExposureTag;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btOK;
    }
}
