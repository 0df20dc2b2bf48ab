/*
 * Checks StripChart by putting a 200x100 chart on a shown form and looking for line pixels where
 * scaled points should land. The tests cover plotting and repainting, refusal of x outside the
 * range, auto panning, and redraw driven by UpdateRate. They also check that points sharing a
 * pixel column are dropped unless sparse data is accepted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NUnit.Framework;

namespace lanteto.simulationControls.Tests
{
	//Each chart is 200x100 pixels: on 0..100 one unit is 2 columns and 1 row
	public class StripChartTests : OnScreen
	{
		private StripChart Chart(float xMin,float xMax)
		{
			StripChart chart=new StripChart(xMin,xMax,0,100);
			chart.Size=new Size(200,100);
			Show(chart);
			return chart;
		}

		//The line is antialiased: look for a pixel near ForeColor around (x,y)
		private static bool Lit(Bitmap bmp,int x,int y)
		{
			// Searches a 7x7 window, clipped to the bitmap, so the antialiased line is still
			// found.
			for(int i=Math.Max(0,x-3);i<=Math.Min(bmp.Width-1,x+3);i++)
				for(int j=Math.Max(0,y-3);j<=Math.Min(bmp.Height-1,y+3);j++)
				{
					Color c=bmp.GetPixel(i,j);
					// Counts only a green-dominant pixel as part of the line.
					if(c.G>100 && c.R<100 && c.B<100) return true;
				}
			return false;
		}

		[Test]
		public void AddPointAndPlotDrawTheScaledLine()
		{
			//Plot before the chart is shown draws nothing yet
			StripChart chart=new StripChart(50,150,0,100);
			chart.AddPoint(50,25);
			chart.Plot();
			chart.Size=new Size(200,100);
			Show(chart);
			chart.AddPoint(new PointF(150,75));
			chart.Plot();

			Bitmap bmp=Screen(chart);
			// The midpoint of (50,25)-(150,75) is x 100, y 50, which maps to column 100, row 50.
			Assert.That(Lit(bmp,100,50),Is.True);
			Assert.That(Lit(bmp,100,20) || Lit(bmp,100,80),Is.False);

			//Covered by another window and uncovered, the line is drawn again
			Form cover=new Form();
			cover.FormBorderStyle=FormBorderStyle.None;
			cover.StartPosition=FormStartPosition.Manual;
			cover.Location=new Point(0,0);
			cover.Show();
			Pump(300);
			// Disposing the cover forces a repaint, and the line must come back from the chart's
			// stored points.
			cover.Dispose();
			Assert.That(Lit(Screen(chart),100,50),Is.True);
		}

		[Test]
		public void PointsOutsideXMinXMaxAreRefused()
		{
			StripChart chart=Chart(0,100);
			chart.AddPoint(-40,10);
			chart.AddPoint(20,50);
			chart.AddPoint(60,50);
			chart.AddPoint(140,10);
			chart.Plot();

			Bitmap bmp=Screen(chart);
			// Refused points leave no segment: the line from (-40,10) would pass x 5, y 40, at
			// column 10, row 60.
			Assert.That(Lit(bmp,80,50),Is.True);
			Assert.That(Lit(bmp,10,60),Is.False);
			Assert.That(Lit(bmp,160,60),Is.False);
		}

		[Test]
		public void AutoPanMovesTheRangeAndDropsPointsBehindIt()
		{
			StripChart chart=Chart(0,100);
			chart.AutoPan=true;
			chart.AddPoint(10,50);
			chart.AddPoint(60,50);
			chart.AddPoint(120,90);
			chart.Plot();

			// A point at 120 shifts the range to 20..120, keeping its width of 100.
			Assert.That(chart.XMin,Is.EqualTo(20));
			Assert.That(chart.XMax,Is.EqualTo(120));
			Bitmap bmp=Screen(chart);
			// After panning, column 140 is x 90, halfway from (60,50) to (120,90), so y is 70, at
			// row 30.
			Assert.That(Lit(bmp,140,30),Is.True);
			Assert.That(Lit(bmp,40,50),Is.False);
		}

		[Test]
		public void UpdateRateRedrawsNewPointsUntilSetToZero()
		{
			StripChart chart=Chart(0,100);
			chart.AddPoint(0,50);
			chart.AddPoint(50,50);
			// Without Plot or UpdateRate nothing is drawn yet.
			Assert.That(Lit(Screen(chart),50,50),Is.False);

			chart.UpdateRate=20;
			Assert.That(Lit(Screen(chart),50,50),Is.True);

			chart.UpdateRate=0;
			chart.AddPoint(100,90);
			// Column 150, row 30 would lie on the segment to (100,90).
			Assert.That(Lit(Screen(chart),150,30),Is.False);
		}

		[Test]
		public void SparseDataIsKeptOnlyWhenAccepted()
		{
			StripChart chart=Chart(0,100);
			//A first point at 0.6 takes column 1: a point at 1 is in the next one
			chart.AddPoint(0.6f,50);
			chart.AddPoint(1,90);
			chart.AddPoint(20,50);
			chart.AddPoint(20.2f,90);
			chart.AddPoint(60,50);
			chart.AcceptSparseData=true;
			chart.AddPoint(60.2f,90);
			chart.Plot();

			Bitmap bmp=Screen(chart);
			Assert.That(Lit(bmp,20,30),Is.True);
			Assert.That(Lit(bmp,80,50),Is.True);
			// 20.2 falls in column 40, the same as 20, so it is dropped and no spike appears
			// there.
			Assert.That(Lit(bmp,40,30),Is.False);
			Assert.That(Lit(bmp,120,30),Is.True);
		}
	}
}
