using System;
using System.Collections.Generic;

namespace LitGraph {
	/// <summary>
	/// An X/Y value pair in the units of the axes. NaN marks a missing value, which is not drawn.
	/// </summary>
	public class PointPairBase {
		public PointPairBase(double x, double y) {
			X = x;
			Y = y;
		}

		public double X { get; set; }
		public double Y { get; set; }

		public bool IsInvalid => double.IsNaN(X) || double.IsNaN(Y) || double.IsInfinity(X) || double.IsInfinity(Y);
	}

	/// <summary>
	/// One data point of a curve. It is a class, so a list hands out references and callers can
	/// test an entry against null.
	/// </summary>
	public class PointPair : PointPairBase {
		public PointPair(double x, double y) : base(x, y) { }

		public PointPair(PointPair rhs) : base(rhs.X, rhs.Y) { }

		public override string ToString() => string.Format("({0}, {1})", X, Y);
	}

	/// <summary>
	/// The editable point list a curve is usually built on. Clone copies every point.
	/// </summary>
	public class PointPairList : List<PointPair>, IPointListEdit {
		public PointPairList() { }

		public void Add(double x, double y) => Add(new PointPair(x, y));

		public object Clone() {
			PointPairList list = new PointPairList();
			foreach (PointPair pt in this)
				list.Add(new PointPair(pt));
			return list;
		}
	}

	/// <summary>
	/// A plain X/Y value, used where a point is passed on by value (cursor and measurement data).
	/// </summary>
	public struct PointD {
		public PointD(double x, double y) {
			X = x;
			Y = y;
		}

		public double X;
		public double Y;
	}
}
