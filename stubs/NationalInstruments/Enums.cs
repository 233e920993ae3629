// Stand-in for the Measurement Studio graph types used by this program, drawing through ZedGraph.
namespace NationalInstruments.UI
{
	using System;

	/// <summary>How an axis chooses its range.</summary>
	public enum AxisMode
	{
		/// <summary>The range follows the data (ZedGraph auto scale).</summary>
		AutoScaleLoose,

		/// <summary>The range is the one set through Axis.Range.</summary>
		Fixed,
	}

	/// <summary>How a FormatString is read.</summary>
	public enum FormatStringMode
	{
		/// <summary>Default number formatting.</summary>
		Generic,

		/// <summary>A .NET numeric format string such as "F0".</summary>
		Numeric,
	}

	/// <summary>Which colour a plot draws with; the plot's LineColor is always used.</summary>
	public enum ColorPrecedence
	{
		/// <summary>The plot's own LineColor.</summary>
		UserDefinedColor,
	}

	/// <summary>Marker drawn at each point of a plot.</summary>
	public enum PointStyle
	{
		/// <summary>No marker.</summary>
		None,

		/// <summary>Filled square.</summary>
		SolidSquare,
	}

	/// <summary>Line drawn between the points of a plot.</summary>
	public enum LineStyle
	{
		/// <summary>No line.</summary>
		None,

		/// <summary>Solid line.</summary>
		Solid,
	}

	/// <summary>Where an annotation caption is anchored; None places it at the offsets from the annotated point.</summary>
	public enum BoundsAlignment
	{
		/// <summary>Caption placed by the offsets alone (left edge at x offset, middle at y offset, in pixels).</summary>
		None,
	}

	/// <summary>Interactions a graph allows.</summary>
	[Flags]
	public enum GraphInteractionModes
	{
		/// <summary>Zoom along x.</summary>
		ZoomX = 1,

		/// <summary>Zoom along y.</summary>
		ZoomY = 2,

		/// <summary>Zoom in (Shift: out) around a clicked point.</summary>
		ZoomAroundPoint = 4,

		/// <summary>Pan along x.</summary>
		PanX = 8,

		/// <summary>Pan along y.</summary>
		PanY = 16,

		/// <summary>Drag a cursor (the graph has no cursors: nothing happens).</summary>
		DragCursor = 32,

		/// <summary>Drag an annotation caption; accepted and ignored.</summary>
		DragAnnotationCaption = 64,

		/// <summary>Edit an axis range by typing; accepted and ignored.</summary>
		EditRange = 128,
	}

	/// <summary>What a plain left-button mouse gesture does on the plot area.</summary>
	public enum GraphDefaultInteractionMode
	{
		/// <summary>Nothing.</summary>
		None,

		/// <summary>Drag a rectangle to zoom both axes; the wheel zooms too.</summary>
		ZoomXY,

		/// <summary>Drag to zoom x only.</summary>
		ZoomX,

		/// <summary>Drag to zoom y only.</summary>
		ZoomY,

		/// <summary>Click to zoom in by two around the point, Shift+click to zoom out.</summary>
		ZoomAroundPoint,

		/// <summary>Drag to pan both axes.</summary>
		PanXY,

		/// <summary>Drag to pan x only.</summary>
		PanX,

		/// <summary>Drag to pan y only.</summary>
		PanY,

		/// <summary>Drag a cursor (the graph has no cursors: nothing happens).</summary>
		DragCursor,
	}
}
