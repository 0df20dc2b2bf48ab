using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace lanteto.simulationControls
{
	/// <summary>
	/// Summary description for StripChart.
	/// </summary>
	public class StripChart : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private Graphics g;
		private bool isInitializing;
		private System.Windows.Forms.PictureBox lavagna;
		private System.Windows.Forms.Timer UpdateTimer;
		
		#region Drawing related member variables

		// Pens for drawing.
		private Color pBackColor= Color.Black;
		private Color pForeColor= Color.Lime;
		private Pen	pPennaVerde;
		private Pen pPennaNera;

		#endregion

		#region Position update related member variables

		//currentnumber of pixels on X axis (index for punti)
		private int pixelUltimaX;
		
		// counter of rejected points
		private int rejectedPoints;
		
		// vertical axis settings (i.e. measured values axis)
		private float pYMin;
		private float pYMax;
		private float pYSpan;

		// ascissa (time axis)
		private float pXMin;
		private float pXMax;
		private float pXSpan;
		private float pXMinStep;
		private float pYMinStep;

		//Data acceptance settings

		private bool pAcceptSparseData;
		private bool pAutoPan;

		#endregion
		

		#region Clean up

		/// <summary> 
		/// Clean up any resources being used.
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
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lavagna = new System.Windows.Forms.PictureBox();
			this.UpdateTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lavagna
			// 
			this.lavagna.Location = new System.Drawing.Point(0, 0);
			this.lavagna.Name = "lavagna";
			this.lavagna.Size = new System.Drawing.Size(240, 112);
			this.lavagna.TabIndex = 0;
			this.lavagna.TabStop = false;
			this.lavagna.Paint += new System.Windows.Forms.PaintEventHandler(this.StripChart_Paint);
			// 
			// UpdateTimer
			// 
			this.UpdateTimer.Tick += new System.EventHandler(this.UpdateTimer_Tick);
			// 
			// StripChart
			// 
			this.BackColor = System.Drawing.Color.Black;
			this.Controls.Add(this.lavagna);
			this.ForeColor = System.Drawing.Color.Lime;
			this.Name = "StripChart";
			this.Size = new System.Drawing.Size(248, 120);
			this.Resize += new System.EventHandler(this.StripChart_Resize);
			this.Load += new System.EventHandler(this.StripChart_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.StripChart_Paint);
			this.ResumeLayout(false);

		}
		#endregion

		#region Control events

		/// <summary>
		/// Everything is drawn through this Graphics rather than in a paint buffer, so anything the
		/// picture box repaints is lost until Plot runs again.
		/// </summary>
		private void StripChart_Load(object sender, System.EventArgs e)
		{
			//Get reference to site drawing object
			g=lavagna.CreateGraphics();
			g.SmoothingMode=System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
		}
	
		private void StripChart_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Both the control's and the picture box's Paint events route here. Posting Plot lets
			// the current paint finish before the lines are drawn.
			BeginInvoke(new MethodInvoker(Plot));//once the picture box has painted its background
		}
		
		private void UpdateTimer_Tick(object sender, System.EventArgs e)
		{
			// The timer only redraws when points or the window have changed since the last plot.
			if(datiModificati)  
			{
				Plot();
				datiModificati=false;
			}
		}

		private void StripChart_Resize(object sender, System.EventArgs e)
		{
			lavagna.Size=this.Size;
			lavagna.BringToFront();
			
			// Graphics is taken again after resizing so drawing covers the new picture box size.
			g=lavagna.CreateGraphics();

			// This gives pixels per axis unit. For example, a 240 px width over an X span of 100
			// gives 2.4.
			pXMinStep=lavagna.Size.Width/pXSpan;
			pYMinStep=lavagna.Size.Height/pYSpan;
			
			if(punti.Count>0)
				pixelUltimaX=(int)(Convert.ToSingle(punti.GetKey(punti.Count-1))*pXMinStep);

			Plot();
			

		}
		#endregion
		
		#region Private data

		// Points list
		private System.Collections.SortedList punti=new SortedList();
		private bool datiModificati=true;
		private float pUpdateRate=0;
		#endregion		

		#region Constructors
		/// <summary>
		/// Default constructor sets maxvalues, minvalue to default 
		/// </summary>
		public StripChart()
		{	
			costruttore(0,100,0,100);
		}
		/// <summary>
		/// Constructor that gives two possibility to specify values range, for
		/// both axis.
		/// </summary>
		/// <param name="XMin">Minimum value that will are acceptable by the control</param>
		/// <param name="XMax">Maximum value acceptable by the control this make XSpan</param>
		/// <param name="YMin">Minimum value that will are acceptable by the control</param>
		/// <param name="YMax">Maximum value</param>
		public StripChart(float XMin, float XMax,float YMin, float YMax)
		{
			costruttore(XMin,XMax,YMin,YMax);
		}

		private void costruttore(float XMin, float XMax,float YMin, float YMax)
		{
			// This flag keeps PlotGraph from drawing while the axis ranges are only partly set,
			// for example when a Resize fires inside InitializeComponent.
			isInitializing =true;
			
			InitializeComponent();
			
			// Spans use Math.Abs, so the order of these assignments does not matter for the final
			// values.
			this.XMax=XMax;
			this.XMin=XMin;
			this.YMax=YMax;
			this.YMin=YMin;
			
			isInitializing=false;

			AutoPan=false;
			AcceptSparseData=false;

			pPennaNera=new Pen(pBackColor);
			pPennaVerde=new Pen(pForeColor);

		}
		#endregion
		
		#region Properties

		public bool AutoPan
		{
			get{return pAutoPan;}
			set{pAutoPan=value;}
		}
		public bool AcceptSparseData
		{
			get{return pAcceptSparseData;}
			set{pAcceptSparseData=value;}
		}

		/// <summary>
		/// Background color of the chart
		/// </summary>
		public override System.Drawing.Color BackColor
		{
			get{return pBackColor;}
			set
			{
				pBackColor=value;
				pPennaNera=new Pen(pBackColor);
			}
		}
		public override System.Drawing.Color ForeColor
		{
			get{return pForeColor;}
			set
			{
				pForeColor=value;
				pPennaVerde=new Pen(pForeColor);
			}
		}

		/// <summary>
		/// Maximum allowable time and horizontal resolution
		/// </summary>
		public float XMax
		{
			get{return pXMax;}
			set
			{
				pXMax=value;
				pXSpan=Math.Abs(pXMax-pXMin);
				pXMinStep=this.Size.Width/pXSpan;
			}
		}
		public float XMin
		{
			get{return pXMin;}
			set
			{
				pXMin=value;
				pXSpan=Math.Abs(pXMax-pXMin);
				pXMinStep=this.Size.Width/pXSpan;
			}
		}

		public float YMax
		{
			get{return pYMax;}
			set
			{
				pYMax=value;
				pYSpan=Math.Abs(pYMax-pYMin);
				pYMinStep=this.Size.Height/pYSpan;
			}
		}
		public float YMin
		{
			get{return pYMin;}
			set
			{
				pYMin=value;
				pYSpan=Math.Abs(pYMax-pYMin);
				pYMinStep=this.Size.Height/pYSpan;
			}
		}
		
		/// <summary>
		/// Automatically updates the drawing at the specified rate (Hz)
		/// </summary>
		public float UpdateRate
		{
			get{return pUpdateRate;}
			set
			{
				pUpdateRate=value;
				if(value > 0)
				{
					// This is the period in ms. For example, 20 Hz gives 50. Rates above 1000 Hz
					// truncate to 0, which the timer does not accept.
					UpdateTimer.Interval=(int)((1/value)*1000);//Update rate sets interval
					UpdateTimer.Enabled=true;
				}
				else
				{
					UpdateTimer.Enabled=false;
				}
			}
		}
		#endregion

		#region Public methods

		
		/// <summary>
		/// Adds a single point to the graph's data buffer.
		/// </summary>
		/// <param name="X">A float representing the X coordinate of the point.</param>
		/// <param name="Y">A float representing the Y coordinate of the point.</param>
		public void AddPoint(float X, float Y)
		{
			int i;

			//If AutoPan is true, you automatically skip forward to the latest current point
			if(punti.Count>0 && pAutoPan && X>pXMax) // sposta in avanti l'autoscan
			{
				pXMax=X;
				pXMin=pXMax-pXSpan;
				datiModificati=true;
			}
			
			// Points outside the window are dropped silently, and so are points whose X is already
			// a key, since SortedList keys must be unique.
			if(X <= pXMax && X >= pXMin && !punti.Contains(X))
			{ //While the time is less than the minimum, remove the first point in the list and move forward
				if(punti.Count>0)
				{
					// Keys are sorted ascending, so expired points are always at the front. Index
					// 0 is reused because each removal shifts the rest down.
					i=0;
					while(i<punti.Count && Convert.ToSingle(punti.GetKey(i))<pXMin)
					{
						punti.RemoveAt(i);
						datiModificati=true;
					}
				}
				
				if(punti.Count==0)
				{
					punti.Add(X,Y);
					pixelUltimaX=(int)(Convert.ToSingle(punti.GetKey(punti.Count-1))*pXMinStep);
				}
				else if(pAcceptSparseData || (int)(X*pXMinStep) >pixelUltimaX)
				{
					punti.Add(X,Y);
					datiModificati=true;
					
					//Defines the pixels corresponding to x that is what is represented on the graph
					pixelUltimaX=(int)(X*pXMinStep);
				}
				else
				{
					Console.WriteLine(rejectedPoints++);
				}
				
			}
		}
		
		/// <summary>
		/// Overloaded version of AddPoint that takes a PointF and converts it to
		/// an X value (point.X) and Y value (point.Y) and calls AddPoint()
		/// </summary>
		/// <param name="p">The data point to be added. PointF is passed by value.</param>
	
		public void AddPoint(PointF p)
		{
			this.AddPoint(p.X,p.Y);
		}

		public void Plot()
		{
			// The clear wipes the previous trace, so each plot redraws every point.
			if(g!=null) g.Clear(pBackColor);
			PlotGraph(pPennaVerde);
		}
		private void PlotGraph(Pen penna)
		{
			if(g!=null && !isInitializing && punti.Count !=0)
			{
				DictionaryEntry p1;
				p1=new DictionaryEntry(punti.GetKey(0) ,punti.GetByIndex(0));
				// The first pass draws a zero-length segment from point 0 to itself, and each
				// later pass joins a point to the one before it.
				foreach(DictionaryEntry p2 in punti)
				{
					
					// Y is flipped so that YMax maps to the top and YMin to the bottom. With a
					// range of 0..100 and a 112 px height, y = 25 is drawn at (100-25)*1.12 = 84.
					g.DrawLine(penna,(Convert.ToSingle(p1.Key)-pXMin)*pXMinStep,(pYSpan-Convert.ToSingle(p1.Value)+pYMin)*pYMinStep,(Convert.ToSingle(p2.Key)-pXMin)*pXMinStep,(pYSpan-Convert.ToSingle(p2.Value)+pYMin)*pYMinStep);
					p1=p2;
				}
				
				datiModificati=false;
			}
		}
		#endregion //Public methods
	}
}
