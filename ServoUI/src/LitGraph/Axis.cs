using System;
using System.Collections.Generic;
using System.Drawing;

namespace LitGraph {
	/// <summary>
	/// Grid lines at the minor tics. DashOff = 0 draws solid lines, otherwise dashes of DashOn
	/// pixels separated by DashOff pixels.
	/// </summary>
	public class MinorGrid {
		public bool IsVisible { get; set; }
		public Color Color { get; set; } = Color.Gray;
		public float DashOn { get; set; } = 1;
		public float DashOff { get; set; } = 5;

		internal Pen MakePen() {
			Pen pen = new Pen(Color, 1);
			if (DashOff > 0 && DashOn > 0)
				pen.DashPattern = new float[] { DashOn, DashOff };
			return pen;
		}
	}

	/// <summary>
	/// Grid lines at the major tics, plus an optional solid line at value 0.
	/// </summary>
	public class MajorGrid : MinorGrid {
		public bool IsZeroLine { get; set; }
	}

	/// <summary>
	/// Tic marks at the minor values; drawn outside the chart, or inside when IsOutside is false.
	/// </summary>
	public class MinorTic {
		internal virtual float Size => 2.5f;
		public bool IsOutside { get; set; } = true;
	}

	public class MajorTic : MinorTic {
		internal override float Size => 5f;
	}

	/// <summary>
	/// An axis of a GraphPane: the X axis below the chart, the X2 axis above it, the Y axes
	/// stacked on the left (the first next to the chart) and the Y2 axes on the right.
	/// </summary>
	public abstract class Axis {
		private const float Gap = 2;
		/// <summary>Text of the title as last drawn, so that the layout can measure it.</summary>
		private string _drawnTitle;

		protected Axis(string title) {
			Title = new AxisLabel(title, 10, true);
			Scale = new Scale();
		}

		public Scale Scale { get; }
		public AxisLabel Title { get; }
		public MajorGrid MajorGrid { get; } = new MajorGrid();
		public MinorGrid MinorGrid { get; } = new MinorGrid();
		public MajorTic MajorTic { get; } = new MajorTic();
		public MinorTic MinorTic { get; } = new MinorTic();
		public bool IsVisible { get; set; } = true;
		/// <summary>Least room, in points, kept for the axis beside the chart, even when it is hidden.</summary>
		public float MinSpace { get; set; }

		public AxisType Type {
			get { return Scale.Type; }
			set { Scale.Type = value; }
		}

		/// <summary>Any value the owner wants to keep with the axis.</summary>
		public object Tag;

		/// <summary>
		/// Asked for the title text each time the axis is drawn, also when the title is hidden, so
		/// that a listener can follow the scale (Scale.Mag). A null answer keeps Title.Text.
		/// </summary>
		public delegate string ScaleTitleEventHandler(Axis axis);
		public event ScaleTitleEventHandler ScaleTitleEvent;

		internal abstract bool IsHorizontal { get; }
		/// <summary>True for X2 (above the chart) and Y2 (right of it).</summary>
		internal abstract bool IsOpposite { get; }

		/// <summary>Room taken beside the chart, and distance of this axis from the chart edge.</summary>
		internal float Space, Offset;

		internal float Transform(RectangleF chart, double v) =>
			IsHorizontal ? Scale.Transform(v, chart.Left, chart.Right) : Scale.Transform(v, chart.Bottom, chart.Top);

		internal double ReverseTransform(RectangleF chart, float pix) =>
			IsHorizontal ? Scale.ReverseTransform(pix, chart.Left, chart.Right) : Scale.ReverseTransform(pix, chart.Bottom, chart.Top);

		private string TitleText() {
			string text = _drawnTitle ?? Title.Text;
			if (_drawnTitle == null && !Title.IsOmitMag && Scale.Mag != 0)
				text += string.Format(" (10^{0})", Scale.Mag);
			return text;
		}

		private List<string> Labels(out List<double> values) {
			values = Scale.MajorValues();
			List<string> labels = new List<string>();
			for (int i = 0; i < values.Count; i++)
				labels.Add(Scale.IsSkipLastLabel && i == values.Count - 1 ? null : Scale.FormatLabel(values[i]));
			return labels;
		}

		/// <summary>Works out Space: tics, labels and title, or MinSpace for a hidden axis.</summary>
		internal void CalcSpace(Graphics g, float scaleFactor) {
			float min = MinSpace * scaleFactor;
			if (!IsVisible) {
				Space = min;
				return;
			}
			float space = (MajorTic.IsOutside ? MajorTic.Size * scaleFactor : 0) + Gap;
			if (Scale.IsVisible) {
				float labels = 0;
				foreach (string label in Labels(out _)) {
					if (label == null) continue;
					SizeF s = Scale.FontSpec.Measure(g, label, scaleFactor);
					labels = Math.Max(labels, IsHorizontal ? s.Height : s.Width);
				}
				space += labels + Gap;
			}
			string title = TitleText();
			if (Title.IsVisible && !string.IsNullOrEmpty(title))
				space += Title.FontSpec.Measure(g, title, scaleFactor).Height + Gap;
			Space = Math.Max(space, min);
		}

		internal void DrawGrid(Graphics g, RectangleF chart) {
			if (!IsVisible) return;
			if (MinorGrid.IsVisible)
				using (Pen pen = MinorGrid.MakePen())
					foreach (double v in Scale.MinorValues())
						DrawGridLine(g, chart, pen, v);
			if (MajorGrid.IsVisible)
				using (Pen pen = MajorGrid.MakePen())
					foreach (double v in Scale.MajorValues())
						DrawGridLine(g, chart, pen, v);
			if (MajorGrid.IsZeroLine && !Scale.IsLog && Scale.Min < 0 && Scale.Max > 0)
				using (Pen pen = new Pen(MajorGrid.Color, 1))
					DrawGridLine(g, chart, pen, 0);
		}

