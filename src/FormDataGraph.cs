/*
 * Draws scans in a form: the i-th segment of a Scan goes into the i-th of twelve scatter plots on
 * one graph, and each plot owns six point annotations that mark extreme values. The public
 * PlotScan packs the scan and its difference number into an object array for the private overload.
 * That overload updates the status-bar captions, draws each segment through PlotSegment, clears
 * the unused plots and rescales through UpdateScaling, all inside BeginUpdate/EndUpdate. The
 * shared state is currentScan and the FirstView flag: setting FirstView empties the graph, and the
 * next plotted scan recomputes the axis ranges once. Toolbar buttons pick the graph's default
 * interaction mode and keep only the pressed button checked.
 */
namespace BriviNex
{
	using System;
	using System.Collections;
	using System.Diagnostics;
	using System.Windows.Forms;
	using DevExpress.XtraBars;
	using DevExpress.XtraEditors;
	using NationalInstruments.UI;
	using NationalInstruments.UI.WindowsForms;
	using BriviNex.Scanning;
	using BriviNex.Protocols.ROD4plus;

	/// <summary>
	/// Represents a window that displays graph data.
	/// </summary>
	public class FormDataGraph : XtraForm
	{
		/// <summary>
		/// Annotations of extreme values.
		/// </summary>
		private class PlotAnnotation
		{
			/// <summary>
			/// x offset of label
			/// </summary>
			public const float ANNOTATION_X_OFFSET = 60.0f;

			/// <summary>
			/// y offset of label.
			/// </summary>
			public const float ANNOTATION_Y_OFFSET = 0.0f;

			/// <summary>
			/// Gets the min x value annotation.
			/// </summary>
			public readonly XYPointAnnotation MinX;

			/// <summary>
			/// Gets the max x value annotation.
			/// </summary>
			public readonly XYPointAnnotation MaxX;

			/// <summary>
			/// Gets the min y value annotation.
			/// </summary>
			public readonly XYPointAnnotation MinY;

			/// <summary>
			/// Gets the max y value annotation.
			/// </summary>
			public readonly XYPointAnnotation MaxY;

			/// <summary>
			/// Gets the min radius value annotation.
			/// </summary>
			public readonly XYPointAnnotation MinRadius;

			/// <summary>
			/// Gets the max radius value annotation.
			/// </summary>
			public readonly XYPointAnnotation MaxRadius;

			/// <summary>
			/// Initializes a new instance of the <see cref="PlotAnnotation"/> class.
			/// </summary>
			private PlotAnnotation()
			{
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="PlotAnnotation"/> class.
			/// </summary>
			public PlotAnnotation(XYPointAnnotation minX, XYPointAnnotation maxX, XYPointAnnotation minY, XYPointAnnotation maxY, XYPointAnnotation minRadius, XYPointAnnotation maxRadius)
			{
				// Each plot gets its own clones of the designer template annotations, so they can
				// be moved and shown for that plot alone.
				MinX = minX.Clone() as XYPointAnnotation;
				MaxX = maxX.Clone() as XYPointAnnotation;
				MinY = minY.Clone() as XYPointAnnotation;
				MaxY = maxY.Clone() as XYPointAnnotation;
				MinRadius = minRadius.Clone() as XYPointAnnotation;
				MaxRadius = maxRadius.Clone() as XYPointAnnotation;
			}

			/// <summary>
			/// Gets all annotation wich belong to the extreme values.
			/// </summary>
			public XYPointAnnotation[] Annotations
			{
				get
				{
					// A new array is built on every call, in the order MinX, MaxX, MinY, MaxY,
					// MinRadius, MaxRadius. This matches the extreme-value indexes 0 to 5 used in
					// UpdatePlotLook.
					return new[]
					       	{
					       		MinX, MaxX, MinY, MaxY, MinRadius, MaxRadius
					       	};
				}
			}
		}

		/// <summary>
		/// Holds the current scan.
		/// </summary>
		private Scan currentScan;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;


		private ScatterPlot segmentPlot1;

		/// <summary>
		/// First view, reseting zoom state.
		/// </summary>
		private bool mFirstView = true;

		/// <summary>
		/// Resets viewport to show new plot.
		/// </summary>
		public bool FirstView
		{
			get
			{
				return mFirstView;
			}
			set
			{
				// Assigning any value, false included, empties the graph, drops currentScan,
				// clears every plot, hides all annotations and blanks both captions. The view then
				// stays empty until the next PlotScan.
				mFirstView = value;
				scatterGraph1.ClearData();
				currentScan = null;
				this.ClearPlots();
				barItemScanNumber.Caption = string.Empty;
				barItemScanNumberDifference.Caption = string.Empty;
			}
		}

		/// <summary>
		/// Aggregates the segment plots.
		/// </summary>
		private ArrayList segmentPlots = new ArrayList();

		/// <summary>
		/// Aggregates the annotations.
		/// </summary>
		private ArrayList annotations = new ArrayList();

		/// <summary>
		/// Timing output.
		/// </summary>
		private TraceSwitch traceTiming = new TraceSwitch("Timing", "Zeitliche Verfolgung von Scan Messages");


		/// <summary>
		/// Initializes a new instance of the <see cref="FormDataGraph"/> class.
		/// </summary>
		public FormDataGraph()
		{
			InitializeComponent();
			// The index in this list is the segment index and also the index into annotations.
			// segmentPlot12 is added before segmentPlot11, so index 10 is segmentPlot12 and index
			// 11 is segmentPlot11.
			segmentPlots.Add(segmentPlot1);
			segmentPlots.Add(segmentPlot2);
			segmentPlots.Add(segmentPlot3);
			segmentPlots.Add(segmentPlot4);
			segmentPlots.Add(segmentPlot5);
			segmentPlots.Add(segmentPlot6);
			segmentPlots.Add(segmentPlot7);
			segmentPlots.Add(segmentPlot8);
			segmentPlots.Add(segmentPlot9);
			segmentPlots.Add(segmentPlot10);
			segmentPlots.Add(segmentPlot12);
			segmentPlots.Add(segmentPlot11);
			// Builds one PlotAnnotation per plot at the same index, which gives 12 × 6 = 72
			// annotations on the graph. InitializeComponent does not add the six templates
			// themselves to the graph; only these clones are added.
			for (int i = 0; i < segmentPlots.Count; i++)
			{
				PlotAnnotation plotAnnotation = new PlotAnnotation(annotationMinX, annotationMaxX, annotationMinY, annotationMaxY, annotationMinRadius, annotationMaxRadius);
				annotations.Add(plotAnnotation);
				scatterGraph1.Annotations.AddRange(plotAnnotation.Annotations);
			}
		}

