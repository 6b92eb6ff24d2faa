using System;
using System.Collections.Generic;
using System.Drawing;

namespace LitGraph {
	/// <summary>
	/// The value range of an axis and its labels. Min, Max and MajorStep start out automatic:
	/// GraphPane.AxisChange fits an automatic Min or Max to the data, and an automatic step is
	/// chosen from the range when drawn. Setting one of them fixes it until ResetAuto (the
	/// control's RestoreScale). Only Linear and Log are drawn differently; every other AxisType is
	/// treated as Linear.
	/// </summary>
	public class Scale {
		/// <summary>About this many major steps are wanted over the range.</summary>
		private const int TargetSteps = 6;
		/// <summary>A fixed MajorStep that would give more steps than this is replaced by an automatic one.</summary>
		private const int MaxSteps = 100;

		private double _min = 0, _max = 1, _majorStep = 1;

		internal Scale() { }

		internal bool MinAuto = true, MaxAuto = true, MajorStepAuto = true;
		internal AxisType Type = AxisType.Linear;
		internal bool IsLog => Type == AxisType.Log;

		public double Min {
			get { return _min; }
			set { _min = value; MinAuto = false; }
		}

		public double Max {
			get { return _max; }
			set { _max = value; MaxAuto = false; }
		}

		public double MajorStep {
			get { return MajorStepAuto ? NiceStep(_max - _min) : _majorStep; }
			set { _majorStep = value; MajorStepAuto = false; }
		}

		/// <summary>When false, no minor tics or minor grid lines are drawn.</summary>
		public bool MinorStepAuto { get; set; } = true;

		/// <summary>
		/// The power of ten the labels are divided by. With MagAuto it is the multiple of 3 below
		/// the largest absolute bound, used only from 10^3 up or 10^-3 down (12000 shows as 12 with
		/// Mag 3); otherwise it is 0.
		/// </summary>
		public int Mag {
			get {
				double big = Math.Max(Math.Abs(_min), Math.Abs(_max));
				if (!MagAuto || IsLog || big == 0 || double.IsNaN(big) || double.IsInfinity(big))
					return 0;
				int mag = (int)Math.Floor(Math.Log10(big));
				mag -= ((mag % 3) + 3) % 3;
				return (mag >= 3 || mag <= -3) ? mag : 0;
			}
		}

		public bool MagAuto { get; set; } = true;
		/// <summary>Whether the value labels are drawn.</summary>
		public bool IsVisible { get; set; } = true;
		public bool IsSkipLastLabel { get; set; }
		public FontSpec FontSpec { get; } = new FontSpec(9, false);

		internal void ResetAuto() {
			MinAuto = MaxAuto = MajorStepAuto = true;
		}

		/// <summary>
		/// Sets the automatic bounds to nice values around [dataMin, dataMax]. A linear range is
		/// widened to whole steps; a log range to whole decades (non-positive values are ignored).
		/// A zero-width range is opened around its value.
		/// </summary>
		internal void FitTo(double dataMin, double dataMax) {
			double lo = MinAuto ? dataMin : _min;
			double hi = MaxAuto ? dataMax : _max;
			if (IsLog) {
				if (!(lo > 0)) lo = hi > 0 ? hi / 10 : 1;
				if (!(hi > 0)) hi = lo * 10;
				double a = Math.Floor(Math.Log10(lo)), b = Math.Ceiling(Math.Log10(hi));
				if (b <= a) b = a + 1;
				if (MinAuto) _min = Math.Pow(10, a);
				if (MaxAuto) _max = Math.Pow(10, b);
				return;
			}
			if (hi - lo <= Math.Abs(hi) * 1e-12) {
				double pad = lo == 0 ? 1 : Math.Abs(lo) * 0.1;
				if (MinAuto) lo -= pad;
				if (MaxAuto) hi += pad;
				if (hi <= lo) { lo = Math.Min(lo, hi) - pad; hi = lo + 2 * pad; }
			}
			double step = NiceStep(hi - lo);
			if (MinAuto) _min = Math.Floor(lo / step + 1e-9) * step;
			if (MaxAuto) _max = Math.Ceiling(hi / step - 1e-9) * step;
		}

		/// <summary>1, 2 or 5 times a power of ten, near range / TargetSteps.</summary>
		private static double NiceStep(double range) {
			if (!(range > 0) || double.IsInfinity(range))
				return 1;
			double raw = range / TargetSteps;
			double pow = Math.Pow(10, Math.Floor(Math.Log10(raw)));
			double f = raw / pow;
			return (f < 1.5 ? 1 : f < 3 ? 2 : f < 7 ? 5 : 10) * pow;
		}

