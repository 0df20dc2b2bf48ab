/*
 * Runs a demo window where a 50 ms timer advances a time counter and feeds the same sine value
 * both to a level meter, as its reading, and to a strip chart, as a new point.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using lanteto.simulationControls;

namespace Example
{
	/// <summary>
	/// A form that hosts one LevelMeter and one StripChart and feeds both from a sine
	/// </summary>
	public class MainForm : Form
	{
		private LevelMeter levelMeter1;
		private StripChart stripChart1;
		private Timer timer1;
		private float tempo;

		public MainForm()
		{
			this.levelMeter1 = new LevelMeter(-50, 50);
			// The chart spans x from 0 to 50 and y from -50 to 50, the same vertical range as the
			// meter.
			this.stripChart1 = new StripChart(0, 50, -50, 50);
			this.timer1 = new Timer();
			this.SuspendLayout();
			// 
			// levelMeter1
			// 
			this.levelMeter1.BottomLimit = -30;
			this.levelMeter1.Location = new Point(12, 12);
			this.levelMeter1.ShowBottomLimit = true;
			this.levelMeter1.ShowDisplay = true;
			this.levelMeter1.ShowTopLimit = true;
			this.levelMeter1.Size = new Size(40, 240);
			this.levelMeter1.TopLimit = 30;
			// 
			// stripChart1
			// 
			this.stripChart1.AutoPan = true;
			this.stripChart1.Location = new Point(64, 12);
			this.stripChart1.Size = new Size(320, 240);
			// A nonzero UpdateRate makes the chart redraw new points by itself, so the tick
			// handler never calls Plot.
			this.stripChart1.UpdateRate = 10;
			// 
			// timer1
			// 
			this.timer1.Interval = 50;
			this.timer1.Tick += new EventHandler(this.timer1_Tick);
			this.timer1.Enabled = true;
			// 
			// MainForm
			// 
			this.ClientSize = new Size(396, 264);
			this.Controls.Add(this.levelMeter1);
			this.Controls.Add(this.stripChart1);
			this.Text = "lanteto.simulationControls";
			this.ResumeLayout(false);
		}

		//Simulated value
		private void timer1_Tick(object sender, EventArgs e)
		{
			tempo += 0.5f;
			// Amplitude 45 stays inside -50..50 and crosses both ±30 limits; the period is 16π,
			// about 50 time units, so about 100 ticks or 5 seconds.
			float valore = (float)(45 * Math.Sin(tempo / 8));
			levelMeter1.Value = valore;
			// With AutoPan, points past XMax shift the visible range instead of being refused.
			stripChart1.AddPoint(tempo, valore);
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new MainForm());
		}
	}
}