		/// <summary>
		/// Sets the visibility state of all annotations.
		/// </summary>
		private bool AnnotationsVisible
		{
			set
			{
				// This setter can only be written, and it switches every plot's six annotations
				// together.
				for (int i = 0; i < annotations.Count; i++)
				{
					SetAnnotationsVisible(annotations[i] as PlotAnnotation, value);
				}
			}
		}

		/// <summary>
		/// Plots a scan as ScatterPlot.
		/// </summary>
		/// <param name="scan">The scan.</param>
		/// <param name="scanNumberDifference">Difference number between scan and reference scan.</param>
		public void PlotScan(Scan scan, long scanNumberDifference)
		{
			// A null scan is ignored and leaves the current display as it is.
			if (scan == null)
			{
				return;
			}
			

			// Element 0 holds the Scan and element 1 the boxed long. The private overload unboxes
			// the second element with a long cast, so it must stay a long.
			var scanData = new object[2];
			scanData[0] = scan;
			scanData[1] = scanNumberDifference;
            PlotScan(scanData);
		}

        /// <summary>
        /// Plots a scan as ScatterPlot.
        /// </summary>
        /// <param name="scanData"></param>
		private void PlotScan(object scanData)
		{

			// Stops before any control is touched once the form is disposed or being disposed.
			if (IsDisposed || Disposing)
			{
				return;
			}
			
			object[] scanArray = scanData as object[];
			Scan scan = scanArray[0] as Scan;
			// currentScan is set before plotting because UpdatePlotLook returns early without it
			// and UpdateScaling reads its bounds.
			currentScan = scan;
			long scanNumberDifference = (long)scanArray[1];

			// The timing line is written only when the Timing switch is at Info level or higher.
			if (traceTiming.TraceInfo)
			{
				DateTime now = DateTime.Now;
				Trace.WriteLine("Plotting: " + scan.Number + " at: " + now + ":" + now.Millisecond);
			}
			//dispay scan number
			barItemScanNumber.Caption = scan.Number.ToString();
			barItemScanNumber.Refresh();
			// Only differences from 1 to 99 are shown. For example, 5 shows "5", while 0, a
			// negative value or 150 leave the caption empty.
			if ((scanNumberDifference > 99) || (scanNumberDifference < 1))
			{
				barItemScanNumberDifference.Caption = string.Empty;
			}
			else
			{
				barItemScanNumberDifference.Caption = scanNumberDifference.ToString();
			}
			barItemScanNumberDifference.Refresh();

			// Segment drawing, clearing and rescaling are batched between BeginUpdate and
			// EndUpdate.
			scatterGraph1.BeginUpdate();
			for (int i = 0; i < scan.ScanSegments.Count; i++)
			{
				var scanSegment = (ScanSegment)scan.ScanSegments[i];
				this.PlotSegment(i, scanSegment);
			}
			// Empties the plots from the segment count up to index 11. For example, a scan with 3
			// segments clears plots 3 to 11, so lines from an earlier scan with more segments
			// disappear.
			for (int i = scan.ScanSegments.Count; i < 12; i++)
			{
				var scanSegmentPlot = (ScatterPlot)segmentPlots[i];
				if (scanSegmentPlot.IsDisposed == false)
				{
					scanSegmentPlot.ClearData();
				}
			}
			// Runs after every segment is plotted, so the axis ranges follow the new scan's
			// bounds.
			this.UpdateScaling();
			scatterGraph1.EndUpdate();
			
		}

		/// <summary>
		/// Plots a scan segment as plot.
		/// </summary>
		private void PlotSegment(int index, ScanSegment scanSegment)
		{
			// A disposed plot is skipped, and its segment is then not drawn.
			var scanSegmentPlot = segmentPlots[index] as ScatterPlot;
			if (scanSegmentPlot.IsDisposed == false)
			{
				scanSegmentPlot.ClearData();
				double[] x = scanSegment.XValues;
				double[] y = scanSegment.YValues;

				// When extreme values are active with exactly EXTREME_VALUES_COUNT points, the
				// points are plotted as they are. Otherwise the line is framed by the origin:
				// points (1,2),(3,4) become (0,0),(1,2),(3,4),(0,0).
				if (scanSegment.Segment.ExtremeValuesActive && scanSegment.XValues.Length == ROD4plusAsciiProtocol.EXTREME_VALUES_COUNT)
				{
					scanSegmentPlot.PlotXYAppend(x, y);
				}
				else
				{
					scanSegmentPlot.PlotXY(0,0);
					scanSegmentPlot.PlotXYAppend(x, y);
					scanSegmentPlot.PlotXYAppend(0, 0);
				}
				// Chooses the line or marker style and positions the annotations once the data is
				// in place.
				this.UpdatePlotLook(scanSegmentPlot, scanSegment);
			}
		}

		/// <summary>
		/// Clears all plots.
		/// </summary>
		private void ClearPlots()
		{
			// Uses a fixed count of 12, matching the twelve plots that the constructor adds.
			for (int i = 0; i < 12; i++)
			{
				var scanSegmentPlot = segmentPlots[i] as ScatterPlot;
				if (scanSegmentPlot.IsDisposed == false)
				{
					scanSegmentPlot.ClearData();
				}
			}
			this.AnnotationsVisible = false;
		}

