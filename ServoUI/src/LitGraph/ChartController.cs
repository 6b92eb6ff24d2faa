/*
 * Defines the shared types of the chart code: int-backed option enums for alignment, axes, bars,
 * coordinates, fills, legends, pane layout, symbols and drawing layers, a plain X/Y value struct,
 * and read-only and editable point-list interfaces. None of it holds logic; the members only fix
 * names and numeric values.
 */
using System;
using System.Collections.Generic;

namespace LitGraph {
	public enum AlignH : int { Left, Center, Right }

	public enum AlignP : int { Inside, Center, Outside }

	public enum AlignV : int { Top, Center, Bottom }

	public enum AxisType : int { Linear, Log, Date, Text, Ordinal, DateAsOrdinal, LinearAsOrdinal, Exponent }

	public enum BarBase : int { X, X2, Y, Y2 }

	public enum BarType : int { Cluster, ClusterHiLow, Overlay, SortedOverlay, Stack, PercentStack }

	public enum CoordType : int {
		ChartFraction, PaneFraction, AxisXYScale, AxisXY2Scale, XChartFractionYPaneFraction,
		XPaneFractionYChartFraction, XScaleYChartFraction, XChartFractionYScale, XChartFractionY2Scale
	}

	/// <summary>
	/// A mutable value type: assigning or passing it copies both fields, so changing a copy leaves
	/// the original unchanged.
	/// </summary>
	public struct DataPoint {
		public double X, Y;
	}

	public enum DateUnit : int { Year, Month, Day, Hour, Minute, Second, Millisecond }

	public enum FillType : int { None, Solid, Brush, GradientByX, GradientByY, GradientByZ, GradientByColorValue }

	public interface IPointList : ICloneable {
		PointPair this[int index] { get; }
		int Count { get; }
	}

	/// <summary>
	/// The new indexer hides the get-only one from IPointList to add a setter; an implementing
	/// class can satisfy both with a single get/set indexer.
	/// </summary>
	public interface IPointListEdit : IPointList, ICloneable {
		new PointPair this[int index] { get; set; }
		void Add(PointPair point);
		void Add(double x, double y);
		void RemoveAt(int index);
		void Clear();
	}

	public enum LegendPos : int {
		Top, Left, Right, Bottom, InsideTopLeft, InsideTopRight, InsideBotLeft, InsideBotRight,
		Float, TopCenter, BottomCenter, TopFlushLeft, BottomFlushLeft
	}

	public enum LineType : int { Normal, Stack }

	public enum PaneLayout : int {
		ForceSquare, SquareColPreferred, SquareRowPreferred, SingleRow, SingleColumn,
		ExplicitCol12, ExplicitCol21, ExplicitCol23, ExplicitCol32,
		ExplicitRow12, ExplicitRow21, ExplicitRow23, ExplicitRow32
	}

	public enum PerfDataType : int { Time, Distance, Velocity, Acceleration }

	public enum PieLabelType : int { Name_Value, Name_Percent, Name_Value_Percent, Value, Percent, Name, None }

	public enum RenderModeType : int { ImageTag, RawImage }

	public enum SampleType : int { Time, Position, VelocityInst, TimeDiff, VelocityAvg }

	public enum SortType : int { YValues, XValues }

	public enum StepType : int { ForwardStep, RearwardStep, NonStep }

	public enum SymbolType : int {
		Square, Diamond, Triangle, Circle, XCross, Plus, Star, TriangleDown, HDash, VDash, Default, None
	}

	/// <summary>
	/// Values run 0 to 7 in declared order, so the letter prefixes go backwards: H_BehindAll is 0
	/// and A_InFront is 7.
	/// </summary>
	public enum ZOrder : int {
		H_BehindAll, G_BehindChartFill, F_BehindGrid, E_BehindCurves,
		D_BehindAxis, C_BehindChartBorder, B_BehindLegend, A_InFront
	}
}
