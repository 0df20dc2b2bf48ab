/*
 * A vertical level meter. The Bar panel is filled from the bottom in the fore colour up to the
 * current value, scaled between MinValue and MaxValue, and can show horizontal lines at TopLimit
 * and BottomLimit. An optional Display panel below it writes the value as text. Every constructor
 * goes through costruttore, which creates the child panels before any property is set, because the
 * range and limit setters read Bar's height. LevelMeter_Resize divides the control height between
 * the two panels and recomputes the limit line rows, and the Show setters call it again. Setting
 * Value repaints both panels only when the value changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace lanteto.simulationControls
{
	/// <summary>
	/// LevelMeter Controls
	/// </summary>
	public class LevelMeter : System.Windows.Forms.UserControl
	{
		#region Private fields

		private float pMinValue;							//Minimum value
		private float pMaxValue;							//Maximum value
		/// <summary>
		/// Divisor of every value-to-pixel conversion, kept in step by the MaxValue and MinValue
		/// setters.
		/// </summary>
		private float valuesSpan;							//MaxValue - MinValue
		private float pValue;								//Value
		private System.Drawing.Color pBackColor;			//Back color
		private System.Drawing.Color	pForeColor;			//Fore color
		private System.Drawing.StringFormat pFormat;		//String format
		private System.Drawing.Font pFont;					//Display font
		
		/// <summary>
		/// Paints the part of Bar above the value. The BackColor setter recolours it in place.
		/// </summary>
		private SolidBrush pBrushSfondo = new SolidBrush(Color.White);
		/// <summary>
		/// Paints the part of Bar from the value down. The ForeColor setter recolours it.
		/// </summary>
		private SolidBrush pBrushIndicatore = new SolidBrush(Color.Red);

		/// <summary>
		/// Pixel row of TopLimit, counted down from the top of Bar as (MaxValue - TopLimit) / span
		/// * height. With 0..100, limit 80 and height 128 this is 20/100*128 = 25.6, truncated to
		/// 25.
		/// </summary>
		private int puntoTop;								//Top value point
		private int puntoBottom;							//Bottom value point
		private float pTopLimit;							//Top value
		private float pBottomLimit;							//Bottom value

		//Penne
		private Pen pPennaSopra = new Pen(Color.Blue);				//Display Pen top value
		private Pen pPennaSotto = new Pen(Color.Blue);				//Display Pen bottom value
		private Color pTopLimitColor;						//Display color top value
		private Color pBottomLimitColor;					//Display color bottom value
		
		private bool pShowDisplay;							//Show display indicator
		private bool pShowTopLimit;							//Show top value indicator
		private bool pShowBottomLimit;						//Show Bottom value indicator
		private bool pShowBar;								//Show bar indicator

		private System.ComponentModel.Container components = null;

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructors
		/// </summary>
		public LevelMeter()
		{
			pMaxValue=100;
			pMinValue=0;
			pBackColor=Color.White;
			pForeColor=Color.Red;
			// The fields were just assigned, so the defaults are passed through costruttore and
			// applied by the property setters there.
			costruttore(pMinValue,pMaxValue,pBackColor,pForeColor);
		}
		
		/// <summary>
		/// Constructor with definition of valuess
		/// </summary>
		/// <param name="minValue">Minimum value</param>
		/// <param name="maxValue">Maximum value</param>
		public LevelMeter(float minValue,float maxValue)
		{
			BackColor=Color.White;
			ForeColor=Color.Red;
			costruttore(minValue,maxValue,pBackColor,pForeColor);
		}
		
		public LevelMeter(float minValue,float maxValue,System.Drawing.Color BackColor,System.Drawing.Color ForeColor)
		{
			costruttore(minValue,maxValue,BackColor,ForeColor);
		}

		private void costruttore(float minValue,float maxValue,System.Drawing.Color pBackColor,System.Drawing.Color pForeColor)
		{
			// Must come first: the MaxValue, MinValue and limit setters read Bar.Size.Height, and
			// Bar is null until this creates it.
			InitializeComponent();

			BackColor=pBackColor;
			ForeColor=pForeColor;
			MaxValue=maxValue;
			MinValue=minValue;
			
			Bar.BorderStyle=BorderStyle.FixedSingle;

			pFont=new System.Drawing.Font("Courier new", 6, System.Drawing.FontStyle.Bold);

			TopLimitColor = Color.Blue;
			BottomLimitColor = Color.Blue;


			// Each Show setter toggles panel visibility and reruns the layout.
			ShowDisplay=false;
			ShowBar=true;
			ShowTopLimit=false;
			ShowBottomLimit = false;
			// Lays the panels out once all flags are set, sizing Bar to the full height when only
			// the bar is shown.
			LevelMeter_Resize(null,EventArgs.Empty);
		}

		#endregion

		#region Overrides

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

		private System.Windows.Forms.Panel Display;
		private System.Windows.Forms.Panel Bar;
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Display = new System.Windows.Forms.Panel();
			this.Bar = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// Display
			// 
			this.Display.BackColor = System.Drawing.Color.Black;
			this.Display.ForeColor = System.Drawing.Color.Lime;
			this.Display.Location = new System.Drawing.Point(0, 136);
			this.Display.Name = "Display";
			this.Display.Size = new System.Drawing.Size(24, 16);
			this.Display.TabIndex = 1;
			this.Display.Paint += new System.Windows.Forms.PaintEventHandler(this.Display_Paint);
			// 
			// Bar
			// 
			this.Bar.Location = new System.Drawing.Point(0, 0);
			this.Bar.Name = "Bar";
			this.Bar.Size = new System.Drawing.Size(24, 128);
			this.Bar.TabIndex = 2;
			this.Bar.Paint += new System.Windows.Forms.PaintEventHandler(this.Bar_Paint);
			// 
			// LevelMeter
			// 
			this.Controls.Add(this.Bar);
			this.Controls.Add(this.Display);
			this.Name = "LevelMeter";
			this.Size = new System.Drawing.Size(24, 152);
			this.Resize += new System.EventHandler(this.LevelMeter_Resize);
			this.ResumeLayout(false);

		}
		#endregion

		#region Private functions

		//Refresh area repaint
		private void LevelMeter_Resize(object sender, System.EventArgs e)
		{
			Size sizeDisplay=this.Size;
			Size sizeBar=this.Size;
			System.Drawing.Point punto;

			// With both panels shown, Display gets a tenth of the height. A height of 152 gives 15
			// rows for Display and 137 for Bar.
			if(pShowDisplay && pShowBar)//Display and Bar
			{
				sizeDisplay.Height=this.Height/10;
				sizeBar.Height=sizeBar.Height-sizeDisplay.Height;
			}
			else if(pShowDisplay && !pShowBar)//Only display
			{
				sizeDisplay.Height=this.Height;
				sizeBar=new Size(0,0);
			}
			else if(!pShowDisplay && pShowBar)//Only bar
			{				
				sizeBar.Height=this.Height;
				sizeDisplay=new Size(0,0);
			}
			else//None
			{
				sizeBar=new Size(0,0);
				sizeDisplay=new Size(0,0);
			}
			
			Bar.Size=sizeBar;
			Display.Size=sizeDisplay;
			// Bar's height may have changed, so the limit rows are rescaled to it.
			puntoTop=(int)((pMaxValue-pTopLimit)/valuesSpan * Bar.Size.Height);
			puntoBottom=(int)((pMaxValue-pBottomLimit)/valuesSpan * Bar.Size.Height);

			punto=this.Location;
			// Pins Display to the bottom edge. When it is hidden its height is 0, so it sits at Y
			// = Height.
			punto.Y=this.Height-Display.Height;
			punto.X=0;
			Display.Location=punto;


			if(pShowDisplay)//Font size from display
			{
				// The font is sized in pixels to the display height minus 2, at least 1. A 15-row
				// display gives a 13 px font.
				pFont=new System.Drawing.Font(pFont.FontFamily, Math.Max(1,Display.Size.Height-2), System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			}
		}
		
		//Draw Bar
		private void Bar_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			System.Drawing.Graphics graf;
			float tmp;
			int Yrect;

			if(pShowBar)
			{
				graf=e.Graphics;
				tmp=pValue;

				// Clamping keeps Yrect between 0 and the bar height for values outside the range.
				if(pValue<pMinValue) tmp=pMinValue;
				if(pValue>pMaxValue) tmp=pMaxValue;

				// Rows left unfilled above the value. With height 128, range 0..100 and value 25
				// this is 128*75/100 = 96, so the fill starts at row 96.
				Yrect=(int)(Bar.Size.Height*(pMaxValue-tmp)/valuesSpan);

				graf.FillRectangle(pBrushSfondo, new Rectangle(0,0,Bar.Size.Width,Yrect));				
				// The rectangle is given the full bar height from Yrect. Whatever runs past the
				// panel's bottom edge falls outside the panel's drawing area.
				graf.FillRectangle(pBrushIndicatore,new Rectangle(0,Yrect,Bar.Size.Width,Bar.Size.Height));
				
				if(pShowTopLimit)
					graf.DrawLine(pPennaSopra,0,puntoTop,Bar.Size.Width,puntoTop); 
				
				if(pShowBottomLimit)
					graf.DrawLine(pPennaSotto,0,puntoBottom,Bar.Size.Width,puntoBottom);
				
			}
		}
				
		//Write display value
		private void Display_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			System.Drawing.Graphics graf;

			if(pShowDisplay)
			{
				graf=e.Graphics;

				// Text that fits is centred horizontally. Wider text is drawn from x = 0.
				if(graf.MeasureString(pValue.ToString(),pFont).ToSize().Width <= Display.Size.Width)
				{
					graf.DrawString(pValue.ToString(),pFont,Brushes.Lime,(Display.Size.Width-graf.MeasureString(pValue.ToString(),pFont).ToSize().Width)/2,0,pFormat);
				}
				else
				{
					graf.DrawString(pValue.ToString(),pFont ,Brushes.Lime,0,0,pFormat);
				}
			}
		}
		#endregion

		#region Properties

		//......................................
		public StringFormat Format
		{
			get{return pFormat;}
			set{pFormat=value;}
		}
		//......................................
		public float MaxValue
		{
			get{return pMaxValue;}
			set
			{
				pMaxValue=value;
				// Rescales span and limit rows but does not invalidate Bar, so the change shows on
				// the next paint.
				valuesSpan = pMaxValue - pMinValue;
				puntoTop=(int)((pMaxValue-pTopLimit)/valuesSpan * Bar.Size.Height);
				puntoBottom=(int)((pMaxValue-pBottomLimit)/valuesSpan * Bar.Size.Height);
			}
		}
		//......................................
		public float MinValue
		{
			get{return pMinValue;}
			set
			{
				pMinValue=value;
				valuesSpan = pMaxValue - pMinValue;
				puntoTop=(int)((pMaxValue-pTopLimit)/valuesSpan * Bar.Size.Height);
				puntoBottom=(int)((pMaxValue-pBottomLimit)/valuesSpan * Bar.Size.Height);
			}
		}
		//......................................
		public bool ShowBar
		{
			get{return pShowBar;}
			set
			{
				pShowBar=value;
				if(value)
				{
					Bar.Visible=true;
				}
				else
				{
					Bar.Visible=false;
				}
				// Reruns the layout so the remaining panel takes the freed height.
				LevelMeter_Resize(null,EventArgs.Empty);
			}
		}
		//......................................
		public bool ShowDisplay
		{
			get{return pShowDisplay;}
			set
			{
				pShowDisplay = value;
				if(value)
				{
					Display.Visible=true;
				}
				else
				{
					Display.Visible=false;
				}
				LevelMeter_Resize(null,EventArgs.Empty);
			}
		}
		//......................................
		public bool ShowTopLimit
		{
			get{return pShowTopLimit;}
			set
			{
				// Only stores the flag. The line appears or disappears on the next Bar paint, for
				// example after Value changes.
				pShowTopLimit=value;
			}
		}

		//......................................
		public bool ShowBottomLimit
		{
			get{return pShowBottomLimit;}
			set
			{
				pShowBottomLimit=value;
			}
		}
		//......................................
		public float TopLimit
		{
			get{return pTopLimit;}
			set
			{
				pTopLimit=value;
				// Only the top row is recomputed, using the current span and bar height, without a
				// repaint.
				puntoTop=(int)((pMaxValue-pTopLimit)/valuesSpan * Bar.Size.Height);
			}
		}
		//......................................
		public float BottomLimit
		{
			get{return pBottomLimit;}
			set
			{
				pBottomLimit=value;
				puntoBottom=(int)((pMaxValue-pBottomLimit)/valuesSpan * Bar.Size.Height);
			}
		}
		//......................................
		public override System.Drawing.Color BackColor
		{
			get{return pBackColor;}
			set
			{
				pBackColor=value;
				// Stored in the field and the brush, so the next Bar paint uses the new colour.
				pBrushSfondo.Color=value;
			}
		}
		//......................................
		public override System.Drawing.Color ForeColor
		{
			get{return pForeColor;}
			set
			{
				pForeColor=value;
				pBrushIndicatore.Color=value;
			}
		}
		//......................................
		public Color TopLimitColor
		{
			get{return pTopLimitColor;}
			set
			{
				pTopLimitColor=value;
				pPennaSopra.Color=value;
			}
		}
		//......................................
		public Color BottomLimitColor
		{
			get{return pBottomLimitColor;}
			set{pBottomLimitColor=value;pPennaSotto.Color=value;}
			
		}
		//......................................
		public float Value
		{
			get{return pValue;}
			set
			{
				// Invalidate only schedules a repaint. An unchanged value triggers no repaint.
				if(value!=pValue)
				{
					pValue=value;
					Bar.Invalidate();
					Display.Invalidate();
				}
			}
		}
		#endregion

	}
}
