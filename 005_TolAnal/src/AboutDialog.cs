using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace TolAnal {
    public class AboutDialog : System.Windows.Forms.Form {
        private System.Windows.Forms.LinkLabel llMyMail;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lbCopyright;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btOK;

        /// <summary>
        /// InitializeComponent never assigns this, so Dispose finds it null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public AboutDialog() {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing ) {
            if( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDialog));
            this.llMyMail = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lbCopyright = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // llMyMail
            // 
            this.llMyMail.AutoSize = true;
            this.llMyMail.Location = new System.Drawing.Point(125, 209);
            this.llMyMail.Name = "llMyMail";
            this.llMyMail.Size = new System.Drawing.Size(118, 12);
            this.llMyMail.TabIndex = 26;
            this.llMyMail.TabStop = true;
            this.llMyMail.Text = "author@mail.example";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 209);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(101, 12);
            this.label4.TabIndex = 25;
            this.label4.Text = "by Sam Lee";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(10, 169);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(424, 32);
            this.label3.TabIndex = 24;
            this.label3.Text = "Copyright ⓒ 2003~2011 Example Lab and Sample College";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(365, 33);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(78, 12);
            this.label2.TabIndex = 23;
            this.label2.Text = "Version 1.3.0";
            // 
            // lbCopyright
            // 
            this.lbCopyright.Location = new System.Drawing.Point(10, 249);
            this.lbCopyright.Name = "lbCopyright";
            this.lbCopyright.Size = new System.Drawing.Size(352, 72);
            this.lbCopyright.TabIndex = 22;
            this.lbCopyright.Text = resources.GetString("lbCopyright.Text");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("굴림", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (129)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(217, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(227, 15);
            this.label1.TabIndex = 21;
            this.label1.Text = "TL/OSL Glow Curve Analyser";
            // 
            // btOK
            // 
            this.btOK.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (129)));
            this.btOK.ForeColor = System.Drawing.Color.Navy;
            this.btOK.Location = new System.Drawing.Point(373, 297);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(88, 24);
            this.btOK.TabIndex = 20;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = false;
            // 
            // AboutDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(470, 330);
            this.ControlBox = false;
            this.Controls.Add(this.llMyMail);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lbCopyright);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btOK);
            this.Name = "AboutDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