		/// <summary>
		/// Updates the look of plots depending on the corresponding scan segment.
		/// </summary>
		private void UpdatePlotLook(XYPlot plot, ScanSegment scanSegment)
		{
			if (plot == null)
			{
				return;
			}
			// The plot is looked up by reference. Its position selects the matching
			// PlotAnnotation, and -1 means the plot is not one of the segment plots.
			int index = segmentPlots.IndexOf(plot);
			if (index == -1 || currentScan == null)
			{
				return;
			}
			var plotAnnotation = annotations[index] as PlotAnnotation;
			//check for min max values
			if (scanSegment.Segment.ExtremeValuesActive == true && scanSegment.XValues.Length != ROD4plusAsciiProtocol.EXTREME_VALUES_COUNT && traceTiming.TraceError)
			{
				// Logs the case where extreme values are active but the point count differs, which
				// then falls to the line branch below.
				Trace.WriteLine("ExtremeValues are active for segment but point count is " + scanSegment.XValues.Length);
			}
			// Logs when the segment's own number differs from the number of its configured
			// Segment.
			if (scanSegment.Number != scanSegment.Segment.Number && traceTiming.TraceError)
			{
				Trace.TraceError("ExtremeValues are active for segment but point count is " + scanSegment.XValues.Length);
			}
			// The extreme-value indexes map as 0 MinX, 1 MaxX, 2 MinY, 3 MaxY, 4 MinRadius, 5
			// MaxRadius, the same order SetAnnotationCaptionPositions uses.
			if (scanSegment.Segment.ExtremeValuesActive == true && scanSegment.XValues.Length == ROD4plusAsciiProtocol.EXTREME_VALUES_COUNT)
			{
				plotAnnotation.MinX.SetPosition(scanSegment.XValues[0], scanSegment.YValues[0]);
				plotAnnotation.MaxX.SetPosition(scanSegment.XValues[1], scanSegment.YValues[1]);
				plotAnnotation.MinY.SetPosition(scanSegment.XValues[2], scanSegment.YValues[2]);
				plotAnnotation.MaxY.SetPosition(scanSegment.XValues[3], scanSegment.YValues[3]);
				plotAnnotation.MinRadius.SetPosition(scanSegment.XValues[4], scanSegment.YValues[4]);
				plotAnnotation.MaxRadius.SetPosition(scanSegment.XValues[5], scanSegment.YValues[5]);
				this.SetAnnotationCaptionPositions(plotAnnotation, scanSegment);
				// SetAnnotationsVisible always switches all six annotations together, so
				// MaxRadius.Visible tells whether this plot is already in marker mode. The style
				// changes only when the mode switches.
				if (plotAnnotation.MaxRadius.Visible == false)
				{
					plot.PointStyle = PointStyle.SolidSquare;
					plot.LineStyle = LineStyle.None;
					this.SetAnnotationsVisible(plotAnnotation, true);
				}
			}
			else
			{
				// In line mode the plot is drawn as a solid line without markers, and this plot's
				// annotations are hidden if they were shown.
				plot.PointStyle = PointStyle.None;
				plot.LineStyle = LineStyle.Solid;
				if (plotAnnotation.MaxRadius.Visible == true)
				{
					this.SetAnnotationsVisible(plotAnnotation, false);
				}
			}
		}

		/// <summary>
		/// Updates the viewport of the scatter graph.
		/// </summary>
		private void UpdateScaling()
		{
			// This runs only while mFirstView is true. X becomes symmetric around zero: XMin -800
			// and XMax 1200 give 1200, plus 5% is 1260, so the range is -1260 to 1260. Y gets 5%
			// of its span on each side: YMin 100 and YMax 2100 give an offset of 100, so the range
			// is 0 to 2200.
			try
			{
				//here is a problem with drawing scans with strange data.
				if ((currentScan != null) && (mFirstView == true))
				{
					currentScan.CalculateBounds();
					double xMaxAbs = Math.Abs(currentScan.ScanBounds.XMax);
					double xMinAbs = Math.Abs(currentScan.ScanBounds.XMin);
					double xMax = xMaxAbs > xMinAbs ? xMaxAbs : xMinAbs;
					//Add five Percent of offset to the borders.
					xMax = xMax + (xMax / 20);
					double xMin = -xMax;
					scatterGraph1.XAxes[0].Range = new Range(xMin, xMax);
					double yOffset = (currentScan.ScanBounds.YMax - currentScan.ScanBounds.YMin)/20;
					double yMin = currentScan.ScanBounds.YMin-yOffset;
					double yMax = currentScan.ScanBounds.YMax+yOffset;
					// When all points share one Y value, yMin equals yMax. The method returns with
					// the X range already set and mFirstView still true, so the next scan tries
					// again.
					if (yMin >= yMax)
					{
						return;
					}
					scatterGraph1.YAxes[0].Range = new Range(yMin, yMax);
					mFirstView = false;
				}
			}
			catch (Exception)
			{
				// Any exception ends automatic scaling until FirstView is assigned again.
				mFirstView = false;
			}
		}

		/// <summary>
		/// Sets the visibility state of a plot annotation.
		/// </summary>
		private void SetAnnotationsVisible(PlotAnnotation plotAnnotation, bool visible)
		{
			// All six annotations of one plot always change visibility together, which the
			// MaxRadius check in UpdatePlotLook relies on.
			plotAnnotation.MinRadius.Visible = visible;
			plotAnnotation.MaxRadius.Visible = visible;
			plotAnnotation.MinX.Visible = visible;
			plotAnnotation.MaxX.Visible = visible;
			plotAnnotation.MinY.Visible = visible;
			plotAnnotation.MaxY.Visible = visible;
		}

		/// <summary>
		/// Sets caption alignment for min and max extreme values.
		/// </summary>
		private void SetAnnotationCaptionPositions(PlotAnnotation plotAnnotation, ScanSegment scanSegment)
		{
			this.SetAnnotationCaptionPosition(plotAnnotation.MinRadius, scanSegment.XValues[4], scanSegment.YValues[4]);
			this.SetAnnotationCaptionPosition(plotAnnotation.MaxRadius, scanSegment.XValues[5], scanSegment.YValues[5]);
			this.SetAnnotationCaptionPosition(plotAnnotation.MinX, scanSegment.XValues[0], scanSegment.YValues[0]);
			this.SetAnnotationCaptionPosition(plotAnnotation.MaxX, scanSegment.XValues[1], scanSegment.YValues[1]);
			this.SetAnnotationCaptionPosition(plotAnnotation.MinY, scanSegment.XValues[2], scanSegment.YValues[2]);
			this.SetAnnotationCaptionPosition(plotAnnotation.MaxY, scanSegment.XValues[3], scanSegment.YValues[3]);
		}

		/// <summary>
		/// Sets the position for an annotation depending on its x, y - value in the scanSegment.
		/// </summary>
		/// <param name="annotation">The annotation to set position for.</param>
		/// <param name="xValue">The x value of the annotation.</param>
		/// <param name="yValue">The y value of the annotation.</param>
		private void SetAnnotationCaptionPosition(XYPointAnnotation annotation, double xValue, double yValue)
		{
			// A point with x above zero gets its caption moved left by twice ANNOTATION_X_OFFSET
			// (120). A point with x at or below zero gets it moved right by 60, so the label sits
			// on the side nearer x = 0.
			if (xValue > 0.0d)
			{
				annotation.CaptionAlignment = new AnnotationCaptionAlignment(BoundsAlignment.None, -(PlotAnnotation.ANNOTATION_X_OFFSET*2), PlotAnnotation.ANNOTATION_Y_OFFSET);
			}
			else
			{
				annotation.CaptionAlignment = new AnnotationCaptionAlignment(BoundsAlignment.None, PlotAnnotation.ANNOTATION_X_OFFSET, PlotAnnotation.ANNOTATION_Y_OFFSET);
			}
		}

        /// <summary>
        /// Handles the action when the user has clicked on one of the zoom/pan buttons.
        /// </summary>
		private void SetButtonsUnchecked(BarButtonItem pressedButton)
		{
			// Unchecks every other BarButtonItem linked in barGraph; links to other item types are
			// skipped by the as-cast. The pressed button keeps whatever state its check style gave
			// it. The bar is then repainted and the form updated at once.
			barGraph.BeginUpdate();
			foreach (BarItemLink link in barGraph.ItemLinks)
			{
				if (link.Item != pressedButton)
				{
					var button = link.Item as BarButtonItem;
					if (button != null)
					{
						button.Down = false;
					}
				}
			}
			barGraph.EndUpdate();
			barGraph.Invalidate();
			Update();
		}

