/*
 * Exercises the chart control the way the scope uses it. Scope builds two 101-point curves, each
 * bound to its own Y axis, and AxisChange fits the scales. The nested Chart subclass reaches the
 * protected mouse handlers: Drag plays a left-button press, one move and a release, and PixelX
 * maps a data x to a pixel through the current X scale. The tests check auto-scaling and a
 * hand-set range, the old and new ZoomState pair raised by a box zoom and undoing it with that
 * pair, and the cursor events raised when a cursor line is dragged, including past the last
 * sample.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LitGraph;
using ServoUI.app.views;
using ServoUI.app.views.LitGraph;
using Xunit;

namespace ServoTests
{
    // The chart as the scope sets it up: auto-scaled axes, a box zoom, and cursor lines reporting the samples under them.
    public class LitGraphTests
    {
        // Lets a test drive the mouse handlers.
        class Chart : LitGraphControl
        {
            /// <summary>
            /// A fixed size gives the chart rectangle an area to map pixels into.
            /// </summary>
            public Chart() { Size = new Size(600, 400); }

            /// <summary>
            /// A single move between press and release, so the handlers see one jump straight to
            /// the end point.
            /// </summary>
            public void Drag(PointF from, PointF to)
            {
                // Points are truncated to whole pixels, because MouseEventArgs takes ints.
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, (int)from.X, (int)from.Y, 0));
                OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, (int)to.X, (int)to.Y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, (int)to.X, (int)to.Y, 0));
            }

            /// <summary>
            /// Linear map from data x to pixel x. For example, with an X scale of 0..150 and a
            /// chart rectangle 500 pixels wide starting at 60, x = 30 gives 60 + 0.2 * 500 = 160.
            /// </summary>
            public float PixelX(double x) =>
                GraphPane.Chart.Rect.Left + (float)((x - GraphPane.XAxis.Scale.Min) / (GraphPane.XAxis.Scale.Max - GraphPane.XAxis.Scale.Min)) * GraphPane.Chart.Rect.Width;
        }

        // Two signals, each on its own Y axis as OscilloscopeForm.YAxisChanged builds them: y = 2x and y = -x - 100, x = 0..100.
        static Chart Scope()
        {
            Chart chart = new Chart();
            GraphPane pane = chart.GraphPane;
            // The default Y axis is removed so that the two added axes sit at indices 0 and 1.
            pane.YAxisList.Clear();
            for (int k = 0; k < 2; k++)
            {
                PointPairList list = new PointPairList();
                for (int x = 0; x <= 100; x++)
                    list.Add(x, k == 0 ? 2 * x : -x - 100);
                // AddYAxis returns the new axis index, which binds this curve to that axis.
                pane.AddCurve("ch" + k, list, Color.Yellow, SymbolType.None).YAxisIndex = pane.AddYAxis("ch" + k);
            }
            chart.AxisChange();
            return chart;
        }

        [Fact]
        public void AxisChangeFitsEachAxisToItsCurvesAndKeepsAFixedRange()
        {
            Chart chart = Scope();
            GraphPane pane = chart.GraphPane;
            // The scales may round outward, so only bounds are checked. X must cover 0..100
            // without reaching 200, and curve 0 runs from 0 to 200.
            Assert.True(pane.XAxis.Scale.Min <= 0 && pane.XAxis.Scale.Max >= 100 && pane.XAxis.Scale.Max < 200);
            Assert.True(pane.YAxisList[0].Scale.Min <= 0 && pane.YAxisList[0].Scale.Max >= 200 && pane.YAxisList[0].Scale.Max < 400);
            // Curve 1 runs from -100 at x = 0 to -200 at x = 100.
            Assert.True(pane.YAxisList[1].Scale.Min <= -200 && pane.YAxisList[1].Scale.Max >= -100 && pane.YAxisList[1].Scale.Min > -400);

            // A hand-set range stays fixed: AxisChange keeps -5..5 even with a new point at -1000.
            pane.YAxisList[1].Scale.Min = -5;
            pane.YAxisList[1].Scale.Max = 5;
            pane.CurveList[1].AddPoint(101, -1000);
            chart.AxisChange();
            Assert.Equal(-5, pane.YAxisList[1].Scale.Min);
            Assert.Equal(5, pane.YAxisList[1].Scale.Max);

            // RestoreScale returns the axis to auto-scaling, and the refit reaches down to the
            // -1000 point.
            chart.RestoreScale(pane);
            Assert.True(pane.YAxisList[1].Scale.Min <= -1000);
        }

        [Fact]
        public void BoxZoomRaisesZoomEventWithTheStatesBeforeAndAfter()
        {
            Chart chart = Scope();
            GraphPane pane = chart.GraphPane;
            RectangleF c = pane.Chart.Rect;
            var events = new List<ZoomState[]>();
            chart.ZoomEvent += (sender, oldState, newState) => events.Add(new[] { oldState, newState });

            // A 2-pixel drag is too small to count as a zoom and raises no event.
            chart.Drag(new PointF(c.Left + 50, c.Top + 50), new PointF(c.Left + 52, c.Top + 52));
            Assert.Empty(events);

            double min = pane.XAxis.Scale.Min, max = pane.XAxis.Scale.Max;
            // A box over the middle half of the chart; the new X range is the inner half of the
            // old one, within one unit.
            chart.Drag(new PointF(c.Left + c.Width / 4, c.Top + c.Height / 4), new PointF(c.Left + c.Width * 3 / 4, c.Top + c.Height * 3 / 4));
            Assert.Single(events);
            Assert.Equal(ZoomState.StateType.Zoom, events[0][1].Type);
            double zMin = pane.XAxis.Scale.Min, zMax = pane.XAxis.Scale.Max;
            Assert.InRange(zMin, min + (max - min) / 4 - 1, min + (max - min) / 4 + 1);
            Assert.InRange(zMax, min + (max - min) * 3 / 4 - 1, min + (max - min) * 3 / 4 + 1);

            // Applying the saved old state restores the exact previous scale, and applying the new
            // state zooms back in.
            events[0][0].ApplyState(pane);
            Assert.Equal(min, pane.XAxis.Scale.Min);
            Assert.Equal(max, pane.XAxis.Scale.Max);
            events[0][1].ApplyState(pane);
            Assert.Equal(zMax, pane.XAxis.Scale.Max);
        }

        [Fact]
        public void DraggedCursorReportsTheSamplesUnderItAndWarnsPastTheData()
        {
            Chart chart = Scope();
            GraphPane pane = chart.GraphPane;
            // The X scale is set past the data, so the right edge lies at x = 150, where there are
            // no samples.
            pane.XAxis.Scale.Max = 150;
            chart.AxisChange();
            var details = new List<CursorDetailInfoChangedEventArgs>();
            var numbers = new List<int>();
            chart.CursorDetailInfoChanged += details.Add;
            chart.cursorDataChanged += (sender, no, points) => numbers.Add(no);
            // Both cursors are enabled; StartCursorLine places them, and cursor 2 starts at x =
            // 100.
            pane.CursorSetting.CursorList = new List<bool> { true, true };
            chart.IsShowCursorLine = true;
            chart.StartCursorLine(pane);
            float y = pane.Chart.Rect.Top + 10;

            // Cursor 1 is picked up at x = 50 and dropped at x = 30. Curve 0 then gives 2 * 30 =
            // 60 and curve 1 gives -30 - 100 = -130.
            chart.Drag(new PointF(chart.PixelX(50), y), new PointF(chart.PixelX(30), y));
            Assert.Single(details);
            Assert.True(details[0].IsData1 && details[0].IsVertical && !details[0].IsShowDiff);
            Assert.Equal(2, details[0].SignalCount);
            Assert.Equal(30, details[0].PointList[0].X);
            Assert.Equal(60, details[0].PointList[0].Y);
            Assert.Equal(-130, details[0].PointList[1].Y);

            // Cursor 2 starts at x = 100; dragged to the right edge (x = 150) it stays on the last sample and warns.
            chart.Drag(new PointF(chart.PixelX(100), y), new PointF(pane.Chart.Rect.Right, y));
            // The second drag adds one event, for cursor 2, which shows the difference between the
            // cursors.
            Assert.Equal(2, details.Count);
            Assert.True(!details[1].IsData1 && details[1].IsShowDiff);
            Assert.Equal(100, details[1].PointList[0].X);
            // cursorDataChanged reports 1 for cursor 1. For cursor 2, dragged past the data, it
            // reports 2 plus CursorOutOfDataOffset.
            Assert.Equal(new[] { 1, 2 + LitGraphControl.CursorOutOfDataOffset }, numbers);
        }
    }
}
