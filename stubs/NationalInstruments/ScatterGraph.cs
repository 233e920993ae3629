// Stand-in for the Measurement Studio graph types used by this program, drawing through ZedGraph.
namespace NationalInstruments.UI.WindowsForms
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Globalization;
	using System.Windows.Forms;
	using NationalInstruments.UI;
	using Zed = ZedGraph;

	/// <summary>
	/// A graph of x/y plots. It is a ZedGraphControl: plots are its curves, the first x and y axis
	/// its XAxis and YAxis, annotations objects drawn in front of the curves; zoom and pan are
	/// ZedGraph's, switched by InteractionModeDefault.
	/// </summary>
	public class ScatterGraph : Zed.ZedGraphControl, ISupportInitialize
	{
		/// <summary>
		/// Imitates a Measurement Studio scatter graph on a ZedGraphControl. The plot, axis and
		/// annotation collections call back into this class, which adds their ZedGraph curves and
		/// objects to the pane and attaches only the first x and first y axis. Changes from the
		/// collections and axes end in RefreshGraph or Redraw; while updateDepth is above zero
		/// these only set refreshPending, so the last EndUpdate redraws once. Zoom rectangles and
		/// zoom-around-point clicks are handled in the mouse overrides and drawn in OnPaint, with
		/// each earlier view pushed on ZedGraph's zoom stack. Panning and wheel zoom are left to
		/// ZedGraph, switched on or off in ApplyInteraction.
		/// </summary>
		private int updateDepth;
		private bool refreshPending;
		private bool tearingDown;
		private GraphInteractionModes interactionMode =
			GraphInteractionModes.ZoomX | GraphInteractionModes.ZoomY | GraphInteractionModes.ZoomAroundPoint
			| GraphInteractionModes.PanX | GraphInteractionModes.PanY | GraphInteractionModes.DragCursor
			| GraphInteractionModes.DragAnnotationCaption | GraphInteractionModes.EditRange;
		private GraphDefaultInteractionMode interactionModeDefault = GraphDefaultInteractionMode.None;
		private bool zoomX;
		private bool zoomY;
		private bool zoomDragging;
		private bool pointPressed;
		private Point zoomStart;
		private Point zoomEnd;

		/// <summary>Initializes an empty graph (no plots, no axes, no annotations).</summary>
		public ScatterGraph()
		{
			Plots = new ScatterPlotCollection(PlotAdded, PlotRemoved);
			XAxes = new XAxisCollection(a => AttachAxes(), a => { a.Detach(); AttachAxes(); });
			YAxes = new YAxisCollection(a => AttachAxes(), a => { a.Detach(); AttachAxes(); });
			Annotations = new XYAnnotationCollection(AnnotationAdded, AnnotationRemoved);

			Zed.GraphPane pane = GraphPane;
			pane.Title.IsVisible = false;
			pane.Legend.IsVisible = false;
			pane.IsFontsScaled = false;
			pane.Border.IsVisible = false;
			pane.Fill = new Zed.Fill(SystemColors.Control);
			pane.Chart.Fill = new Zed.Fill(Color.Black);
			pane.Chart.Border.Color = Color.Gray;
			foreach (Zed.Axis axis in new Zed.Axis[] { pane.XAxis, pane.YAxis })
			{
				axis.Title.IsVisible = false;
				axis.Title.FontSpec.Size = 10F;
				axis.Scale.FontSpec.Size = 9F;
				axis.MajorGrid.Color = Color.FromArgb(110, 110, 110);
				axis.MinorGrid.Color = Color.FromArgb(60, 60, 60);
				axis.MajorTic.IsInside = false;
				axis.MajorTic.IsOpposite = false;
				axis.MinorTic.IsInside = false;
				axis.MinorTic.IsOpposite = false;
			}
			IsShowContextMenu = false;
			IsShowPointValues = false;
			PointValueEvent += FormatPointValue;
			ApplyInteraction();
		}

		/// <summary>The plots, drawn in order.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ScatterPlotCollection Plots { get; private set; }

		/// <summary>The x axes; the first one is drawn.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public XAxisCollection XAxes { get; private set; }

		/// <summary>The y axes; the first one is drawn.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public YAxisCollection YAxes { get; private set; }

		/// <summary>The annotations, drawn in front of the plots.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public XYAnnotationCollection Annotations { get; private set; }

		/// <summary>The interactions allowed at all; InteractionModeDefault acts only within them.</summary>
		public GraphInteractionModes InteractionMode
		{
			get { return interactionMode; }
			set { interactionMode = value; ApplyInteraction(); }
		}

		/// <summary>What a plain left-button gesture on the plot area does.</summary>
		public GraphDefaultInteractionMode InteractionModeDefault
		{
			get { return interactionModeDefault; }
			set { interactionModeDefault = value; ApplyInteraction(); }
		}

		/// <summary>Removes the data of every plot.</summary>
		public void ClearData()
		{
			BeginUpdate();
			try
			{
				foreach (ScatterPlot plot in Plots)
				{
					plot.ClearData();
				}
			}
			finally
			{
				EndUpdate();
			}
		}

		/// <summary>Holds redrawing until the matching EndUpdate.</summary>
		public void BeginUpdate()
		{
			updateDepth++;
		}

		/// <summary>Ends a BeginUpdate; the last one redraws if anything changed.</summary>
		public void EndUpdate()
		{
			if (updateDepth > 0)
			{
				updateDepth--;
			}
			if (updateDepth == 0 && refreshPending)
			{
				RefreshGraph();
			}
		}

		/// <summary>Undoes every zoom and pan: each axis shows again the range last set through its Range.</summary>
		public void ResetZoomPan()
		{
			BeginUpdate();
			try
			{
				GraphPane.ZoomStack.Clear();
				foreach (XAxis axis in XAxes)
				{
					axis.RestoreFullView();
				}
				foreach (YAxis axis in YAxes)
				{
					axis.RestoreFullView();
				}
				refreshPending = true;
			}
			finally
			{
				EndUpdate();
			}
		}

		void ISupportInitialize.BeginInit()
		{
			BeginUpdate();
		}

		void ISupportInitialize.EndInit()
		{
			refreshPending = true;
			EndUpdate();
		}

		internal void RefreshGraph()
		{
			if (tearingDown || IsDisposed)
			{
				return;
			}
			if (updateDepth > 0)
			{
				refreshPending = true;
				return;
			}
			refreshPending = false;
			GraphPane.AxisChange();
			Invalidate();
		}

		/// <summary>Repaints without recomputing the axes (annotation changes).</summary>
		internal void Redraw()
		{
			if (tearingDown || IsDisposed)
			{
				return;
			}
			if (updateDepth > 0)
			{
				refreshPending = true;
				return;
			}
			Invalidate();
		}

		internal void ForgetZoomSteps()
		{
			GraphPane.ZoomStack.Clear();
		}

		internal void RemovePlot(XYPlot plot)
		{
			var scatterPlot = plot as ScatterPlot;
			if (scatterPlot != null)
			{
				Plots.Remove(scatterPlot);
			}
		}

		internal void UpdateToolTips()
		{
			bool any = false;
			foreach (ScatterPlot plot in Plots)
			{
				any |= plot.ToolTipsEnabled;
			}
			IsShowPointValues = any;
		}

		/// <summary>Disposes the plots with the graph.</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && !tearingDown)
			{
				tearingDown = true;
				foreach (ScatterPlot plot in Plots.ToArray())
				{
					plot.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>Starts a zoom rectangle (ZoomXY, ZoomX, ZoomY) or a zoom click (ZoomAroundPoint).</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left || !GraphPane.Chart.Rect.Contains(e.X, e.Y))
			{
				return;
			}
			if (EffectiveMode() == GraphDefaultInteractionMode.ZoomAroundPoint)
			{
				pointPressed = true;
				zoomStart = e.Location;
			}
			else if (zoomX || zoomY)
			{
				zoomDragging = true;
				zoomStart = e.Location;
				zoomEnd = e.Location;
			}
		}

		/// <summary>Follows the zoom rectangle.</summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (zoomDragging)
			{
				zoomEnd = ClampToChart(e.Location);
				Invalidate();
			}
		}

		/// <summary>
		/// Zooms to the rectangle dragged, or in ZoomAroundPoint mode by two around the point clicked
		/// (Shift: out by two). ZedGraph's zoom stack keeps the earlier view.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (pointPressed && e.Button == MouseButtons.Left)
			{
				pointPressed = false;
				if (EffectiveMode() == GraphDefaultInteractionMode.ZoomAroundPoint
					&& Math.Abs(e.X - zoomStart.X) < 4 && Math.Abs(e.Y - zoomStart.Y) < 4)
				{
					ZoomAroundPoint(e.Location, (ModifierKeys & Keys.Shift) == Keys.Shift ? 2.0 : 0.5);
				}
				return;
			}
			if (!zoomDragging || e.Button != MouseButtons.Left)
			{
				return;
			}
			zoomDragging = false;
			zoomEnd = ClampToChart(e.Location);
			bool wideEnough = Math.Abs(zoomEnd.X - zoomStart.X) >= 4;
			bool highEnough = Math.Abs(zoomEnd.Y - zoomStart.Y) >= 4;
			if ((zoomX && wideEnough) || (zoomY && highEnough))
			{
				Zed.GraphPane pane = GraphPane;
				double x1, y1, x2, y2;
				pane.ReverseTransform(new PointF(zoomStart.X, zoomStart.Y), out x1, out y1);
				pane.ReverseTransform(new PointF(zoomEnd.X, zoomEnd.Y), out x2, out y2);
				pane.ZoomStack.Push(pane, Zed.ZoomState.StateType.Zoom);
				if (zoomX && wideEnough)
				{
					SetScale(pane.XAxis.Scale, Math.Min(x1, x2), Math.Max(x1, x2));
				}
				if (zoomY && highEnough)
				{
					SetScale(pane.YAxis.Scale, Math.Min(y1, y2), Math.Max(y1, y2));
				}
				RefreshGraph();
			}
			Invalidate();
		}

		/// <summary>Draws the graph, then the zoom rectangle while one is dragged.</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (!zoomDragging)
			{
				return;
			}
			RectangleF chart = GraphPane.Chart.Rect;
			float left = zoomX ? Math.Min(zoomStart.X, zoomEnd.X) : chart.Left;
			float right = zoomX ? Math.Max(zoomStart.X, zoomEnd.X) : chart.Right;
			float top = zoomY ? Math.Min(zoomStart.Y, zoomEnd.Y) : chart.Top;
			float bottom = zoomY ? Math.Max(zoomStart.Y, zoomEnd.Y) : chart.Bottom;
			using (var pen = new Pen(Color.White))
			{
				pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
				e.Graphics.DrawRectangle(pen, left, top, right - left, bottom - top);
			}
		}

		private Point ClampToChart(Point p)
		{
			RectangleF chart = GraphPane.Chart.Rect;
			return new Point(
				(int)Math.Max(chart.Left, Math.Min(chart.Right, p.X)),
				(int)Math.Max(chart.Top, Math.Min(chart.Bottom, p.Y)));
		}

		private static void SetScale(Zed.Scale scale, double min, double max)
		{
			scale.MinAuto = false;
			scale.MaxAuto = false;
			scale.Min = min;
			scale.Max = max;
		}

		private void ZoomAroundPoint(Point location, double factor)
		{
			Zed.GraphPane pane = GraphPane;
			double x, y;
			pane.ReverseTransform(new PointF(location.X, location.Y), out x, out y);
			pane.ZoomStack.Push(pane, Zed.ZoomState.StateType.Zoom);
			ZoomAround(pane.XAxis.Scale, x, factor);
			ZoomAround(pane.YAxis.Scale, y, factor);
			RefreshGraph();
		}

		private static void ZoomAround(Zed.Scale scale, double centre, double factor)
		{
			SetScale(scale, centre - (centre - scale.Min) * factor, centre + (scale.Max - centre) * factor);
		}

		private GraphDefaultInteractionMode EffectiveMode()
		{
			GraphDefaultInteractionMode mode = interactionModeDefault;
			switch (mode)
			{
				case GraphDefaultInteractionMode.ZoomAroundPoint:
					return Allowed(GraphInteractionModes.ZoomAroundPoint) ? mode : GraphDefaultInteractionMode.None;
				case GraphDefaultInteractionMode.DragCursor:
					return Allowed(GraphInteractionModes.DragCursor) ? mode : GraphDefaultInteractionMode.None;
				default:
					return mode;
			}
		}

		private bool Allowed(GraphInteractionModes flag)
		{
			return (interactionMode & flag) == flag;
		}

		private void ApplyInteraction()
		{
			GraphDefaultInteractionMode mode = EffectiveMode();
			bool zoomX = (mode == GraphDefaultInteractionMode.ZoomXY || mode == GraphDefaultInteractionMode.ZoomX) && Allowed(GraphInteractionModes.ZoomX);
			bool zoomY = (mode == GraphDefaultInteractionMode.ZoomXY || mode == GraphDefaultInteractionMode.ZoomY) && Allowed(GraphInteractionModes.ZoomY);
			bool panX = (mode == GraphDefaultInteractionMode.PanXY || mode == GraphDefaultInteractionMode.PanX) && Allowed(GraphInteractionModes.PanX);
			bool panY = (mode == GraphDefaultInteractionMode.PanXY || mode == GraphDefaultInteractionMode.PanY) && Allowed(GraphInteractionModes.PanY);
			bool aroundPoint = mode == GraphDefaultInteractionMode.ZoomAroundPoint;

			// Rectangle zoom with the left button (the rectangle is drawn here: ZedGraph's own one
			// needs gdi32, which Mono lacks); the wheel zooms the same axes through ZedGraph.
			this.zoomX = zoomX;
			this.zoomY = zoomY;
			zoomDragging = false;
			pointPressed = false;
			IsEnableHZoom = zoomX || aroundPoint;
			IsEnableVZoom = zoomY || aroundPoint;
			ZoomButtons = MouseButtons.None;
			ZoomModifierKeys = Keys.None;
			ZoomButtons2 = MouseButtons.None;
			IsEnableWheelZoom = zoomX || zoomY || aroundPoint;

			// Dragging with the left button pans.
			IsEnableHPan = panX;
			IsEnableVPan = panY;
			PanButtons = (panX || panY) ? MouseButtons.Left : MouseButtons.None;
			PanModifierKeys = Keys.None;
			PanButtons2 = MouseButtons.None;
		}

		private void AttachAxes()
		{
			for (int i = 0; i < XAxes.Count; i++)
			{
				if (i == 0)
				{
					XAxes[i].Attach(this, GraphPane.XAxis);
				}
				else
				{
					XAxes[i].Detach();
				}
			}
			for (int i = 0; i < YAxes.Count; i++)
			{
				if (i == 0)
				{
					YAxes[i].Attach(this, GraphPane.YAxis);
				}
				else
				{
					YAxes[i].Detach();
				}
			}
		}

		private void PlotAdded(ScatterPlot plot)
		{
			if (plot.Owner != null && plot.Owner != this)
			{
				plot.Owner.RemovePlot(plot);
			}
			plot.Owner = this;
			GraphPane.CurveList.Add(plot.Curve);
			UpdateToolTips();
			RefreshGraph();
		}

		private void PlotRemoved(ScatterPlot plot)
		{
			GraphPane.CurveList.Remove(plot.Curve);
			plot.Owner = null;
			UpdateToolTips();
			RefreshGraph();
		}

		private void AnnotationAdded(XYAnnotation annotation)
		{
			annotation.Owner = this;
			GraphPane.GraphObjList.Add(annotation.GraphObject);
			RefreshGraph();
		}

		private void AnnotationRemoved(XYAnnotation annotation)
		{
			GraphPane.GraphObjList.Remove(annotation.GraphObject);
			annotation.Owner = null;
			RefreshGraph();
		}

		private string FormatPointValue(Zed.ZedGraphControl sender, Zed.GraphPane pane, Zed.CurveItem curve, int iPt)
		{
			var plot = curve.Tag as XYPlot;
			if (plot == null || !plot.ToolTipsEnabled || iPt < 0 || iPt >= curve.Points.Count)
			{
				return string.Empty;
			}
			Zed.PointPair point = curve.Points[iPt];
			string x = XAxes.Count > 0 ? XAxes[0].MajorDivisions.LabelFormat.FormatDouble(point.X) : point.X.ToString(CultureInfo.CurrentCulture);
			string y = YAxes.Count > 0 ? YAxes[0].MajorDivisions.LabelFormat.FormatDouble(point.Y) : point.Y.ToString(CultureInfo.CurrentCulture);
			return x + ", " + y;
		}
	}
}
