/*
 * Shows a glow data record's description, a read-only summary of its temperature profile and the
 * material description, and writes edited descriptions back when OK is clicked. The caller sets
 * glowData and composer before the form is shown. The Load handler fills the boxes, and the
 * TextChanged handlers record which description the user touched. The OK handler copies back only
 * those descriptions and flags the composer as modified, while Cancel closes without writing
 * anything.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using TlOslFtn;
using TlOslData;

namespace TlOslUserCtrl
{
	/// <summary>
	/// Dialog for the glow data description and the shared material description. It also shows a
	/// read-only summary of the temperature profile.
	/// </summary>
	public class GlowDataInfoDialog : System.Windows.Forms.Form
	{
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbxTemperatureTag;
        private System.Windows.Forms.TextBox tbxGlowDataTag;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbxMaterialTag;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Button btOK;

        /// <summary>
        /// Both flags are set by the TextChanged handlers and cleared at the end of Load; OK writes
        /// a description back only when its flag is true.
        /// </summary>
        private bool isEditedGlowDataTag = false;
        private bool isEditedMaterialTag = false;

        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
	
		public GlowDataInfoDialog()
		{
			//
			// Windows Form 디자이너 지원에 필요합니다.
			//
			InitializeComponent();
		}
        /// <summary>
        /// Must be set by the caller before the form loads; Load reads it, and the OK handler
        /// writes to it together with composer.
        /// </summary>
        public GlowData glowData ;
        public Treatment treatment;
        public Composer composer ;
        private void GlowDataInfoDialog_Load(object sender, System.EventArgs e)
        {
            if(glowData!=null)
            {
                tbxGlowDataTag.Text = glowData.Tag ;
                if(glowData.tempData!=null)
                {
                    tbxTemperatureTag.Text = glowData.tempData.TinyReport();
                }
                if(composer!=null)
                {
                    tbxMaterialTag.Text = composer.material.Tag ;
                }
            }
            // Assigning Text above raises TextChanged, which sets both flags; clearing them here
            // makes the flags reflect edits by the user only.
            isEditedGlowDataTag = false;
            isEditedMaterialTag = false;
        }
        private void tbxGlowDataTag_TextChanged(object sender, System.EventArgs e)
        {
            isEditedGlowDataTag = true;
        }

        private void tbxMaterialTag_TextChanged(object sender, System.EventArgs e)
        {
            isEditedMaterialTag = true;
        }

        private void btOK_Click(object sender, System.EventArgs e)
        {
            // btOK carries DialogResult OK, so a modal form closes right after this handler; the
            // Cancel button never runs this write-back.
            if(isEditedGlowDataTag)
            {
                glowData.Tag = tbxGlowDataTag.Text ;
                composer.isModified = true; 
            }

            if(isEditedMaterialTag)
            {
                composer.material.Tag = tbxMaterialTag.Text ;
                composer.isModified = true; 
            }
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

		#region Windows Form 디자이너에서 생성한 코드
        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbxTemperatureTag = new System.Windows.Forms.TextBox();
            this.tbxGlowDataTag = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbxMaterialTag = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.tbxTemperatureTag);
            this.groupBox2.Controls.Add(this.tbxGlowDataTag);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(10, 140);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(347, 165);
            this.groupBox2.TabIndex = 29;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Glow Data";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(19, 98);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(116, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "Temperature Profile";
            // 
            // tbxTemperatureTag
            // 
            this.tbxTemperatureTag.Location = new System.Drawing.Point(20, 121);
            this.tbxTemperatureTag.Multiline = true;
            this.tbxTemperatureTag.Name = "tbxTemperatureTag";
            this.tbxTemperatureTag.ReadOnly = true;
            this.tbxTemperatureTag.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbxTemperatureTag.Size = new System.Drawing.Size(321, 38);
            this.tbxTemperatureTag.TabIndex = 6;
            // 
            // tbxGlowDataTag
            // 
            this.tbxGlowDataTag.Location = new System.Drawing.Point(20, 32);
            this.tbxGlowDataTag.Multiline = true;
            this.tbxGlowDataTag.Name = "tbxGlowDataTag";
            this.tbxGlowDataTag.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbxGlowDataTag.Size = new System.Drawing.Size(321, 50);
            this.tbxGlowDataTag.TabIndex = 5;
            this.tbxGlowDataTag.TextChanged += new System.EventHandler(this.tbxGlowDataTag_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(123, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "Description (Editible)";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbxMaterialTag);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(10, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(347, 114);
            this.groupBox1.TabIndex = 28;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Material (Common to All Data Set)";
            // 
            // tbxMaterialTag
            // 
            this.tbxMaterialTag.Location = new System.Drawing.Point(20, 40);
            this.tbxMaterialTag.Multiline = true;
            this.tbxMaterialTag.Name = "tbxMaterialTag";
            this.tbxMaterialTag.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbxMaterialTag.Size = new System.Drawing.Size(321, 50);
            this.tbxMaterialTag.TabIndex = 7;
            this.tbxMaterialTag.TextChanged += new System.EventHandler(this.tbxMaterialTag_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 25);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(123, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "Description (Editible)";
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(273, 320);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(85, 24);
            this.btCancel.TabIndex = 27;
            this.btCancel.Text = "Cancel";
            // 
            // btOK
            // 
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(182, 320);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(85, 24);
            this.btOK.TabIndex = 26;
            this.btOK.Text = "&Ok";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // GlowDataInfoDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(369, 356);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GlowDataInfoDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Glow Data Information Dialog";
            this.Load += new System.EventHandler(this.GlowDataInfoDialog_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
