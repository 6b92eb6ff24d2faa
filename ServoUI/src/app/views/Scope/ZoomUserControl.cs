/*
 * Shows the zoomed part of the scope on a graph pane, next to a checkbox list that shows or hides
 * each signal's curve together with its Y axis. UpdateSignalInfo first rebuilds one Y axis and one
 * placeholder curve per checked signal, then refills the list. InitialCurveGraph later copies
 * point data into those curves by position, so the list rows, colorChannels, the pane's CurveList
 * and YAxisList share one index order. m_lchkSignal holds the check states that displayGraph
 * applies and passes on through ResetDisplayScreen. When the user slides the zoom range,
 * SlidingRangeData packs the range points and check states into SlidingZoomDataInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using LitGraph;
using ServoUI.Custom;
using ServoUI.app.views.LitGraph;


namespace ServoUI.app.views.Scope
{
    /// <summary>
    /// Zoom view responds for zoom view area.
    /// </summary>
    public partial class ZoomUserControl : UserControl
    {
        /// <summary>
        /// Raised with the slid range, the pane curves and the per-row check flags.
        /// </summary>
        public event EventHandler<SlidingZoomDataEventArgs> SlidingZoomDataInfo;
        /// <summary>
        /// Colours of the checked signals in the same order as the pane's curves and Y axes.
        /// </summary>
        private List<Color> colorChannels = new List<Color>();
        /// <summary>
        /// Receives the visibility flags after every redraw done by displayGraph.
        /// </summary>
        public Action<List<bool>> ResetDisplayScreen;

        /// <summary>
        /// One flag per screen channel, sized to UIConfiguration.MaxChannelNumberOnScreen; index i
        /// matches list row i and curve i, and only ItemChecked sets a flag to true.
        /// </summary>
        List<bool> m_lchkSignal = null;

        public ZoomUserControl()
        {
            InitializeComponent();
            ZoomGraphControl.IsShowCursorLine = false;
            ZoomGraphControl.GraphPane.XAxis.IsDisplaytime = false;
            ZoomGraphControl.IsShowContextMenu = false;
            ZoomGraphControl.IsShowPointValues = true;

            ZoomGraphControl.IsAutoScrollRange = false;
            ZoomGraphControl.IsShowHScrollBar = false;
            ZoomGraphControl.IsEnableZoom = false;
            ZoomGraphControl.IsSlidingZoom = true;
            ZoomGraphControl.IsEnableRangeSelection = false;

            ZoomGraphControl.GraphPane.Legend.IsVisible = false;
            ZoomGraphControl.GraphPane.IsFontsScaled = true;
            ZoomGraphControl.GraphPane.Border.IsVisible = false;
            ZoomGraphControl.GraphPane.Title.Text = " ";
            ZoomGraphControl.GraphPane.XAxis.ScaleTitleEvent += new global::LitGraph.Axis.ScaleTitleEventHandler(XAxis_ScaleTitleEvent);
            ZoomGraphControl.GraphPane.XAxis.Title.IsVisible = false;
            ZoomGraphControl.GraphPane.XAxis.Title.IsOmitMag = false;
            ZoomGraphControl.GraphPane.XAxis.Scale.MagAuto = false;

            ZoomGraphControl.GraphPane.XAxis.MajorGrid.IsVisible = true;
            ZoomGraphControl.GraphPane.XAxis.MajorGrid.DashOn = 1.0f;
            ZoomGraphControl.GraphPane.XAxis.MajorGrid.DashOff = 1.0f;
            ZoomGraphControl.GraphPane.XAxis.MajorGrid.Color = Color.DarkGray;
            ZoomGraphControl.GraphPane.XAxis.IsDisplaytime = false;
            ZoomGraphControl.GraphPane.YAxis.MajorGrid.IsZeroLine = false;
            ZoomGraphControl.GraphPane.Fill = new Fill(Color.White);
            ZoomGraphControl.GraphPane.Chart.Fill = new Fill(Color.White);
            ZoomGraphControl.SlidingRangeDataEvent += new LitGraphControl.SlidingRangeDataHandler(SlidingRangeData);

            m_lchkSignal = new List<bool>();
            for (int i = 0; i < UIConfiguration.MaxChannelNumberOnScreen;i++ )
                m_lchkSignal.Add(false);
            // Initiate signal listview
            m_signallist.SetColumnHeaderColor(Color.FromArgb(70, 112, 130), Color.White);
            m_signallist.Columns.Add("Signal", 100, HorizontalAlignment.Center);
            m_signallist.Width = m_signallist.Columns[0].Width;

            // The designer sets Size before it attaches Resize, so the handler is called once here
            // to size the graph and the list.
            ZoomGraphControl.Location = new Point(m_signallist.Right + 2, m_signallist.Location.Y+ 1);
            ZoomUserControl_Resize(null, null);
        }

        /// <summary>
        /// The graph takes the remaining width with a 10-pixel right and 12-pixel bottom margin.
        /// Example: an 813 by 152 control with the graph at left 102 gives a 701 by 140 graph, and
        /// the list gets the same height.
        /// </summary>
        private void ZoomUserControl_Resize(object sender, EventArgs e)
        {
            ZoomGraphControl.Size = new Size(ClientRectangle.Width - ZoomGraphControl.Left - 10, ClientRectangle.Height - 12);
            m_signallist.Height = ZoomGraphControl.Height;
        }

        /// <summary>
        /// Magnitude 0 is read as milliseconds, so each step of 3 moves up one unit: 3 gives
        /// seconds, 6 kiloseconds and 9 megaseconds. Other magnitudes fall back to a power of ten
        /// relative to seconds; magnitude 5 gives 10^2.
        /// </summary>
        private string XAxis_ScaleTitleEvent(Axis axis)
        {
            int cnt;
            //calculates magnitude multiplier
            cnt = axis.Scale.Mag;
            string label;
            label = "Time ";
            if (cnt == 0)
            {
                label += "(ms)";
            }
            else if (cnt == 3)
            {
                label += "(s)";
            }
            else if (cnt == 6)
            {
                label += "(ks)";
            }
            else if (cnt == 9)
            {
                label += "(Ms)";
            }
            else
            {
                label += string.Format("(10^{0} s", (cnt - 3));
            }

            return label;
        }

        /// <summary>
        /// Rebuilds axes and curves first, then refills the list only when a real signal is
        /// checked; otherwise the old rows remain. The flags are cleared before adding items
        /// because marking each new item checked raises ItemChecked, which sets the flag at that
        /// row back to true.
        /// </summary>
        public void UpdateSignalInfo(object sender, SignalInfoChangedEventArgs e)
        {
            int signalCount = 0;
            YAxisChanged(sender, e);

            for (int i = 0; i < e.lSignalChecked.Count; i++)
            {
                if (e.lSignalChecked[i] && !e.lSignalName[i].Equals("No Signal Selected"))
                {
                    signalCount++;
                }
            }

            if (signalCount> 0)
            {
                m_signallist.Items.Clear();
                for (int i = 0; i < m_lchkSignal.Count; i++)
                    m_lchkSignal[i] = false;
                for (int i = 0; i < e.lSignalChecked.Count; i++)
                {
                    if (e.lSignalChecked[i] && !e.lSignalName[i].Equals("No Signal Selected"))
                    {
                        ListViewItem item = m_signallist.Items.Add(
                            new ListViewItem(e.lSignalName[i]));
                        item.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Clears every pane curve, which removes the one-point placeholders, then copies curve[i]
        /// into pane curve i for each list row and reapplies its colour. This needs curve to hold
        /// at least as many entries as the list has rows. An empty curve list skips the copy but
        /// still redraws.
        /// </summary>
        public void InitialCurveGraph(CurveList curve)
        {
            GraphPane pane = this.ZoomGraphControl.GraphPane;
            ZoomGraphControl.IsSlidingZoom = true;
            if (curve.Count > 0)
            {
                for (int i = 0; i < pane.CurveList.Count; i++)
                    pane.CurveList[i].Clear();

                for (int i = 0; i < m_signallist.Items.Count; i++)
                {
                    for (int j = 0; j < curve[i].Points.Count; j++)
                        pane.CurveList[i].AddPoint(curve[i].Points[j].X, curve[i].Points[j].Y);
                    pane.CurveList[i].Color = colorChannels[i];
                    pane.YAxisList[i].Scale.FontSpec.FontColor = colorChannels[i];
                }
            }
            displayGraph();
        }

        /// <summary>
        /// Each curve and its Y axis follow the flag at the same index. The pane is then rescaled
        /// and repainted, and the flags go to ResetDisplayScreen. Nothing happens when the pane has
        /// no curves.
        /// </summary>
        private void displayGraph()
        {
            GraphPane pane = ZoomGraphControl.GraphPane;
            if (pane.CurveList.Count > 0)
            {
                for (int i = 0; i < m_signallist.Items.Count; i++)
                {
                    if (m_lchkSignal[i])
                    {
                        pane.CurveList[i].IsVisible = true;
                        pane.YAxisList[i].IsVisible = true;
                    }
                    else
                    {
                        pane.CurveList[i].IsVisible = false;
                        pane.YAxisList[i].IsVisible = false;
                    }
                }
                ZoomGraphControl.ResetDisplaytime();
                ZoomGraphControl.AxisChange();
                ZoomGraphControl.Invalidate();

                if (ResetDisplayScreen != null)
                    ResetDisplayScreen(m_lchkSignal);
            }
        }

        private string YAxis_ScaleTitleEvent(Axis axis)
        {
            int cnt = axis.Scale.Mag;
            string label = "x 10^";
            if (cnt < 7)
                label = "x" + Math.Pow(10, cnt);
            else
                label += cnt;
            int tag = Convert.ToInt32(axis.Tag);
            return null;
        }

        /// <summary>
        /// Discards every axis, curve and colour, then adds one Y axis per checked signal, tagged
        /// with the signal's input position, plus a one-point curve bound to it. The X scale is
        /// reset to 0..2000. This filter matches any name containing "No Signal" while
        /// UpdateSignalInfo tests the exact name, and the row and curve indices line up only when
        /// both keep the same signals.
        /// </summary>
        private void YAxisChanged(object sender, SignalInfoChangedEventArgs e)
        {
            GraphPane pane = this.ZoomGraphControl.GraphPane;
            pane.YAxisList.Clear();
            pane.CurveList.Clear();
            colorChannels.Clear();

            for (short i = 0; i < e.lSignalChecked.Count; i++)
            {
                if (e.lSignalChecked[i] && !e.lSignalName[i].Contains("No Signal")) colorChannels.Add(e.lSignalColor[i]);
            }

            for (short i = 0; i < e.lSignalChecked.Count; i++)
            {
                if (e.lSignalChecked[i] && !e.lSignalName[i].Contains("No Signal"))
                {
                    pane.XAxis.Scale.Min = 0;
                    pane.XAxis.Scale.Max = 2000;

                    int iy = pane.AddYAxis(e.lSignalName[i]);
                    pane.YAxisList[iy].Title.IsVisible = false;
                    pane.YAxisList[iy].Tag = i;
                    pane.YAxisList[iy].ScaleTitleEvent += new global::LitGraph.Axis.ScaleTitleEventHandler(YAxis_ScaleTitleEvent);
                    pane.YAxisList[iy].Scale.MagAuto = false;
                    pane.YAxisList[iy].Scale.FontSpec.FontColor = e.lSignalColor[i];

                    PointPairList list1 = new PointPairList();
                    list1.Add(0, 0);
                    LineItem li = pane.AddCurve(e.lSignalName[i], list1, e.lSignalColor[i], SymbolType.None);
                    li.YAxisIndex = iy;
                }
            }

            // With no signal kept, a single axis titled with the placeholder name is added so the
            // pane still has a Y axis.
            if (pane.YAxisList.Count == 0)
            {
                int iy = pane.AddYAxis("No Signal Selected");
            }
            ZoomGraphControl.AxisChange();
            ZoomGraphControl.Invalidate();
        }

        /// <summary>
        /// Packs the X values and Y arrays passed in by the graph control, the pane's curves and
        /// one checked flag per list row, then raises SlidingZoomDataInfo.
        /// </summary>
        private void SlidingRangeData(object sender, List<double> zoomPtX, List<double[]> zoomPtY)
        {
            GraphPane pane = ZoomGraphControl.GraphPane;
            SlidingZoomDataEventArgs e = new SlidingZoomDataEventArgs()
            {
                Curves = pane.CurveList,
                dx = zoomPtX,
                dy = zoomPtY
            };
            e.CursorCheckedList = new List<bool>();
            for (int i = 0; i < m_signallist.Items.Count;i++)
            {
                e.CursorCheckedList.Add(m_signallist.Items[i].Checked);
            }

            if (SlidingZoomDataInfo != null)
                SlidingZoomDataInfo(this, e);
        }

        /// <summary>
        /// Uses a wider 50-pixel margin than the Resize handler, then fits the list width to its
        /// translated column.
        /// </summary>
        public void RefreshLanguage()
        {
            ZoomGraphControl.Size = new Size(ClientRectangle.Width - m_signallist.Size.Width - 50, ClientRectangle.Height - 5);
            m_signallist.Columns[0].Text = PageManager.GetInst().GetMultiLanguageString("STRING_SIGNAL");
            m_signallist.Width = m_signallist.Columns[0].Width;
            m_signallist.Height = ZoomGraphControl.Height;
        }

        /// <summary>
        /// After this, CheckzoomStatus and GetCurvedata report no data until InitialCurveGraph
        /// turns sliding back on and supplies points.
        /// </summary>
        public void clearZoom()
        {
            ZoomGraphControl.IsSlidingZoom = false;
            foreach (LineItem li in ZoomGraphControl.GraphPane.CurveList)
            {
                li.Clear();
            }
            ZoomGraphControl.RestoreScale(ZoomGraphControl.GraphPane);
        }

        /// <summary>
        /// Data counts as present only when the first curve has more than one point, which rules
        /// out the single (0,0) placeholder, and sliding is on.
        /// </summary>
        public bool CheckzoomStatus()
        {
            if (ZoomGraphControl.GraphPane.CurveList.Count() > 0)
            {
                if (ZoomGraphControl.GraphPane.CurveList[0].Points.Count > 1 && ZoomGraphControl.IsSlidingZoom == true)
                    return true;
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Uses the same test and hands out the pane's own CurveList reference.
        /// </summary>
        public void GetCurvedata(out CurveList curve)
        {
            if (ZoomGraphControl.GraphPane.CurveList[0].Points.Count > 1 && ZoomGraphControl.IsSlidingZoom == true)
                curve = ZoomGraphControl.GraphPane.CurveList;
            else
                curve = null;
        }

        /// <summary>
        /// Stores the new state at the row's index. If no signal is left checked, the row is
        /// checked again, which raises ItemChecked and restores its flag, so the last visible
        /// signal cannot be unchecked; otherwise the graph is redrawn when there are curves.
        /// </summary>
        private void m_signallist_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            m_lchkSignal[e.Item.Index] = e.Item.Checked;
            if (!m_lchkSignal.Contains(true))
            {
                (sender as ListViewEx).Items[e.Item.Index].Checked = true;
            }
            else
            {
                if (ZoomGraphControl.GraphPane.CurveList.Count > 0)
                    displayGraph();
            }
        }
    }
}
