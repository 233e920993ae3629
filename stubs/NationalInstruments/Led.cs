// Stand-in for the Measurement Studio graph types used by this program, drawing through ZedGraph.
namespace NationalInstruments.UI.WindowsForms
{
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	/// <summary>A round indicator lamp, drawn unlit (the program only creates one).</summary>
	public class Led : Control
	{
		/// <summary>Initializes a lamp that is off.</summary>
		public Led()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			Size = new Size(24, 24);
		}

		/// <summary>Draws the lamp.</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			int d = System.Math.Max(0, System.Math.Min(Width, Height) - 2);
			var bounds = new Rectangle((Width - d) / 2, (Height - d) / 2, d, d);
			using (var brush = new SolidBrush(Color.DarkGreen))
			{
				e.Graphics.FillEllipse(brush, bounds);
			}
			e.Graphics.DrawEllipse(Pens.DimGray, bounds);
		}
	}
}
