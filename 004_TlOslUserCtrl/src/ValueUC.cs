/*
 * Draws a horizontal slider for one value, bounded by a movable minimum and maximum marker, over a
 * fixed range from lowerVal to upperVal on a log or linear scale. getPosition maps values to
 * pixels and getPositionVal maps pixels back. MouseDown picks a marker, MouseMove drags it with
 * clamping and raises the matching event, and MouseUp ends the drag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TlOslFtn;

namespace TlOslUserCtrl
{
	public class ValueUC : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Fixed ends of the scale; the min and max markers are kept inside them.
		/// </summary>
		private double lowerVal = 1;
		private double upperVal = 1E+10;

		private double minVal = 1000;
		private double maxVal = 1E+7;
		private double val = 1E+5;

		private bool isLogScale = true;

		private string text = "Value Slider";
		/// <summary>
		/// Marker being dragged: 0 none, 1 minimum, 2 value, 3 maximum.
		/// </summary>
		private int whichPress = 0;

		/// <summary> 
		/// 필수 디자이너 변수입니다.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ValueUC()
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
			this.SuspendLayout();
			// 
			// ValueUC
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F,12F);
			this.Name = "ValueUC";
			this.Size = new System.Drawing.Size(528, 24);
			this.Load += new System.EventHandler(this.ValueUC_Load);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ValueUC_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ValueUC_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ValueUC_MouseUp);
			this.ResumeLayout(false);
		}
		#endregion

		public event ValChangeHandler ValChange;
		public delegate void ValChangeHandler(object sender,ValChangeEventArgs e);
		public event MinValChangeHandler MinValChange;
		public delegate void MinValChangeHandler(object sender,ValChangeEventArgs e);
		public event MaxValChangeHandler MaxValChange;
		public delegate void MaxValChangeHandler(object sender,ValChangeEventArgs e);


		public double LowerVal
		{
			get{return lowerVal;}
			set{lowerVal=value;}
		}
		public double UpperVal
		{
			get{return upperVal;}
			set{upperVal=value;}
		}
		public double MinVal
		{
			get{ return minVal;}
			set{minVal=value;}
		}
		public double MaxVal
		{
			get{return maxVal;}
			set{maxVal=value;}
		}

		public double Val
		{
			get{return val;}
			set{val=value;}
		}
		public bool IsLogScale
		{
			get{return isLogScale;}
			set{isLogScale = value;}
		}
		public override string Text
		{
			get{return text;}
			set{text=value;}
		}

		/// <summary>
		/// Draws the track, both bound markers, the value marker, the value as text in red and the
		/// label in green above it.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics dc = e.Graphics;
			using(Pen pen = new Pen(Color.Blue,2)) dc.DrawLine(pen,(int)sp,(int)yp,(int)ep,(int)yp);

			drawMarker(dc,Color.Black,false,minVal);
			drawMarker(dc,Color.Black,false,maxVal);
			drawMarker(dc,Color.Red,true,val);
			using(Font font = new Font("Courier",10 ,FontStyle.Regular)) dc.DrawString(getStr(val),font,Brushes.Red,0f,(float)yp-1f);
			using(Font font = new Font("Courier",10 ,FontStyle.Bold)) dc.DrawString(Text,font,Brushes.Green,0f,(float)yp-15f);
		}

		/// <summary>
		/// Scientific notation, for example 100000 gives 1.000000E+005.
		/// </summary>
		private string getStr(double val)
		{
			return string.Format("{0,5:E}",val);
		}

		/// <summary>
		/// Markers are 10 pixels wide, centred on the value; the value marker sits 5 pixels higher
		/// than the bound markers.
		/// </summary>
		private void drawMarker(Graphics dc, Color col,bool isVal,double vl)
		{
			double v = getPosition(vl);
			float vStart = (float)(v-5);
			RectangleF rect;
			if(isVal)
				rect = new RectangleF(vStart,(float)(yp-10),10,15);
			else 
				rect = new RectangleF(vStart,(float)(yp-5),10,15);
			using(SolidBrush brush = new SolidBrush(col)) dc.FillRectangle(brush,rect);
		}


		/// <summary>
		/// For example with the default range 1 to 1E10 on a log scale, 1E5 lies halfway. At width
		/// 528, sp is 5 and len is 518, so x is 5 + 259 = 264.
		/// </summary>
		private double getPosition(double vl)
		{
			double pos;
			if(isLogScale)
			{
				pos = Math.Log(vl/lowerVal)/Math.Log(upperVal/lowerVal);
			}
			else
			{
				pos = (vl-lowerVal)/(upperVal-lowerVal);
			}
			return sp+pos*len;
		}

		/// <summary>
		/// Inverse of getPosition: x = 264 gives pos 0.5 and, on the default log scale,
		/// exp(ln(1E10) * 0.5) * 1 = 1E5.
		/// </summary>
		private double getPositionVal(int x)
		{
			double v;
			double pos = (x-sp)/len;
			if(isLogScale)
			{
				v = Math.Exp(Math.Log(upperVal/lowerVal)*pos)*lowerVal;
			}
			else
			{
				v = (upperVal-lowerVal)*pos+lowerVal;
			}
			return v;
		}

		/// <summary>
		/// Track start, end, length and vertical centre in pixels, set when the control loads.
		/// </summary>
		double sp,ep, len, yp;

		private void ValueUC_Load(object sender, System.EventArgs e)
		{
			sp = 5;
			ep = this.Width-5;
			yp = this.Height/2;
			len = ep-sp;
		}

		/// <summary>
		/// Copies every field from the parameter; no repaint is requested here.
		/// </summary>
		public void setParameter(Parameter param)
		{
			Val = param.val;
			MinVal = param.minVal;
			MaxVal = param.maxVal;
			LowerVal = param.lowerVal;
			UpperVal = param.upperVal;
			IsLogScale = param.isLogScale;
			Text = param.tag;
		}

		private void ValueUC_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int x = e.X;
			int y = e.Y;
			// The value marker is tested first, so where markers overlap the value wins.
			if(y>=yp-10 && y<=yp+5
				&&  x>getPosition(val)-5 && x<getPosition(val)+4 )
				whichPress = 2;
			else if(y>=yp-5 && y<=yp+15)
			{
				if(x>getPosition(minVal)-5 && x<getPosition(minVal)+5 )
					whichPress = 1;
				else if(x>getPosition(maxVal)-5 && x<getPosition(maxVal)+5 )
					whichPress = 3;
			}
		}

		private void ValueUC_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			whichPress = 0;
		}
		
		private void ValueUC_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int x = e.X;
			if(whichPress == 2)
			{
				// The value is clamped between the min and max markers, and the event is raised on
				// every move of the drag.
				val = getPositionVal(x);
				if(val>maxVal) val=maxVal;
				else if(val<minVal) val = minVal;
				this.Invalidate();
				OnValChange(new ValChangeEventArgs(val));
			}
			else if(whichPress == 1)
			{
				minVal = getPositionVal(x);
				// The minimum stays between lowerVal and the value.
				if(minVal>val)minVal=val;
				else if(minVal<lowerVal)minVal = lowerVal;
				this.Invalidate();
				OnMinValChange(new ValChangeEventArgs(minVal));
			}
			else if(whichPress == 3)
			{
				maxVal = getPositionVal(x);
				// The maximum stays between the value and upperVal.
				if(maxVal<val)maxVal=val;
				else if(maxVal>upperVal)maxVal = upperVal;
				this.Invalidate();
				OnMaxValChange(new ValChangeEventArgs(maxVal));
			}
		}


		protected virtual void OnValChange(ValChangeEventArgs e)
		{
			if(ValChange != null)
				ValChange(this, e) ;
		}
		protected virtual void OnMinValChange(ValChangeEventArgs e)
		{
			if(MinValChange != null)
				MinValChange(this, e) ;
		}
		protected virtual void OnMaxValChange(ValChangeEventArgs e)
		{
			if(MaxValChange != null)
				MaxValChange(this, e) ;
		}

	}

}
