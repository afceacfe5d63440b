/*
 * Shows a composer's exposure parameters as rows of a five-column table (tag, fix flag or unknown
 * order, min, value, max) and lets the user edit them by clicking. Setting composer stores the
 * composer and its exposure list and sets the table heads and widths. redrawTable then builds the
 * rows for the material model: Otor lists only the n0 entries, and Int lists n0, m0 and nc0 for
 * each exposure in that order. The click handler maps a row back to its parameter by walking the
 * lists in that same order. Each edit marks the composer modified, resets its unknowns and raises
 * ExposureChange; this class never calls redrawTable after an edit.
 */
using System;
using System.Windows.Forms;

using TlOslFtn;
using TlOslData;
using System.Collections.Generic;


namespace TlOslUserCtrl
{
    public class TableExposureUC : UserControl
    {
        /// <summary>
        /// Table holding one row per exposure parameter; its Cont property holds those rows as
        /// string arrays.
        /// </summary>
        private Table tbExposure;
        private Label lbExp;

        /// <summary>
        /// Designer container, disposed only when it was created.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        // The cell draws share these fonts instead of making new ones per cell.
        private static readonly System.Drawing.Font fontBold10 = new System.Drawing.Font("Courier", 10, System.Drawing.FontStyle.Bold);
        private static readonly System.Drawing.Font font8 = new System.Drawing.Font("Courier", 8, System.Drawing.FontStyle.Regular);


        public TableExposureUC()
        {
            InitializeComponent();
        }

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
            this.lbExp = new System.Windows.Forms.Label();
            this.tbExposure = new Table();
            this.SuspendLayout();
            // 
            // lbExp
            // 
            this.lbExp.AutoSize = true;
            this.lbExp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbExp.ForeColor = System.Drawing.Color.Purple;
            this.lbExp.Location = new System.Drawing.Point(3, 1);
            this.lbExp.Name = "lbExp";
            this.lbExp.Size = new System.Drawing.Size(103, 16);
            this.lbExp.TabIndex = 14;
            this.lbExp.Text = "Exposure (n0)";
            // 
            // tbExposure
            // 
            this.tbExposure.BackColor = System.Drawing.Color.White;
            this.tbExposure.Cols = 3;
            this.tbExposure.ColWidth = null;
            this.tbExposure.Cont = null;
            this.tbExposure.Head = null;
            this.tbExposure.Location = new System.Drawing.Point(0, 19);
            this.tbExposure.Name = "tbExposure";
            this.tbExposure.Rows = 3;
            this.tbExposure.Size = new System.Drawing.Size(330, 56);
            this.tbExposure.TabIndex = 13;
            this.tbExposure.TableDraw += new Table.TableDrawHandler(this.tbExposure_TableDraw);
            this.tbExposure.TableClick += new Table.TableClickHandler(this.tbExposure_TableClick);
            // 
            // TableExposureUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.tbExposure);
            this.Controls.Add(this.lbExp);
            this.Name = "ExposureUC";
            this.Size = new System.Drawing.Size(360, 86);
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        /// <summary>
        /// Row height in pixels; both the control height and the table height are multiples of
        /// this, plus one row for the header.
        /// </summary>
        private int lspace = 15;        // Label Space for Font size = 10

        /// <summary>
        /// Put All Necessaries to each UC 
        /// about Table Labels and Column Widths.
        /// This Function is called from
        /// the composer setter
        /// </summary>
        public void allAdjust()
        {
            // Without a composer, Head and ColWidth keep the null values the designer gave them.
            if (composer__ == null)
                return;
            tbExposure.isNumbering = false;

            // The five widths line up with the five head labels and with the five strings
            // redrawTable builds for each row.
            tbExposure.ColWidth = new[] { 5.0f, 2.3f, 8.0f, 8.0f, 8.0f };
	        tbExposure.Head    = new[] { "what", "It", "min", "value", "max" };

        }


