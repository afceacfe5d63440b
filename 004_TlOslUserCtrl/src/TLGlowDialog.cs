/*
 * Asks the user to confirm a glow data set before it is added, choosing the exposure it belongs to
 * and, for linearly heated data, the heating protocol. The caller fills glowData, composer,
 * tempProtocol and isDefinedBeta before showing the form. Load lists the composer's exposures plus
 * a final entry for a new one, keeps a parallel array of descriptions for the user to edit, and
 * draws the data on the graph. Temperature edits go to a private copy of the protocol. Only the OK
 * handler writes back the exposure tags, the chosen or new exposure, the protocol and the glow
 * description.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GraphCtrl;
using TlOslData;
using TlOslFtn;




namespace TlOslUserCtrl
{
    public class TLGlowDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Index into both lbExposure and descriptionStr; a value equal to the exposure count means
        /// the new-exposure entry.
        /// </summary>
        private int selectedIndex;
        /// <summary>
        /// One description per list entry, the last being the placeholder for a new exposure; holds
        /// edits until OK.
        /// </summary>
        private string[] descriptionStr;
        public GlowData glowData;
        public Composer composer;
        public Exposure exposure;
        public TempProtocol tempProtocol;
        public bool isDefinedBeta = false;
        public bool isCase3;
        // case1: within 10
        // case2: out of 10
        // case3: tl/osl data tipme series
        private bool isDescriptionChanged = false;
        private Graph2D gdGraph;
        private Label label1;
        private Label label5;
        private Panel pnTempProtocol;
        private Label lbBetaHint;
        private TextBox tbTempEnd;
        private Label label4;
        private TextBox tbTempStart;
        private Label label3;
        private CheckBox cbFixedRange;
        private TextBox tbBeta;
        private Label lbBeta;
        private TextBox tbExpDescription;
        private ListBox lbExposure;
        private Button btCancel;
        private Button btOK;
        private Label label6;
        private TextBox tbGlowDescription;
        /// <summary>
        /// Copy of tempProtocol that the text boxes edit, so closing with Cancel leaves
        /// tempProtocol untouched.
        /// </summary>
        private TempProtocol editingTempProtocol;
        private Button btnTlOslSwitch;
        private System.ComponentModel.IContainer components = null;
        		
        public TLGlowDialog()
        {
            //
            // Windows Form 디자이너 지원에 필요합니다.
            //
            InitializeComponent();
        }

        private void TLGlowDialog_Load(object sender, System.EventArgs e)
        {
            int n = composer.exposureList.Count;
            object[] items = new Object[n+1];

            descriptionStr = new string[n+1];
            for(int i = 0; i < n; i++)
            {
                string treatNumAppStr = "";

                for(int j = 0; j < composer.treatmentList.Count; j++)
                {
                    if(composer.exposureList[i] == composer.treatmentList[j].exposure)
                    {
                        // An exposure shared by treatments at j = 0 and 2 yields "Data Set 1 Data
                        // Set 3 ", giving an entry such as "#1 : Data Set 1 Data Set 3  - tag".
                        treatNumAppStr = treatNumAppStr + "Data Set " + (j+1) + " ";
                    }
                }
                descriptionStr[i] = composer.exposureList[i].tag;

                items[i] = "#" + (i+1) + " : " + treatNumAppStr + " - " + descriptionStr[i];
            }
            items[n] = "Introduce New Exposure Condition";
            descriptionStr[n] = "Enter Description";

            lbExposure.Items.AddRange(items);
            // Setting SelectedIndex raises SelectedIndexChanged, which loads the placeholder into
            // the description box in red.
            lbExposure.SelectedIndex = n;
            selectedIndex = n;

            editingTempProtocol = new TempProtocol(tempProtocol);
            tbGlowDescription.Text = glowData.Tag;

            if(glowData.tempData != null && glowData.tempData.getHeatingMethod() == HeatingMethod.Linear)
            {
                // With a known heating rate the rate comes from the data and is read-only;
                // otherwise the hint stays visible and the protocol's rate is highlighted in red
                // for entry.
                if(isDefinedBeta)
                {
                    lbBetaHint.Visible = false;
                    tbBeta.Text = (glowData.tempData.getBeta()).ToString();
                    tbBeta.ReadOnly = true;
                }
                else
                {
                    tbBeta.Text = editingTempProtocol.beta.ToString();
                    tbBeta.Font = new Font("Gulim",9,FontStyle.Bold,GraphicsUnit.Point, ((System.Byte)(129)));
                    tbBeta.ForeColor = Color.Red;
                    lbBeta.ForeColor = Color.Red;
                }
                tbTempStart.Text = editingTempProtocol.tempStart.ToString();
                tbTempEnd.Text = editingTempProtocol.tempEnd.ToString();
                cbFixedRange.Checked = editingTempProtocol.isFixedRange;
                // Called directly because setting Checked to its current value raises no event,
                // and the read-only state of the range boxes must still match the checkbox.
                cbFixedRange_CheckedChanged(this, null);
            }
            else
            {
                pnTempProtocol.Visible = false;
            }
            // The flag is cleared on every load, so the else branch runs and the switch button is
            // hidden whatever the caller set.
            isCase3 = false;

            //switch button TL-OSL
            if (isCase3)
            {
                if (glowData.tempData != null)
                {
                    btnTlOslSwitch.Text = "switch to OSL data";
                }
                else
                {
                    btnTlOslSwitch.Text = "switch to TL data";
                }
            }
            else
            {
                btnTlOslSwitch.Visible = false;
            }


            plotGraph();
        }
        private void plotGraph()
        {
            if (glowData != null)
            {
                glowData.setGraph(gdGraph, this.isDefinedBeta);
                gdGraph.Invalidate();
            }
        }

        private void lbExposure_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            selectedIndex = lbExposure.SelectedIndex;
            tbExpDescription.Text = descriptionStr[selectedIndex];
            // The placeholder is recognised by its text, so a description typed as exactly "Enter
            // Description" is treated as empty when a new exposure is created.
            if(tbExpDescription.Text == "Enter Description")
                tbExpDescription.ForeColor = Color.Red;
            else
                tbExpDescription.ForeColor = Color.Black;
        }
        private void tbExpDescription_Leave(object sender, System.EventArgs e)
        {
            // Any focus loss counts as a change; since descriptionStr starts as the current tags,
            // rewriting unchanged entries on OK leaves them as they were.
            isDescriptionChanged = true;
            descriptionStr[selectedIndex] = tbExpDescription.Text;
        }
        private void btOK_Click(object sender, System.EventArgs e)
        {
            int n = composer.exposureList.Count;
            if(isDescriptionChanged)
            {
                // Only existing exposures receive tags here; the last entry's text is used for a
                // new exposure below.
                for(int i = 0; i < n; i++)
                {
                    composer.exposureList[i].tag = descriptionStr[i];
                }
            }

            if(selectedIndex < n)
            {
                exposure = composer.exposureList[selectedIndex];
            }
            else
            {
                // The new exposure is sized to the material's parameter count and is handed back
                // through the exposure field, not added to composer.exposureList here.
                exposure = new Exposure(composer.material.getNumberOfParam());
                exposure.tag = descriptionStr[n]=="Enter Description" ? "" : descriptionStr[n];
            }
            tempProtocol.Copy(editingTempProtocol);
            glowData.Tag = tbGlowDescription.Text;
        }

        private void tbBeta_Leave(object sender, System.EventArgs e)
        {
            try
            {
                double beta = Convert.ToDouble(tbBeta.Text);

                // Rates outside 0 to 30 inclusive are thrown into the same catch as a parse
                // failure, e.g. entering "45" restores the previous rate in the box.
                if(beta<0 || beta>30)
                    throw new Exception();

                editingTempProtocol.beta = beta;
            }
            catch(Exception)
            {
                tbBeta.Text = editingTempProtocol.beta.ToString();
            }
            finally
            {}
        }

        private void tbTempStart_Leave(object sender, System.EventArgs e)
        {
            try
            {
                double tempStart = Convert.ToDouble(tbTempStart.Text);

                // Start temperature must lie within 10 to 400; start and end are each checked
                // against their own range only, not against each other.
                if(tempStart<10 || tempStart>400)
                    throw new Exception();

                editingTempProtocol.tempStart = tempStart;
            }
            catch(Exception)
            {
                tbTempStart.Text = editingTempProtocol.tempStart.ToString();
            }
            finally
            {}

        }

        private void tbTempEnd_Leave(object sender, System.EventArgs e)
        {
            try
            {
                double tempEnd = Convert.ToDouble(tbTempEnd.Text);

                // End temperature must lie within 100 to 1000; a rejected entry is replaced by the
                // last accepted value.
                if(tempEnd<100 || tempEnd>1000)
                    throw new Exception();

                editingTempProtocol.tempEnd = tempEnd;
            }
            catch(Exception)
            {
                tbTempEnd.Text = editingTempProtocol.tempEnd.ToString();
            }
            finally
            {}
        }

        private void cbFixedRange_CheckedChanged(object sender, System.EventArgs e)
        {
            editingTempProtocol.isFixedRange = cbFixedRange.Checked;
            // The range boxes are editable only while a fixed temperature range is chosen.
            if(editingTempProtocol.isFixedRange)
            {
                tbTempStart.ReadOnly = false;
                tbTempEnd.ReadOnly = false;
            }
            else
            {
                tbTempStart.ReadOnly = true;
                tbTempEnd.ReadOnly = true;
            }
        }

        private void btnTlOslSwitch_Click(object sender, EventArgs e)
        {

        }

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
            this.tbGlowDescription = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbExpDescription = new System.Windows.Forms.TextBox();
            this.pnTempProtocol = new System.Windows.Forms.Panel();
            this.lbBetaHint = new System.Windows.Forms.Label();
            this.tbTempEnd = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbTempStart = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbFixedRange = new System.Windows.Forms.CheckBox();
            this.tbBeta = new System.Windows.Forms.TextBox();
            this.lbBeta = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lbExposure = new System.Windows.Forms.ListBox();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.btnTlOslSwitch = new System.Windows.Forms.Button();
            this.gdGraph = new GraphCtrl.Graph2D();
            this.pnTempProtocol.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbGlowDescription
            // 
            this.tbGlowDescription.Location = new System.Drawing.Point(386, 24);
            this.tbGlowDescription.Name = "tbGlowDescription";
            this.tbGlowDescription.Size = new System.Drawing.Size(218, 21);
            this.tbGlowDescription.TabIndex = 32;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(386, 8);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(173, 12);
            this.label6.TabIndex = 31;
            this.label6.Text = "Description of This Glow Data";
            // 
            // tbExpDescription
            // 
            this.tbExpDescription.Location = new System.Drawing.Point(386, 160);
            this.tbExpDescription.Multiline = true;
            this.tbExpDescription.Name = "tbExpDescription";
            this.tbExpDescription.Size = new System.Drawing.Size(218, 51);
            this.tbExpDescription.TabIndex = 30;
            this.tbExpDescription.Leave += new System.EventHandler(this.tbExpDescription_Leave);
            // 
            // pnTempProtocol
            // 
            this.pnTempProtocol.Controls.Add(this.lbBetaHint);
            this.pnTempProtocol.Controls.Add(this.tbTempEnd);
            this.pnTempProtocol.Controls.Add(this.label4);
            this.pnTempProtocol.Controls.Add(this.tbTempStart);
            this.pnTempProtocol.Controls.Add(this.label3);
            this.pnTempProtocol.Controls.Add(this.cbFixedRange);
            this.pnTempProtocol.Controls.Add(this.tbBeta);
            this.pnTempProtocol.Controls.Add(this.lbBeta);
            this.pnTempProtocol.Location = new System.Drawing.Point(386, 247);
            this.pnTempProtocol.Name = "pnTempProtocol";
            this.pnTempProtocol.Size = new System.Drawing.Size(218, 118);
            this.pnTempProtocol.TabIndex = 33;
            // 
            // lbBetaHint
            // 
            this.lbBetaHint.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(129)));
            this.lbBetaHint.ForeColor = System.Drawing.Color.Red;
            this.lbBetaHint.Location = new System.Drawing.Point(8, 5);
            this.lbBetaHint.Name = "lbBetaHint";
            this.lbBetaHint.Size = new System.Drawing.Size(200, 25);
            this.lbBetaHint.TabIndex = 16;
            this.lbBetaHint.Text = "Heating Rate is Not Defined. Enter the Value.";
            // 
            // tbTempEnd
            // 
            this.tbTempEnd.Location = new System.Drawing.Point(164, 93);
            this.tbTempEnd.Name = "tbTempEnd";
            this.tbTempEnd.Size = new System.Drawing.Size(40, 21);
            this.tbTempEnd.TabIndex = 15;
            this.tbTempEnd.Text = "textBox3";
            this.tbTempEnd.Leave += new System.EventHandler(this.tbTempEnd_Leave);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(132, 101);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(24, 16);
            this.label4.TabIndex = 14;
            this.label4.Text = "To";
            // 
            // tbTempStart
            // 
            this.tbTempStart.Location = new System.Drawing.Point(56, 93);
            this.tbTempStart.Name = "tbTempStart";
            this.tbTempStart.Size = new System.Drawing.Size(40, 21);
            this.tbTempStart.TabIndex = 13;
            this.tbTempStart.Text = "tbTempStart";
            this.tbTempStart.Leave += new System.EventHandler(this.tbTempStart_Leave);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 101);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 15);
            this.label3.TabIndex = 12;
            this.label3.Text = "From";
            // 
            // cbFixedRange
            // 
            this.cbFixedRange.Location = new System.Drawing.Point(8, 69);
            this.cbFixedRange.Name = "cbFixedRange";
            this.cbFixedRange.Size = new System.Drawing.Size(200, 25);
            this.cbFixedRange.TabIndex = 11;
            this.cbFixedRange.Text = "Use Fixed Temperature Range";
            this.cbFixedRange.CheckedChanged += new System.EventHandler(this.cbFixedRange_CheckedChanged);
            // 
            // tbBeta
            // 
            this.tbBeta.Location = new System.Drawing.Point(144, 37);
            this.tbBeta.Name = "tbBeta";
            this.tbBeta.Size = new System.Drawing.Size(64, 21);
            this.tbBeta.TabIndex = 10;
            this.tbBeta.Text = "tbBeta";
            this.tbBeta.Leave += new System.EventHandler(this.tbBeta_Leave);
            // 
            // lbBeta
            // 
            this.lbBeta.Location = new System.Drawing.Point(8, 43);
            this.lbBeta.Name = "lbBeta";
            this.lbBeta.Size = new System.Drawing.Size(128, 16);
            this.lbBeta.TabIndex = 9;
            this.lbBeta.Text = "Heating Rate(K/sec)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(386, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(203, 12);
            this.label1.TabIndex = 25;
            this.label1.Text = "Choose Exposure in Following List";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(386, 144);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(176, 16);
            this.label5.TabIndex = 29;
            this.label5.Text = "Edit Exposure Description";
            // 
            // lbExposure
            // 
            this.lbExposure.ItemHeight = 12;
            this.lbExposure.Location = new System.Drawing.Point(386, 72);
            this.lbExposure.Name = "lbExposure";
            this.lbExposure.Size = new System.Drawing.Size(218, 64);
            this.lbExposure.TabIndex = 26;
            this.lbExposure.SelectedIndexChanged += new System.EventHandler(this.lbExposure_SelectedIndexChanged);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(512, 373);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(85, 24);
            this.btCancel.TabIndex = 28;
            this.btCancel.Text = "Cancel";
            // 
            // btOK
            // 
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(409, 373);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(85, 24);
            this.btOK.TabIndex = 27;
            this.btOK.Text = "&Ok";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btnTlOslSwitch
            // 
            this.btnTlOslSwitch.Location = new System.Drawing.Point(389, 218);
            this.btnTlOslSwitch.Name = "btnTlOslSwitch";
            this.btnTlOslSwitch.Size = new System.Drawing.Size(214, 23);
            this.btnTlOslSwitch.TabIndex = 34;
            this.btnTlOslSwitch.Text = "switch to OSL data";
            this.btnTlOslSwitch.UseVisualStyleBackColor = true;
            this.btnTlOslSwitch.Click += new System.EventHandler(this.btnTlOslSwitch_Click);
            // 
            // gdGraph
            // 
            this.gdGraph.DataBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.gdGraph.Dock = System.Windows.Forms.DockStyle.Left;
            this.gdGraph.Location = new System.Drawing.Point(0, 0);
            this.gdGraph.Name = "gdGraph";
            this.gdGraph.Size = new System.Drawing.Size(384, 403);
            this.gdGraph.TabIndex = 0;
            // 
            // TLGlowDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(611, 403);
            this.Controls.Add(this.btnTlOslSwitch);
            this.Controls.Add(this.tbGlowDescription);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbExpDescription);
            this.Controls.Add(this.pnTempProtocol);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lbExposure);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.gdGraph);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TLGlowDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Glow Data - Are you sure to load following data?";
            this.Load += new System.EventHandler(this.TLGlowDialog_Load);
            this.pnTempProtocol.ResumeLayout(false);
            this.pnTempProtocol.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
