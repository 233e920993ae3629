// Stand-in for the Measurement Studio graph types used by this program, drawing through ZedGraph.
namespace NationalInstruments.UI
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using NationalInstruments.UI.WindowsForms;
	using Zed = ZedGraph;

	/// <summary>An annotation placed in x/y data coordinates.</summary>
	public abstract class XYAnnotation : ICloneable
	{
		/// <summary>Colour of captions, arrows and shape borders (readable on the black plot area).</summary>
		internal static readonly Color CaptionColor = Color.White;

		private bool visible = true;
		private string caption = string.Empty;
		private Font captionFont = System.Windows.Forms.Control.DefaultFont;
		private AnnotationCaptionAlignment captionAlignment = new AnnotationCaptionAlignment(BoundsAlignment.None, 10F, -15F);

		internal XYAnnotation()
		{
			AutoHide = true;
		}

		internal ScatterGraph Owner { get; set; }

		internal abstract Zed.GraphObj GraphObject { get; }

		/// <summary>Whether the annotation is drawn.</summary>
		public bool Visible
		{
			get { return visible; }
			set { visible = value; Changed(); }
		}

		/// <summary>Text drawn beside the point.</summary>
		public string Caption
		{
			get { return caption; }
			set { caption = value ?? string.Empty; Changed(); }
		}

		/// <summary>Font of the caption.</summary>
		public Font CaptionFont
		{
			get { return captionFont; }
			set { captionFont = value ?? System.Windows.Forms.Control.DefaultFont; Changed(); }
		}

		/// <summary>Where the caption goes relative to the point.</summary>
		public AnnotationCaptionAlignment CaptionAlignment
		{
			get { return captionAlignment; }
			set
			{
				captionAlignment = value;
				Changed();
			}
		}

		/// <summary>When true, the annotation is not drawn while its point is outside the plot area.</summary>
		public bool AutoHide { get; set; }

		/// <summary>The x axis of the position (the graph uses its first x axis).</summary>
		public XAxis XAxis { get; set; }

		/// <summary>The y axis of the position (the graph uses its first y axis).</summary>
		public YAxis YAxis { get; set; }

		/// <summary>A copy with the same settings that belongs to no graph.</summary>
		public abstract object Clone();

		internal void CopyTo(XYAnnotation other)
		{
			other.visible = visible;
			other.caption = caption;
			other.captionFont = captionFont;
			other.captionAlignment = captionAlignment;
			other.AutoHide = AutoHide;
			other.XAxis = XAxis;
			other.YAxis = YAxis;
		}

		internal void Changed()
		{
			if (Owner != null)
			{
				Owner.Redraw();
			}
		}
	}

	/// <summary>Marks one point with a filled square, an arrow and a caption.</summary>
	public class XYPointAnnotation : XYAnnotation
	{
		private readonly PointMarker marker;
		private double xPosition;
		private double yPosition;
		private Color shapeFillColor = Color.Red;

		/// <summary>Initializes an annotation at (0, 0).</summary>
		public XYPointAnnotation()
		{
			marker = new PointMarker(this);
		}

		internal override Zed.GraphObj GraphObject
		{
			get { return marker; }
		}

		/// <summary>x of the annotated point.</summary>
		public double XPosition
		{
			get { return xPosition; }
			set { xPosition = value; Changed(); }
		}

		/// <summary>y of the annotated point.</summary>
		public double YPosition
		{
			get { return yPosition; }
			set { yPosition = value; Changed(); }
		}

		/// <summary>Fill colour of the square drawn at the point.</summary>
		public Color ShapeFillColor
		{
			get { return shapeFillColor; }
			set { shapeFillColor = value; Changed(); }
		}

		/// <summary>Moves the annotated point.</summary>
		public void SetPosition(double x, double y)
		{
			xPosition = x;
			yPosition = y;
			Changed();
		}

		/// <summary>A copy with the same settings that belongs to no graph.</summary>
		public override object Clone()
		{
			var copy = new XYPointAnnotation();
			CopyTo(copy);
			copy.xPosition = xPosition;
			copy.yPosition = yPosition;
			copy.shapeFillColor = shapeFillColor;
			return copy;
		}

		/// <summary>ZedGraph object that draws the annotation in pixel space at paint time.</summary>
		private sealed class PointMarker : Zed.GraphObj
		{
			private const float ShapeSize = 8F;
			private readonly XYPointAnnotation annotation;

			internal PointMarker(XYPointAnnotation annotation)
			{
				this.annotation = annotation;
				ZOrder = Zed.ZOrder.A_InFront;
				IsClippedToChartRect = true;
			}

			public override void Draw(Graphics g, Zed.PaneBase pane, float scaleFactor)
			{
				var graphPane = pane as Zed.GraphPane;
				if (graphPane == null || !annotation.Visible || double.IsNaN(annotation.xPosition) || double.IsNaN(annotation.yPosition))
				{
					return;
				}
				RectangleF chart = graphPane.Chart.Rect;
				PointF p = graphPane.GeneralTransform(annotation.xPosition, annotation.yPosition, Zed.CoordType.AxisXYScale);
				if (annotation.AutoHide && !chart.Contains(p))
				{
					return;
				}
				GraphicsState state = g.Save();
				try
				{
					g.SetClip(chart);
					g.SmoothingMode = SmoothingMode.AntiAlias;
					RectangleF captionBox = CaptionBox(g, p);
					using (var pen = new Pen(CaptionColor))
					{
						if (annotation.Caption.Length > 0)
						{
							// Arrow from the caption's nearest side to the point.
							float startX = captionBox.Right < p.X ? captionBox.Right : (captionBox.Left > p.X ? captionBox.Left : captionBox.Left + captionBox.Width / 2);
							float startY = captionBox.Top + captionBox.Height / 2;
							pen.CustomEndCap = new AdjustableArrowCap(3F, 4F);
							g.DrawLine(pen, startX, startY, p.X, p.Y);
							using (var brush = new SolidBrush(CaptionColor))
							{
								g.DrawString(annotation.Caption, annotation.CaptionFont, brush, captionBox.Location);
							}
						}
					}
					var shape = new RectangleF(p.X - ShapeSize / 2, p.Y - ShapeSize / 2, ShapeSize, ShapeSize);
					using (var fill = new SolidBrush(annotation.ShapeFillColor))
					{
						g.FillRectangle(fill, shape);
					}
					using (var border = new Pen(CaptionColor))
					{
						g.DrawRectangle(border, shape.X, shape.Y, shape.Width, shape.Height);
					}
				}
				finally
				{
					g.Restore(state);
				}
			}

			public override bool PointInBox(PointF pt, Zed.PaneBase pane, Graphics g, float scaleFactor)
			{
				var graphPane = pane as Zed.GraphPane;
				if (graphPane == null || !annotation.Visible)
				{
					return false;
				}
				PointF p = graphPane.GeneralTransform(annotation.xPosition, annotation.yPosition, Zed.CoordType.AxisXYScale);
				var shape = new RectangleF(p.X - ShapeSize / 2, p.Y - ShapeSize / 2, ShapeSize, ShapeSize);
				return shape.Contains(pt) || CaptionBox(g, p).Contains(pt);
			}

			public override void GetCoords(Zed.PaneBase pane, Graphics g, float scaleFactor, out string shape, out string coords)
			{
				var graphPane = (Zed.GraphPane)pane;
				PointF p = graphPane.GeneralTransform(annotation.xPosition, annotation.yPosition, Zed.CoordType.AxisXYScale);
				RectangleF box = CaptionBox(g, p);
				shape = "rect";
				coords = string.Format("{0:f0},{1:f0},{2:f0},{3:f0}", box.Left, box.Top, box.Right, box.Bottom);
			}

			private RectangleF CaptionBox(Graphics g, PointF p)
			{
				AnnotationCaptionAlignment a = annotation.CaptionAlignment;
				SizeF size = g.MeasureString(annotation.Caption, annotation.CaptionFont);
				// BoundsAlignment.None: the caption's left edge is XOffset pixels right of the point,
				// its middle YOffset pixels below it.
				return new RectangleF(p.X + a.XOffset, p.Y + a.YOffset - size.Height / 2, size.Width, size.Height);
			}
		}
	}
}
