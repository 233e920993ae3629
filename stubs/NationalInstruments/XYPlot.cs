// Stand-in for the Measurement Studio graph types used by this program, drawing through ZedGraph.
namespace NationalInstruments.UI
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using NationalInstruments.UI.WindowsForms;
	using Zed = ZedGraph;

	/// <summary>A plot of x/y points; drawn as one ZedGraph LineItem.</summary>
	public abstract class XYPlot : IDisposable
	{
		/// <summary>Line colour of a plot whose LineColor was never set.</summary>
		internal static readonly Color DefaultLineColor = Color.DeepSkyBlue;

		private readonly Zed.PointPairList points = new Zed.PointPairList();
		private Color lineColor = DefaultLineColor;
		private float lineWidth = 1F;
		private LineStyle lineStyle = LineStyle.Solid;
		private PointStyle pointStyle = PointStyle.None;
		private bool visible = true;
		private bool toolTipsEnabled;
		private int historyCapacity = 1000;

		internal XYPlot()
		{
			Curve = new Zed.LineItem(string.Empty, points, lineColor, Zed.SymbolType.None);
			Curve.Label.IsVisible = false;
			Curve.Tag = this;
			Curve.Symbol.Size = 6F;
			CanScaleXAxis = true;
			CanScaleYAxis = true;
			LineColorPrecedence = ColorPrecedence.UserDefinedColor;
			UpdateCurve();
		}

		internal Zed.LineItem Curve { get; private set; }

		internal ScatterGraph Owner { get; set; }

		/// <summary>True once the plot (or its graph) has been disposed.</summary>
		public bool IsDisposed { get; private set; }

		/// <summary>The x axis the plot belongs to (the graph draws every plot against its first x axis).</summary>
		public XAxis XAxis { get; set; }

		/// <summary>The y axis the plot belongs to (the graph draws every plot against its first y axis).</summary>
		public YAxis YAxis { get; set; }

		/// <summary>Whether the plot's data widens an auto-scaled x axis; accepted and ignored.</summary>
		public bool CanScaleXAxis { get; set; }

		/// <summary>Whether the plot's data widens an auto-scaled y axis; accepted and ignored.</summary>
		public bool CanScaleYAxis { get; set; }

		/// <summary>Accepted and ignored: LineColor is always used.</summary>
		public ColorPrecedence LineColorPrecedence { get; set; }

		/// <summary>Most points kept; appending beyond it drops the oldest points.</summary>
		public int HistoryCapacity
		{
			get { return historyCapacity; }
			set
			{
				historyCapacity = value;
				Trim();
				Changed();
			}
		}

		/// <summary>Colour of the line and of the point markers.</summary>
		public Color LineColor
		{
			get { return lineColor; }
			set { lineColor = value; UpdateCurve(); }
		}

		/// <summary>Width of the line in pixels.</summary>
		public float LineWidth
		{
			get { return lineWidth; }
			set { lineWidth = value; UpdateCurve(); }
		}

		/// <summary>Line drawn between points; None draws no line.</summary>
		public LineStyle LineStyle
		{
			get { return lineStyle; }
			set { lineStyle = value; UpdateCurve(); }
		}

		/// <summary>Marker drawn at each point; None draws no marker.</summary>
		public PointStyle PointStyle
		{
			get { return pointStyle; }
			set { pointStyle = value; UpdateCurve(); }
		}

		/// <summary>Whether the plot is drawn.</summary>
		public bool Visible
		{
			get { return visible; }
			set { visible = value; UpdateCurve(); }
		}

		/// <summary>Whether hovering over a point shows its coordinates.</summary>
		public bool ToolTipsEnabled
		{
			get { return toolTipsEnabled; }
			set
			{
				toolTipsEnabled = value;
				if (Owner != null)
				{
					Owner.UpdateToolTips();
				}
			}
		}

		/// <summary>Replaces the data with one point.</summary>
		public void PlotXY(double xValue, double yValue)
		{
			points.Clear();
			points.Add(xValue, yValue);
			Trim();
			Changed();
		}

		/// <summary>Replaces the data with the points (x[i], y[i]).</summary>
		public void PlotXY(double[] xData, double[] yData)
		{
			points.Clear();
			PlotXYAppend(xData, yData);
		}

		/// <summary>Appends one point.</summary>
		public void PlotXYAppend(double xValue, double yValue)
		{
			points.Add(xValue, yValue);
			Trim();
			Changed();
		}

		/// <summary>Appends the points (x[i], y[i]); extra values of the longer array are ignored.</summary>
		public void PlotXYAppend(double[] xData, double[] yData)
		{
			int n = Math.Min(xData.Length, yData.Length);
			for (int i = 0; i < n; i++)
			{
				points.Add(xData[i], yData[i]);
			}
			Trim();
			Changed();
		}

		/// <summary>Removes all points.</summary>
		public void ClearData()
		{
			points.Clear();
			Changed();
		}

		/// <summary>Removes the plot from its graph and marks it disposed.</summary>
		public void Dispose()
		{
			if (IsDisposed)
			{
				return;
			}
			IsDisposed = true;
			if (Owner != null)
			{
				Owner.RemovePlot(this);
			}
			Owner = null;
			GC.SuppressFinalize(this);
		}

		private void Trim()
		{
			if (points.Count > historyCapacity)
			{
				points.RemoveRange(0, points.Count - historyCapacity);
			}
		}

		private void Changed()
		{
			if (Owner != null)
			{
				Owner.RefreshGraph();
			}
		}

		private void UpdateCurve()
		{
			Zed.LineItem c = Curve;
			c.IsVisible = visible;
			c.Color = lineColor;
			c.Line.Color = lineColor;
			c.Line.Width = lineWidth;
			c.Line.IsVisible = lineStyle != LineStyle.None;
			c.Line.Style = DashStyle.Solid;
			bool square = pointStyle == PointStyle.SolidSquare;
			c.Symbol.Type = square ? Zed.SymbolType.Square : Zed.SymbolType.None;
			c.Symbol.IsVisible = square;
			c.Symbol.Border.Color = lineColor;
			c.Symbol.Fill = new Zed.Fill(lineColor);
			Changed();
		}
	}

	/// <summary>A scatter plot (points joined in the order given).</summary>
	public class ScatterPlot : XYPlot
	{
		/// <summary>Initializes an empty plot.</summary>
		public ScatterPlot()
		{
		}

		/// <summary>The plot this one takes its defaults from in the designer; accepted and ignored.</summary>
		public ScatterPlot BasePlot { get; set; }
	}
}
