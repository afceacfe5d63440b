/*
 * Shows one material's trap parameters, and for the Int model its recombination-centre parameters,
 * as two grid tables. Each parameter cell reads "Fix" or the parameter's 1-based order among the
 * composer's unknowns. Setting composer copies its material and calls allAdjust, which picks each
 * table's width, column widths and headers from the material model and the TL/OSL mode.
 * redrawTable then fills rows and heights, and this class never calls it itself. Cell clicks,
 * add/edit dialogs and the model link all change the material, mark the composer modified, reset
 * its unknowns or material, and raise MaterialChange.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using TlOslFtn; 
using TlOslData; 
using GraphCtrl; 

namespace TlOslUserCtrl
{
	/// <summary>
	/// Summary description for TableMaterialUC.
	/// </summary>
	public class TableMaterialUC : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Same shape as EventHandler; OnMaterialChange always passes this control as sender.
		/// </summary>
		public delegate void MaterialChangeHandler(object sender, EventArgs e);
		/// <summary>
		/// Multicast backing field for MaterialChange; it is null while nobody is subscribed, which
		/// OnMaterialChange checks before invoking.
		/// </summary>
		private			MaterialChangeHandler		materialChangeHandler=null;

		// Event on material change
		public event MaterialChangeHandler MaterialChange{
			// Synchronized on an instance accessor locks this instance, so concurrent add and
			// remove calls cannot lose a handler while the delegate field is being combined.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { materialChangeHandler += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { materialChangeHandler -= value; }
		}

		// Event handling on material change
		protected virtual void OnMaterialChange(EventArgs e) { if (materialChangeHandler!=null) materialChangeHandler(this, e); }

		/// <summary>
		/// Stays null until the composer setter runs; allAdjust and redrawTable return at once
		/// while it is null.
		/// </summary>
		Composer				composer__=null;
		/// <summary>
		/// Write-only. A null value clears composer__ but keeps the previous material, and
		/// allAdjust then returns early.
		/// </summary>
		public Composer			composer{set{
											composer__=value; 
											if(value!=null)	material=value.material;
											allAdjust();
										}}

		/// <summary>
		/// Copy of composer.material taken when the composer is set; every handler reads
		/// materialModel and the trap lists from this field.
		/// </summary>
		Material				material=null;
		private System.Windows.Forms.Label lbMaterial;
		private Table tbTrap;
		/// <summary>
		/// Index into composer__.treatmentList used by every dialog as currTreatment, so it must be
		/// within 0..Count-1 before a dialog opens.
		/// </summary>
		int							selectedPageNumber__=0;
		private System.Windows.Forms.LinkLabel lbAddTrap;
		public int					selectedPageNumber{set{selectedPageNumber__=value;}}
		private Table tbRC;
		private System.Windows.Forms.LinkLabel lbChangeModel;
		private System.Windows.Forms.LinkLabel lbAddRC;
		private System.Windows.Forms.Label lbMaterialModel;
		
		/// <summary>
		/// Row height in pixels; each table is (rows+1)*lspace high, with the extra row for the
		/// header.
		/// </summary>
		int							lspace=15;
		// The cell draws share these fonts and colour brushes instead of making new ones per cell.
		static readonly Font		fontBold9=new Font("Courier", 9, FontStyle.Bold), fontBold10=new Font("Courier", 10, FontStyle.Bold), font9=new Font("Courier", 9, FontStyle.Regular);
		/// <summary>
		/// One brush per ColorSet.color entry; the draw handlers index it with Row%12 or 11-Row%12,
		/// so the set needs at least 12 colours.
		/// </summary>
		static readonly Brush[]		colorBrushes=Array.ConvertAll(ColorSet.color, c => (Brush)new SolidBrush(c));

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public TableMaterialUC()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		//*---------------------------------------------------------------*
		//. Adjust UserControl for 
		public void allAdjust()
		{
			if(composer__==null)return;

			// Both add links need treatmentList[selectedPageNumber__], so they are hidden when
			// there is no treatment.
			if(composer__.treatmentList==null||composer__.treatmentList.Count<=0){
				lbAddTrap.Visible=				false;
				lbAddRC.Visible=				false;
			}
			else{
				lbAddTrap.Visible=				true;
				// Only the Int model shows the RC link; any other model leaves its visibility
				// unchanged.
				if(material.materialModel==MaterialModel.Otor)lbAddRC.Visible=	false;
				else if(material.materialModel==MaterialModel.Int)lbAddRC.Visible=true;
			}

			if(material.materialModel==MaterialModel.Otor){
				tbTrap.Width=									330;
				// The model-name column gets 5.5 against 1 for each of the eight parameter
				// columns.
				tbTrap.ColWidth=				new float[9]{5.5f,1f,1f,1f,1f,1f,1f,1f,1f};
				if(composer__.tlOslMode==TlOslMode.TLOSL||composer__.tlOslMode==TlOslMode.None){
					// All 9 columns are kept in every mode: TL drops σ and OSL drops E and s,
					// padding with empty heads so the 9-wide rows built in redrawTable still line
					// up.
					tbTrap.Head=					new string[9]{"Model","E","s","σ","R","N","A","mo","nc"};
				}
				else if(composer__.tlOslMode==TlOslMode.TL){
					tbTrap.Head=					new string[9]{"Model","E","s","R","N","A","mo","nc",""};
				}
				else if(composer__.tlOslMode==TlOslMode.OSL){
					tbTrap.Head=					new string[9]{"Model","σ","R","N","A","mo","nc","",""};
				}
				// The Otor model has no recombination-centre table.
				tbRC.Visible=						false;

				lbMaterialModel.Text=			"OTOR M.";
			}
			else if(material.materialModel==MaterialModel.Int){
				lbChangeModel.Visible=false;
				tbTrap.Width=									205;
				// Int uses 6 columns: model name plus up to five parameters, padded with empty
				// heads in TL and OSL the same way.
				tbTrap.ColWidth=				new float[6]{3.2f,1f,1f,1f,1f,1f};
				if(composer__.tlOslMode==TlOslMode.TLOSL||composer__.tlOslMode==TlOslMode.None){
					tbTrap.Head=					new string[6]{"Model","E","s","σ","An","N"};
				}
				else if(composer__.tlOslMode==TlOslMode.TL){
					tbTrap.Head=					new string[6]{"Model","E","s","An","N",""};
				}
				else if(composer__.tlOslMode==TlOslMode.OSL){
					tbTrap.Head=					new string[6]{"Model","σ","An","N","",""};
				}
				tbRC.Visible=					true;
				// The RC table has the model name and a single parameter column.
				tbRC.ColWidth=					new float[2]{3f,1f};	
				tbRC.Head=						new string[2]{"Model","Am"};

				lbMaterialModel.Text=			"Int M.";
			}
		}

		//*------------------------------------------------*
		//. Redraw Table
		public void redrawTable()
		{
			if(composer__==null)return;

			if(material.materialModel==MaterialModel.Otor){
				int						n=material.otorList.Count;
				// 15 pixels for the link row, the table's rows plus header, and a 10-pixel margin;
				// for 2 OTORs: 15+3*15+10=70, and tbTrap is 45 high.
				this.Height=				15+(n+1)*lspace+10;
				tbTrap.Height=					(n+1)*lspace;
				if(n>0){
					string[][]				cont=new string[n][];
					for(int i=0;i<n;i++){
						OTOR				otor=material.otorList[i];
						// np is the number of parameters shown in this mode; getIndex maps the
						// k-th shown parameter to its slot in param, and columns after np stay "".
						int				np=otor.getNumParametersConsiderTlOslMode(composer__.tlOslMode);

						cont[i]=new string[9]{otor.getKineticModelStr(),"","","","","","","",""};
						for(int k=0;k<np;k++){
							int		ipp=otor.getIndex(k, composer__.tlOslMode);
							// The draw handler colours cells by this text: "Fix" is green, a
							// number is red, "" is white.
							if(otor.param[ipp].isFixed)cont[i][k+1]="Fix";
							else		cont[i][k+1]=(composer__.getUnknownOrder(otor.param[ipp])+1).ToString();
						}
					}
					tbTrap.Cont=			cont;
				}
				else tbTrap.Cont=			null;
			}
			else if(material.materialModel==MaterialModel.Int){
				int						nTrap=material.intModel.trapParamList.Count;
				int						nRC=material.intModel.rcParamList.Count;
				// Both tables sit side by side at the same top, so the control's height follows
				// the longer one.
				int						maxNarrays=Math.Max(nTrap, nRC);

				this.Height=				15+(maxNarrays+1)*lspace+10;

				tbTrap.Height=					(nTrap+1)*lspace;
				if(nTrap>0){
					string[][]				cont=new string[nTrap][];

					for(int i=0;i<nTrap;i++){
						TrapParam			trapParam=material.intModel.trapParamList[i];
						int				np=trapParam.getNumParametersConsiderTlOslMode(composer__.tlOslMode);

						cont[i]=new string[6]{trapParam.getTrapModelStr(),"","","","",""};
						for(int k=0;k<np;k++){
							int		ipp=trapParam.getIndex(k, composer__.tlOslMode);
							if(trapParam.param[ipp].isFixed)cont[i][k+1]="Fix";
							else		cont[i][k+1]=(composer__.getUnknownOrder(trapParam.param[ipp])+1).ToString();
						}
					}
					tbTrap.Cont=			cont;
				}
				else tbTrap.Cont=			null;

				tbRC.Height=					(nRC+1)*lspace;
				if(nRC>0){
					string[][]				cont=new string[nRC][];

					for(int i=0;i<nRC;i++){
						RCParam			rcParam=material.intModel.rcParamList[i];
						// RC parameters are not filtered by mode, so column k+1 maps straight to
						// param[k]; tbRC_TableClick uses the same j-1 mapping.
						int				np=rcParam.getNumParameters();
						
						cont[i]=new string[2]{rcParam.getRCModelStr(),""};
						for(int k=0;k<np;k++){
							if(rcParam.param[k].isFixed)cont[i][k+1]="Fix";
							else		cont[i][k+1]=(composer__.getUnknownOrder(rcParam.param[k])+1).ToString();
						}
					}
					tbRC.Cont=				cont;
				}
				else tbRC.Cont=				null;
			}
			// Content and height changes need a repaint for the new cells to show.
			tbTrap.Invalidate();
			tbRC.Invalidate();
		}

		//*------------------------------------------------*
		//. Add Trap
		public void addOTORDialog()
		{
			// All six dialog methods follow this shape: configure the dialog, show it modally, and
			// on OK mark the composer modified, reset its unknowns (the cell numbers come from
			// getUnknownOrder) and raise MaterialChange; Cancel changes nothing here.
			OTORDialog					dlg=new OTORDialog();
			
			dlg.composer=					composer__;
			dlg.isEditingMode=				false;
			dlg.currTreatment=				composer__.treatmentList[selectedPageNumber__];

			// The new trap's index comes from material.getNumberOfParam(), and the title shows it
			// 1-based; a value of 2 gives "3(th) Trap".
			int						trapNumber=material.getNumberOfParam();;
			dlg.currTrapIndex=				trapNumber;
			dlg.Text=						"Add Trap : "+(trapNumber+1).ToString()+"(th) Trap";
			DialogResult				ret=dlg.ShowDialog();
			if(ret==DialogResult.OK){
				composer__.isModified=			true;
				composer__.resetUnknowns();
				OnMaterialChange(new System.EventArgs());
			}
			else{
			}
			// A form shown with ShowDialog is only hidden when it closes, so it is disposed here
			// explicitly.
			dlg.Dispose();
			dlg=null;
		}
	
		public void addTrapDialog()
		{
			TrapParamDialog				dlg=new TrapParamDialog();
			
			dlg.composer=					composer__;
			dlg.isEditingMode=				false;
			dlg.currTreatment=				composer__.treatmentList[selectedPageNumber__];

			// The index equals the current count, one past the last trap; with 3 traps the dialog
			// gets index 3 and the title reads "4(th) Trap".
			int						trapNumber=material.intModel.trapParamList.Count;
			dlg.currTrapIndex=				trapNumber;
			dlg.Text=						"Add Trap : "+(trapNumber+1).ToString()+"(th) Trap";
			DialogResult				ret=dlg.ShowDialog();
			if(ret==DialogResult.OK){
				composer__.isModified=			true;
				composer__.resetUnknowns();
				OnMaterialChange(new System.EventArgs());
			}
			else{
			}
			dlg.Dispose();
			dlg=null;
		}
		
		public void addRCDialog()
		{
			RCParamDialog				dlg=new RCParamDialog();
			
			dlg.composer=					composer__;
			dlg.isEditingMode=				false;
			dlg.currTreatment=				composer__.treatmentList[selectedPageNumber__];

			// As with traps, the index is one past the last RC, taken from the list count.
			int						RCNumber=material.intModel.rcParamList.Count;
			dlg.currRCIndex=				RCNumber;
			dlg.Text=						"Add RC(Recpmbination Center) : "+(RCNumber+1).ToString()+"(th) RC";
			DialogResult				ret=dlg.ShowDialog();
			if(ret==DialogResult.OK){
				composer__.isModified=			true;
				composer__.resetUnknowns();
				OnMaterialChange(new System.EventArgs());
			}
			else{
			}
			dlg.Dispose();
			dlg=null;
		}
	
		//*----------------------------------------------*
		//. Edit Trap
		public void editOTORDialog(int otorNumber)
		{
			OTORDialog					dlg=new OTORDialog();
			
			dlg.composer=					composer__;
			// Editing mode with an existing index, so the dialog works on the trap at otorNumber
			// instead of appending one.
			dlg.isEditingMode=				true;
			dlg.currTreatment=				composer__.treatmentList[selectedPageNumber__];

			dlg.currTrapIndex=				otorNumber;
			dlg.Text=						"Editing "+(otorNumber+1).ToString()+"(th) Trap";
			DialogResult				ret=dlg.ShowDialog();
			if(ret==DialogResult.OK){
				composer__.isModified=			true;
				composer__.resetUnknowns();
				OnMaterialChange(new System.EventArgs());
			}
			else{
			}
			dlg.Dispose();
			dlg=null;
		}
	
		public void editTrapDialog(int trapNumber)
		{
			TrapParamDialog				dlg=new TrapParamDialog();
			
			dlg.composer=					composer__;
			dlg.isEditingMode=				true;
			dlg.currTreatment=				composer__.treatmentList[selectedPageNumber__];

			dlg.currTrapIndex=				trapNumber;
			dlg.Text=						"Editing "+(trapNumber+1).ToString()+"(th) Trap";
			DialogResult				ret=dlg.ShowDialog();
			if(ret==DialogResult.OK){
				composer__.isModified=			true;
				composer__.resetUnknowns();
				OnMaterialChange(new System.EventArgs());
			}
			else{
			}
			dlg.Dispose();
			dlg=null;
		}
	
		public void editRCDialog(int rcNumber)
		{
			RCParamDialog				dlg=new RCParamDialog();
			
			dlg.composer=					composer__;
			dlg.isEditingMode=				true;
			dlg.currTreatment=				composer__.treatmentList[selectedPageNumber__];

			dlg.currRCIndex=				rcNumber;
			dlg.Text=						"Editing "+(rcNumber+1).ToString()+"(th) Trap";
			DialogResult				ret=dlg.ShowDialog();
			if(ret==DialogResult.OK){
				composer__.isModified=			true;
				composer__.resetUnknowns();
				OnMaterialChange(new System.EventArgs());
			}
			else{
			}
			dlg.Dispose();
			dlg=null;
		}


		//*------------------------------------------------*
		//. GUI event response
		private void lbAddTrap_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The same link adds an OTOR or an Int trap depending on the material model.
			if(material.materialModel==MaterialModel.Otor){
				addOTORDialog();
			}
			else if(material.materialModel==MaterialModel.Int){
				addTrapDialog();
			}
		}
		
		private void lbAddRC_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if(material.materialModel==MaterialModel.Otor){
			}
			else if(material.materialModel==MaterialModel.Int){
				addRCDialog();
			}	
		}

		private void tbTrap_TableDraw(object sender, TableEventArgs e)
		{
			// Parameter cells are coloured by the text redrawTable wrote; row or column -1 is the
			// header; column 0 writes the model name in a row colour that repeats every 12 rows,
			// so row 13 uses colour 1.
			if(e.Col>=1&&e.Row>=0){
				if(tbTrap.Cont[e.Row][e.Col]=="Fix")tbTrap.setCellFormat(Brushes.Green, Brushes.White,  fontBold9);
				else if(tbTrap.Cont[e.Row][e.Col]!="")	tbTrap.setCellFormat(Brushes.Red, Brushes.White,  fontBold10);
				else 									tbTrap.setCellFormat(Brushes.White, Brushes.Black,  fontBold10);
			}
			else if(e.Col==-1||e.Row==-1)tbTrap.setCellFormat(Brushes.White, Brushes.Black,  fontBold10);
			else if(e.Col==0)		tbTrap.setCellFormat(Brushes.White, colorBrushes[e.Row%12],  fontBold10);	
			else 					tbTrap.setCellFormat(Brushes.White, Brushes.Black,  font9);
			
		}

		private void tbRC_TableDraw(object sender, TableEventArgs e)
		{
			if(e.Col>=1&&e.Row>=0){
				if(tbRC.Cont[e.Row][e.Col]=="Fix")tbRC.setCellFormat(Brushes.Green, Brushes.White,  fontBold9);
				else if(tbRC.Cont[e.Row][e.Col]!="")	tbRC.setCellFormat(Brushes.Red, Brushes.White,  fontBold10);
				else 									tbRC.setCellFormat(Brushes.White, Brushes.Black,  fontBold10);
			}
			else if(e.Col==-1||e.Row==-1)tbRC.setCellFormat(Brushes.White, Brushes.Black,  fontBold10);
			else if(e.Col==0)		tbRC.setCellFormat(Brushes.White, colorBrushes[11-e.Row%12],  fontBold10);	
			else 					tbRC.setCellFormat(Brushes.White, Brushes.Black,  font9);
		}


		private void tbTrap_TableClick(object sender, TableEventArgs e)
		{
			// Column and row of the clicked cell; -1 means the header, which is ignored.
			int				j=e.Col;
			int				i=e.Row;
			if(material.materialModel==MaterialModel.Otor){
				if(i>=0){
					OTOR		otor=material.otorList[i];			
					// np counts the columns redrawTable fills for the mode, so a click in an empty
					// column past them does nothing.
					int			np=otor.getNumParametersConsiderTlOslMode(composer__.tlOslMode);
					// Column 1..np uses the same getIndex mapping as redrawTable, so the parameter
					// toggled is the one shown in that cell; column 0 opens the edit dialog for
					// that row.
					if(j>0&&j<=np){
						int			ipp=otor.getIndex(j-1, composer__.tlOslMode);
						otor.param[ipp].isFixed=!otor.param[ipp].isFixed;
						composer__.isModified=		true;
						// Fixing or freeing a parameter changes the set of unknowns, so their
						// orders, and the numbers shown, are rebuilt.
						composer__.resetUnknowns();
						OnMaterialChange(new System.EventArgs());
					}
					else if(j==0){
						editOTORDialog(i);
					}
				}
			}
			else if(material.materialModel==MaterialModel.Int){
				if(i>=0){
					TrapParam		trapParam=material.intModel.trapParamList[i];			
					int			np=trapParam.getNumParametersConsiderTlOslMode(composer__.tlOslMode);
					if(j>0&&j<=np){
						int			ipp=trapParam.getIndex(j-1, composer__.tlOslMode);
						trapParam.param[ipp].isFixed=!trapParam.param[ipp].isFixed;
						composer__.isModified=		true;
						composer__.resetUnknowns();
						OnMaterialChange(new System.EventArgs());
					}
					else if(j==0){
						editTrapDialog(i);
					}
				}
			}
		}

		private void tbRC_TableClick(object sender, TableEventArgs e)
		{
			int				j=e.Col;
			int				i=e.Row;
			if(material.materialModel==MaterialModel.Otor){
			}
			else if(material.materialModel==MaterialModel.Int){
				if(i>=0){
					RCParam			rcParam=material.intModel.rcParamList[i];			
					int			np=rcParam.getNumParameters();
					if(j>0&&j<=np){
						// RC columns map directly to param[j-1], matching how redrawTable filled
						// them.
						rcParam.param[j-1].isFixed=!rcParam.param[j-1].isFixed;
						composer__.isModified=		true;
						composer__.resetUnknowns();
						OnMaterialChange(new System.EventArgs());
					}
					else if(j==0){
						editRCDialog(i);
					}
				}
			}
		}

		private void lbChangeModel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// After the model switch, each exposure gets a single m0 equal to the sum of its n0
			// values and a single nc0 of 100; n0 values 2 and 3 give m0 = 5.
			material.changeModel();
			
			foreach(Exposure exposure in composer__.exposureList){
				// The test reads only the material, so it skips every exposure whenever the
				// material has no OTOR after the switch.
				if(material.otorList.Count<1)continue;

				double										m0Sum=0;
				foreach(Parameter p in exposure.n0List){
					m0Sum+=p.val;
				}
				exposure.m0List.Clear(); Parameter	m0=new Parameter(m0Sum);		m0.tag="m0";			exposure.m0List.Add(m0);
				exposure.nc0List.Clear();Parameter	nc0= new Parameter(100);	nc0.tag="nc0";		exposure.nc0List.Add(nc0);
			}
			composer__.isModified=		true;
			// A model change resets the whole material on the composer, not just its unknowns,
			// before listeners are told.
			composer__.resetMaterial();
			OnMaterialChange(new System.EventArgs());
		}
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components holds designer-created components and is only disposed when called
				// with disposing true; base.Dispose runs in both cases.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lbMaterial = new System.Windows.Forms.Label();
			this.lbAddTrap = new System.Windows.Forms.LinkLabel();
			this.lbChangeModel = new System.Windows.Forms.LinkLabel();
			this.lbAddRC = new System.Windows.Forms.LinkLabel();
			this.tbRC = new Table();
			this.tbTrap = new Table();
			this.lbMaterialModel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lbMaterial
			// 
			this.lbMaterial.AutoSize = true;
			this.lbMaterial.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(129)));
			this.lbMaterial.ForeColor = System.Drawing.Color.Purple;
			this.lbMaterial.Location = new System.Drawing.Point(3, 0);
			this.lbMaterial.Name = "lbMaterial";
			this.lbMaterial.Size = new System.Drawing.Size(64, 16);
			this.lbMaterial.TabIndex = 8;
			this.lbMaterial.Text = "Material";
			// 
			// lbAddTrap
			// 
			this.lbAddTrap.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbAddTrap.Location = new System.Drawing.Point(143, 0);
			this.lbAddTrap.Name = "lbAddTrap";
			this.lbAddTrap.Size = new System.Drawing.Size(64, 16);
			this.lbAddTrap.TabIndex = 10;
			this.lbAddTrap.TabStop = true;
			this.lbAddTrap.Text = "Add Trap";
			this.lbAddTrap.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lbAddTrap_LinkClicked);
			// 
			// lbChangeModel
			// 
			this.lbChangeModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbChangeModel.Location = new System.Drawing.Point(226, 0);
			this.lbChangeModel.Name = "lbChangeModel";
			this.lbChangeModel.Size = new System.Drawing.Size(104, 16);
			this.lbChangeModel.TabIndex = 13;
			this.lbChangeModel.TabStop = true;
			this.lbChangeModel.Text = "Change Model";
			this.lbChangeModel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lbChangeModel_LinkClicked);
			// 
			// lbAddRC
			// 
			this.lbAddRC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbAddRC.Location = new System.Drawing.Point(271, 0);
			this.lbAddRC.Name = "lbAddRC";
			this.lbAddRC.Size = new System.Drawing.Size(64, 16);
			this.lbAddRC.TabIndex = 14;
			this.lbAddRC.TabStop = true;
			this.lbAddRC.Text = "Add RC";
			this.lbAddRC.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lbAddRC_LinkClicked);
			// 
			// tbRC
			// 
			this.tbRC.BackColor = System.Drawing.Color.White;
			this.tbRC.Cols = 3;
			this.tbRC.ColWidth = null;
			this.tbRC.Cont = null;
			this.tbRC.Head = null;
			this.tbRC.Location = new System.Drawing.Point(217, 19);
			this.tbRC.Name = "tbRC";
			this.tbRC.Rows = 3;
			this.tbRC.Size = new System.Drawing.Size(110, 40);
			this.tbRC.TabIndex = 12;
			this.tbRC.TableDraw += new Table.TableDrawHandler(this.tbRC_TableDraw);
			this.tbRC.TableClick += new Table.TableClickHandler(this.tbRC_TableClick);
			// 
			// tbTrap
			// 
			this.tbTrap.BackColor = System.Drawing.Color.White;
			this.tbTrap.Cols = 3;
			this.tbTrap.ColWidth = null;
			this.tbTrap.Cont = null;
			this.tbTrap.Head = null;
			this.tbTrap.Location = new System.Drawing.Point(3, 19);
			this.tbTrap.Name = "tbTrap";
			this.tbTrap.Rows = 3;
			this.tbTrap.Size = new System.Drawing.Size(161, 40);
			this.tbTrap.TabIndex = 9;
			this.tbTrap.TableDraw += new Table.TableDrawHandler(this.tbTrap_TableDraw);
			this.tbTrap.TableClick += new Table.TableClickHandler(this.tbTrap_TableClick);
			// 
			// lbMaterialModel
			// 
			this.lbMaterialModel.AutoSize = true;
			this.lbMaterialModel.Font = new System.Drawing.Font("굴림", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(129)));
			this.lbMaterialModel.ForeColor = System.Drawing.Color.Green;
			this.lbMaterialModel.Location = new System.Drawing.Point(65, 2);
			this.lbMaterialModel.Name = "lbMaterialModel";
			this.lbMaterialModel.Size = new System.Drawing.Size(50, 13);
			this.lbMaterialModel.TabIndex = 15;
			this.lbMaterialModel.Text = "Model";
			// 
			// TableMaterialUC
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Ivory;
			this.Controls.Add(this.lbMaterialModel);
			this.Controls.Add(this.lbAddRC);
			this.Controls.Add(this.lbChangeModel);
			this.Controls.Add(this.tbRC);
			this.Controls.Add(this.lbAddTrap);
			this.Controls.Add(this.tbTrap);
			this.Controls.Add(this.lbMaterial);
			this.Name = "TableMaterialUC";
			this.Size = new System.Drawing.Size(360, 64);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	
	}
}
