// Stand-in for the Measurement Studio graph types used by this program, drawing through ZedGraph.
namespace NationalInstruments.UI
{
	using System;
	using System.Drawing;
	using NationalInstruments.UI.WindowsForms;
	using Zed = ZedGraph;

	/// <summary>Grid and label settings of an axis's major or minor divisions.</summary>
	public sealed class AxisDivisions
	{
		private readonly Axis axis;
		private bool gridVisible;
		private FormatString labelFormat = new FormatString(FormatStringMode.Generic, string.Empty);

		internal AxisDivisions(Axis axis, bool major)
		{
			this.axis = axis;
			IsMajor = major;
		}

		internal bool IsMajor { get; private set; }

		/// <summary>Whether grid lines are drawn at these divisions.</summary>
		public bool GridVisible
		{
			get { return gridVisible; }
			set { gridVisible = value; axis.Apply(); }
		}

		/// <summary>Format of the labels (used for major divisions).</summary>
		public FormatString LabelFormat
		{
			get { return labelFormat; }
			set { labelFormat = value ?? new FormatString(FormatStringMode.Generic, string.Empty); axis.Apply(); }
		}
	}

	/// <summary>An axis of a ScatterGraph; the graph's first x and first y axis are drawn as ZedGraph's XAxis and YAxis.</summary>
	public abstract class Axis
	{
		private Range range = new Range(0, 10);
		private AxisMode mode = AxisMode.AutoScaleLoose;
		private string caption = string.Empty;

		internal Axis()
		{
			MajorDivisions = new AxisDivisions(this, true);
			MinorDivisions = new AxisDivisions(this, false);
			AutoMinorDivisionFrequency = 5;
		}

		internal ScatterGraph Owner { get; private set; }

		internal Zed.Axis Target { get; private set; }

		/// <summary>Major division settings.</summary>
		public AxisDivisions MajorDivisions { get; private set; }

		/// <summary>Minor division settings.</summary>
		public AxisDivisions MinorDivisions { get; private set; }

		/// <summary>Minor divisions per major division; accepted and ignored (ZedGraph picks minor steps).</summary>
		public int AutoMinorDivisionFrequency { get; set; }

		/// <summary>Title drawn beside the axis.</summary>
		public string Caption
		{
			get { return caption; }
			set { caption = value ?? string.Empty; Apply(); }
		}

		/// <summary>Fixed: the range set through Range; AutoScaleLoose: the range follows the data.</summary>
		public AxisMode Mode
		{
			get { return mode; }
			set { mode = value; ApplyRange(range); }
		}

		/// <summary>
		/// The visible range. Setting it makes it the full view that ResetZoomPan returns to and forgets
		/// earlier zoom and pan steps; reading it gives what is shown now (after any zoom or pan).
		/// </summary>
		public Range Range
		{
			get
			{
				if (Target != null && Target.Scale.Min <= Target.Scale.Max)
				{
					return new Range(Target.Scale.Min, Target.Scale.Max);
				}
				return range;
			}
			set
			{
				range = value;
				if (Owner != null)
				{
					Owner.ForgetZoomSteps();
				}
				ApplyRange(range);
			}
		}

		internal void Attach(ScatterGraph owner, Zed.Axis target)
		{
			Owner = owner;
			Target = target;
			Apply();
			ApplyRange(range);
		}

		internal void Detach()
		{
			Owner = null;
			Target = null;
		}

		/// <summary>Shows the range last set through Range again (or the data's range in an auto mode).</summary>
		internal void RestoreFullView()
		{
			ApplyRange(range);
		}

		internal void Apply()
		{
			if (Target == null)
			{
				return;
			}
			Target.Title.Text = caption;
			Target.Title.IsVisible = caption.Length > 0;
			Target.MajorGrid.IsVisible = MajorDivisions.GridVisible;
			Target.MinorGrid.IsVisible = MinorDivisions.GridVisible;
			FormatString format = MajorDivisions.LabelFormat;
			if (format.Mode == FormatStringMode.Numeric && format.Format.Length > 0)
			{
				Target.Scale.Format = format.Format;
				Target.Scale.FormatAuto = false;
				Target.Scale.MagAuto = false;
				Target.Scale.Mag = 0;
			}
			else
			{
				Target.Scale.FormatAuto = true;
				Target.Scale.MagAuto = true;
			}
			Owner.RefreshGraph();
		}

		private void ApplyRange(Range r)
		{
			if (Target == null)
			{
				return;
			}
			Zed.Scale scale = Target.Scale;
			if (mode == AxisMode.Fixed)
			{
				double min = r.Minimum;
				double max = r.Maximum;
				if (max <= min)
				{
					// ZedGraph cannot draw an empty interval: show one unit around it.
					min -= 0.5;
					max += 0.5;
				}
				scale.MinAuto = false;
				scale.MaxAuto = false;
				scale.Min = min;
				scale.Max = max;
			}
			else
			{
				scale.MinAuto = true;
				scale.MaxAuto = true;
			}
			scale.MajorStepAuto = true;
			scale.MinorStepAuto = true;
			Owner.RefreshGraph();
		}
	}

	/// <summary>A horizontal axis.</summary>
	public class XAxis : Axis
	{
	}

	/// <summary>A vertical axis.</summary>
	public class YAxis : Axis
	{
	}
}