		private void DrawGridLine(Graphics g, RectangleF chart, Pen pen, double v) {
			float p = Transform(chart, v);
			if (IsHorizontal)
				g.DrawLine(pen, p, chart.Top, p, chart.Bottom);
			else
				g.DrawLine(pen, chart.Left, p, chart.Right, p);
		}

		/// <summary>
		/// Draws the axis line, tics, value labels and title at Offset from the chart edge, and asks
		/// ScaleTitleEvent for the title first.
		/// </summary>
		internal void Draw(Graphics g, RectangleF chart, float scaleFactor) {
			if (!IsVisible) return;
			_drawnTitle = ScaleTitleEvent?.Invoke(this);
			Color color = Scale.FontSpec.FontColor;
			// out = the direction away from the chart; base = the axis line's position.
			float sign = IsOpposite ? -1 : 1;
			if (!IsHorizontal) sign = -sign;
			float basePos = IsHorizontal ? (IsOpposite ? chart.Top - Offset : chart.Bottom + Offset)
				: (IsOpposite ? chart.Right + Offset : chart.Left - Offset);
			using (Pen pen = new Pen(color, 1)) {
				if (IsHorizontal)
					g.DrawLine(pen, chart.Left, basePos, chart.Right, basePos);
				else
					g.DrawLine(pen, basePos, chart.Top, basePos, chart.Bottom);
				DrawTics(g, pen, chart, basePos, sign, MinorTic, Scale.MinorValues(), scaleFactor);
				DrawTics(g, pen, chart, basePos, sign, MajorTic, Scale.MajorValues(), scaleFactor);
			}
			float pos = basePos + sign * ((MajorTic.IsOutside ? MajorTic.Size * scaleFactor : 0) + Gap);
			float labelSpace = 0;
			if (Scale.IsVisible) {
				List<string> labels = Labels(out List<double> values);
				for (int i = 0; i < values.Count; i++) {
					if (labels[i] == null) continue;
					float p = Transform(chart, values[i]);
					SizeF s = Scale.FontSpec.Measure(g, labels[i], scaleFactor);
					labelSpace = Math.Max(labelSpace, IsHorizontal ? s.Height : s.Width);
					if (IsHorizontal)
						Scale.FontSpec.Draw(g, labels[i], scaleFactor, p, pos, AlignH.Center, sign > 0 ? AlignV.Top : AlignV.Bottom);
					else
						Scale.FontSpec.Draw(g, labels[i], scaleFactor, pos, p, sign > 0 ? AlignH.Left : AlignH.Right, AlignV.Center);
				}
				pos += sign * (labelSpace + Gap);
			}
			string title = TitleText();
			if (Title.IsVisible && !string.IsNullOrEmpty(title)) {
				AlignV alignV = sign > 0 ? AlignV.Top : AlignV.Bottom;
				if (IsHorizontal)
					Title.FontSpec.Draw(g, title, scaleFactor, (chart.Left + chart.Right) / 2, pos, AlignH.Center, alignV);
				else
					Title.FontSpec.Draw(g, title, scaleFactor, pos, (chart.Top + chart.Bottom) / 2, AlignH.Center, IsOpposite ? AlignV.Top : AlignV.Bottom, true);
			}
		}

		private void DrawTics(Graphics g, Pen pen, RectangleF chart, float basePos, float sign, MinorTic tic, List<double> values, float scaleFactor) {
			float len = tic.Size * scaleFactor * (tic.IsOutside ? sign : -sign);
			foreach (double v in values) {
				float p = Transform(chart, v);
				if (IsHorizontal)
					g.DrawLine(pen, p, basePos, p, basePos + len);
				else
					g.DrawLine(pen, basePos, p, basePos + len, p);
			}
		}
	}

	/// <summary>
	/// The time (or frequency) axis below the chart. With IsDisplaytime, the control keeps the
	/// last Dtime units of the data in view while data comes in.
	/// </summary>
	public class XAxis : Axis {
		public XAxis(string title) : base(title) { }

		public int Dtime { get; set; }
		public bool IsDisplaytime { get; set; }
		/// <summary>Last data X the display-time window was placed at.</summary>
		internal double DisplayLastX = double.NaN;

		internal override bool IsHorizontal => true;
		internal override bool IsOpposite => false;
	}

	/// <summary>A second X axis above the chart, hidden unless made visible.</summary>
	public class X2Axis : Axis {
		public X2Axis(string title) : base(title) {
			IsVisible = false;
		}

		internal override bool IsHorizontal => true;
		internal override bool IsOpposite => true;
	}

	public class YAxis : Axis {
		public YAxis(string title) : base(title) {
			MajorGrid.IsZeroLine = true;
		}

		internal override bool IsHorizontal => false;
		internal override bool IsOpposite => false;
	}

	/// <summary>A Y axis right of the chart, hidden unless made visible.</summary>
	public class Y2Axis : Axis {
		public Y2Axis(string title) : base(title) {
			IsVisible = false;
			MajorGrid.IsZeroLine = true;
		}

		internal override bool IsHorizontal => false;
		internal override bool IsOpposite => true;
	}

	public class YAxisList : List<YAxis> { }

	public class Y2AxisList : List<Y2Axis> { }
}
