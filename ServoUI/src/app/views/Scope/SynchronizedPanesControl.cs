/*
 * Shows frequency-response data as two stacked graph panes, gain in dB above phase in degrees, on
 * a shared logarithmic frequency axis. The constructor builds the panes through Draw2Panels.
 * drawCurve adds whole point lists, while drawPoint streams points, with a first-point call
 * starting fresh curves. GainCurve and PhaseCurve hold the current curves: drawPoint appends to
 * them, and Clear removes them before resetting the scale. SaveImage writes both panes to one PNG
 * file, and graph clicks go to BaseParent when it is set.
 */
using System;
using System.Drawing;
using ServoUI.app.views.LitGraph;
using LitGraph;
using System.Windows.Forms;

namespace ServoUI.app.views.Scope
{
    public partial class SynchronizedPanesControl : UserControl
    {
        /// <summary>
        /// While it is null, clicks on the graph are not forwarded.
        /// </summary>
        public BaseForm BaseParent { private get; set; }

        public SynchronizedPanesControl()
        {
            InitializeComponent();
            // Must be assigned before Draw2Panels, which builds everything on this master pane.
            m_MasterPane = GraphControl.MasterPane;
            Draw2Panels();
        }

        /// <summary>
        /// Clears PaneList first, so a later call drops the existing panes along with their curves.
        /// </summary>
        public void Draw2Panels()
        {
            m_MasterPane.Fill = new Fill(Brushes.LightGray);
            m_MasterPane.PaneList.Clear();

            m_MasterPane.Title.IsVisible = true;
            m_MasterPane.Title.Text = string.Empty;

            m_MasterPane.Margin.All = 10;
            m_MasterPane.InnerPaneGap = 5;
            m_MasterPane.IsFontsScaled = false;

            m_MasterPane.Border.IsVisible = false;

            GraphPane p = null;
            for (int i = 0; i < 2; i++)
            {  // Create a graph pane
                if (i == 0)
                {
                    // The gain pane hides its X-axis title and scale because the phase pane below
                    // shows the shared frequency axis.
                    m_GainPane = new GraphPane(new RectangleF(40, 40, 600, 400),
                                       "", "Frequency(Hz)", "Gain(dB)");
                    p = m_GainPane;
                    p.Margin.Top = 20;
                    p.XAxis.Title.IsVisible = false;
                    p.XAxis.Scale.IsVisible = false;
                }
                else
                {
                    m_PhasePane = new GraphPane(new RectangleF(40, 40, 600, 40), "",
                               "Frequency(Hz)", "Phase(deg)");
                    p = m_PhasePane;

                    p.XAxis.Title.IsVisible = true;
                    p.XAxis.Title.FontSpec.Size = 14;

                    p.XAxis.Scale.IsVisible = true;
                    p.XAxis.Scale.FontSpec.Size = 14;
                    p.XAxis.Scale.FontSpec.IsAntiAlias = true;
                    p.Margin.Bottom = 10;
                    // The phase axis is fixed from -200 to 200 degrees, a little wider than a ±180
                    // swing.
                    p.YAxis.Scale.Min = -200;
                    p.YAxis.Scale.Max = 200;
                }
                p.Fill.IsVisible = false;
                p.Chart.Fill = new Fill(Color.DarkGray);
                p.BaseDimension = 3;
                p.Legend.IsVisible = false;
                p.Border.IsVisible = false;
                p.Title.IsVisible = false;

                p.XAxis.MajorTic.IsOutside = false;
                p.XAxis.MinorTic.IsOutside = false;
                p.XAxis.MajorGrid.IsVisible = true;
                // DashOff 0 draws the major grid solid, while the minor grid below alternates 2 on
                // and 2 off.
                p.XAxis.MajorGrid.DashOn = 2;
                p.XAxis.MajorGrid.DashOff = 0;
                p.XAxis.MajorGrid.Color = Color.Gray;

                p.XAxis.MinorGrid.IsVisible = true;
                p.XAxis.MinorGrid.DashOn = 2;
                p.XAxis.MinorGrid.DashOff = 2;
                p.XAxis.MinorGrid.Color = Color.LightGray;

                p.YAxis.MajorGrid.IsVisible = true;
                p.YAxis.MajorGrid.DashOn = 1;
                p.YAxis.MajorGrid.DashOff = 0;
                p.YAxis.MajorGrid.Color = Color.Gray;

                p.Margin.All = 0;

                // Both panes use a log X axis, so each decade of frequency gets the same width.
                p.XAxis.Type = AxisType.Log;

                p.YAxis.Title.FontSpec.Size = 14;

                p.YAxis.Scale.FontSpec.Size = 14;

                p.YAxis.MajorGrid.IsZeroLine = false;

                // Both panes get the same minimum Y-axis space, which keeps their plot areas
                // left-aligned so the shared X axis lines up vertically.
                p.YAxis.MinSpace = 60;
                p.Y2Axis.MinSpace = 20;

                p.YAxis.Scale.IsSkipLastLabel = true;

                p.IsFontsScaled = false;
                m_MasterPane.Add(p);
            }
            // The graphics object is needed only for layout and is disposed right after.
            // SingleColumn stacks the panes in the order they were added, gain above phase.
            using (Graphics g = GraphControl.CreateGraphics())
            {
                m_MasterPane.SetLayout(g, PaneLayout.SingleColumn);
            }

            GraphControl.IsAutoScrollRange = true;
            // Keeps the X ranges of the two panes in step when zooming or panning.
            GraphControl.IsSynchronizeXAxes = true;
            GraphControl.IsShowContextMenu = false;
            GraphControl.IsShowPointValues = true;

            GraphControl.IsZoomOnMouseCenter = false;
            GraphControl.IsEnableZoom = true;
            GraphControl.AxisChange();
        }

