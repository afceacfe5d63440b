/*
 * Shows a Composer's instrument parameters as a five-column table and lets the user fix or free a
 * parameter, or edit its range and value, by clicking cells. Assigning composer stores it with its
 * instrument and sets up the columns through allAdjust. redrawTable then fills one row per
 * parameter active in the composer's tlOslMode. Clicking the second column toggles the fixed flag,
 * and the value columns open a ParamDialog on a copy. After a toggle or a confirmed edit, the
 * composer's unknowns are reset and InstrumentChange is raised.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TlOslFtn;
using TlOslData;

namespace TlOslUserCtrl
{
	public class TableInstrumentUC : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Raised after a click changes an instrument parameter, so a parent can refresh whatever
        /// depends on it.
        /// </summary>
        public delegate void InstrumentChangeHandler(object sender , System.EventArgs e) ;
        public event InstrumentChangeHandler InstrumentChange ;

        private Table tbInstrument ;
        private System.Windows.Forms.Label lbGlobal;


        /// <summary>
        /// Row height in pixels, used to size both the control and the table.
        /// </summary>
        private int lspace=15;
        // The cell draws share these fonts instead of making new ones per cell.
        private static readonly System.Drawing.Font fontBold10 = new System.Drawing.Font("Courier", 10, System.Drawing.FontStyle.Bold);
        private static readonly System.Drawing.Font fontBold9 = new System.Drawing.Font("Courier", 9, System.Drawing.FontStyle.Bold);
        private static readonly System.Drawing.Font font8 = new System.Drawing.Font("Courier", 8, System.Drawing.FontStyle.Regular);

        /// <summary>
        /// Kept privately because the composer property has only a setter; allAdjust and
        /// redrawTable do nothing while it is null.
        /// </summary>
        private Composer composer__ ;

        public Composer composer {
            set {
                this.composer__ = value;
                // A null composer leaves the previous instrument reference in place.
                if(value!=null) this.instrument = value.instrument;
                this.allAdjust();
            }
        }
        Instrument instrument ;

		/// <summary> 
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public TableInstrumentUC()
		{
			// 
			// Windows Form 디자이너 지원에 필요합니다.
			//
			InitializeComponent();
		}

        protected virtual void OnInstrumentChange(System.EventArgs e)
        {
            if(InstrumentChange!=null) InstrumentChange(this, e) ;
        }

		/// <summary>
		/// Sets the heading and relative column widths only; the rows are filled by redrawTable.
		/// </summary>
		public void allAdjust() 
        {
            if(composer__==null) return ;
            this.tbInstrument.isNumbering = false ;
            this.tbInstrument.ColWidth = new float[] { 4.0f, 2.3f , 8, 8, 8 };
            this.tbInstrument.Head = new string[] { "what", "It", "min", "value", "max" };
        }
        public void redrawTable()
        {
            if(composer__==null) return ;
            // The row count depends on tlOslMode, and each row reaches its paramArray slot through
            // getIndex rather than by using the row number directly.
            int getParaNum= this.instrument.getNumParametersConsiderTlOslMode(this.composer__.tlOslMode);
            
            // Example: four parameters give a table height of 5 × 15 = 75 (heading plus four rows)
            // and a control height of 15 + 75 + 10 = 100, leaving room for the label above.
            this.Height = 15 + (getParaNum+1) * lspace + 10;
            this.tbInstrument.Height = (getParaNum+1) * lspace;


            if(getParaNum>0) {
                string [][] stra = new string[getParaNum][] ;
                for(int i=0;i<getParaNum; i++) {
                    int ind = this.instrument.getIndex(i, this.composer__.tlOslMode);
                    string sind ;
                    // Column "It" shows Fix for a fixed parameter, otherwise its one-based
                    // position among the composer's unknowns; e.g. order 0 shows as 1.
                    if(this.composer__.instrument.paramArray[ind].isFixed) sind = "Fix";
                    else sind = ""+(this.composer__.getUnknownOrder(this.composer__.instrument.paramArray[ind])+1)+"";

                    string s;
                    // Slots 0 to 2 get their own short names, and every slot from 3 up is labelled
                    // Stim.
                    switch(ind) {
                        case 0:
                            s = "Noi.";
                            break;
                        case 1:
                            s = "Acc.";
                            break;
                        case 2:
                            s = "Bk R";
                            break;
                        default:
                            s = "Stim.";
                            break;
                    }
		            stra[i]= new string[] { s, sind, getStr(this.composer__.instrument.paramArray[ind].minVal),
                                              getStr(this.composer__.instrument.paramArray[ind].val),
                                              getStr(this.composer__.instrument.paramArray[ind].maxVal) } ;
                }
                this.tbInstrument.Cont = stra ;
            } else this.tbInstrument.Cont = null ;
            this.tbInstrument.Invalidate()     ;
        }
		/// <summary>
		/// Exponential notation with six decimals, right-aligned in at least five characters; e.g.
		/// 0.5 gives 5.000000E-001.
		/// </summary>
		private string getStr(double val) {
			return string.Format("{0,5:E}", val);
		}


        /// <summary>
        /// Picks colours and font for each cell before it is drawn. The "It" column is white on
        /// green when fixed and white on red when free. The heading row and column use bold 10, the
        /// name column bold 9, and the numbers regular 8.
        /// </summary>
        private void tbInstrument_TableDraw(object sender, TableEventArgs e)
        {
            if(e.Col==1 && e.Row>=0) 
            {            
                if(this.tbInstrument.Cont[e.Row][e.Col]=="Fix") 
                    this.tbInstrument.setCellFormat(Brushes.Green, Brushes.White, fontBold10) ;
                else
                    this.tbInstrument.setCellFormat(Brushes.Red, Brushes.White, fontBold10) ;

            } else if(e.Col==-1 || e.Row==-1) {
                this.tbInstrument.setCellFormat(Brushes.White, Brushes.Black, fontBold10) ;
            } else if(e.Col==0) {
                this.tbInstrument.setCellFormat(Brushes.White, Brushes.Black, fontBold9) ;                
            } else {
                this.tbInstrument.setCellFormat(Brushes.White, Brushes.Black, font8) ;                                
            }
        }

        private void tbInstrument_TableClick(object sender, TableEventArgs e)
        {
            int tCol = e.Col ;
            int tRow = e.Row ; 

            // Clicks on the heading row are ignored.
            if(tRow<0) return ;
       

            if(tCol==1) {// Fixed Button

                // The row maps to its paramArray slot through getIndex, as in the edit branch.
                int tind = this.composer__.instrument.getIndex(tRow, this.composer__.tlOslMode);
                // Toggling changes which parameters count as unknowns, so the unknown order is
                // recomputed before the table redraws.
                this.composer__.instrument.paramArray[tind].isFixed = !this.composer__.instrument.paramArray[tind].isFixed ;
                this.composer__.isModified = true ;
                this.composer__.resetUnknowns() ;
                this.redrawTable() ;
                this.OnInstrumentChange(new EventArgs()) ;
            } else if(tCol>1) 	{
                // The dialog edits a copy, and values are copied back into the instrument only on
                // OK; the dialog is disposed either way.
                ParamDialog d = new ParamDialog() ;
                int tind = this.composer__.instrument.getIndex(tRow, this.composer__.tlOslMode);
                d.param = new Parameter(this.composer__.instrument.paramArray[tind]);
                d.Text = "Editing : Instrument - "+this.composer__.instrument.paramArray[tind].tag;
                if(d.ShowDialog()==DialogResult.OK) 
                {
                    this.composer__.isModified = true ;
                    this.composer__.instrument.paramArray[tind].setParameter(d.param);
                    this.composer__.resetUnknowns() ;
                    this.OnInstrumentChange(new EventArgs()) ;
                }
                d.Dispose() ;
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

		#region 구성 요소 디자이너에서 생성한 코드
		/// <summary> 
		/// 디자이너 지원에 필요한 메서드입니다. 이 메서드의 내용을 
		/// 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
            this.tbInstrument = new TlOslUserCtrl.Table();
            this.lbGlobal = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // tbInstrument
            // 
            this.tbInstrument.Cols = 3;
            this.tbInstrument.ColWidth = null;
            this.tbInstrument.Cont = null;
            this.tbInstrument.Head = null;
            this.tbInstrument.Location = new System.Drawing.Point(0, 19);
            this.tbInstrument.Name = "tbInstrument";
            this.tbInstrument.Rows = 3;
            this.tbInstrument.Size = new System.Drawing.Size(330, 51);
            this.tbInstrument.TabIndex = 12;
            this.tbInstrument.TableDraw += new TlOslUserCtrl.Table.TableDrawHandler(this.tbInstrument_TableDraw);
            this.tbInstrument.TableClick += new TlOslUserCtrl.Table.TableClickHandler(this.tbInstrument_TableClick);
            // 
            // lbGlobal
            // 
            this.lbGlobal.AutoSize = true;
            this.lbGlobal.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbGlobal.ForeColor = System.Drawing.Color.Purple;
            this.lbGlobal.Location = new System.Drawing.Point(3, 1);
            this.lbGlobal.Name = "lbGlobal";
            this.lbGlobal.Size = new System.Drawing.Size(308, 16);
            this.lbGlobal.TabIndex = 13;
            this.lbGlobal.Text = "Instrument (Noise, Acceptance, Back, Stim.)";
            // 
            // TableInstrumentUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbInstrument);
            this.Controls.Add(this.lbGlobal);
            this.Name = "TableInstrumentUC";
            this.Size = new System.Drawing.Size(360, 86);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}
}
