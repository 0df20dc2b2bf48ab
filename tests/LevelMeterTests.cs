using System.Drawing;
using NUnit.Framework;

namespace lanteto.simulationControls.Tests
{
	public class LevelMeterTests : OnScreen
	{
		//Bar rows start under the one pixel border of the bar
		[Test]
		public void BarFillsFromTheBottomBetweenMinAndMax()
		{
			LevelMeter meter=new LevelMeter(20,120);
			meter.Size=new Size(30,200);
			Show(meter);
			meter.Value=70;

			Bitmap bmp=Screen(meter);
			// 70 is halfway through 20..120, so the red starts 100 rows down, under the border
			// row.
			Assert.That(FirstRow(bmp,15,Color.Red),Is.EqualTo(1+100).Within(2));
			Assert.That(Same(bmp.GetPixel(15,50),Color.White));

			//A value over MaxValue is clamped: the bar is full
			meter.Value=150;
			bmp=Screen(meter);
			Assert.That(FirstRow(bmp,15,Color.Red),Is.EqualTo(1).Within(2));
			Assert.That(Same(bmp.GetPixel(15,190),Color.Red));
		}

		[Test]
		public void LimitLinesAreDrawnInTheirColoursWhenShown()
		{
			LevelMeter meter=new LevelMeter(-50,50);
			meter.Size=new Size(30,200);
			meter.TopLimit=30;
			meter.BottomLimit=-30;
			meter.BottomLimitColor=Color.Lime;
			meter.ShowTopLimit=true;
			// At the minimum the bar is empty, so no red covers the limit lines.
			meter.Value=-50;
			Show(meter);

			Bitmap bmp=Screen(meter);
			// 30 is 20 units under the top of -50..50, a fifth of 200 rows, so 40. With no colour
			// set, the top line is blue.
			Assert.That(FirstRow(bmp,15,Color.Blue),Is.EqualTo(1+40).Within(2));
			Assert.That(FirstRow(bmp,15,Color.Lime),Is.EqualTo(-1));

			meter.ShowBottomLimit=true;
			meter.Refresh();
			// -30 sits four fifths of the way down, so 160 rows.
			Assert.That(FirstRow(Screen(meter),15,Color.Lime),Is.EqualTo(1+160).Within(2));
		}

		//A form's designer sets the properties in alphabetical order
		[Test]
		public void LimitsSetBeforeSizeAndDisplayFollowTheBar()
		{
			LevelMeter meter=new LevelMeter();
			meter.BottomLimit=20;
			meter.ShowBottomLimit=true;
			meter.ShowDisplay=true;
			meter.Size=new Size(30,200);
			meter.Value=20;
			Show(meter);

			Bitmap bmp=Screen(meter);
			// Value equals BottomLimit, so the blue line and the bar top must share a row even
			// though Size was set after the limit.
			Assert.That(FirstRow(bmp,15,Color.Blue),Is.EqualTo(1+144).Within(2));
			Assert.That(FirstRow(bmp,15,Color.Red),Is.EqualTo(1+144).Within(2));
		}

		[Test]
		public void DisplayShowsTheValueUnderTheBarOrAlone()
		{
			LevelMeter meter=new LevelMeter();
			meter.ShowDisplay=true;
			meter.Size=new Size(40,200);
			meter.Value=42;
			Show(meter);

			Bitmap bmp=Screen(meter);
			Assert.That(Same(bmp.GetPixel(1,5),Color.White));
			// With the display on, the bottom rows are black with lime text.
			Assert.That(Same(bmp.GetPixel(1,185),Color.Black));
			Assert.That(LimeIn(bmp,180),Is.True);

			meter.ShowBar=false;
			bmp=Screen(meter);
			Assert.That(Same(bmp.GetPixel(1,5),Color.Black));
			Assert.That(LimeIn(bmp,0),Is.True);

			//Format reaches the display: text too wide is drawn at 0, aligned far it ends there
			meter.Format=new StringFormat();
			meter.Format.Alignment=StringAlignment.Far;
			meter.Refresh();
			Assert.That(LimeIn(Screen(meter),0),Is.False);

			//Under 30 pixels the bar leaves the display 2, still enough for a font
			meter.ShowBar=true;
			Assert.That(()=>meter.Height=20,Throws.Nothing);
		}

		private static bool LimeIn(Bitmap bmp,int fromRow)
		{
			for(int y=fromRow;y<bmp.Height;y++)
				for(int x=0;x<bmp.Width;x++)
					if(Same(bmp.GetPixel(x,y),Color.Lime)) return true;
			return false;
		}
	}
}