        private MasterPane m_MasterPane = null;
        private GraphPane m_GainPane = null;
        private GraphPane m_PhasePane = null;

        LineItem GainCurve = null;
        LineItem PhaseCurve = null;

        /// <summary>
        /// Adds new curves without removing earlier ones: gain in blue, phase in red, both with
        /// filled circle markers. AxisChange recomputes the ranges for the new data before
        /// Invalidate repaints.
        /// </summary>
        public void drawCurve(PointPairList gainList, PointPairList phaseList)
        {
            GainCurve = m_GainPane.AddCurve("", gainList, Color.FromArgb(0, 128, 255), SymbolType.Circle);

            GainCurve.Symbol.Fill = new Fill(Color.FromArgb(0, 128, 255));
            GainCurve.Symbol.Fill.IsVisible = true;

            PhaseCurve = m_PhasePane.AddCurve("", phaseList, Color.FromArgb(255, 30, 30), SymbolType.Circle);

            PhaseCurve.Symbol.Fill = new Fill(Color.FromArgb(255, 30, 30));
            PhaseCurve.Symbol.Fill.IsVisible = true;

            GraphControl.AxisChange();

            GraphControl.Invalidate();
        }

        /// <summary>
        /// With isFirstPoint true, it clears the current curves and starts one-point curves;
        /// otherwise it appends to the existing ones. For example, calling (g0, p0, true) and then
        /// (g1, p1) leaves two points in each pane. Returns false and draws nothing when no first
        /// point has been drawn, such as after Clear.
        /// </summary>
        public bool drawPoint(PointPair gainPoint, PointPair phasePoint, bool isFirstPoint = false)
        {
            if (isFirstPoint)
            {
                Clear();
                PointPairList gainList = new PointPairList();
                gainList.Add(gainPoint);

                GainCurve = m_GainPane.AddCurve("", gainList, Color.FromArgb(0, 128, 255), SymbolType.Circle);

                GainCurve.Symbol.Fill = new Fill(Color.FromArgb(0, 128, 255));
                GainCurve.Symbol.Fill.IsVisible = true;

                PointPairList phaseList = new PointPairList();
                phaseList.Add(phasePoint);

                PhaseCurve = m_PhasePane.AddCurve("", phaseList, Color.FromArgb(255, 30, 30), SymbolType.Circle);

                PhaseCurve.Symbol.Fill = new Fill(Color.FromArgb(255, 30, 30));
                PhaseCurve.Symbol.Fill.IsVisible = true;

                // Set on the Y axis of each new curve, so the setting still holds for points
                // appended later.
                m_GainPane.YAxisList[GainCurve.YAxisIndex].Scale.MagAuto = false;
                m_PhasePane.YAxisList[PhaseCurve.YAxisIndex].Scale.MagAuto = false;
            }
            else
            {
                // Blocks appending before a first point has been drawn, or after Clear.
                if (GainCurve == null || PhaseCurve == null)
                    return false;
                // Appends each point through the pane's CurveList, indexed by the curve's
                // YAxisIndex.
                m_GainPane.CurveList[GainCurve.YAxisIndex].AddPoint(gainPoint);
                m_PhasePane.CurveList[PhaseCurve.YAxisIndex].AddPoint(phasePoint);
            }

            GraphControl.AxisChange();
            GraphControl.Invalidate();
            return true;
        }

        /// <summary>
        /// Keeps the graph filling the control at every size change.
        /// </summary>
        private void SynchronizedPanesControl_Resize(object sender, EventArgs e)
        {
            GraphControl.Size = this.Size;
        }

        public void EnableZoom(bool enable)
        {
            GraphControl.IsEnableZoom = enable;
        }

        /// <summary>
        /// Renders the whole master pane, both panes together, as a PNG. File.Create overwrites any
        /// existing file at the path.
        /// </summary>
        public void SaveImage(string imagePath)
        {
            // Written through a file stream: the path is then mapped like the page's other files
            // (MONO_IOMAP turns the backslashes the callers join with into folders), which a path
            // handed to GDI+ is not.
            using (var file = System.IO.File.Create(imagePath))
                m_MasterPane.GetImage().Save(file, System.Drawing.Imaging.ImageFormat.Png);
        }

        /// <summary>
        /// Undoes zoom on GraphControl.GraphPane, then recomputes the axes and repaints.
        /// </summary>
        public void Restore()
        {
            GraphControl.RestoreScale(GraphControl.GraphPane);
            GraphControl.AxisChange();
            GraphControl.Invalidate();
        }

        /// <summary>
        /// Acts only when both curves exist. It removes them from their panes and nulls the fields,
        /// so drawPoint needs a new first point, then restores the scale.
        /// </summary>
        public void Clear()
        {
            if (GainCurve != null && PhaseCurve != null)
            {
                m_GainPane.CurveList.Remove(GainCurve);
                GainCurve = null;
                m_PhasePane.CurveList.Remove(PhaseCurve);
                PhaseCurve = null;
                Restore();
            }
        }

        private void GraphControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (BaseParent != null)
                BaseParent.ControlMouseClick(sender, e);

        }
    }
}