		private double Linearize(double v) => IsLog ? (v > 0 ? Math.Log10(v) : double.NaN) : v;

		/// <summary>
		/// Pixel of value v, where pixMin is the pixel of Min and pixMax that of Max. Far
		/// off-range results are clipped so that GDI+ still draws the visible part.
		/// </summary>
		internal float Transform(double v, float pixMin, float pixMax) {
			double a = Linearize(_min), b = Linearize(_max);
			double t = (b == a) ? 0.5 : (Linearize(v) - a) / (b - a);
			double p = pixMin + t * (pixMax - pixMin);
			if (double.IsNaN(p)) return float.NaN;
			return (float)Math.Max(-1e6, Math.Min(1e6, p));
		}

		internal double ReverseTransform(float pix, float pixMin, float pixMax) {
			double a = Linearize(_min), b = Linearize(_max);
			double t = (pixMax == pixMin) ? 0 : (pix - pixMin) / (double)(pixMax - pixMin);
			double v = a + t * (b - a);
			return IsLog ? Math.Pow(10, v) : v;
		}

		/// <summary>
		/// The value at fraction t (0 at Min, 1 at Max) of the axis, in the linear or log sense.
		/// </summary>
		internal double ValueAt(double t) {
			double a = Linearize(_min), b = Linearize(_max);
			double v = a + t * (b - a);
			return IsLog ? Math.Pow(10, v) : v;
		}

		private double DrawStep() {
			double step = MajorStep;
			if (!(step > 0) || (_max - _min) / step > MaxSteps)
				step = NiceStep(_max - _min);
			return step;
		}

		/// <summary>Major tic values inside [Min, Max]: whole steps, or whole decades on a log axis.</summary>
		internal List<double> MajorValues() {
			List<double> list = new List<double>();
			double lo = Math.Min(_min, _max), hi = Math.Max(_min, _max);
			if (IsLog) {
				if (!(hi > 0)) return list;
				for (int k = (int)Math.Ceiling(Math.Log10(Math.Max(lo, hi * 1e-12)) - 1e-9); Math.Pow(10, k) <= hi * (1 + 1e-9); k++)
					list.Add(Math.Pow(10, k));
				return list;
			}
			double step = DrawStep();
			double first = Math.Ceiling(lo / step - 1e-9);
			for (int i = 0; first + i <= hi / step + 1e-9 && i <= MaxSteps; i++) {
				double v = (first + i) * step;
				list.Add(Math.Abs(v) < step * 1e-9 ? 0 : v);
			}
			return list;
		}

		/// <summary>
		/// Minor tic values between the majors: a fifth of the step (a quarter for a step of 2 x
		/// 10^n), or 2..9 within each decade on a log axis.
		/// </summary>
		internal List<double> MinorValues() {
			List<double> list = new List<double>();
			if (!MinorStepAuto) return list;
			double lo = Math.Min(_min, _max), hi = Math.Max(_min, _max);
			if (IsLog) {
				if (!(hi > 0)) return list;
				for (int k = (int)Math.Floor(Math.Log10(Math.Max(lo, hi * 1e-12))); Math.Pow(10, k) <= hi; k++)
					for (int m = 2; m <= 9; m++) {
						double v = m * Math.Pow(10, k);
						if (v >= lo && v <= hi) list.Add(v);
					}
				return list;
			}
			double step = DrawStep();
			double mant = step / Math.Pow(10, Math.Floor(Math.Log10(step)));
			int div = Math.Abs(mant - 2) < 1e-6 ? 4 : 5;
			double minor = step / div;
			double first = Math.Ceiling(lo / minor - 1e-9);
			for (int i = 0; first + i <= hi / minor + 1e-9 && i <= MaxSteps * 5; i++) {
				if (((long)(first + i)) % div != 0)
					list.Add((first + i) * minor);
			}
			return list;
		}

		/// <summary>
		/// Label text of a major value: divided by 10^Mag, with as many decimals as the step needs.
		/// </summary>
		internal string FormatLabel(double v) {
			if (IsLog)
				return v.ToString("g");
			double div = Math.Pow(10, Mag);
			double step = DrawStep() / div;
			int decimals = 0;
			while (decimals < 10 && Math.Abs(step * Math.Pow(10, decimals) - Math.Round(step * Math.Pow(10, decimals))) > 1e-6)
				decimals++;
			return (v / div).ToString("F" + decimals);
		}
	}
}
