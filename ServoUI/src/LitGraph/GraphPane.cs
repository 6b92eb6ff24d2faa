using System;
using System.Collections.Generic;
using System.Drawing;

namespace LitGraph {
	/// <summary>
	/// Room left free inside a pane's edges, in points (scaled like the fonts).
	/// </summary>
	public class Margin {
		public float Left { get; set; } = 10;
		public float Right { get; set; } = 10;
		public float Top { get; set; } = 10;
		public float Bottom { get; set; } = 10;

		/// <summary>Sets all four margins.</summary>
		public float All {
			set { Left = Right = Top = Bottom = value; }
		}
	}

	/// <summary>
	/// The plot area of a GraphPane, inside the axes. Rect is worked out by the layout.
	/// </summary>
	public class Chart {
		public Fill Fill { get; set; } = new Fill(Color.White);
		public LineBase Border { get; } = new LineBase();
		public RectangleF Rect { get; internal set; }
	}

	/// <summary>
	/// One row below the chart naming each visible, labelled curve next to a sample of its line.
	/// </summary>
	public class Legend {
		public bool IsVisible { get; set; } = true;
		public FontSpec FontSpec { get; } = new FontSpec(9, false);
	}

	/// <summary>
	/// Settings of the cursor lines the control draws on a pane. CursorStyle 0 gives two vertical
	/// lines (time cursors), 1 two horizontal lines (amplitude cursors), 2 both pairs. MoveAction 1
	/// moves both lines of a pair together. CursorList holds one flag per curve: the first flagged
	/// curve gives the samples the vertical lines snap to, and flagged curves are listed beside
	/// the lines. SetCurve makes the next StartCursorLine put the lines back at their starting
	/// places rather than where they were left.
	/// </summary>
	public class CursorSettings {
		public bool SetCurve { get; set; }
		public int MoveAction { get; set; }
		public List<bool> CursorList { get; set; } = new List<bool>();
		public int CursorStyle { get; set; }
		public Color CursorColor { get; set; } = Color.White;

		internal bool IsStarted;
		/// <summary>X values of vertical lines 1 and 2.</summary>
		internal readonly double[] X = { double.NaN, double.NaN };
		/// <summary>Heights of horizontal lines 1 and 2 as a fraction of the chart, from its top.</summary>
		internal readonly double[] YFraction = { double.NaN, double.NaN };
		/// <summary>Whether each line (vertical 1, 2, horizontal 1, 2) has been reported since the start.</summary>
		internal readonly bool[] Reported = new bool[4];
	}

	/// <summary>
	/// Common part of GraphPane and MasterPane: an area with a fill, a border, a title and margins.
	/// </summary>
	public abstract class PaneBase {
		protected PaneBase(string title, RectangleF rect) {
			Title = new Label(title, 14, true);
			Rect = rect;
		}

		public RectangleF Rect { get; set; }
		public Label Title { get; }
		public Margin Margin { get; } = new Margin();
		public LineBase Border { get; } = new LineBase();
		public Fill Fill { get; set; } = new Fill(Color.White);
		/// <summary>Whether fonts, margins and lines grow with the pane; see BaseDimension.</summary>
		public bool IsFontsScaled { get; set; } = true;
		/// <summary>Size, in inches, of a pane whose fonts are drawn at their own size when IsFontsScaled.</summary>
		public float BaseDimension { get; set; } = 8;

		internal float ScaleFactor =>
			IsFontsScaled ? Math.Max(0.1f, (Rect.Width + Rect.Height) / 2 / (BaseDimension * 72)) : 1f;

		/// <summary>
		/// Returns the area inside the margins and below the title; with draw set it also paints
		/// the fill, the border and the title.
		/// </summary>
		protected RectangleF Frame(Graphics g, bool draw) {
			float sf = ScaleFactor;
			if (draw) {
				Fill.Draw(g, Rect);
				if (Border.IsVisible)
					using (Pen pen = Border.MakePen(sf))
						g.DrawRectangle(pen, Rect.X, Rect.Y, Rect.Width - 1, Rect.Height - 1);
			}
			RectangleF inner = new RectangleF(Rect.Left + Margin.Left * sf, Rect.Top + Margin.Top * sf,
				Rect.Width - (Margin.Left + Margin.Right) * sf, Rect.Height - (Margin.Top + Margin.Bottom) * sf);
			if (Title.IsVisible && !string.IsNullOrEmpty(Title.Text)) {
				float h = Title.FontSpec.Measure(g, Title.Text, sf).Height;
				if (draw)
					Title.FontSpec.Draw(g, Title.Text, sf, inner.Left + inner.Width / 2, inner.Top, AlignH.Center, AlignV.Top);
				inner.Y += h;
				inner.Height -= h;
			}
			return inner;
		}

		/// <summary>Places everything inside Rect; Draw uses the last layout.</summary>
		internal abstract void Layout(Graphics g);

