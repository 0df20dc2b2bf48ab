using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using NUnit.Framework;

namespace lanteto.simulationControls.Tests
{
	/// <summary>
	/// Puts a control on a shown form and reads back from the screen what it drew
	/// </summary>
	public abstract class OnScreen
	{
		private Form form;

		[TearDown]
		public void CloseForm()
		{
			if(form!=null) form.Dispose();
		}

		/// <summary>
		/// Keeps handling messages while waiting, so the shown form gets painted. Sleeping would
		/// hold back its paint messages.
		/// </summary>
		protected static void Pump(int ms)
		{
			Stopwatch orologio=Stopwatch.StartNew();
			while(orologio.ElapsedMilliseconds<ms) Application.DoEvents();
		}

		protected void Show(Control control)
		{
			form=new Form();
			form.FormBorderStyle=FormBorderStyle.None;
			// The form is borderless at the screen origin and 20 pixels larger than the control,
			// so CopyFromScreen finds the control whole and uncovered.
			form.StartPosition=FormStartPosition.Manual;
			form.Location=new Point(0,0);
			form.ClientSize=new Size(control.Width+20,control.Height+20);
			form.Controls.Add(control);
			form.Show();
			Pump(400);
		}

		protected static Bitmap Screen(Control control)
		{
			Pump(200);
			Bitmap bmp=new Bitmap(control.Width,control.Height);
			using(Graphics g=Graphics.FromImage(bmp))
				g.CopyFromScreen(control.PointToScreen(Point.Empty),Point.Empty,control.Size);
			return bmp;
		}

		protected static bool Same(Color a,Color b)
		{
			// Less than 48 apart on each channel counts as the same colour, so blended edge pixels
			// still match.
			return Math.Abs(a.R-b.R)<48 && Math.Abs(a.G-b.G)<48 && Math.Abs(a.B-b.B)<48;
		}

		//First row from the top of column x whose pixel is near colour, -1 if none
		protected static int FirstRow(Bitmap bmp,int x,Color colour)
		{
			for(int y=0;y<bmp.Height;y++)
				if(Same(bmp.GetPixel(x,y),colour)) return y;
			return -1;
		}
	}
}