		/// <summary>
		/// Each mode handler follows the same order: it first unchecks the other buttons, then sets
		/// the default interaction mode of the graph.
		/// </summary>
		private void barButtonItemZoomXY_ItemClick(object sender, ItemClickEventArgs e)
		{
			SetButtonsUnchecked(e.Item as BarButtonItem);
			scatterGraph1.InteractionModeDefault = GraphDefaultInteractionMode.ZoomXY;
		}

		private void barButtonItemZoomNone_ItemClick(object sender, ItemClickEventArgs e)
		{
			SetButtonsUnchecked(e.Item as BarButtonItem);
			scatterGraph1.InteractionModeDefault = GraphDefaultInteractionMode.None;
		}

		/// <summary>
		/// barButtonItem44 selects cursor dragging.
		/// </summary>
		private void barButtonItem44_ItemClick(object sender, ItemClickEventArgs e)
		{
			SetButtonsUnchecked(e.Item as BarButtonItem);
			scatterGraph1.InteractionModeDefault = GraphDefaultInteractionMode.DragCursor;
		}

		/// <summary>
		/// barButtonItem43 selects zooming around a point.
		/// </summary>
		private void barButtonItem43_ItemClick(object sender, ItemClickEventArgs e)
		{
			SetButtonsUnchecked(e.Item as BarButtonItem);
			scatterGraph1.InteractionModeDefault = GraphDefaultInteractionMode.ZoomAroundPoint;
		}

		private void barButtonItemResetView_ItemClick(object sender, ItemClickEventArgs e)
		{
			//bug fix: this happens when the user clicked the teh zoomable option, then pan in the graph beware negativ values and
			// the reset to zoom all.
			FirstView = true;
			// FirstView = true also clears the current scan, so the graph stays empty until the
			// next PlotScan, which then recomputes the axis ranges. This handler leaves the button
			// states and interaction mode unchanged.
			scatterGraph1.ResetZoomPan();
		}

		private void barButtonItemPanXY_ItemClick(object sender, ItemClickEventArgs e)
		{
			SetButtonsUnchecked(e.Item as BarButtonItem);
			scatterGraph1.InteractionModeDefault = GraphDefaultInteractionMode.PanXY;
		}

		private void barButtonItemPanX_ItemClick(object sender, ItemClickEventArgs e)
		{
			SetButtonsUnchecked(e.Item as BarButtonItem);
			scatterGraph1.InteractionModeDefault = GraphDefaultInteractionMode.PanX;
		}

		private void barButtonItemPanY_ItemClick(object sender, ItemClickEventArgs e)
		{
			SetButtonsUnchecked(e.Item as BarButtonItem);
			scatterGraph1.InteractionModeDefault = GraphDefaultInteractionMode.PanY;
		}

		private void barButtonItemZoomX_ItemClick(object sender, ItemClickEventArgs e)
		{
			SetButtonsUnchecked(e.Item as BarButtonItem);
			scatterGraph1.InteractionModeDefault = GraphDefaultInteractionMode.ZoomX;
		}