		public abstract void Draw(Graphics g);

		/// <summary>The pane drawn on a new bitmap of its own size.</summary>
		public Image GetImage() {
			Bitmap bmp = new Bitmap(Math.Max(1, (int)Math.Ceiling(Rect.Width)), Math.Max(1, (int)Math.Ceiling(Rect.Height)));
			using (Graphics g = Graphics.FromImage(bmp)) {
				g.TranslateTransform(-Rect.X, -Rect.Y);
				Layout(g);
				Draw(g);
			}
			return bmp;
		}

		private static readonly Bitmap MeasureBitmap = new Bitmap(1, 1);

		/// <summary>A Graphics to measure text with when none is at hand.</summary>
		internal static Graphics MeasureGraphics() => Graphics.FromImage(MeasureBitmap);
	}

	/// <summary>
	/// One chart: curves drawn on an X axis and any number of Y axes (and the normally hidden X2
	/// and Y2 axes), with a title and a legend.
	/// </summary>
	public class GraphPane : PaneBase {
		public GraphPane(RectangleF rect, string title, string xTitle, string yTitle) : base(title, rect) {
			XAxis = new XAxis(xTitle);
			X2Axis = new X2Axis(string.Empty);
			YAxisList.Add(new YAxis(yTitle));
			Y2AxisList.Add(new Y2Axis(string.Empty));
		}

		public CurveList CurveList { get; } = new CurveList();
		public XAxis XAxis { get; }
		public X2Axis X2Axis { get; }
		public YAxisList YAxisList { get; } = new YAxisList();
		public Y2AxisList Y2AxisList { get; } = new Y2AxisList();
		/// <summary>The first Y axis; there is none after YAxisList.Clear until one is added.</summary>
		public YAxis YAxis => YAxisList[0];
		public Y2Axis Y2Axis => Y2AxisList[0];
		public Chart Chart { get; } = new Chart();
		public Legend Legend { get; } = new Legend();
		public CursorSettings CursorSetting { get; } = new CursorSettings();
		/// <summary>Scale states before each zoom, the latest on top.</summary>
		internal Stack<ZoomState> ZoomStack { get; } = new Stack<ZoomState>();

		public LineItem AddCurve(string label, IPointList points, Color color, SymbolType symbolType) {
			LineItem curve = new LineItem(label, points, color, symbolType);
			CurveList.Add(curve);
			return curve;
		}

		/// <summary>Adds a Y axis beside the others and returns its index in YAxisList.</summary>
		public int AddYAxis(string title) {
			YAxisList.Add(new YAxis(title));
			return YAxisList.Count - 1;
		}

		internal Axis CurveYAxis(CurveItem curve) =>
			curve.YAxisIndex >= 0 && curve.YAxisIndex < YAxisList.Count ? YAxisList[curve.YAxisIndex] : null;

		internal IEnumerable<Axis> Axes() {
			yield return XAxis;
			yield return X2Axis;
			foreach (YAxis axis in YAxisList) yield return axis;
			foreach (Y2Axis axis in Y2AxisList) yield return axis;
		}

		/// <summary>
		/// Fits every automatic bound to the visible curves (X to all of them, each Y axis to the
		/// curves drawn on it; an axis without data keeps its range) and lays the pane out again.
		/// </summary>
		public void AxisChange() {
			FitAxis(XAxis, CurveList, true);
			foreach (YAxis axis in YAxisList)
				FitAxis(axis, CurveList.FindAll(c => CurveYAxis(c) == axis), false);
			using (Graphics g = MeasureGraphics())
				Layout(g);
		}

		private static void FitAxis(Axis axis, List<CurveItem> curves, bool isX) {
			double min = double.MaxValue, max = double.MinValue;
			foreach (CurveItem curve in curves) {
				if (!curve.IsVisible) continue;
				for (int i = 0; i < curve.Points.Count; i++) {
					PointPair p = curve.Points[i];
					if (p == null || p.IsInvalid) continue;
					double v = isX ? p.X : p.Y;
					if (axis.Scale.IsLog && v <= 0) continue;
					min = Math.Min(min, v);
					max = Math.Max(max, v);
				}
			}
			if (min <= max)
				axis.Scale.FitTo(min, max);
		}

		private float LegendHeight(Graphics g) {
			if (!Legend.IsVisible || !CurveList.Exists(IsInLegend)) return 0;
			return Legend.FontSpec.Measure(g, "Ag", ScaleFactor).Height + 4;
		}

		private static bool IsInLegend(CurveItem c) => c.IsVisible && c.Label.IsVisible && !string.IsNullOrEmpty(c.Label.Text);

