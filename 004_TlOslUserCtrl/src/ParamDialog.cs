/*
 * Edits one parameter in place, showing it both on a ValueUC control and in text boxes for value,
 * lower limit and upper limit. The caller assigns param before showing the form, and Load copies
 * it into every control. Moves made on the control arrive through its three change events, which
 * store the number in param and reformat the matching box. Text typed into a box is parsed and
 * range-checked when focus leaves, then pushed to the control and stored in param. Edits reach
 * param as they happen, not when OK is pressed.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TlOslUserCtrl
{ 
	/// <summary>
	///	ParamDialog에 대한 요약 설명입니다.
	/// </summary>
	public class ParamDialog : System.Windows.Forms.Form
	{
		private ValueUC vsParam;
		private Label label2;
		private Label label1;
		private CheckBox cbIsLogScale;
		private CheckBox cbIsFixed;
		private TextBox tbMaxVal;
		private Label label3;
		private TextBox tbMinVal;
		private TextBox tbVal;
		private Button btCancel;
		private Button btOK;
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 디자이너에서 생성한 코드
		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.cbIsLogScale = new System.Windows.Forms.CheckBox();
			this.cbIsFixed = new System.Windows.Forms.CheckBox();
			this.tbMaxVal = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbMinVal = new System.Windows.Forms.TextBox();
			this.tbVal = new System.Windows.Forms.TextBox();
			this.btCancel = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.vsParam = new TlOslUserCtrl.ValueUC();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(13, 61);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 16);
			this.label2.TabIndex = 21;
			this.label2.Text = "Lower Limit";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(129)));
			this.label1.ForeColor = System.Drawing.Color.Red;
			this.label1.Location = new System.Drawing.Point(173, 61);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.TabIndex = 22;
			this.label1.Text = "Value";
			// 
			// cbIsLogScale
			// 
			this.cbIsLogScale.Enabled = false;
			this.cbIsLogScale.Location = new System.Drawing.Point(13, 133);
			this.cbIsLogScale.Name = "cbIsLogScale";
			this.cbIsLogScale.Size = new System.Drawing.Size(136, 24);
			this.cbIsLogScale.TabIndex = 32;
			this.cbIsLogScale.Text = "Log Scale";
			this.cbIsLogScale.CheckedChanged += new System.EventHandler(this.cbIsLogScale_CheckedChanged);
			// 
			// cbIsFixed
			// 
			this.cbIsFixed.Location = new System.Drawing.Point(13, 109);
			this.cbIsFixed.Name = "cbIsFixed";
			this.cbIsFixed.Size = new System.Drawing.Size(136, 24);
			this.cbIsFixed.TabIndex = 31;
			this.cbIsFixed.Text = "Fixed Parameter";
			this.cbIsFixed.CheckedChanged += new System.EventHandler(this.cbIsFixed_CheckedChanged);
			// 
			// tbMaxVal
			// 
			this.tbMaxVal.Location = new System.Drawing.Point(333, 77);
			this.tbMaxVal.Name = "tbMaxVal";
			this.tbMaxVal.Size = new System.Drawing.Size(136, 21);
			this.tbMaxVal.TabIndex = 30;
			this.tbMaxVal.Text = "textBox1";
			this.tbMaxVal.Leave += new System.EventHandler(this.tbMaxVal_Leave);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(333, 61);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(120, 16);
			this.label3.TabIndex = 29;
			this.label3.Text = "Upper Limit";
			// 
			// tbMinVal
			// 
			this.tbMinVal.Location = new System.Drawing.Point(13, 77);
			this.tbMinVal.Name = "tbMinVal";
			this.tbMinVal.Size = new System.Drawing.Size(128, 21);
			this.tbMinVal.TabIndex = 28;
			this.tbMinVal.Text = "textBox1";
			this.tbMinVal.Leave += new System.EventHandler(this.tbMinVal_Leave);
			// 
			// tbVal
			// 
			this.tbVal.Location = new System.Drawing.Point(173, 77);
			this.tbVal.Name = "tbVal";
			this.tbVal.Size = new System.Drawing.Size(136, 21);
			this.tbVal.TabIndex = 27;
			this.tbVal.Text = "textBox1";
			this.tbVal.Leave += new System.EventHandler(this.tbVal_Leave);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(397, 141);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(96, 24);
			this.btCancel.TabIndex = 26;
			this.btCancel.Text = "Cancel";
			// 
			// btOK
			// 
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.Location = new System.Drawing.Point(277, 141);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(104, 24);
			this.btOK.TabIndex = 25;
			this.btOK.Text = "&Ok";
			// 
			// vsParam
			// 
			this.vsParam.IsLogScale = true;
			this.vsParam.Location = new System.Drawing.Point(8, 24);
			this.vsParam.LowerVal = 1;
			this.vsParam.MaxVal = 10000000;
			this.vsParam.MinVal = 1000;
			this.vsParam.Name = "vsParam";
			this.vsParam.Size = new System.Drawing.Size(504, 32);
			this.vsParam.TabIndex = 0;
			this.vsParam.UpperVal = 1410065408;
			this.vsParam.Val = 100000;
			this.vsParam.MaxValChange += new TlOslUserCtrl.ValueUC.MaxValChangeHandler(this.vsParam_MaxValChange);
			this.vsParam.MinValChange += new TlOslUserCtrl.ValueUC.MinValChangeHandler(this.vsParam_MinValChange);
			this.vsParam.ValChange += new TlOslUserCtrl.ValueUC.ValChangeHandler(this.vsParam_ValChange);
			// 
			// ParamDialog
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(516, 170);
			this.Controls.Add(this.cbIsLogScale);
			this.Controls.Add(this.cbIsFixed);
			this.Controls.Add(this.tbMaxVal);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.tbMinVal);
			this.Controls.Add(this.tbVal);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.vsParam);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ParamDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Parameter Dialog";
			this.Load += new System.EventHandler(this.ParamDialog_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Must be set before the form loads, because Load and every handler read and write it
		/// directly.
		/// </summary>
		public TlOslFtn.Parameter param;
		public ParamDialog()
		{
			//
			// Windows Form 디자이너 지원에 필요합니다.
			//
			InitializeComponent();
		}

		private void ParamDialog_Load(object sender, System.EventArgs e)
		{
			vsParam.setParameter(param);
			// {0,5:E} gives scientific notation with six decimals, e.g. 100000 becomes
			// 1.000000E+005 with a period separator; the width of 5 never pads because the text is
			// always longer.
			tbVal.Text = string.Format("{0,5:E}",param.val);
			tbMinVal.Text = string.Format("{0,5:E}",param.minVal);
			tbMaxVal.Text = string.Format("{0,5:E}",param.maxVal);
			cbIsFixed.Checked = param.isFixed;
			// Setting Checked raises CheckedChanged only when the value differs, so the handlers
			// below may run here; the log-scale box is disabled, so its handler cannot be reached
			// by a click.
			cbIsLogScale.Checked = param.isLogScale;
		}

		private void vsParam_ValChange(object sender, ValChangeEventArgs e)
		{
			double val = e.Val;
			param.val = val;
			tbVal.Text = string.Format("{0,5:E}",param.val);
		}

		private void vsParam_MinValChange(object sender, ValChangeEventArgs e)
		{
			double minVal = e.Val;
			param.minVal = minVal;
			tbMinVal.Text = string.Format("{0,5:E}",param.minVal);
		}

		private void vsParam_MaxValChange(object sender, ValChangeEventArgs e)
		{
			double maxVal = e.Val;
			param.maxVal = maxVal;
			tbMaxVal.Text = string.Format("{0,5:E}",param.maxVal);
		}

		private void tbVal_Leave(object sender, System.EventArgs e)
		{
			try
			{
				double val = Double.Parse(tbVal.Text);
				// The value must lie inside the current limits, e.g. with limits 1000 and 1E+7,
				// entering 5E+7 shows the message and leaves param.val unchanged.
				if(val>param.maxVal || val<param.minVal)
				{
					MessageBox.Show("허용 범위를 넘었습니다. 다시 입력하십시오.\n\n입력할 수 있는 수의 범위는 \n"+param.minVal+"부터 "+param.maxVal + " 사이의 값입니다.\n\n이 범위를 벗어난 값을 설정하려면 Lower Limit 나 Upper Limit 를 먼저 변경하십시오.","입력범위 초과",MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
				else
				{
					vsParam.Val = val;
					vsParam.Refresh();
					param.val = val;
				}
			}
			catch(Exception)
			{
				// Reached for unparsable text, such as an empty box, and for any exception from
				// updating the control.
				MessageBox.Show("적합한 수의 표현이 아닙니다. 다시 입력하십시오");
			}
			finally
			{
				// Runs on every path, so rejected or malformed input is replaced by the stored
				// value.
				tbVal.Text = string.Format("{0,5:E}",param.val);
			}
		}

		private void tbMaxVal_Leave(object sender, System.EventArgs e)
		{
			try
			{
				double maxVal = Double.Parse(tbMaxVal.Text);
				// The upper limit may range from the current value up to param.upperVal, so it
				// cannot be set below the value.
				if(maxVal>param.upperVal || maxVal<param.val)
				{
					MessageBox.Show("허용 범위를 넘었습니다. 다시 입력하십시오.\n\n입력할 수 있는 수의 범위는 \n"+param.val+"부터 "+param.upperVal + " 사이의 값입니다.","입력범위 초과",MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
				else
				{
					vsParam.MaxVal = maxVal;
					vsParam.Refresh();
					param.maxVal = maxVal;
				}
			}
			catch(Exception)
			{
				MessageBox.Show("적합한 수의 표현이 아닙니다. 다시 입력하십시오");
			}
			finally
			{
				tbMaxVal.Text = string.Format("{0,5:E}",param.maxVal);
			}
		}

		private void tbMinVal_Leave(object sender, System.EventArgs e)
		{
			try
			{
				double minVal = Double.Parse(tbMinVal.Text);
				// The lower limit may range from param.lowerVal up to the current value, mirroring
				// the upper-limit check.
				if(minVal<param.lowerVal || minVal>param.val)
				{
					MessageBox.Show("허용 범위를 넘었습니다. 다시 입력하십시오.\n\n입력할 수 있는 수의 범위는 \n"+param.lowerVal+"부터 "+param.val + " 사이의 값입니다.","입력범위 초과",MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
				else
				{
					vsParam.MinVal = minVal;
					vsParam.Refresh();
					param.minVal = minVal;
				}
			}
			catch(Exception)
			{
				MessageBox.Show("적합한 수의 표현이 아닙니다. 다시 입력하십시오");
			}
			finally
			{
				tbMinVal.Text = string.Format("{0,5:E}",param.minVal);
			}
		}

		private void cbIsFixed_CheckedChanged(object sender, System.EventArgs e)
		{
			param.isFixed = cbIsFixed.Checked;
		}

		private void cbIsLogScale_CheckedChanged(object sender, System.EventArgs e)
		{
			// The flag goes to both param and the control, and Refresh redraws the control in the
			// new scale.
			param.isLogScale = cbIsLogScale.Checked;
			vsParam.IsLogScale = cbIsLogScale.Checked;
			vsParam.Refresh();
		}

	}
}