        /// <summary>
        /// Re-draw the display
        /// </summary>
        public void redrawTable()
        {
            if (composer__ == null)
                return;
            if (composer__.material.materialModel == MaterialModel.Otor)
            {
                lbExp.Text = "Exposure (n0)";
                // Row count is the material's parameter count times the number of exposures; e.g.
                // 1 parameter and 3 exposures gives 3 rows, Height 15+4*15+10 = 85 and table
                // height 60.
                int spmax = composer__.material.getNumberOfParam() * exposureList.Count;
                this.Height   = 15 + (spmax+1)*lspace + 10;
                tbExposure.Height = (spmax + 1) * lspace; 
                if (spmax > 0)
                {
                    // tbn is the running row index across all exposures, advanced together with k.
                    string[][] str = new string[spmax][];
                    int tbn = 0;
                    for (int i = 0; i < exposureList.Count; i++)
                    {
                        Exposure wexpo = exposureList[i];
                        for (int k = 0; k < wexpo.n0List.Count; k++, tbn++)
                        {
                            Parameter p = wexpo.n0List[k];
                            string fs;
                            // A fixed parameter shows "Fix"; any other shows its 1-based place
                            // among the composer's unknowns, so getUnknownOrder 0 shows "1". The
                            // draw handler colours column 1 by this text.
                            if (p.isFixed) fs = "Fix"; else fs = Convert.ToString(composer__.getUnknownOrder(p) + 1);
                            // Tag such as "E2-n1" for the first n0 entry of the second exposure.
                            string tag = "E" + (i + 1) + "-n" + (k + 1);
                            str[tbn] = new[] { tag, fs,
                                                getStr(p.minVal), getStr(p.val), getStr(p.maxVal) 
                            };
                        }
                    }
                    // Cont is set only once the whole array is filled; with zero rows it is set to
                    // null instead.
                    tbExposure.Cont = str;
                }
                else
                    tbExposure.Cont = null;
            }
            else if (composer__.material.materialModel == MaterialModel.Int)
            {
                lbExp.Text = "Exposure (n0, m0, nc0)";
                // In the Int model each exposure adds its own getNumberOfParam to the row count.
                int allsize = 0;
                for (int i = 0; i < exposureList.Count; i++)
                {
                    Exposure wexpo = exposureList[i];
                    allsize += wexpo.getNumberOfParam();
                }
                this.Height = 15 + (allsize + 1) * lspace + 10;
                tbExposure.Height = (allsize + 1) * lspace;
                if (allsize > 0)
                {
                    string[][] str = new string[allsize][];
                    int tbn = 0;
                    for (int i = 0; i < exposureList.Count; i++)
                    {
                        Exposure wexpo = exposureList[i];
                        // Rows go n0, then m0, then nc0 for each exposure; the click handler walks
                        // the lists in this same order to find the clicked parameter.
                        for (int k = 0; k < wexpo.n0List.Count; k++, tbn++) //以下，共通仕様
                        {
                            Parameter p = wexpo.n0List[k];
                            string fs;
                            if (p.isFixed) fs = "Fix"; else fs = Convert.ToString(composer__.getUnknownOrder(p) + 1);
                            string tag = "E" + (i + 1) + "-n" + (k + 1);
                            str[tbn] = new[] { tag, fs,
                                getStr(p.minVal), getStr(p.val), getStr(p.maxVal) 
                            };
                        }
                        for (int k = 0; k < wexpo.m0List.Count; k++, tbn++) //以下，共通仕様
                        {
                            Parameter p = wexpo.m0List[k];
                            string fs;
                            if (p.isFixed) fs = "Fix"; else fs = Convert.ToString(composer__.getUnknownOrder(p) + 1);
                            string tag = "E" + (i + 1) + "-m" + (k + 1);
                            str[tbn] = new[] { tag, fs,
                                getStr(p.minVal), getStr(p.val), getStr(p.maxVal) 
                            };
                        }
                        for (int k = 0; k < wexpo.nc0List.Count; k++, tbn++) //以下，共通仕様
                        {
                            Parameter p = wexpo.nc0List[k];

                            string fs;
                            if (p.isFixed) fs = "Fix"; else fs = Convert.ToString(composer__.getUnknownOrder(p) + 1);
                            string tag = "E" + (i + 1) + "-nc" + (k + 1);
                            str[tbn] = new[] { tag, fs,
                                getStr(p.minVal), getStr(p.val), getStr(p.maxVal) 
                            };
                        }
                    }
                    tbExposure.Cont = str;
                }
                else
                    tbExposure.Cont = null;
            }
            // Repaints so the new rows and heights show.
            tbExposure.Invalidate();
        }

        private string getStr(double val)
        {
            // Exponent notation with six decimals by default, right-aligned to at least five
            // characters; e.g. 0.001 gives "1.000000E-003".
            return String.Format("{0,5:E}", val);

        }
	
        /// <summary>
        /// You can define mainly the Style of each cell by the format
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
	    private void tbExposure_TableDraw(object sender, TableEventArgs e)
        {
            // Column 1 holds "Fix" or the unknown order: green for fixed, red for free. Only data
            // rows (Row ≥ 0) are checked, so the header row falls through to the next branch.
            if (e.Col == 1 && e.Row >= 0)
            {
                if (tbExposure.Cont[e.Row][e.Col] == "Fix")
                    tbExposure.setCellFormat(System.Drawing.Brushes.Green,
                        System.Drawing.Brushes.White,
                        fontBold10);
                else
                    tbExposure.setCellFormat(System.Drawing.Brushes.Red,
                        System.Drawing.Brushes.White,
                        fontBold10);

            }
            else if (e.Col == -1 || e.Col == 0 || e.Row == -1)
            {
                // Header row (-1) and the leading columns -1 and 0 get bold black text on white.
                tbExposure.setCellFormat(System.Drawing.Brushes.White,
                    System.Drawing.Brushes.Black,
                    fontBold10);

            }
            else
            {
                // Numeric cells use the smaller regular font.
                tbExposure.setCellFormat(System.Drawing.Brushes.White,
                    System.Drawing.Brushes.Black,
                    font8);

            }
        }

 