		internal override void Layout(Graphics g) {
			RectangleF inner = Frame(g, false);
			float sf = ScaleFactor;
			float left = 0, right = 0;
			foreach (YAxis axis in YAxisList) {
				axis.CalcSpace(g, sf);
				axis.Offset = left;
				left += axis.Space;
			}
			foreach (Y2Axis axis in Y2AxisList) {
				axis.CalcSpace(g, sf);
				axis.Offset = right;
				right += axis.Space;
			}
			XAxis.CalcSpace(g, sf);
			X2Axis.CalcSpace(g, sf);
			float bottom = XAxis.Space + LegendHeight(g), top = X2Axis.Space;
			Chart.Rect = new RectangleF(inner.Left + left, inner.Top + top,
				Math.Max(1, inner.Width - left - right), Math.Max(1, inner.Height - top - bottom));
		}

		public override void Draw(Graphics g) {
			RectangleF inner = Frame(g, true);
			RectangleF chart = Chart.Rect;
			float sf = ScaleFactor;
			Chart.Fill.Draw(g, chart);
			var state = g.Save();
			g.SetClip(chart);
			foreach (Axis axis in Axes())
				axis.DrawGrid(g, chart);
			foreach (CurveItem curve in CurveList) {
				Axis yAxis = CurveYAxis(curve);
				if (curve.IsVisible && yAxis != null)
					curve.Draw(g, chart, XAxis, yAxis, sf);
			}
			g.Restore(state);
			if (Chart.Border.IsVisible)
				using (Pen pen = Chart.Border.MakePen(sf))
					g.DrawRectangle(pen, chart.X, chart.Y, chart.Width, chart.Height);
			foreach (Axis axis in Axes())
				axis.Draw(g, chart, sf);
			DrawLegend(g, inner, sf);
		}

		private void DrawLegend(Graphics g, RectangleF inner, float sf) {
			float h = LegendHeight(g);
			if (h == 0) return;
			float x = inner.Left + 4, y = inner.Bottom - h / 2;
			foreach (CurveItem curve in CurveList.FindAll(IsInLegend)) {
				using (Pen pen = new Pen(curve.Color, 2))
					g.DrawLine(pen, x, y, x + 20 * sf, y);
				x += 24 * sf;
				Legend.FontSpec.Draw(g, curve.Label.Text, sf, x, y, AlignH.Left, AlignV.Center);
				x += Legend.FontSpec.Measure(g, curve.Label.Text, sf).Width + 12 * sf;
			}
		}

		/// <summary>
		/// The values at a pixel: on the X and X2 axes, and on each Y and Y2 axis.
		/// </summary>
		internal void ReverseTransform(PointF pt, out double x, out double x2, out double[] y, out double[] y2) {
			RectangleF chart = Chart.Rect;
			x = XAxis.ReverseTransform(chart, pt.X);
			x2 = X2Axis.ReverseTransform(chart, pt.X);
			y = YAxisList.ConvertAll(a => a.ReverseTransform(chart, pt.Y)).ToArray();
			y2 = Y2AxisList.ConvertAll(a => a.ReverseTransform(chart, pt.Y)).ToArray();
		}
	}

	/// <summary>
	/// The set of GraphPanes shown by one control. SetLayout places them (SingleColumn stacks them,
	/// SingleRow puts them side by side, anything else uses a near-square grid filled row by row)
	/// and the layout is kept when the control is resized.
	/// </summary>
	public class MasterPane : PaneBase {
		private PaneLayout _layout = PaneLayout.SquareColPreferred;

		public MasterPane(string title, RectangleF rect) : base(title, rect) {
			Margin.All = 0;
			Title.IsVisible = false;
			Border.IsVisible = false;
		}

		public List<GraphPane> PaneList { get; } = new List<GraphPane>();
		/// <summary>Space between panes, in points.</summary>
		public float InnerPaneGap { get; set; } = 10;

		public void Add(GraphPane pane) => PaneList.Add(pane);

		public void SetLayout(Graphics g, PaneLayout layout) {
			_layout = layout;
			Layout(g);
		}

		internal override void Layout(Graphics g) {
			RectangleF inner = Frame(g, false);
			int n = PaneList.Count;
			if (n == 0) return;
			int cols = _layout == PaneLayout.SingleColumn ? 1 : _layout == PaneLayout.SingleRow ? n : (int)Math.Ceiling(Math.Sqrt(n));
			int rows = (n + cols - 1) / cols;
			float gap = InnerPaneGap * ScaleFactor;
			float w = (inner.Width - gap * (cols - 1)) / cols, h = (inner.Height - gap * (rows - 1)) / rows;
			for (int i = 0; i < n; i++) {
				PaneList[i].Rect = new RectangleF(inner.Left + (i % cols) * (w + gap), inner.Top + (i / cols) * (h + gap), Math.Max(1, w), Math.Max(1, h));
				PaneList[i].Layout(g);
			}
		}

		public override void Draw(Graphics g) {
			Frame(g, true);
			foreach (GraphPane pane in PaneList)
				pane.Draw(g);
		}
	}
}