		private void barButtonItemZoomY_ItemClick(object sender, ItemClickEventArgs e)
		{
			SetButtonsUnchecked(e.Item as BarButtonItem);
			scatterGraph1.InteractionModeDefault = GraphDefaultInteractionMode.ZoomY;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the container that owns the image list, bar manager and docking controller,
			// then the base form.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDataGraph));
			this.scatterGraph1 = new NationalInstruments.UI.WindowsForms.ScatterGraph();
			this.segmentPlot1 = new NationalInstruments.UI.ScatterPlot();
			this.xAxis1 = new NationalInstruments.UI.XAxis();
			this.yAxis1 = new NationalInstruments.UI.YAxis();
			this.segmentPlot2 = new NationalInstruments.UI.ScatterPlot();
			this.segmentPlot3 = new NationalInstruments.UI.ScatterPlot();
			this.segmentPlot4 = new NationalInstruments.UI.ScatterPlot();
			this.segmentPlot5 = new NationalInstruments.UI.ScatterPlot();
			this.segmentPlot6 = new NationalInstruments.UI.ScatterPlot();
			this.segmentPlot7 = new NationalInstruments.UI.ScatterPlot();
			this.segmentPlot8 = new NationalInstruments.UI.ScatterPlot();
			this.segmentPlot9 = new NationalInstruments.UI.ScatterPlot();
			this.segmentPlot10 = new NationalInstruments.UI.ScatterPlot();
			this.segmentPlot11 = new NationalInstruments.UI.ScatterPlot();
			this.segmentPlot12 = new NationalInstruments.UI.ScatterPlot();
			this.annotationMinX = new NationalInstruments.UI.XYPointAnnotation();
			this.annotationMaxX = new NationalInstruments.UI.XYPointAnnotation();
			this.annotationMinY = new NationalInstruments.UI.XYPointAnnotation();
			this.annotationMaxY = new NationalInstruments.UI.XYPointAnnotation();
			this.annotationMinRadius = new NationalInstruments.UI.XYPointAnnotation();
			this.annotationMaxRadius = new NationalInstruments.UI.XYPointAnnotation();
			this.barButtonItemZoomXY = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemZoomX = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemZoomY = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemPanX = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemPanY = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemZoomNone = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemReset = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemPanXY = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem43 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem44 = new DevExpress.XtraBars.BarButtonItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.barManager = new DevExpress.XtraBars.BarManager(this.components);
			this.barStatus = new DevExpress.XtraBars.Bar();
			this.barItemScanNrDiff = new DevExpress.XtraBars.BarStaticItem();
			this.barItemScanNumberDifference = new DevExpress.XtraBars.BarStaticItem();
			this.barItemScanNrLabel = new DevExpress.XtraBars.BarStaticItem();
			this.barItemScanNumber = new DevExpress.XtraBars.BarStaticItem();
			this.barGraph = new DevExpress.XtraBars.Bar();
			this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			((System.ComponentModel.ISupportInitialize)(this.scatterGraph1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
			this.SuspendLayout();
			// 
			// scatterGraph1
			// 
			resources.ApplyResources(this.scatterGraph1, "scatterGraph1");
			this.scatterGraph1.InteractionMode = ((NationalInstruments.UI.GraphInteractionModes)((((((((NationalInstruments.UI.GraphInteractionModes.ZoomX | NationalInstruments.UI.GraphInteractionModes.ZoomY)
							| NationalInstruments.UI.GraphInteractionModes.ZoomAroundPoint)
							| NationalInstruments.UI.GraphInteractionModes.PanX)
							| NationalInstruments.UI.GraphInteractionModes.PanY)
							| NationalInstruments.UI.GraphInteractionModes.DragCursor)
							| NationalInstruments.UI.GraphInteractionModes.DragAnnotationCaption)
							| NationalInstruments.UI.GraphInteractionModes.EditRange)));
			this.scatterGraph1.Name = "scatterGraph1";
			this.scatterGraph1.Plots.AddRange(new NationalInstruments.UI.ScatterPlot[] {
            this.segmentPlot1,
            this.segmentPlot2,
            this.segmentPlot3,
            this.segmentPlot4,
            this.segmentPlot5,
            this.segmentPlot6,
            this.segmentPlot7,
            this.segmentPlot8,
            this.segmentPlot9,
            this.segmentPlot10,
            this.segmentPlot11,
            this.segmentPlot12});
			this.scatterGraph1.XAxes.AddRange(new NationalInstruments.UI.XAxis[] {
            this.xAxis1});
			this.scatterGraph1.YAxes.AddRange(new NationalInstruments.UI.YAxis[] {
            this.yAxis1});
			// 
			// segmentPlot1
			// 
			this.segmentPlot1.CanScaleXAxis = false;
			this.segmentPlot1.CanScaleYAxis = false;
			this.segmentPlot1.HistoryCapacity = 532;
			this.segmentPlot1.LineColor = System.Drawing.Color.Yellow;
			this.segmentPlot1.LineColorPrecedence = NationalInstruments.UI.ColorPrecedence.UserDefinedColor;
			this.segmentPlot1.LineWidth = 2F;
			this.segmentPlot1.ToolTipsEnabled = true;
			this.segmentPlot1.XAxis = this.xAxis1;
			this.segmentPlot1.YAxis = this.yAxis1;
			// 
			// xAxis1
			// 
			this.xAxis1.AutoMinorDivisionFrequency = 5;
			this.xAxis1.MajorDivisions.GridVisible = true;
			this.xAxis1.MajorDivisions.LabelFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "F0");
			this.xAxis1.MinorDivisions.GridVisible = true;
			this.xAxis1.Mode = NationalInstruments.UI.AxisMode.Fixed;
			this.xAxis1.Range = new NationalInstruments.UI.Range(-50000D, 50000D);
			// 
			// yAxis1
			// 
			this.yAxis1.AutoMinorDivisionFrequency = 5;
			this.yAxis1.MajorDivisions.GridVisible = true;
			this.yAxis1.MajorDivisions.LabelFormat = new NationalInstruments.UI.FormatString(NationalInstruments.UI.FormatStringMode.Numeric, "F0");
			this.yAxis1.MinorDivisions.GridVisible = true;
			this.yAxis1.Mode = NationalInstruments.UI.AxisMode.Fixed;
			this.yAxis1.Range = new NationalInstruments.UI.Range(-5000D, 50000D);
			// 
			// segmentPlot2
			// 
			this.segmentPlot2.CanScaleXAxis = false;
			this.segmentPlot2.CanScaleYAxis = false;
			this.segmentPlot2.HistoryCapacity = 532;
			this.segmentPlot2.LineWidth = 2F;
			this.segmentPlot2.XAxis = this.xAxis1;
			this.segmentPlot2.YAxis = this.yAxis1;
			// 
			// segmentPlot3
			// 
			this.segmentPlot3.BasePlot = this.segmentPlot1;
			this.segmentPlot3.CanScaleXAxis = false;
			this.segmentPlot3.CanScaleYAxis = false;
			this.segmentPlot3.HistoryCapacity = 532;
			this.segmentPlot3.LineColor = System.Drawing.Color.Orange;
			this.segmentPlot3.LineColorPrecedence = NationalInstruments.UI.ColorPrecedence.UserDefinedColor;
			this.segmentPlot3.LineWidth = 2F;
			this.segmentPlot3.ToolTipsEnabled = true;
			this.segmentPlot3.XAxis = this.xAxis1;
			this.segmentPlot3.YAxis = this.yAxis1;
			// 
			// segmentPlot4
			// 
			this.segmentPlot4.CanScaleXAxis = false;
			this.segmentPlot4.CanScaleYAxis = false;
			this.segmentPlot4.HistoryCapacity = 532;
			this.segmentPlot4.LineColor = System.Drawing.Color.Yellow;
			this.segmentPlot4.LineColorPrecedence = NationalInstruments.UI.ColorPrecedence.UserDefinedColor;
			this.segmentPlot4.LineWidth = 2F;
			this.segmentPlot4.XAxis = this.xAxis1;
			this.segmentPlot4.YAxis = this.yAxis1;
			// 
			// segmentPlot5
			// 
			this.segmentPlot5.CanScaleXAxis = false;
			this.segmentPlot5.CanScaleYAxis = false;
			this.segmentPlot5.HistoryCapacity = 532;
			this.segmentPlot5.LineWidth = 2F;
			this.segmentPlot5.XAxis = this.xAxis1;
			this.segmentPlot5.YAxis = this.yAxis1;
			// 
			// segmentPlot6
			// 
			this.segmentPlot6.CanScaleXAxis = false;
			this.segmentPlot6.CanScaleYAxis = false;
			this.segmentPlot6.HistoryCapacity = 532;
			this.segmentPlot6.LineColor = System.Drawing.Color.Orange;
			this.segmentPlot6.LineColorPrecedence = NationalInstruments.UI.ColorPrecedence.UserDefinedColor;
			this.segmentPlot6.LineWidth = 2F;
			this.segmentPlot6.XAxis = this.xAxis1;
			this.segmentPlot6.YAxis = this.yAxis1;
			// 
			// segmentPlot7
			// 
			this.segmentPlot7.CanScaleXAxis = false;
			this.segmentPlot7.CanScaleYAxis = false;
			this.segmentPlot7.HistoryCapacity = 532;
			this.segmentPlot7.LineColor = System.Drawing.Color.Yellow;
			this.segmentPlot7.LineColorPrecedence = NationalInstruments.UI.ColorPrecedence.UserDefinedColor;
			this.segmentPlot7.LineWidth = 2F;
			this.segmentPlot7.XAxis = this.xAxis1;
			this.segmentPlot7.YAxis = this.yAxis1;
			// 
			// segmentPlot8
			// 
			this.segmentPlot8.CanScaleXAxis = false;
			this.segmentPlot8.CanScaleYAxis = false;
			this.segmentPlot8.HistoryCapacity = 532;
			this.segmentPlot8.LineWidth = 2F;
			this.segmentPlot8.XAxis = this.xAxis1;
			this.segmentPlot8.YAxis = this.yAxis1;
			// 
			// segmentPlot9
			// 
			this.segmentPlot9.CanScaleXAxis = false;
			this.segmentPlot9.CanScaleYAxis = false;
			this.segmentPlot9.HistoryCapacity = 532;
			this.segmentPlot9.LineColor = System.Drawing.Color.Orange;
			this.segmentPlot9.LineColorPrecedence = NationalInstruments.UI.ColorPrecedence.UserDefinedColor;
			this.segmentPlot9.LineWidth = 2F;
			this.segmentPlot9.XAxis = this.xAxis1;
			this.segmentPlot9.YAxis = this.yAxis1;
			// 
			// segmentPlot10
			// 
			this.segmentPlot10.CanScaleXAxis = false;
			this.segmentPlot10.CanScaleYAxis = false;
			this.segmentPlot10.HistoryCapacity = 532;
			this.segmentPlot10.LineColor = System.Drawing.Color.Yellow;
			this.segmentPlot10.LineColorPrecedence = NationalInstruments.UI.ColorPrecedence.UserDefinedColor;
			this.segmentPlot10.LineWidth = 2F;
			this.segmentPlot10.XAxis = this.xAxis1;
			this.segmentPlot10.YAxis = this.yAxis1;
			// 
			// segmentPlot11
			// 
			this.segmentPlot11.CanScaleXAxis = false;
			this.segmentPlot11.CanScaleYAxis = false;
			this.segmentPlot11.HistoryCapacity = 532;
			this.segmentPlot11.LineWidth = 2F;
			this.segmentPlot11.XAxis = this.xAxis1;
			this.segmentPlot11.YAxis = this.yAxis1;
			// 
			// segmentPlot12
			// 
			this.segmentPlot12.CanScaleXAxis = false;
			this.segmentPlot12.CanScaleYAxis = false;
			this.segmentPlot12.HistoryCapacity = 532;
			this.segmentPlot12.LineColor = System.Drawing.Color.Orange;
			this.segmentPlot12.LineColorPrecedence = NationalInstruments.UI.ColorPrecedence.UserDefinedColor;
			this.segmentPlot12.LineWidth = 2F;
			this.segmentPlot12.XAxis = this.xAxis1;
			this.segmentPlot12.YAxis = this.yAxis1;
			// 
			// annotationMinX
			// 
			this.annotationMinX.AutoHide = true;
			this.annotationMinX.Caption = "Min. X";
			this.annotationMinX.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.annotationMinX.ShapeFillColor = System.Drawing.Color.Tomato;
			this.annotationMinX.Visible = false;
			this.annotationMinX.XAxis = this.xAxis1;
			this.annotationMinX.XPosition = -40000D;
			this.annotationMinX.YAxis = this.yAxis1;
			this.annotationMinX.YPosition = 44500D;
			// 
			// annotationMaxX
			// 
			this.annotationMaxX.AutoHide = true;
			this.annotationMaxX.Caption = "Max. X";
			this.annotationMaxX.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.annotationMaxX.ShapeFillColor = System.Drawing.Color.Red;
			this.annotationMaxX.Visible = false;
			this.annotationMaxX.XAxis = this.xAxis1;
			this.annotationMaxX.XPosition = -40000D;
			this.annotationMaxX.YAxis = this.yAxis1;
			this.annotationMaxX.YPosition = 44500D;
			// 
			// annotationMinY
			// 
			this.annotationMinY.AutoHide = true;
			this.annotationMinY.Caption = "Min. Y";
			this.annotationMinY.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.annotationMinY.ShapeFillColor = System.Drawing.Color.YellowGreen;
			this.annotationMinY.Visible = false;
			this.annotationMinY.XAxis = this.xAxis1;
			this.annotationMinY.XPosition = -40000D;
			this.annotationMinY.YAxis = this.yAxis1;
			this.annotationMinY.YPosition = 44500D;
			// 
			// annotationMaxY
			// 
			this.annotationMaxY.AutoHide = true;
			this.annotationMaxY.Caption = "Max. Y";
			this.annotationMaxY.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.annotationMaxY.ShapeFillColor = System.Drawing.Color.Green;
			this.annotationMaxY.Visible = false;
			this.annotationMaxY.XAxis = this.xAxis1;
			this.annotationMaxY.XPosition = -40000D;
			this.annotationMaxY.YAxis = this.yAxis1;
			this.annotationMaxY.YPosition = 44500D;
			// 
			// annotationMinRadius
			// 
			this.annotationMinRadius.AutoHide = true;
			this.annotationMinRadius.Caption = "Min. Radius";
			this.annotationMinRadius.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.annotationMinRadius.ShapeFillColor = System.Drawing.Color.Plum;
			this.annotationMinRadius.Visible = false;
			this.annotationMinRadius.XAxis = this.xAxis1;
			this.annotationMinRadius.XPosition = -40000D;
			this.annotationMinRadius.YAxis = this.yAxis1;
			this.annotationMinRadius.YPosition = 44500D;
			// 
			// annotationMaxRadius
			// 
			this.annotationMaxRadius.AutoHide = true;
			this.annotationMaxRadius.Caption = "Max. Radius";
			this.annotationMaxRadius.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.annotationMaxRadius.ShapeFillColor = System.Drawing.Color.Purple;
			this.annotationMaxRadius.Visible = false;
			this.annotationMaxRadius.XAxis = this.xAxis1;
			this.annotationMaxRadius.XPosition = -40000D;
			this.annotationMaxRadius.YAxis = this.yAxis1;
			this.annotationMaxRadius.YPosition = 44500D;
			// 
			// barButtonItemZoomXY
			// 
			this.barButtonItemZoomXY.ActAsDropDown = true;
			this.barButtonItemZoomXY.AllowAllUp = true;
			this.barButtonItemZoomXY.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
			resources.ApplyResources(this.barButtonItemZoomXY, "barButtonItemZoomXY");
			this.barButtonItemZoomXY.CategoryGuid = new System.Guid("048e7d3a-4b74-4d2d-9c01-22a3aa2aaed8");
			this.barButtonItemZoomXY.Id = 34;
			this.barButtonItemZoomXY.ImageIndex = 11;
			this.barButtonItemZoomXY.Name = "barButtonItemZoomXY";
			this.barButtonItemZoomXY.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemZoomXY_ItemClick);
			// 
			// barButtonItemZoomX
			// 
			this.barButtonItemZoomX.AllowAllUp = true;
			this.barButtonItemZoomX.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
			resources.ApplyResources(this.barButtonItemZoomX, "barButtonItemZoomX");
			this.barButtonItemZoomX.CategoryGuid = new System.Guid("048e7d3a-4b74-4d2d-9c01-22a3aa2aaed8");
			this.barButtonItemZoomX.Id = 35;
			this.barButtonItemZoomX.Name = "barButtonItemZoomX";
			this.barButtonItemZoomX.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemZoomX_ItemClick);
			// 
			// barButtonItemZoomY
			// 
			this.barButtonItemZoomY.AllowAllUp = true;
			this.barButtonItemZoomY.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
			resources.ApplyResources(this.barButtonItemZoomY, "barButtonItemZoomY");
			this.barButtonItemZoomY.CategoryGuid = new System.Guid("048e7d3a-4b74-4d2d-9c01-22a3aa2aaed8");
			this.barButtonItemZoomY.Id = 40;
			this.barButtonItemZoomY.Name = "barButtonItemZoomY";
			this.barButtonItemZoomY.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemZoomY_ItemClick);
			// 
			// barButtonItemPanX
			// 
			this.barButtonItemPanX.AllowAllUp = true;
			this.barButtonItemPanX.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
			resources.ApplyResources(this.barButtonItemPanX, "barButtonItemPanX");
			this.barButtonItemPanX.CategoryGuid = new System.Guid("048e7d3a-4b74-4d2d-9c01-22a3aa2aaed8");
			this.barButtonItemPanX.Id = 60;
			this.barButtonItemPanX.Name = "barButtonItemPanX";
			this.barButtonItemPanX.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemPanX_ItemClick);
			// 
			// barButtonItemPanY
			// 
			this.barButtonItemPanY.AllowAllUp = true;
			this.barButtonItemPanY.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
			resources.ApplyResources(this.barButtonItemPanY, "barButtonItemPanY");
			this.barButtonItemPanY.CategoryGuid = new System.Guid("048e7d3a-4b74-4d2d-9c01-22a3aa2aaed8");
			this.barButtonItemPanY.Id = 61;
			this.barButtonItemPanY.Name = "barButtonItemPanY";
			this.barButtonItemPanY.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemPanY_ItemClick);
			// 
			// barButtonItemZoomNone
			// 
			this.barButtonItemZoomNone.ActAsDropDown = true;
			this.barButtonItemZoomNone.AllowAllUp = true;
			this.barButtonItemZoomNone.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
			resources.ApplyResources(this.barButtonItemZoomNone, "barButtonItemZoomNone");
			this.barButtonItemZoomNone.CategoryGuid = new System.Guid("048e7d3a-4b74-4d2d-9c01-22a3aa2aaed8");
			this.barButtonItemZoomNone.Down = true;
			this.barButtonItemZoomNone.Id = 97;
			this.barButtonItemZoomNone.ImageIndex = 0;
			this.barButtonItemZoomNone.Name = "barButtonItemZoomNone";
			this.barButtonItemZoomNone.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemZoomNone_ItemClick);
			// 
			// barButtonItemReset
			// 
			this.barButtonItemReset.AllowAllUp = true;
			resources.ApplyResources(this.barButtonItemReset, "barButtonItemReset");
			this.barButtonItemReset.CategoryGuid = new System.Guid("048e7d3a-4b74-4d2d-9c01-22a3aa2aaed8");
			this.barButtonItemReset.Id = 98;
			this.barButtonItemReset.Name = "barButtonItemReset";
			this.barButtonItemReset.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemResetView_ItemClick);
			// 
			// barButtonItemPanXY
			// 
			this.barButtonItemPanXY.AllowAllUp = true;
			this.barButtonItemPanXY.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
			resources.ApplyResources(this.barButtonItemPanXY, "barButtonItemPanXY");
			this.barButtonItemPanXY.CategoryGuid = new System.Guid("048e7d3a-4b74-4d2d-9c01-22a3aa2aaed8");
			this.barButtonItemPanXY.Id = 94;
			this.barButtonItemPanXY.Name = "barButtonItemPanXY";
			this.barButtonItemPanXY.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemPanXY_ItemClick);
			// 
			// barButtonItem43
			// 
			this.barButtonItem43.ActAsDropDown = true;
			this.barButtonItem43.AllowAllUp = true;
			this.barButtonItem43.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
			resources.ApplyResources(this.barButtonItem43, "barButtonItem43");
			this.barButtonItem43.CategoryGuid = new System.Guid("048e7d3a-4b74-4d2d-9c01-22a3aa2aaed8");
			this.barButtonItem43.Id = 95;
			this.barButtonItem43.Name = "barButtonItem43";
			this.barButtonItem43.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem43_ItemClick);
			// 
			// barButtonItem44
			// 
			this.barButtonItem44.AllowAllUp = true;
			this.barButtonItem44.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
			resources.ApplyResources(this.barButtonItem44, "barButtonItem44");
			this.barButtonItem44.CategoryGuid = new System.Guid("048e7d3a-4b74-4d2d-9c01-22a3aa2aaed8");
			this.barButtonItem44.Id = 96;
			this.barButtonItem44.Name = "barButtonItem44";
			this.barButtonItem44.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem44_ItemClick);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "ToolBox.png");
			// 
			// barManager
			// 
			this.barManager.AllowCustomization = false;
			this.barManager.AllowMoveBarOnToolbar = false;
			this.barManager.AllowQuickCustomization = false;
			this.barManager.AllowShowToolbarsPopup = false;
			this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barStatus,
            this.barGraph});
			this.barManager.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager.Categories"))),
            });
			this.barManager.Controller = this.barAndDockingController1;
			this.barManager.DockControls.Add(this.barDockControlTop);
			this.barManager.DockControls.Add(this.barDockControlBottom);
			this.barManager.DockControls.Add(this.barDockControlLeft);
			this.barManager.DockControls.Add(this.barDockControlRight);
			this.barManager.Form = this;
			this.barManager.Images = this.imageList1;
			this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemZoomNone,
            this.barItemScanNumber,
            this.barItemScanNrLabel,
            this.barItemScanNumberDifference,
            this.barItemScanNrDiff,
            this.barButtonItemZoomXY,
            this.barButtonItemZoomX,
            this.barButtonItemZoomY,
            this.barButtonItemPanX,
            this.barButtonItemPanY,
            this.barButtonItemReset,
            this.barButtonItemPanXY,
            this.barButtonItem43,
            this.barButtonItem44});
			this.barManager.MaxItemId = 4;
			this.barManager.ShowScreenTipsInToolbars = false;
			this.barManager.StatusBar = this.barStatus;
			this.barManager.UseAltKeyForMenu = false;
			this.barManager.UseF10KeyForMenu = false;
			// 
			// barStatus
			// 
			this.barStatus.BarName = "Status bar";
			this.barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
			this.barStatus.DockCol = 0;
			this.barStatus.DockRow = 0;
			this.barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
			this.barStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemScanNrDiff),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemScanNumberDifference),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemScanNrLabel, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItemScanNumber)});
			this.barStatus.OptionsBar.AllowQuickCustomization = false;
			this.barStatus.OptionsBar.DisableClose = true;
			this.barStatus.OptionsBar.DisableCustomization = true;
			this.barStatus.OptionsBar.DrawDragBorder = false;
			this.barStatus.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.barStatus, "barStatus");
			// 
			// barItemScanNrDiff
			// 
			this.barItemScanNrDiff.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			resources.ApplyResources(this.barItemScanNrDiff, "barItemScanNrDiff");
			this.barItemScanNrDiff.Id = 3;
			this.barItemScanNrDiff.Name = "barItemScanNrDiff";
			this.barItemScanNrDiff.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barItemScanNumberDifference
			// 
			this.barItemScanNumberDifference.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			this.barItemScanNumberDifference.AutoSize = DevExpress.XtraBars.BarStaticItemSize.None;
			this.barItemScanNumberDifference.Border = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
			this.barItemScanNumberDifference.Id = 2;
			this.barItemScanNumberDifference.Name = "barItemScanNumberDifference";
			this.barItemScanNumberDifference.TextAlignment = System.Drawing.StringAlignment.Far;
			resources.ApplyResources(this.barItemScanNumberDifference, "barItemScanNumberDifference");
			// 
			// barItemScanNrLabel
			// 
			this.barItemScanNrLabel.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			resources.ApplyResources(this.barItemScanNrLabel, "barItemScanNrLabel");
			this.barItemScanNrLabel.Id = 1;
			this.barItemScanNrLabel.Name = "barItemScanNrLabel";
			this.barItemScanNrLabel.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barItemScanNumber
			// 
			this.barItemScanNumber.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			this.barItemScanNumber.AutoSize = DevExpress.XtraBars.BarStaticItemSize.None;
			this.barItemScanNumber.Border = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
			resources.ApplyResources(this.barItemScanNumber, "barItemScanNumber");
			this.barItemScanNumber.Id = 0;
			this.barItemScanNumber.Name = "barItemScanNumber";
			this.barItemScanNumber.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// barGraph
			// 
			this.barGraph.BarName = "Custom 2";
			this.barGraph.DockCol = 0;
			this.barGraph.DockRow = 0;
			this.barGraph.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.barGraph.FloatLocation = new System.Drawing.Point(541, 241);
			this.barGraph.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemZoomNone),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemZoomXY, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem43),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemZoomX),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemZoomY),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem44, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemPanXY, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemPanX),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemPanY),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemReset, true)});
			this.barGraph.OptionsBar.AllowQuickCustomization = false;
			this.barGraph.OptionsBar.DisableClose = true;
			this.barGraph.OptionsBar.DisableCustomization = true;
			this.barGraph.OptionsBar.DrawDragBorder = false;
			this.barGraph.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.barGraph, "barGraph");
			// 
			// barAndDockingController1
			// 
			this.barAndDockingController1.LookAndFeel.SkinName = "iMaginary";
			this.barAndDockingController1.LookAndFeel.UseDefaultLookAndFeel = false;
			this.barAndDockingController1.LookAndFeel.UseWindowsXPTheme = true;
			this.barAndDockingController1.PropertiesBar.AllowLinkLighting = false;
			this.barAndDockingController1.PropertiesBar.MenuAnimationType = DevExpress.XtraBars.AnimationType.System;
			// 
			// FormDataGraph
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.scatterGraph1);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "FormDataGraph";
			((System.ComponentModel.ISupportInitialize)(this.scatterGraph1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// The linear scale type of the x axis.
		/// </summary>
		private XAxis xAxis1;

		/// <summary>
		/// The linear scale type of the y axis.
		/// </summary>
		private YAxis yAxis1;

		/// <summary>
		/// data graph
		/// </summary>
		public ScatterGraph scatterGraph1;

		/// <summary>
		/// segmentPlot2 to segmentPlot12 are created in InitializeComponent; all twelve share
		/// xAxis1 and yAxis1.
		/// </summary>
		private ScatterPlot segmentPlot2;

		private ScatterPlot segmentPlot3;

		private ScatterPlot segmentPlot4;

		private ScatterPlot segmentPlot5;

		private ScatterPlot segmentPlot6;

		private ScatterPlot segmentPlot7;

		private ScatterPlot segmentPlot8;

		private ScatterPlot segmentPlot9;

		private ScatterPlot segmentPlot10;

		private ScatterPlot segmentPlot11;

		private ScatterPlot segmentPlot12;

		private System.Windows.Forms.ImageList imageList1;

        private DevExpress.XtraBars.BarManager barManager;

        private DevExpress.XtraBars.Bar barStatus;
		/// <summary>
		/// Shows the current scan number; PlotScan writes it and the FirstView setter blanks it.
		/// </summary>
		private DevExpress.XtraBars.BarStaticItem barItemScanNumber;						
        private DevExpress.XtraBars.BarStaticItem barItemScanNrDiff;
        /// <summary>
        /// Shows the scan number difference when it lies between 1 and 99, and is blank otherwise.
        /// </summary>
        private DevExpress.XtraBars.BarStaticItem barItemScanNumberDifference;
        private DevExpress.XtraBars.BarStaticItem barItemScanNrLabel;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;

        /// <summary>
        /// The six designer annotations serve only as templates: the constructor clones them for
        /// every plot. They start hidden, with their position and caption set in
        /// InitializeComponent.
        /// </summary>
        private XYPointAnnotation annotationMinX;
        private XYPointAnnotation annotationMaxX;
        private XYPointAnnotation annotationMinY;
        private XYPointAnnotation annotationMaxY;
        private XYPointAnnotation annotationMinRadius;
        private XYPointAnnotation annotationMaxRadius;
		/// <summary>
		/// SetButtonsUnchecked walks this toolbar's item links to uncheck the other mode buttons.
		/// </summary>
		private DevExpress.XtraBars.Bar barGraph;
		private DevExpress.XtraBars.BarButtonItem barButtonItemZoomXY;
		private DevExpress.XtraBars.BarButtonItem barButtonItemZoomX;
		private DevExpress.XtraBars.BarButtonItem barButtonItemZoomY;
		private DevExpress.XtraBars.BarButtonItem barButtonItemPanX;
		private DevExpress.XtraBars.BarButtonItem barButtonItemPanY;
		private DevExpress.XtraBars.BarButtonItem barButtonItemZoomNone;
		private DevExpress.XtraBars.BarButtonItem barButtonItemPanXY;
		private DevExpress.XtraBars.BarButtonItem barButtonItemReset;
		private DevExpress.XtraBars.BarButtonItem barButtonItem43;
		private DevExpress.XtraBars.BarButtonItem barButtonItem44;
		private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;


	}
}
