using System;
using System.Collections.Generic;
using System.Drawing;

namespace LitGraph {
	/// <summary>
	/// A solid colour or a given brush to paint an area with.
	/// </summary>
	public class Fill {
		private readonly Color _color;
		private readonly Brush _brush;

		public Fill(Color color) {
			_color = color;
		}

		public Fill(Brush brush) {
			_brush = brush;
		}

		public bool IsVisible { get; set; } = true;

		internal Brush MakeBrush() => _brush != null ? (Brush)_brush.Clone() : new SolidBrush(_color);

		internal void Draw(Graphics g, RectangleF rect) {
			if (!IsVisible) return;
			using (Brush brush = MakeBrush())
				g.FillRectangle(brush, rect);
		}
	}

	/// <summary>
	/// A line with a width (in pixels at a scale factor of 1) and colour, that can be hidden.
	/// </summary>
	public class LineBase {
		public bool IsVisible { get; set; } = true;
		public float Width { get; set; } = 1;
		public Color Color { get; set; } = Color.Black;

		internal Pen MakePen(float scaleFactor) => new Pen(Color, Math.Max(1f, Width * scaleFactor));
	}

	/// <summary>
	/// The line joining a curve's points. Its colour is the curve's Color.
	/// </summary>
	public class Line : LineBase { }

	/// <summary>
	/// The mark drawn at each point of a curve, outlined in the curve's colour and filled with Fill
	/// when that is visible. Circle draws a circle, None nothing, and every other type a square.
	/// </summary>
	public class Symbol {
		public Symbol(SymbolType type) {
			Type = type;
		}

		public SymbolType Type { get; set; }
		public float Size { get; set; } = 7;
		public Fill Fill { get; set; } = new Fill(Color.White) { IsVisible = false };

		internal void Draw(Graphics g, Pen pen, PointF[] pts, float scaleFactor) {
			if (Type == SymbolType.None) return;
			float size = Size * scaleFactor, half = size / 2;
			using (Brush brush = Fill.IsVisible ? Fill.MakeBrush() : null)
				foreach (PointF p in pts) {
					RectangleF r = new RectangleF(p.X - half, p.Y - half, size, size);
					if (Type == SymbolType.Circle) {
						if (brush != null) g.FillEllipse(brush, r);
						g.DrawEllipse(pen, r);
					}
					else {
						if (brush != null) g.FillRectangle(brush, r);
						g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
					}
				}
		}
	}

	/// <summary>
	/// A named series of points drawn against the X axis and the Y axis YAxisList[YAxisIndex].
	/// AddPoint and Clear need a point list that can be edited (IPointListEdit).
	/// </summary>
	public abstract class CurveItem {
		protected CurveItem(string label, IPointList points) {
			Label = new Label(label, 10, false);
			Points = points ?? new PointPairList();
		}

		public Label Label { get; }
		public IPointList Points { get; set; }
		public bool IsVisible { get; set; } = true;
		public int YAxisIndex { get; set; }
		public abstract Color Color { get; set; }

		private IPointListEdit EditablePoints =>
			Points as IPointListEdit ?? throw new NotSupportedException("The point list of curve '" + Label.Text + "' cannot be edited.");

		public void AddPoint(double x, double y) => EditablePoints.Add(x, y);

		public void AddPoint(PointPair point) => EditablePoints.Add(point);

		public void Clear() => EditablePoints.Clear();

		/// <summary>
		/// Index of the valid point whose X is nearest to x, or -1 when there is none. The points
		/// need not be sorted.
		/// </summary>
		internal int NearestIndex(double x) {
			int best = -1;
			double bestDist = double.MaxValue;
			for (int i = 0; i < Points.Count; i++) {
				PointPair p = Points[i];
				if (p == null || p.IsInvalid) continue;
				double d = Math.Abs(p.X - x);
				if (d < bestDist) { bestDist = d; best = i; }
			}
			return best;
		}

		internal abstract void Draw(Graphics g, RectangleF chart, Axis xAxis, Axis yAxis, float scaleFactor);
	}

	public class LineItem : CurveItem {
		public LineItem(string label, IPointList points, Color color, SymbolType symbolType) : base(label, points) {
			Line = new Line { Color = color };
			Symbol = new Symbol(symbolType);
		}

		public Line Line { get; }
		public Symbol Symbol { get; }

		public override Color Color {
			get { return Line.Color; }
			set { Line.Color = value; }
		}

		/// <summary>
		/// Draws the line through the points in list order; a missing (NaN) point, or a
		/// non-positive value on a log axis, breaks the line.
		/// </summary>
		internal override void Draw(Graphics g, RectangleF chart, Axis xAxis, Axis yAxis, float scaleFactor) {
			List<PointF> run = new List<PointF>();
			List<PointF> all = new List<PointF>();
			using (Pen pen = Line.MakePen(scaleFactor)) {
				for (int i = 0; i <= Points.Count; i++) {
					PointPair p = i < Points.Count ? Points[i] : null;
					float px = float.NaN, py = float.NaN;
					if (p != null && !p.IsInvalid) {
						px = xAxis.Transform(chart, p.X);
						py = yAxis.Transform(chart, p.Y);
					}
					if (float.IsNaN(px) || float.IsNaN(py)) {
						if (Line.IsVisible && run.Count > 1)
							g.DrawLines(pen, run.ToArray());
						run.Clear();
						continue;
					}
					run.Add(new PointF(px, py));
					if (Symbol.Type != SymbolType.None)
						all.Add(new PointF(px, py));
				}
				using (Pen symbolPen = new Pen(Line.Color, 1))
					Symbol.Draw(g, symbolPen, all.ToArray(), scaleFactor);
			}
		}
	}

	public class CurveList : List<CurveItem> { }
}
