using System;
using System.Collections.Generic;

namespace LitGraph {
	/// <summary>
	/// The scale ranges of all axes of a pane at one moment, taken before and after a zoom or a
	/// scroll so that listeners can compare them and the control can go back to them.
	/// </summary>
	public class ZoomState {
		public enum StateType { Zoom, WheelZoom, Scroll }

		private readonly List<Range> _ranges = new List<Range>();

		public ZoomState(GraphPane pane, StateType type) {
			Type = type;
			foreach (Axis axis in pane.Axes())
				_ranges.Add(new Range(axis.Scale));
		}

		public StateType Type { get; }

		/// <summary>
		/// Puts the ranges back, axis by axis in the order taken. Axes added since then keep
		/// their range.
		/// </summary>
		public void ApplyState(GraphPane pane) {
			int i = 0;
			foreach (Axis axis in pane.Axes()) {
				if (i >= _ranges.Count) break;
				_ranges[i++].ApplyTo(axis.Scale);
			}
		}

		private class Range {
			private readonly double _min, _max;
			private readonly bool _minAuto, _maxAuto;

			public Range(Scale scale) {
				_min = scale.Min;
				_max = scale.Max;
				_minAuto = scale.MinAuto;
				_maxAuto = scale.MaxAuto;
			}

			public void ApplyTo(Scale scale) {
				scale.Min = _min;
				scale.Max = _max;
				scale.MinAuto = _minAuto;
				scale.MaxAuto = _maxAuto;
			}
		}
	}
}