        /// <summary>
        /// Edits cells
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
	    private void tbExposure_TableClick(object sender, TableEventArgs e)
        {

		    int col = e.Col;
            int row = e.Row;
            // i0 is the exposure index and j0 the position within the matching list once a row is
            // found.
            int  j0 = 0;
            int i0 = 0;
            bool finded = false;
            if (composer__.material.materialModel== MaterialModel.Otor)
            {
                 // Clicks on the tag column or left of it do nothing; column 1 toggles the fix
                 // flag and the value columns open the dialog.
                 if (col < 1)
                    return;

                int count = 0;
                for (int i = 0; i < exposureList.Count; i++)
                {
                    Exposure wexpo = exposureList[i];
                   for (int k = 0; k < wexpo.n0List.Count; k++)
                    {
                        // count is compared before it is incremented, so row 0 matches the first
                        // parameter; with two exposures of 2 n0 each, row 3 gives i0 = 1, j0 = 1.
                        if (count++ == row)
                        {
                            i0 = i;
                            j0 = k;
                            finded = true;
                            break;
                        }
                    }
                    if (finded)
                    {
                        break;
                    }
                }
                if (finded)
                {
                    editParameter(col, i0, j0, exposureList[i0].n0List[j0]);
                   
                }
            }
       
            else if (composer__.material.materialModel == MaterialModel.Int)
            {
                // cate records which list the row fell in: 1 for n0, 2 for m0, 3 for nc0.
                int cate = 0;
                if (col < 1)
                    return;

                int count = 0;
                for (int i = 0; i < exposureList.Count; i++)
                {
                    Exposure wexpo = exposureList[i];
                    for (int k = 0; k < wexpo.n0List.Count; k++)
                    {
                        if (count++ == row)
                        {
                            i0 = i;
                            j0 = k;
                            cate = 1;
                            finded = true;
                            break;
                        }
                    }
                    // Leaving the outer loop as soon as a match is found keeps the later lists
                    // from advancing count.
                    if (finded)
                    {
                        break;
                    }
                    for (int k = 0; k < wexpo.m0List.Count; k++)
                    {
                        if (count++ == row)
                        {
                            i0 = i;
                            j0 = k;
                            cate = 2;
                            finded = true;
                            break;
                        }
                    }
                    if (finded)
                    {
                        break;
                    }
                    for (int k = 0; k < wexpo.nc0List.Count; k++)
                    {
                        if (count++ == row)
                        {
                            i0 = i;
                            j0 = k;
                            cate = 3;
                            finded = true;
                            break;
                        }
                    }
                    if (finded)
                    {
                        break;
                    }
                }
                if (finded)
                {
                    switch (cate)
                    {
                        case 1:
                            editParameter(col, i0, j0, exposureList[i0].n0List[j0]);
                            break;
                        case 2:
                            editParameter(col, i0, j0, exposureList[i0].m0List[j0]);
                            break;
                        case 3:
                            editParameter(col, i0, j0, exposureList[i0].nc0List[j0]);
                            break;
                    }
                }
            }

	    }

 	    private void editParameter(int col, int exposureOrder, int trapOrder, Parameter param)
        {

		    // Column 1 flips the fixed flag at once without a dialog; resetUnknowns runs after it
		    // so the unknown numbering shown in column 1 can change.
		    if (col==1)
		    {
			    composer__.isModified = true;
			    param.isFixed = !param.isFixed; 
			    composer__.resetUnknowns();
                OnExposureChange(new EventArgs());
		    }
   		    else
		    {
			    ParamDialog pdialog = new ParamDialog();
			    // The dialog works on a copy; the real parameter takes the new values only on OK
			    // through setParameter, so Cancel leaves it unchanged.
			    pdialog.param = new Parameter(param);
			    pdialog.Text = "Edit Exposure : " + (exposureOrder + 1) + "(th) Exposure, " + (trapOrder + 1) + "(th) " + param.tag;
			    if (pdialog.ShowDialog()== DialogResult.OK)
			    {
	                composer__.isModified = true;
				    param.setParameter(pdialog.param);
				    composer__.resetUnknowns();
                    OnExposureChange(new EventArgs());
			    }
			    // The dialog is disposed whether it closed with OK or not.
			    pdialog.Dispose();
		    }
	    }


        // Event: ExposureChange event
        public delegate void ExposureChangeHandler(object sender, EventArgs e);
        public event ExposureChangeHandler ExposureChange;
        // Invoke the Changed event

        protected virtual void OnExposureChange(EventArgs e)
        {
            // Raised only when at least one handler is subscribed.
            if (ExposureChange != null) ExposureChange(this, e);
        }



        /// <summary>
        /// Null until the composer setter runs; allAdjust and redrawTable return early while it is
        /// null.
        /// </summary>
        Composer composer__ = null;
        public Composer composer
        {
            set
            {
                // Setting null keeps the previous exposureList, while allAdjust returns early.
                composer__ = value;
                if (value != null)
                    exposureList = value.exposureList;
                allAdjust();
            }
        }

        /// <summary>
        /// Exposures whose parameters fill the table rows; shared with the composer.
        /// </summary>
        List<Exposure> exposureList = null;

    }
}
