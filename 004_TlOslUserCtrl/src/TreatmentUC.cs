/*
 * Shows a treatment either as a graph alone or as a graph beside a tab control of data tables, and
 * lets the user edit the treatment's temperature profile with the mouse on the graph. allAdjust
 * builds the layout and the tabs from the Treatment's glow data, or a single temperature-profile
 * tab when there is none, then calls redrawAll. The mouse handlers share isInside, isPicked,
 * indexNum and deleteNodeNum: MouseMove sets them, MouseDown and the context menu act on them.
 * Every profile change goes through adjustForTempValueChange, which marks the treatment modified
 * and redraws.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using TlOslData;
using TlOslFtn;
using GraphCtrl;

namespace TlOslUserCtrl
{
	public class TreatmentUC : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// When false, allAdjust fills the control with the graph and shows no tables.
		/// </summary>
		private bool showData = true;

		/// <summary>
		/// Must be set before allAdjust, redrawAll or any mouse handler runs, since they all read
		/// it without a null check.
		/// </summary>
		private Treatment __treatment;
		private System.Windows.Forms.TabControl tcData;

		private GraphCtrl.Graph2D graph;
		private System.Windows.Forms.ToolTip toolTip;

		
		# region property

		public Treatment treatment
		{
			get{return __treatment; }
			set{__treatment = value;}
		}

		public bool ShowData
		{
			get { return showData; }
			set { showData = value; }
		}

		/// <summary>
		/// Index of the selected tab, which tcData_MouseUp also sets on a right click.
		/// </summary>
		public int selectedPageNumber
		{
			get { return tcData.SelectedIndex; }
		}

		#endregion

		#region Delegate

		/// <summary>
		/// Raised only for a right click that lands on a tab header, after that tab is selected.
		/// </summary>
		public event RightClickOnTabHandler RightClickOnTab;
		public delegate void RightClickOnTabHandler(object sender, MouseEventArgs e) ;
		#endregion

		/// <summary> 
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// True while a node inserted by MouseDown is being dragged; cleared on MouseUp.
		/// </summary>
		private bool isPicked=false;
		/// <summary>
		/// Set by the last MouseMove when the pointer is near the profile curve; MouseDown inserts
		/// a node only then.
		/// </summary>
		private bool isInside=false;

		/// <summary>
		/// Index of the node being dragged, as returned by insertOnePoint.
		/// </summary>
		private int indexNum=-1;

		/// <summary>
		/// Node under the pointer at the last MouseMove, or -1; the context menu offers to delete
		/// it.
		/// </summary>
		int deleteNodeNum = -1;
		
		private System.Windows.Forms.ContextMenu cmGraph;

		public TreatmentUC()
		{
			// 이 호출은 Windows.Forms 디자이너에 필요합니다.
			InitializeComponent();
		}

		/// <summary> 
		/// 사용하고 있는 모든 리소스를 정리합니다.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region 구성 요소 디자이너에서 생성한 코드 
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tcData = new System.Windows.Forms.TabControl();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.cmGraph = new System.Windows.Forms.ContextMenu();
			this.graph = new GraphCtrl.Graph2D();
			this.SuspendLayout();
			// 
			// tcData
			// 
			this.tcData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left));
			this.tcData.Location = new System.Drawing.Point(0, 0);
			this.tcData.Name = "tcData";
			this.tcData.SelectedIndex = 0;
			this.tcData.Size = new System.Drawing.Size(180, 384);
			this.tcData.TabIndex = 1;
			this.tcData.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tcData_MouseUp);
			// 
			// cmGraph
			// 
			this.cmGraph.Popup += new System.EventHandler(this.cmGraph_Popup);
			// 
			// graph
			// 
			this.graph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.graph.Location = new System.Drawing.Point(180, 0);
			this.graph.Name = "graph";
			this.graph.DataBackgroundColor = System.Drawing.Color.White;
			this.graph.Size = new System.Drawing.Size(300, 384);
			this.graph.TabIndex = 2;
			this.graph.ContextMenu = this.cmGraph;
			this.graph.MouseDown += new System.Windows.Forms.MouseEventHandler(this.graph_MouseDown);
			this.graph.MouseMove += new System.Windows.Forms.MouseEventHandler(this.graph_MouseMove);
			this.graph.MouseUp += new System.Windows.Forms.MouseEventHandler(this.graph_MouseUp);
			// 
			// TreatmentUC
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F,12F);
			this.Controls.Add(this.graph);
			this.Controls.Add(this.tcData);
			this.Name = "TreatmentUC";
			this.Size = new System.Drawing.Size(464, 384);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Rebuilds the child controls from the current treatment, so it must run again after the
		/// treatment or ShowData changes.
		/// </summary>
		public void allAdjust()
		{
			// Removing both children lets each branch add back only what its layout needs.
			this.Controls.Clear();
			if(showData)
			{
				// A graph docked by an earlier adjust without data goes back beside the tabs, and the
				// glow tabs of an earlier adjust go before new ones are added.
				if(graph.Dock == DockStyle.Fill)
				{
					graph.Dock = DockStyle.None;
					// Places the graph to the right of the tab control and fills the rest of the
					// control.
					graph.SetBounds(tcData.Width, 0, Width-tcData.Width, Height);
				}
				tcData.Controls.Clear();
				this.Controls.Add(tcData);
				this.Controls.Add(graph);
				int rowh=15;
				for(int i=0;i<__treatment.glowDataList.Count;i++)
				{
					GlowData gd = __treatment.glowDataList[i];
					int dim = gd.numData;
					TabPage p = new System.Windows.Forms.TabPage();
					Label label1 = new System.Windows.Forms.Label();

					Table tb = getDataTable(rowh,dim);
						label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
						label1.BackColor = System.Drawing.Color.White;
						label1.ForeColor = System.Drawing.Color.Purple;
						label1.Text = gd.Tag;

					// Page height leaves one row for the header, for example 20 points at 15
					// pixels give 315.
					p.Height = (dim+1)*rowh;
					p.AutoScroll = true;
					p.Controls.Add(tb);
					p.Controls.Add(label1);
					

						  
					tcData.Controls.Add(p);

						p.Text = "glow "+(i+1);
						label1.Location = new System.Drawing.Point(0, 0);
						label1.Size = new System.Drawing.Size(155, 30);

					// One row of strings per point; the table gets them only when there is at
					// least one point.
					string[][] cont = new string[dim][];
					if (dim>0)
					{
						double[] mT = gd.mTimeArray;
						double[] TLint = gd.TLintensityArray;
						
						for(int j=0;j<dim;j++)
						{
							// The column layout depends on the mode. TL shows time, temperature
							// and intensity, OSL shows time, stimulation and intensity, and TLOSL
							// shows all four. Each is rounded to one decimal, for example 12.34
							// becomes 12.3.
							if(gd.tlOslMode == TlOslMode.TL)
							{
									tb.ColWidth = new float[]{1.1f, 1.5f,2f};
									tb.Head = new string[3]{"sec","K","I"};
									cont[j] = new string[3];
									cont[j]  [0] = (((int)(mT[j]*10+0.5))/10.0)+"";
									cont[j]  [1] = (((int)(gd.tempData.getTemp(mT[j])*10+0.5))/10.0)+"";
									cont[j]	[2] = TLint[j]+"";
							}
							else if(gd.tlOslMode == TlOslMode.OSL)
							{
									tb.ColWidth = new float[]{1.1f, 1.5f,2f};
									tb.Head = new string[3]{"sec","S","I"};
									cont[j] = new string[3];
									cont[j] [0] =  (((int)(mT[j]*10+0.5))/10.0)+"";
									cont[j] [1] = (((int)(gd.stimLightData.getStimLight(mT[j])*10+0.5))/10.0)+"";
									cont[j] [2] = TLint[j]+"";
							}
							else if(gd.tlOslMode == TlOslMode.TLOSL)
							{
								tb.ColWidth = new float[]{1.2f, 1.5f, 1.5f, 1.5f};
								tb.Head = new string[4]{"sec","K","S","I"};
								cont[j] = new string[4];
								cont[j]  [0] = (((int)(mT[j]*10+0.5))/10.0)+"";
								cont[j]  [1] = (((int)(gd.tempData.getTemp(mT[j])*10+0.5))/10.0)+"";
								cont[j]  [2] = (((int)(gd.stimLightData.getStimLight(mT[j])*10+0.5))/10.0)+"";
								cont[j]	[3] = TLint[j]+"";
							}
						}
						tb.Cont = cont;
					}
				}
				if(__treatment.glowDataList.Count==0)
				{
					tempTableRewrite();
				}
			}
			else
			{
				this.Controls.Add(graph);
				graph.Dock = DockStyle.Fill;
			}

			// The hint about dragging is shown only when the profile can be edited, which is also
			// when the mouse handlers act.
			if(__treatment.tempData != null && __treatment.tempData.getIsEditable())
				toolTip.SetToolTip(this.graph, "Graph Area\n By mouse drag on the temperature graph(Red), \n Temperature profile can be changed");
			else
				toolTip.SetToolTip(this.graph, "Graph Area");

			redrawAll();
		}

		/// <summary>
		/// Replaces all tabs with one tab listing the profile's nodes as time and temperature,
		/// leaving the third column blank.
		/// </summary>
		private void tempTableRewrite()
		{
			tcData.Controls.Clear();
			if(__treatment.tempData == null)
				return;
			int dim = __treatment.tempData.getDataList().Count;
			TabPage p = new System.Windows.Forms.TabPage();
			Label label1 = new System.Windows.Forms.Label();

			int rowh = 15;

			Table tb = getDataTable(rowh,dim);
			label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			label1.BackColor = System.Drawing.Color.White;
			label1.ForeColor = System.Drawing.Color.Purple;
			label1.Text = "Time : Temperature Table (Editable by Mouse Drag)";

			p.Height = (dim+1)*rowh;
			p.AutoScroll = true;
			p.Controls.Add(tb);
			p.Controls.Add(label1);
						  
			tcData.Controls.Add(p);

			p.Text = "Temperature Profile";
			label1.Location = new System.Drawing.Point(0, 0);
			label1.Size = new System.Drawing.Size(155, 30);

			string[][] cont = new string[dim][];
			if (dim>0)
			{
				for(int j=0;j<dim;j++)
				{

					cont[j] = new string[3];
					double v1 = ((PointD)__treatment.tempData.getDataList()[j]).X;
					double v2 = ((PointD)__treatment.tempData.getDataList()[j]).Y;
					cont[j][0] = (((int)(v1*10+0.5))/10.0)+"";
					cont[j][1] = (((int)(v2*10+0.5))/10.0)+"";
					cont[j][2] = "";
				}
				tb.Cont = cont;
			}
		}

		/// <summary>
		/// The treatment draws itself into the graph, and Invalidate then asks for a repaint.
		/// </summary>
		public void redrawAll()
		{
			__treatment.setGraph(graph);
			graph.Invalidate();
		}

		/// <summary>
		/// Makes a table with the TL headers and widths; callers overwrite these for other modes.
		/// Its height also counts a header row.
		/// </summary>
		private Table getDataTable(int lspace, int dataDim)
		{
			Table tb = new Table();
			tb.Cols = 3;
			tb.Rows = dataDim;
			tb.numWidth = 28;
			tb.ColWidth = new float[]{1.1f, 1.5f, 2f};
			tb.Head = new string[]{"sec","K","I"};
			tb.Location = new System.Drawing.Point(0, 30);
			tb.Size = new System.Drawing.Size(155, (dataDim+1)*lspace);
			return tb;
		}

		/// <summary>
		/// Each stage is recalculated because the profile changed, then the treatment is marked
		/// modified and redrawn.
		/// </summary>
		private void adjustForTempValueChange()
		{
			for(int i=0;i<__treatment.material.otorList.Count;i++)
			{
				__treatment.otorPeakList[i].forceRecalStage();
			}
			__treatment.isModified = true;
			redrawAll();
		}

		/// <summary>
		/// Converts the pointer's X to a time through the first axis found at the bottom.
		/// </summary>
		private double getTimeVal(MouseEventArgs e)
		{
			double val=-999;
			
			ArrayList axisList = __treatment.getGraph().getAxisList();
			Axis tmpAxis=null;
			for(int i=0;i<axisList.Count;i++)
			{
				if(((Axis)axisList[i]).getAxisPos()== (int)AxisPosition.AxisLoc.BOTTOM)
				{
					tmpAxis = (Axis)axisList[i];
					break;
				}
			}
			if(tmpAxis != null)
			{
				val = tmpAxis.getDouble(e.X);
			}
			// Rounded to a whole second. If no axis is at the bottom, -999 is returned.
			return Math.Round(val,0);
		}

		/// <summary>
		/// Converts the pointer's Y to a temperature through the first axis found on the right.
		/// </summary>
		private double getTempVal(MouseEventArgs e)
		{
			double val=-999;
			
			ArrayList axisList = __treatment.getGraph().getAxisList();
			Axis tmpAxis=null;

			for(int i=0;i<axisList.Count;i++)
			{
				if(((Axis)axisList[i]).getAxisPos()== (int)AxisPosition.AxisLoc.RIGHT)
				{
					tmpAxis = (Axis)axisList[i];
					break;
				}
			}

			if(tmpAxis != null)
			{
				val = tmpAxis.getDouble(e.Y);
			}
			// Rounded to a whole degree. If no axis is on the right, -999 is returned.
			return Math.Round(val,0);
		}
		
		/// <summary>
		/// Either drags the picked node or tests whether the pointer is near the curve. For
		/// example, at time 100 with a pointer temperature of 400 and a profile of 403 there, the
		/// gap of 3 is under 6, so the pointer counts as inside.
		/// </summary>
		private void graph_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (__treatment.tempData == null || !__treatment.tempData.getIsEditable())
				return;

			isInside = false;
			deleteNodeNum = -1;
			double tval = getTimeVal(e);
			double tempval = getTempVal(e);
			if(isPicked && e.Button == MouseButtons.Left)
			{
				Cursor.Current = Cursors.Hand;
				// A dragged node only takes temperatures strictly between 305 and 595; outside
				// that range it stays where it was.
				if(tempval<595 && tempval > 305)
				{
					__treatment.tempData.changeOneNode(indexNum,tempval);
					adjustForTempValueChange();
				}
			}
			else if(Math.Abs(tempval-__treatment.tempData.getTemp(tval))<6
				&& tval<__treatment.tempData.getMeasureTime())
			{
				Cursor.Current = Cursors.Hand;
				isInside = true;
				deleteNodeNum = __treatment.tempData.getNodeNum(tval);
			}
			else
			{
				Cursor.Current = Cursors.Default;
			}


		}

		/// <summary>
		/// A left press near the curve inserts a node at the pointer and picks it up for MouseMove
		/// to drag.
		/// </summary>
		private void graph_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (__treatment.tempData == null || !__treatment.tempData.getIsEditable())
				return;
			double tval = getTimeVal(e);
			double tempval = getTempVal(e);
			if (e.Button == MouseButtons.Right)
			{
			}
			else if(e.Button == MouseButtons.Left)
			{
				if(isInside)
				{
					indexNum = __treatment.tempData.insertOnePoint(tval,tempval);
					adjustForTempValueChange();
					// A negative index means no node was inserted, so nothing is picked.
					if(indexNum<0)
					{
						isPicked = false;
						Cursor.Current = Cursors.Default;
					}
					else
					{
						isPicked = true;
						Cursor.Current = Cursors.Hand;
					}
				}
			}
		}

		/// <summary>
		/// Ends any drag and, when the profile tab is what is shown, rebuilds it from the changed
		/// nodes.
		/// </summary>
		private void graph_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (__treatment.tempData !=null && !__treatment.tempData.getIsEditable())
				return;
			Cursor.Current = Cursors.Default;
			isPicked = false;
			// The table is rebuilt only on release, so it shows the old profile until the drag
			// ends. Glow data tabs, shown instead of the profile as allAdjust does, stay.
			if(__treatment.glowDataList.Count==0)
				tempTableRewrite();
		}

		/// <summary>
		/// Offers to delete the node found by the last MouseMove; with no node there the menu is
		/// left as it is.
		/// </summary>
		private void cmGraph_Popup(object sender, System.EventArgs e)
		{
			if(deleteNodeNum == -1)
				return;
			
			MenuItem m1 = new MenuItem("Delete Node "+deleteNodeNum);
			m1.Click += new EventHandler(this.miDeletNode_Click);

			cmGraph.MenuItems.Clear();
			if (cmGraph.SourceControl==this.graph) 
			{
				cmGraph.MenuItems.Add(m1);
			}
			else
			{
			}
		}

		/// <summary>
		/// Deletes that node, recalculates and redraws, then empties the menu so it is rebuilt at
		/// the next popup.
		/// </summary>
		private void miDeletNode_Click(object sender, System.EventArgs e)
		{
			__treatment.tempData.deleteNode(deleteNodeNum);
			adjustForTempValueChange();
			cmGraph.MenuItems.Clear();
		}

		/// <summary>
		/// Finds the tab whose header holds the right-click point, selects it and raises
		/// RightClickOnTab; a click outside every header raises nothing.
		/// </summary>
		private void  tcData_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right)
				return;
			for (int i = 0; i < tcData.TabCount; i++)
			{
				if (tcData.GetTabRect(i).Contains(e.Location))
				{
					tcData.SelectedIndex = i;
					OnRightClickOnTab(e);
					break;
				}
			}
		}

		protected virtual void OnRightClickOnTab(MouseEventArgs e)
		{
			if (RightClickOnTab != null)
				RightClickOnTab(this, e) ;
		}
	}
}
