/*
 * Drives the oscilloscope page: YAxisChanged builds one Y axis and one curve per signal slot
 * chosen in the setup control, and while running a one-second timer pulls the last interval's
 * samples from the trend service or the high-speed command channel and appends them to the normal
 * graph. m_channelYAxisPair ties 1-based channel numbers to those indices, and m_HighSpeedMode
 * picks the data path for start, read and stop. The Run button's text doubles as the running flag.
 * After a stop, cursors, zoom, measurement, CSV export and, for high-speed runs, an FFT view work
 * on the recorded curves.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using LitGraph;
using ServoUI.app.models;
using ServoUI.app.views.Scope;
using ServoUI.app.views.LitGraph;
using ServoAPI;
using static ServoAPI.app.models.DataStructure;
namespace ServoUI.app.views
{
    public class OscilloscopeForm : BaseForm
    {
        /// <summary>
        /// End of the last window read by drawDisplay. Each tick after the first reads from this
        /// time up to now, so during a run it must hold the previous tick's stop time.
        /// </summary>
        DateTime m_dtRealStopTime;// for monitor 
        DateTime m_dtRealStartTime;
        /// <summary>
        /// Zero of the normal-mode time axis. drawDisplay subtracts its ticks from each trend
        /// sample's lTime, and startRunProcess sets it right after the timer starts.
        /// </summary>
        DateTime m_dtNow;
        /// <summary>
        /// Becomes true on the first drawDisplay tick and is not set back to false in this form.
        /// Every later run therefore depends on startRunProcess placing m_dtRealStopTime 2 s before
        /// the start.
        /// </summary>
        bool m_bDrawStart = false;

        /// <summary>
        /// Chooses between the normal trend path and the high-speed (HSC) path in start, stop,
        /// drawDisplay, FormClosing and Notify. ChangeSignalType sets it when the mode changes, and
        /// YAxisChanged sets it again when it sends the channel list.
        /// </summary>
        bool m_HighSpeedMode = false;
        /// <summary>
        /// Maps a 1-based channel number to the index of its Y axis in the normal pane. This is
        /// also the index of its curve, because YAxisChanged adds them in pairs. The key
        /// m_FFTChannelNo is the exception: it holds a curve index in FftGraphControl.
        /// </summary>
        Dictionary<int, int> m_channelYAxisPair = null;
        /// <summary>
        /// Maps the same 1-based channel numbers to full signal names. drawDisplay checks these
        /// names for DI or DO, and the CSV export writes them as column headers.
        /// </summary>
        Dictionary<int, string> m_channelNamePair = null;
        
        /// <summary>
        /// Captured once when Run starts. drawDisplay compares its SignalIndex with channelId - 1
        /// to pick out the trigger channel's samples.
        /// </summary>
        TriggerUserControl.TriggerInfo m_triggerInfo; // 為了滑鼠捲動視窗時快速取得iTriggerIndex。
        SignalFilter m_signalFilter;    // FilterStatus決定是否要繼續畫資料，畫完資料馬上trend stop

        short m_highSpeedTime = 20;

        /// <summary>
        /// When true, the next switch into the FFT view computes a new FFT. When false, the curve
        /// already in FftGraphControl is shown again. resetFFTGraph and a change of target set it
        /// back to true.
        /// </summary>
        bool m_fftEnabled = true;
        /// <summary>
        /// Reserved key in m_channelYAxisPair under which the FFT curve's index is stored. Real
        /// channel keys are slot numbers i + 1, and the CSV export skips this key.
        /// </summary>
        short m_FFTChannelNo = 15;
        /// <summary>
        /// Number of slots that received an axis and curve in the last YAxisChanged.
        /// resetDisplayTimeList uses it to limit the duration list.
        /// </summary>
        private int m_SIGChannelNo = 0;

        /// <summary>
        /// Drive sampling rate in Hz, read from settings; 10000 is kept when the setting is
        /// missing. It is passed to the setup control, to UpdateTransmitRate when a high-speed run
        /// starts, and into the FFT bin spacing.
        /// </summary>
        int _currentSamplingRate = 10000;
        /// <summary>
        /// High-speed settings copied from the setup control by ChangeSignalType. The baud and
        /// update rates limit the duration list. All three are sent to UpdateTransmitRate before
        /// high-speed communication starts.
        /// </summary>
        HscBaudRate _hscBaudRate = HscBaudRate.Baud_Default;
        HscUpdateRate _hscTransmiteRate = HscUpdateRate.Update_Off;
        short _hscGetDataInterval = 50;

        /// <summary>
        /// Graph that Scale to Default acts on. It is NormalGraphControl normally and
        /// FftGraphControl while the FFT view is shown.
        /// </summary>
        LitGraphControl _targetGraphControl;
        /// <summary>
        /// Text of the FFT target item that the cached FFT curve was computed from. btnFFT_Click
        /// compares the chosen target with it to decide whether to recompute.
        /// </summary>
        string _currentFftTarget = string.Empty;

        /// <summary>
        /// Duration choices for the X axis. Index 0 turns the fixed duration off, and every later
        /// entry is a whole number followed by 's', which xAxisDuration_SelectedIndexChanged
        /// parses. resetDisplayTimeList shows a prefix of this list, so trimming from the end
        /// removes the longest durations first.
        /// </summary>
        List<string> m_displayTime = new List<string>
        {
            "Initial", "2s", "5s", "10s", "15s", "20s" //顯示於畫面的時間
        };

        /// <summary>
        /// Last error reported through SetResultCallback during a run. drawDisplay stops the run
        /// when IsErrorOccur is set, and startRunProcess clears it.
        /// </summary>
        ErrorInfo _errorInfo = new ErrorInfo() { IsErrorOccur = false };

        /// <summary>
        /// Time-domain graph that receives live samples. Cursors, zoom, measurement and export all
        /// read from it.
        /// </summary>
        private LitGraphControl NormalGraphControl;

        /// <summary>
        /// Builds the controls, applies the shared graph settings, then hooks the graph and
        /// setup-control events. The channel maps are created before ResetChannel runs and before
        /// the duration list is filled. No signals exist until the setup control raises
        /// SignalInfoChanged.
        /// </summary>
        public OscilloscopeForm(IMainWindow parent)
            : base(parent, PageType.SCOPE)
        {
            InitializeComponent();

            // On top of the shared settings, the normal graph gets a 10 ms major step and a dashed
            // minor grid. The FFT graph keeps only the shared settings.
            initializeGraphControl(NormalGraphControl, "Time (ms)", false);
            NormalGraphControl.GraphPane.XAxis.Scale.MajorStep = 10;
            NormalGraphControl.GraphPane.XAxis.Scale.MinorStepAuto = true;
            NormalGraphControl.GraphPane.XAxis.MinorGrid.IsVisible = true;
            NormalGraphControl.GraphPane.XAxis.MinorGrid.DashOn = 2;
            NormalGraphControl.GraphPane.XAxis.MinorGrid.DashOff = 0;
            NormalGraphControl.GraphPane.XAxis.MinorGrid.Color = Color.FromArgb(50, 50, 50);
            initializeGraphControl(FftGraphControl, "Frequency (Hz)", true);
            _targetGraphControl = NormalGraphControl;

            // Cursor details from the graph go to the setup control's cursor tab. Scroll and zoom
            // on the graph keep the measurement X range in step.
            NormalGraphControl.CursorDetailInfoChanged += scopeSetupControl1.CursorObj.UpdateCursorInfo_New;
            NormalGraphControl.ScrollDoneEvent += new LitGraphControl.ScrollDoneHandler(hScrollDone);
            NormalGraphControl.ZoomEvent += new LitGraphControl.ZoomEventHandler(NormalGraphControl_ZoomEvent);

            scopeSetupControl1.InstMainForm = this;
            // Every change made in the setup control reaches the graph through these handlers:
            // signal selection, signal mode, scale range, axis moves, cursor settings, sliding
            // zoom and zoom reset.
            scopeSetupControl1.SignalSelectionObj.SignalInfoChanged += YAxisChanged;
            scopeSetupControl1.SignalSelectionObj.SignalFeatureChanged += ChangeSignalType;
            scopeSetupControl1.SignalSelectionObj.SignalScaleRangeChanged += ChangeScaleRange;
            scopeSetupControl1.SignalSelectionObj.SignalPositionChanged += MoveScale;
            scopeSetupControl1.CursorObj.CursorInfoChanged += CursorInfoChanged;
            scopeSetupControl1.ZoomObj.SlidingZoomDataInfo += SlidingZoomDataInfo;
            scopeSetupControl1.ZoomObj.ResetDisplayScreen += resetMainScreen;
            scopeSetupControl1.CursorObj.CursorColorChanged += CursorColorChanged;

            m_channelYAxisPair = new Dictionary<int, int>();
            m_channelNamePair = new Dictionary<int, string>();
            // Channels held by the service are reset when the form is created. Notify resets them
            // again on TYPE_PRODUCT_CHANGED.
            ServiceAPI.GetInst().ResetChannel();

            for (int i = 0; i < m_displayTime.Count; i++)
            {
                xAxisDuration.Items.Add(m_displayTime[i]);
            }
            // Initial is selected first, which leaves the fixed display duration off.
            xAxisDuration.SelectedIndex = 0;
        }

        public override void SetInitializeInfo(object info)
        {
            // Runs after construction. It initializes the setup control, loads the sampling rate,
            // and hides the FFT, target, parameter-editor and high-speed duration controls.
            // ChangeSignalType shows the FFT controls again when high-speed mode is chosen.
            scopeSetupControl1.initialize();
            // When the setting is missing, the default of 10000 stays in place.
            if (InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SAMPLING_FREQUENCY) != null)
                _currentSamplingRate = (int)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SAMPLING_FREQUENCY);
            scopeSetupControl1.SignalSelectionObj.SetSamplingRate(_currentSamplingRate);

            btnFFT.Visible = false;
            btnFftTarget.Visible = false;
            // Hides the editor button and collapses the side panel. If test mode is active, this
            // also ends it.
            resetParameterEditor(false);
            tbHighSpeedDuration.Visible = false;
            lblDuraionUnit.Visible = false;

            // The setup panel height is taken from the scope control before the first layout pass.
            splitContainer1.Panel2.ClientSize = new Size(splitContainer1.Panel2.ClientSize.Width - 2, scopeSetupControl1.GetFixedScopeHeight());
            // Called directly with null arguments so the layout is applied once with the new panel
            // height. The handler does not read its arguments.
            OscilloscopeForm_Resize(null, null);
        }

        /// <summary>
        /// Applies the settings both graphs share: a black chart on a light gray pane, dark dashed
        /// major grids, an X range of 0 to 100, no legend, and the same title, point-value and
        /// cursor handlers. Those handlers read btnFFT.Tag, so their unit text follows the current
        /// view rather than the graph that raised them.
        /// </summary>
        private void initializeGraphControl(LitGraphControl graphControl, string xAxisTitle, bool isFFT)
        {
            graphControl.IsShowCursorLine = false;
            graphControl.IsShowCursorList = true;
            graphControl.IsFFT = isFFT;
            graphControl.IsShowContextMenu = false;
            graphControl.IsShowPointValues = true;
            graphControl.IsAutoScrollRange = true;
            graphControl.IsShowHScrollBar = true; 
            graphControl.IsEnableZoom = true;
            graphControl.IsEnableRangeSelection = false;

            graphControl.GraphPane.Legend.IsVisible = false;
            graphControl.GraphPane.IsFontsScaled = false;
            graphControl.GraphPane.Border.IsVisible = false;
            graphControl.GraphPane.Title.Text = " ";
            graphControl.GraphPane.Title.FontSpec.FontColor = Color.Blue;
            graphControl.GraphPane.XAxis.Title.Text = xAxisTitle;
            graphControl.GraphPane.XAxis.Title.IsOmitMag = false;
            graphControl.GraphPane.XAxis.Scale.MagAuto = false;
            graphControl.GraphPane.XAxis.MajorGrid.IsVisible = true;
            graphControl.GraphPane.XAxis.MajorGrid.DashOn = 2;
            graphControl.GraphPane.XAxis.MajorGrid.DashOff = 0;
            graphControl.GraphPane.XAxis.MajorGrid.Color = Color.FromArgb(50, 50, 50);


            // Both graphs start with a 0 to 100 window. YAxisChanged and Run later reset or
            // restore it.
            graphControl.GraphPane.XAxis.IsDisplaytime = false;
            graphControl.GraphPane.XAxis.Scale.Min = 0;
            graphControl.GraphPane.XAxis.Scale.Max = 100;

            graphControl.GraphPane.YAxis.Title.IsVisible = false;
            graphControl.GraphPane.YAxis.Title.IsOmitMag = false;
            graphControl.GraphPane.YAxis.Scale.MagAuto = false;
            graphControl.GraphPane.YAxis.MajorGrid.IsVisible = true;
            graphControl.GraphPane.YAxis.MajorGrid.DashOn = 2;
            graphControl.GraphPane.YAxis.MajorGrid.DashOff = 0;
            graphControl.GraphPane.YAxis.MajorGrid.Color = Color.FromArgb(50, 50, 50);
            graphControl.GraphPane.YAxis.MajorGrid.IsZeroLine = false;
     

            graphControl.GraphPane.Fill = new Fill(Color.LightGray);
            graphControl.GraphPane.Chart.Fill = new Fill(Color.Black);
            graphControl.GraphPane.XAxis.ScaleTitleEvent += new Axis.ScaleTitleEventHandler(XAxis_ScaleTitleEvent);
            graphControl.PointValueEvent += new LitGraphControl.PointValueHandler(litGraphControl1_PointValueEvent);
            graphControl.cursorDataChanged += new LitGraphControl.CursorDataChangedHandler(CursorDataChanged);
            // Cursor linking on either graph is reported to the setup control's cursor tab.
            graphControl.CursorLinkedEnabledChanged += scopeSetupControl1.CursorObj.SetCursorsLinkedStatus;
        }

        /// <summary>
        /// Builds the hover text for a point in the form label(X unit, Y). For example, a curve
        /// labelled Speed with point (12.5, 300) in the time view gives Speed(12.5ms, 300). The X
        /// text is made first, then the label and '(' are put in front, then the unit and Y are
        /// added after.
        /// </summary>
        private string litGraphControl1_PointValueEvent(LitGraphControl sender, GraphPane pane, CurveItem curve, int iPt)
        {
            string strRet = string.Empty;
            PointPair pt = curve.Points[iPt];
            // A null point returns an empty string.
            if (pt != null)
            {
                strRet = pt.X.ToString();
                int ix = 0;
                // ix is computed here but not used in the result text.
                if (strRet.Contains('.'))
                {
                    ix = strRet.IndexOf('.');
                }
                else
                {
                    ix = strRet.Length;
                }
                strRet = strRet.Insert(0, curve.Label.Text + "(");
                // btnFFT.Tag is true while the FFT view is shown, and it selects Hz or ms as the X
                // unit.
                if ((bool)btnFFT.Tag)
                {
                    strRet += "Hz, " + pt.Y.ToString() + ")";
                }
                else
                {
                    strRet += "ms, " + pt.Y.ToString() + ")";
                }
            }
            return strRet;

        }

        /// <summary>
        /// 設定圖表XAxis的伸縮倍率
        /// </summary>
        private string XAxis_ScaleTitleEvent(Axis axis)
        {
            // Returns the X axis title with a unit chosen from the axis magnitude. The FFT view,
            // marked by btnFFT.Tag being true, starts from Hz. The time view starts from ms,
            // because the time values are in milliseconds.
            int mag = axis.Scale.Mag;
            string strScale = string.Empty;

            if ((bool)btnFFT.Tag)
            {
                strScale = "Frequency ";
                if (mag == 0)
                    strScale += "(Hz)";
                else if (mag == 3)
                    strScale += "(kHz)";
                else
                {
                    strScale += string.Format("(10^{0} Hz)", mag - 3);
                }
            }
            else
            {
                strScale = "Time ";
                if (mag == 0)
                {
                    strScale += "(ms)";
                }
                else if (mag == 3)
                {
                    strScale += "(s)";
                }
                else if (mag == 6)
                {
                    strScale += "(ks)";
                }
                else if (mag == 9)
                {
                    strScale += "(Ms)";
                }
                else
                {
                    // Time is in ms, so the exponent in seconds is mag - 3. For example, mag 12
                    // gives "(10^9 s)".
                    strScale += string.Format("(10^{0} s)", mag - 3);
                }
            }

            return strScale;
        }

        /// <summary>
        /// 設定圖表YAxis的伸縮倍率
        /// </summary>
        private string YAxis_ScaleTitleEvent(Axis axis)
        {
            // The Y axis title is hidden in YAxisChanged. This handler pushes the multiplier text
            // to the setup control's signal list instead of returning a title.
            int mag = axis.Scale.Mag;

            string strScale = "x 10^";
            // Magnitudes below 7 are written out in full, for example mag 3 gives "x1000". Larger
            // magnitudes use exponent form, for example "x 10^8".
            if (mag < 7)
                strScale = "x" + Math.Pow(10, mag).ToString();
            else
                strScale += mag.ToString();

            // The Tag holds the 0-based slot index set in YAxisChanged.
            int channelNo = Convert.ToInt32(axis.Tag);
            scopeSetupControl1.SignalSelectionObj.UpdateScale(channelNo, strScale);
            return null;
        }

        private void OscilloscopeForm_Resize(object sender, EventArgs e)
        {
            // Layout is done by hand. The toolbar stays on top and splitContainer2 takes the rest
            // of the client area.
            splitContainer2.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - toolStrip1.Height);

            if (!splitContainer2.Panel2Collapsed)
            {
                // Panel2 is held at its minimum width, so the graph side takes all extra space.
                splitContainer2.SplitterDistance = splitContainer2.Width - splitContainer2.Panel2MinSize - splitContainer2.SplitterWidth;
                tabControl.Width = splitContainer2.Panel2.ClientSize.Width;
                tabControl.Height = splitContainer2.Panel2.ClientSize.Height - 2;
                // The parameter grid fills the edit tab below toolStrip2.
                dgvEditParameters.Size = new Size(tabControl.TabPages[0].Width, tabControl.TabPages[0].Height - toolStrip2.Height);
                uC_TestMode1.Width = tabControl.TabPages[1].Width - 2;
                uC_TestMode1.Height = tabControl.TabPages[1].Height - 2;
            }

            splitContainer1.Size = new Size(splitContainer2.Panel1.Width, splitContainer2.Panel1.Height);
            // The setup panel has a fixed height set in SetInitializeInfo, and the graphs take the
            // rest.
            scopeSetupControl1.Size = splitContainer1.Panel2.ClientSize;
            // Both graphs get the same size in the same panel and lie on top of each other.
            // Visible decides which one is seen.
            NormalGraphControl.Size = new Size(splitContainer1.Panel1.ClientSize.Width, splitContainer1.Panel1.ClientSize.Height);
            FftGraphControl.Size = new Size(splitContainer1.Panel1.ClientSize.Width, splitContainer1.Panel1.ClientSize.Height);
        }

        private void YAxisChanged(object sender, SignalInfoChangedEventArgs e)
        {
            // Clear result of FFT
            resetFFTGraph();
            // A new selection throws away every view that depends on the old curves: the FFT
            // result, cursors, zoom and measurement.
            clearCursor();
            clearZoom();
            clearMeasurement();

            GraphPane pane = NormalGraphControl.GraphPane;
            pane.YAxisList.Clear();
            pane.CurveList.Clear();
            m_channelYAxisPair.Clear();
            m_channelNamePair.Clear();
            // The count restarts here and grows by one for each slot that gets an axis.
            m_SIGChannelNo = 0;
            btnFftTarget.DropDownItems.Clear();
            // The FFT target choice is cleared. Its drop-down is rebuilt below only for high-speed
            // signals.
            btnFftTarget.Tag = string.Empty;

            // Requests are collected during the loop. They are sent only after it, and only when
            // at least one axis was added.
            List<TrendChannel> listRequestChannel = new List<TrendChannel>();
            Dictionary<int, byte> dicHighSpeedSignalAddr = new Dictionary<int, byte>();
            // i is the 0-based slot index.
            for (short i = 0; i < e.lSignalChecked.Count; ++i)
            {
                // Unchecked slots and "No Signal" entries get no axis or curve. Their scale label
                // is shown as "-".
                if (e.lSignalChecked[i] && !e.lSignalName[i].Contains("No Signal"))
                {
                    #region Recalculate XAxis

                    m_SIGChannelNo++;
                    // The X window goes back to 0 to 100 whenever a channel is added.
                    pane.XAxis.Scale.Min = 0;
                    pane.XAxis.Scale.Max = 100;
                    #endregion
                    #region Recalculate YAxis
                    // Both lists were cleared above, and each slot adds one axis and one curve.
                    // The returned axis index therefore also equals the curve's index in
                    // CurveList, which drawDisplay relies on when it uses the axis number as a
                    // curve index.
                    int yAxisIndex = pane.AddYAxis(e.lSignalName[i]);
                    pane.YAxisList[yAxisIndex].Title.IsVisible = false;
                    pane.YAxisList[yAxisIndex].Tag = i;
                    // Every channel axis reports its magnitude through YAxis_ScaleTitleEvent,
                    // which updates that slot's scale text.
                    pane.YAxisList[yAxisIndex].ScaleTitleEvent += new Axis.ScaleTitleEventHandler(YAxis_ScaleTitleEvent);
                    pane.YAxisList[yAxisIndex].Scale.MagAuto = false;
                    pane.YAxisList[yAxisIndex].Scale.FontSpec.FontColor = e.lSignalColor[i];
                    pane.YAxisList[yAxisIndex].Scale.FontSpec.Size = 10;

                    // Map keys are 1-based channel numbers (i + 1), while the axis Tag holds the
                    // 0-based i. YAxis_ScaleTitleEvent passes that 0-based value to UpdateScale,
                    // the same index used for "-" below.
                    m_channelYAxisPair.Add(i + 1, yAxisIndex);
                    m_channelNamePair.Add(i + 1, e.lSignalName[i]);

                    #endregion
                    #region Add Curve
                    PointPairList plist = new PointPairList();
                    // Every curve starts with a single point at (0, 0). isCurveExist needs more
                    // than one point, so a fresh curve does not count as recorded data.
                    plist.Add(0, 0);
                    LineItem curve = pane.AddCurve(e.lSignalName[i], plist, e.lSignalColor[i], SymbolType.None);
                    // The curve is drawn against its own axis, so each signal keeps its own
                    // vertical scale.
                    curve.YAxisIndex = yAxisIndex;
                    curve.Line.Width = 2;
                    #endregion

                    if (!e.HighSpeed)
                    {
                        // get normal speed signal(trend)
                        string sTrend = e.lSignalName[i];
                        // For normal trends, only the part before ':' is sent as the trend name.
                        // The full name stays on the curve label.
                        if (e.lSignalName[i].Contains(":"))
                            sTrend = e.lSignalName[i].Substring(0, e.lSignalName[i].IndexOf(':'));

                        // The channel id is the 1-based slot number. This matches the
                        // m_channelYAxisPair keys, so returned samples can find their curve.
                        ServoAPI.app.models.DataStructure.TrendChannel trend = new ServoAPI.app.models.DataStructure.TrendChannel((int)(i + 1), sTrend, 0.0, 0, 0);
                        listRequestChannel.Add(trend);
                    }
                    else
                    {
                        // get high speed signal
                        dicHighSpeedSignalAddr.Add(i + 1, e.lHiSpdSignalAddress[i]);

                        //generate the FFT target drop down menuitem
                        ToolStripMenuItem item = new ToolStripMenuItem() { Text = string.Format("[ch#{0}] {1}", i + 1, e.lSignalName[i]) };
                        // The item text "[ch#N] name" is parsed by btnFFT_Click. It reads the
                        // digit at position 4 and the name from position 6, so the format must
                        // stay as built here.
                        btnFftTarget.DropDownItems.Add(item);
                        // Checking one target unchecks the others, and the Tag keeps the chosen
                        // text for btnFFT_Click.
                        item.Click += new EventHandler((sender0, e0) =>
                        {
                            (sender0 as ToolStripMenuItem).Checked = true;
                            btnFftTarget.Tag = (sender0 as ToolStripMenuItem).Text;
                            foreach (ToolStripMenuItem item1 in btnFftTarget.DropDownItems)
                                if (!sender0.Equals(item1)) item1.Checked = false;
                        });
                    }
                }
                else
                    scopeSetupControl1.SignalSelectionObj.UpdateScale(i, "-");
            }

            // Reads the m_SIGChannelNo just counted, together with the m_HighSpeedMode value
            // already in place before this handler's own assignments below.
            resetDisplayTimeList();
            // Run goes back to its idle image and text. Other handlers compare this text to tell
            // whether a run is active.
            RunToolStripButton.Image = global::ServoUI.Properties.Resources.Osc_Run;
            RunToolStripButton.Text = m_comResMgr.GetString("RunToolStripButton.Text");

            // 沒有訊號就disable掉 Run Button
            if (pane.YAxisList.Count == 0)
            {
                // A placeholder axis keeps the pane drawable when nothing is selected. The
                // "Disable" tag is read later by Notify to keep Run disabled after a reconnect.
                int iYAxis = pane.AddYAxis("No Signal Selected");
                // The "Disable" tag is read by Notify on reconnect, so Run stays off until signals
                // are chosen.
                RunToolStripButton.Enabled = false;
                RunToolStripButton.Tag = "Disable";
            }
            else
            {
                RunToolStripButton.Enabled = true;
                RunToolStripButton.Tag = "Run";
                #region Set Trend List
                if (!e.HighSpeed)
                {
                    // The whole trend list replaces the service's channel request in one call.
                    ServiceAPI.GetInst().SetTrend(listRequestChannel);
                    m_HighSpeedMode = false;
                }
                else
                {
                    // The previous HSC signal list is cleared first, so only the channels selected
                    // now are requested.
                    CommandManager.CmdInst.CommandHsc.ClearHSCSignalInfo();
                    // Each pair is a 1-based channel number and its high-speed signal address. The
                    // keys are unique because each slot is visited once.
                    foreach (KeyValuePair<int, byte> kvp in dicHighSpeedSignalAddr)
                        CommandManager.CmdInst.CommandHsc.SetHSCSignalInfo(kvp.Key, kvp.Value);
                    m_HighSpeedMode = true;
                }
                #endregion
            }

            for (int i = 0; i < NormalGraphControl.GraphPane.YAxisList.Count; i++)
            {
                // Only the first Y axis draws the major grid, so several axes do not stack
                // overlapping grids.
                if (i == 0)
                {
                    NormalGraphControl.GraphPane.YAxisList[i].MajorGrid.IsVisible = true;
                    NormalGraphControl.GraphPane.YAxisList[i].MajorGrid.DashOn = 2;
                    NormalGraphControl.GraphPane.YAxisList[i].MajorGrid.DashOff = 0;
                    NormalGraphControl.GraphPane.YAxisList[i].MajorGrid.Color = Color.FromArgb(50, 50, 50);
                }
                else
                {
                    NormalGraphControl.GraphPane.YAxisList[i].MajorGrid.IsVisible = false;
                }
                // All axes show their magnitude in the title text, and the multiplier stays fixed
                // rather than automatic.
                NormalGraphControl.GraphPane.YAxisList[i].Title.IsOmitMag = false;
                NormalGraphControl.GraphPane.YAxisList[i].Scale.MagAuto = false;
            }

            // AxisChange recalculates the scales from the new axes, and Invalidate repaints.
            NormalGraphControl.AxisChange();
            NormalGraphControl.Invalidate();
        }

        private void resetDisplayTimeList()
        {
            // index is how many entries of m_displayTime stay in the list. The full list is kept
            // except when full rate is used with several channels. For example, full baud and full
            // rate with 2 channels drops "20s", and 3 or more channels leave only "Initial".
            if (m_HighSpeedMode && m_SIGChannelNo > 0)
            {
                // index counts how many m_displayTime entries are kept from the start. Any baud or
                // update rate not listed keeps the full list.
                int index = 0;
                switch (_hscBaudRate)
                {
                    case HscBaudRate.Baud_450k:
                        switch (_hscTransmiteRate)
                        {
                            case HscUpdateRate.Update_HalfSampling:
                                index = m_displayTime.Count;
                                break;
                            // At full sampling rate with 450k baud, only a single channel keeps
                            // the durations. Two or more channels leave just Initial.
                            case HscUpdateRate.Update_SamplingRate:
                                if (m_SIGChannelNo == 1)
                                    index = m_displayTime.Count;
                                else
                                    index = 0;
                                break;
                            default:
                                index = m_displayTime.Count;
                                break;
                        }
                        break;
                    case HscBaudRate.Baud_625k:
                        switch (_hscTransmiteRate)
                        {
                            case HscUpdateRate.Update_HalfSampling:
                                index = m_displayTime.Count;
                                break;
                            // At full sampling rate with 625k baud, one channel keeps all
                            // durations, two channels lose the last one, and three or more leave
                            // just Initial.
                            case HscUpdateRate.Update_SamplingRate:
                                if (m_SIGChannelNo == 1)
                                    index = m_displayTime.Count;
                                else if (m_SIGChannelNo == 2)
                                    index = m_displayTime.Count - 1;
                                else
                                    index = 0;
                                break;
                            default:
                                index = m_displayTime.Count;
                                break;
                        }
                        break;
                    default:
                        index = m_displayTime.Count;
                        break;
                }

                // Replacing the items and setting SelectedIndex raises SelectedIndexChanged. When
                // idle, xAxisDuration_SelectedIndexChanged applies the new choice at once.
                xAxisDuration.Items.Clear();
                if (index == 0)
                    xAxisDuration.Items.Add(m_displayTime[0]);
                else
                {
                    for (int i = 0; i < index; ++i)
                    {
                        xAxisDuration.Items.Add(m_displayTime[i]);
                    }
                }
                
                // When durations are available, "2s" is selected by default. Otherwise the
                // selection falls back to "Initial".
                if(xAxisDuration.Items.Count > 1)
                    xAxisDuration.SelectedIndex = 1;
                else
                    xAxisDuration.SelectedIndex = 0;
            }
            else
            {
                // Outside high-speed mode, or with no channels, the full list is offered with
                // Initial selected.
                xAxisDuration.Items.Clear();
                for (int i = 0; i < m_displayTime.Count; ++i)
                {
                    xAxisDuration.Items.Add(m_displayTime[i]);
                }
                xAxisDuration.SelectedIndex = 0;
            }
        }


        private void RunToolStripButton_Click(object sender, EventArgs e)
        {
            // Nothing starts without a drive connection. The button state is left unchanged.
            if (!PageManager.GetInst().IsConnected())
            {
                MessageBox.Show("Connect to Servo drive first!");
                return;
            }

            // The settings tab is brought forward because the cursor, zoom and measurement tabs
            // are hidden below.
            scopeSetupControl1.SpecifyTabPage(ScopeSetupControl.TabPageType.SETTINGS);

            clearCursor();
            clearZoom();
            clearMeasurement();

            #region preRun
            // Which branch runs depends only on the button text. The idle label starts a run, and
            // the localized STRING_STOP label stops it.
            if (RunToolStripButton.Text.Equals(m_comResMgr.GetString("RunToolStripButton.Text")))
            {
                // The duration cannot change while running; stopRunProcess enables it again.
                xAxisDuration.Enabled = false;
                // The trigger settings are read once per run. Later changes in the trigger tab do
                // not affect a run already in progress.
                m_triggerInfo = scopeSetupControl1.TriggerObj.GetTriggerInfo();
                // The filter exists only when the trigger is enabled. Without it, every sample is
                // plotted.
                if (m_triggerInfo.Enabled) m_signalFilter = new SignalFilter(m_triggerInfo);
                else m_signalFilter = null;

                // Only high-speed runs feed the FFT, so a new high-speed run drops the old FFT
                // result and returns to the normal view.
                if (m_HighSpeedMode)
                    resetFFTGraph();

                RunToolStripButton.Image = global::ServoUI.Properties.Resources.Osc_Stop;
                RunToolStripButton.Text = PageManager.GetInst().GetMultiLanguageString("STRING_STOP");

                // This loop uses the same index for YAxisList and CurveList, matching the
                // one-curve-per-axis layout that YAxisChanged builds whenever Run is enabled. Each
                // curve is emptied, so a run starts without the initial (0, 0) point.
                for (int i = 0; i < NormalGraphControl.GraphPane.YAxisList.Count; i++)
                {
                    NormalGraphControl.GraphPane.YAxisList[i].IsVisible = true;
                    NormalGraphControl.GraphPane.CurveList[i].IsVisible = true;
                    NormalGraphControl.GraphPane.CurveList[i].Clear();

                    for (int j = 0; j < NormalGraphControl.GraphPane.YAxisList.Count; j++)
                    {
                        if (j == 0)
                        {
                            NormalGraphControl.GraphPane.YAxisList[j].MajorGrid.IsVisible = true;
                            NormalGraphControl.GraphPane.YAxisList[j].MajorGrid.DashOn = 2;
                            NormalGraphControl.GraphPane.YAxisList[j].MajorGrid.DashOff = 0;
                            NormalGraphControl.GraphPane.YAxisList[j].MajorGrid.Color = Color.FromArgb(50, 50, 50);
                        }
                        else
                        {
                            NormalGraphControl.GraphPane.YAxisList[j].MajorGrid.IsVisible = false;
                        }
                        NormalGraphControl.GraphPane.YAxisList[j].Title.IsOmitMag = false;
                        NormalGraphControl.GraphPane.YAxisList[j].Scale.MagAuto = false;
                    }
                }
                // The scale is restored after all curves are cleared, so it starts from empty
                // data.
                NormalGraphControl.RestoreScale(NormalGraphControl.GraphPane);

                // If high-speed communication cannot start, stopRunProcess returns the button,
                // tools, monitor and mode flag to the idle state.
                if (!startRunProcess())
                {
                    MessageBox.Show("Cannot start high speed communication!");
                    stopRunProcess();
                }

            }
            #endregion
            #region stopRun
            else if (RunToolStripButton.Text.Equals(PageManager.GetInst().GetMultiLanguageString("STRING_STOP")))
            {
                // A second press on the running button stops acquisition through the same path as
                // a trigger end or an error.
                stopRunProcess();
            }
            #endregion
        }

        private void resetFFTGraph()
        {
            // Restores the normal view. It disables the FFT buttons, forgets the chosen target and
            // removes the cached FFT curve. It runs on a new signal selection, on Clear, and at
            // the start of a high-speed run.
            btnFFT.Image = global::ServoUI.Properties.Resources.Osc_FFT;
            // Tag false marks the time view, which the title and point-value handlers read to
            // choose their units.
            btnFFT.Tag = false;
            btnFFT.Enabled = false;
            btnFftTarget.Enabled = false;

            // Setting this forces the next FFT press to recompute instead of showing a stale
            // result.
            m_fftEnabled = true;
            _currentFftTarget = string.Empty;
            // The FFT curve index is removed from m_channelYAxisPair together with the curve, so
            // the map never points at a curve that no longer exists.
            if (m_channelYAxisPair.ContainsKey(m_FFTChannelNo))
            {
                // This uses the FFT curve index stored under m_FFTChannelNo, which refers to
                // FftGraphControl's curves.
                FftGraphControl.GraphPane.CurveList.RemoveAt(m_channelYAxisPair[m_FFTChannelNo]);
                m_channelYAxisPair.Remove(m_FFTChannelNo);
                FftGraphControl.RestoreScale(FftGraphControl.GraphPane);
            }

            // The time graph is shown and the FFT graph hidden, since both share one panel.
            NormalGraphControl.Visible = true;
            FftGraphControl.Visible = false;
        }

        /// <summary>
        /// Only nonzero codes are recorded, and a later zero never clears an earlier error.
        /// drawDisplay checks the flag on every tick.
        /// </summary>
        private void SetResultCallback(ErrorCodeType type, uint errCode)
        {
            // Registered with the service by startRunProcess. It runs for each reported result, so
            // the latest nonzero code replaces earlier ones.
            if (errCode != 0)
            {//error occur
                _errorInfo.IsErrorOccur = true;
                _errorInfo.ErrType = type;
                _errorInfo.ErrCode = errCode;
            }
        }

        private bool startRunProcess()
        {
            // While running, the setup control and the cursor, zoom and measurement tools are
            // locked. stopRunProcess unlocks them, and only when data was recorded.
            scopeSetupControl1.Enabled = false;
            ZoomToolStripButton.Enabled = false;
            DatatoolStripButton.Enabled = false;
            SelectToolStripButton.Enabled = false;
            scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.CURSORS, false);
            scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.ZOOM, false);
            scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.MEASUREMENT, false);
            // The start is set 2 s back, matching the first read window in drawDisplay.
            m_dtRealStartTime = DateTime.Now.AddMilliseconds(-2000);
            // Because m_bDrawStart stays true after the first run, drawDisplay starts its next
            // read at m_dtRealStopTime. Setting it here makes the first tick of every run read
            // from 2 s before the start.
            m_dtRealStopTime = m_dtRealStartTime;
            // The monitor is stopped before the trend or high-speed channel starts. stopRunProcess
            // restarts it.
            PageManager.GetInst().StopMonitor();// 停止monitor 切換命令頻道

            // The callback is registered on every start. Errors raised while running land in
            // _errorInfo.
            ServiceAPI.GetInst().SetTrendMonitorCallback(SetResultCallback);
            // This is reset after the callback is registered, so an error from a previous run does
            // not stop the new one at once.
            _errorInfo.IsErrorOccur = false;
            if (!m_HighSpeedMode)
            {
                // The argument is the TYPE_MSIGNAL_SUPPORTED setting cast to bool.
                ServiceAPI.GetInst().StartTrend((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_MSIGNAL_SUPPORTED));
                // The NSC flag tells FormClosing and Notify that a normal trend is active and must
                // be stopped.
                InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_NSC_MODE, true, PageType.NONE);
            }
            else
            {
                // The HSC flag is set before communication starts. On a failed start, the caller's
                // stopRunProcess clears it again.
                InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_HSC_MODE, true, PageType.NONE);
                // Rates and the data interval are sent before starting, so communication uses the
                // current settings.
                CommandManager.CmdInst.CommandHsc.UpdateTransmitRate(_hscTransmiteRate, _hscBaudRate, _hscGetDataInterval, _currentSamplingRate);
                if (!CommandManager.CmdInst.CommandHsc.StartHighSpeedCommunication())
                {
                    // The caller shows the message and calls stopRunProcess to restore the UI.
                    return false;//Unable to start high speed communication
                }
            }
            // m_dtNow is taken after the timer starts and is the zero of the normal-mode time
            // axis.
            DrawTimer.Start();//開始更新畫面
            m_dtNow = DateTime.Now;//處理filter有用
            return true;
        }

        private void stopRunProcess()
        {
            // Undoes startRunProcess. It stops the active data source and clears its mode flag,
            // stops the timer, returns the button to idle, unlocks the tools when data exists, and
            // restarts the monitor. It is reached from the Stop button, a trigger end, an error
            // and a failed start.
            if (!m_HighSpeedMode)
            {
                ServiceAPI.GetInst().StopTrend();
                InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_NSC_MODE, false, PageType.NONE);
            }
            else
            {
                CommandManager.CmdInst.CommandHsc.StopHighSpeedCommunication();
                InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_HSC_MODE, false, PageType.NONE);
                // The FFT is offered only after a high-speed run has stopped, since it reads the
                // recorded curve.
                btnFFT.Enabled = true;
                btnFftTarget.Enabled = true;
            }
            // The timer stops after the data source, so no tick reads from a source that has
            // stopped.
            DrawTimer.Stop();

            RunToolStripButton.Image = global::ServoUI.Properties.Resources.Osc_Run;
            RunToolStripButton.Text = m_comResMgr.GetString("RunToolStripButton.Text");
            xAxisDuration.Enabled = true;
            // Cursor, zoom and measurement are re-enabled only if some curve holds more than its
            // initial point.
            if (isCurveExist()){
                SelectToolStripButton.Enabled = true;
                ZoomToolStripButton.Enabled = true;
                DatatoolStripButton.Enabled = true;
                SelectToolStripButton.BackColor = System.Drawing.SystemColors.ControlLight;
                ZoomToolStripButton.BackColor = System.Drawing.SystemColors.ControlLight;
                DatatoolStripButton.BackColor = System.Drawing.SystemColors.ControlLight;
            }
            scopeSetupControl1.Enabled = true;

            // The monitor stopped in startRunProcess is restarted here, together with the page
            // timer.
            PageManager.GetInst().StartMonitor();
            PageManager.GetInst().SetTimerState(true);

            // The test waveform restarts from its top value on the next run.
            _testdata = 2000;
        }

        public ScopeSetupControl.YAxisRange GetYAxisRange(int channelNo)
        {
            // Returns the current scale of the channel's axis. An unknown channel number gives 0
            // to 0.
            return new ScopeSetupControl.YAxisRange()
            {
                ChannelNo = channelNo,
                Minimum = m_channelYAxisPair.ContainsKey(channelNo) ? NormalGraphControl.GraphPane.YAxisList[m_channelYAxisPair[channelNo]].Scale.Min : 0,
                Maximum = m_channelYAxisPair.ContainsKey(channelNo) ? NormalGraphControl.GraphPane.YAxisList[m_channelYAxisPair[channelNo]].Scale.Max : 0
            };
        }

        //temp code for test digital scope
        double _testdata = 2000;
        /// <summary>
        /// Step of the test waveform. Starting from 2000 with a step of 10, successive reads of
        /// testdata return 2010, 2000, 1990 and so on down to -10, then 0, 10 and upward again.
        /// </summary>
        double diff = 10;
        /// <summary>
        /// This is a test triangle wave between 0 and 2000 in steps of 10. The sign of the step
        /// flips once the value leaves that range.
        /// </summary>
        double testdata
        {
            // Each read changes the stored value, so every access moves the waveform on by one
            // step.
            get
            {
                if (_testdata > 2000 || _testdata < 0)
                {
                    diff *= -1;
                }
                return _testdata += diff;
            }
        }

        /// <summary>
        /// 打開畫圖機器 drawTimer
        /// 向ServiceAPI 取得資料 畫出波形
        /// </summary>
        private void drawDisplay()
        {
            // The first tick after a run starts reads from 2 s before now. Later ticks continue
            // from the previous stop time, so intervals never overlap or leave gaps.
            m_dtRealStartTime = m_bDrawStart ? m_dtRealStopTime : DateTime.Now.AddMilliseconds(-2000);
            // Fetches the samples of one window and maps each to its curve. It converts DI/DO
            // bits, computes the X value in ms, lets the trigger filter decide whether plotting
            // continues and moves the visible window. It then redraws once, and finally checks for
            // errors raised through the service callback.
            m_dtRealStopTime = DateTime.Now;
            if (!m_bDrawStart)
            {
                m_bDrawStart = true;
            }

            // Both sources return the same TrendChannel list for the window, so the loop below
            // does not depend on the mode.
            List<TrendChannel> listTrend;
            if (!m_HighSpeedMode)
                listTrend = ServiceAPI.GetInst().GetIntervalSignal(m_dtRealStartTime, m_dtRealStopTime);
            else
                listTrend = CommandManager.CmdInst.CommandHsc.GetHSCIntervalSignal(m_dtRealStartTime, m_dtRealStopTime);

            // An empty batch skips drawing but still reaches the error check.
            if (listTrend.Count != 0)
            {
                // Set once the trigger end has been handled in this batch.
                bool bStop = false;
                // Only samples from the trigger channel update this status. Every other channel's
                // sample follows the most recent trigger-channel result in the same batch.
                SignalFilter.DataFilterStatus dataFilterStatus = SignalFilter.DataFilterStatus.FILTER_DATA_SHOW;
                foreach (TrendChannel trend in listTrend)
                {
                    // Samples for channels without a curve are skipped.
                    if (m_channelYAxisPair.ContainsKey(trend.channelId))
                    {
                        // After the trigger filter has ended, the rest of this batch is skipped
                        // from the first channel whose slot is at or below the trigger's slot
                        // (SignalIndex is the 0-based channel slot, channelId - 1).
                        if (bStop && m_triggerInfo.SignalIndex >= trend.channelId - 1)
                        {//捲動視窗完畢 filter觸發Y軸
                            break;
                        }
                        //轉換出來的值
                        double val = trend.Value;
                        #region procecess digital signal
                        // The check uses Contains, so any name with DI or DO in it counts as
                        // digital. The digit is then read at position 2 of the name.
                        if (m_channelNamePair[trend.channelId].Contains("DI") || m_channelNamePair[trend.channelId].Contains("DO"))
                        {
                            double digitalIndex = 0;
                            // The character after "DI"/"DO" is taken as a 1-based bit number. For
                            // example, "DI3" gives bit index 2 and mask 4, so the plotted value is
                            // 1 when bit 2 of the raw value is set and 0 otherwise. Names with no
                            // digit there keep the raw value.
                            if (double.TryParse(m_channelNamePair[trend.channelId].Substring(2, 1), out digitalIndex))
                            {
                                digitalIndex--;//轉換成第幾個位元
                                int chkBit = (int)Math.Pow(2, digitalIndex);
                                if (((int)trend.Value & chkBit) != 0) val = 1;
                                else val = 0;
                            }
                        }
                        #endregion

                        int yAxisNo = m_channelYAxisPair[trend.channelId];//目前Curve與Yaxis No
                        // High-speed samples carry fTime, and normal trend samples carry lTime in
                        // ticks relative to m_dtNow. Both are divided by 10000 to get ms, since a
                        // tick is 100 ns. For example, 25,000,000 ticks after m_dtNow gives 2500
                        // ms. The normal branch divides long by int, so the fraction of a ms is
                        // dropped.
                        double nextX = m_HighSpeedMode ? trend.fTime / 10000d : (trend.lTime - m_dtNow.Ticks) / 10000;//nextX
                        // 由Scale Filter決定是否繼續畫東西
                        if (m_signalFilter != null && trend.channelId - 1 == m_triggerInfo.SignalIndex)
                        {
                            // The filter receives the converted value and its X position, and its
                            // result decides whether this and later samples are drawn.
                            dataFilterStatus = m_signalFilter.ProcessData(val, nextX);
                        }

                        if (dataFilterStatus == SignalFilter.DataFilterStatus.FILTER_DATA_SHOW)
                        {//移動視窗至最後一位點
                            // Once a point comes within 10 ms of the right edge, the window moves
                            // so Max = nextX + 10 and Min = nextX - 40, a 50 ms span. For example,
                            // nextX = 95 gives Min 55 and Max 105.
                            if (nextX > NormalGraphControl.GraphPane.XAxis.Scale.Max - 10)
                            {
                                NormalGraphControl.GraphPane.XAxis.Scale.Max = (nextX / 10 + 1) * 10;
                                NormalGraphControl.GraphPane.XAxis.Scale.Min = (nextX / 10 + 1) * 10 - 50;
                            }
                            // The axis index doubles as the curve index, as set up in
                            // YAxisChanged.
                            NormalGraphControl.GraphPane.CurveList[yAxisNo].AddPoint(nextX, val);
                        }
                        else if (dataFilterStatus == SignalFilter.DataFilterStatus.FILTER_DATA_END)
                        {
                            // The button is put back to idle before stopRunProcess, which also
                            // stops the timer. No further tick runs while the message is open.
                            RunToolStripButton.Image = global::ServoUI.Properties.Resources.Osc_Run;
                            RunToolStripButton.Text = m_comResMgr.GetString("RunToolStripButton.Text");
                            RunToolStripButton.Enabled = true;
                            stopRunProcess();
                            string msg = PageManager.GetInst().GetMultiLanguageString("STRING_REACH_TRIGGER_LIMITATION");
                            MessageBox.Show(this, msg , this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            // The point that ended the trigger is still plotted, so the curve
                            // stops at the trigger limit.
                            NormalGraphControl.GraphPane.CurveList[yAxisNo].AddPoint(nextX, val);
                            bStop = true;
                            // The status is set back to SHOW so that channels after the trigger
                            // channel in this batch are still plotted, up to the break above.
                            dataFilterStatus = SignalFilter.DataFilterStatus.FILTER_DATA_SHOW;
                        }
                    }
                }
                // The lookups above go through m_channelYAxisPair, so the batch list is dropped
                // once all samples are placed.
                listTrend = null;

                // The scales are recalculated and repainted once per tick, not once per point.
                NormalGraphControl.AxisChange();
                NormalGraphControl.Invalidate();
            }
            #region Error Occur Process
            // This runs even when the batch was empty, so errors reported by the callback stop the
            // run without waiting for data.
            if (_errorInfo.IsErrorOccur)
            {
                RunToolStripButton.Image = global::ServoUI.Properties.Resources.Osc_Run;
                RunToolStripButton.Text = m_comResMgr.GetString("RunToolStripButton.Text");
                RunToolStripButton.Enabled = true;
                // The flag is not cleared here. The stopped timer keeps this block from running
                // again, and startRunProcess resets the flag for the next run.
                stopRunProcess();
                // The message key is "STRING_" plus the parsed code. When no such string exists,
                // the generic error text is used.
                string errmsg = PageManager.GetInst().GetMultiLanguageString("STRING_" + ErrorCodeParser.ParseErrorCode(_errorInfo.ErrType, _errorInfo.ErrCode));
                // GetMultiLanguageString returning null is what marks a missing key, which
                // triggers the fallback.
                if (errmsg == null) errmsg = PageManager.GetInst().GetMultiLanguageString("STRING_ERROR");
                MessageBox.Show(this, errmsg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            #endregion
        }

        /// <summary>
        /// 打開畫圖機器 DrawTimer 每1000 ms 跟AP請求要畫的資訊
        /// </summary>
        private void DrawTimer_Tick(object sender, EventArgs e)
        {
            // DrawTimer's interval is set to 1000 ms in InitializeComponent, so each call usually
            // covers about one second of samples.
            drawDisplay();
        }

        /// <summary>
        /// 恢復圖片到剛開始的樣子
        /// </summary>
        private void scaleToDefaultToolStripButton_Click(object sender, EventArgs e)
        {
            // In the FFT view only the FFT scale is restored. In the time view, cursor lines are
            // removed but Select stays usable, an active zoom brings its tab forward, the scale is
            // restored, and an open measurement tab gets the new X range.
            if (_targetGraphControl.Equals(FftGraphControl))
            {
                FftGraphControl.RestoreScale(FftGraphControl.GraphPane);
            }
            else
            {
                clearCursor(true);
                if (scopeSetupControl1.ZoomObj.CheckzoomStatus()) //if zoom is enabled, back to setting
                    scopeSetupControl1.SpecifyTabPage(ScopeSetupControl.TabPageType.ZOOM);
                NormalGraphControl.RestoreScale(NormalGraphControl.GraphPane);

                if (scopeSetupControl1.CheckTabPageVisible(ScopeSetupControl.TabPageType.MEASUREMENT))
                {
                    scopeSetupControl1.DataObj.InitialCurveGraphX(NormalGraphControl.GraphPane.XAxis.Scale.Min, NormalGraphControl.GraphPane.XAxis.Scale.Max, true);
                }
            }
        }

        /// <summary>
        /// 上下左右移軸
        /// </summary>
        private void MoveScale(object sender, SignalPositionChangedEventArgs e)
        {
            // Nothing moves until at least one signal has an axis.
            if((NormalGraphControl.GraphPane.YAxisList.Count != 0) && (m_channelYAxisPair.Count != 0))
            {
                if (e.IsXAxis || m_channelYAxisPair.ContainsKey(e.ChannelNo))    // Prevent some unknown signal.
                {
                    double Max = e.IsXAxis ? NormalGraphControl.GraphPane.XAxis.Scale.Max : NormalGraphControl.GraphPane.YAxisList[m_channelYAxisPair[e.ChannelNo]].Scale.Max;
                    double Min = e.IsXAxis ? NormalGraphControl.GraphPane.XAxis.Scale.Min : NormalGraphControl.GraphPane.YAxisList[m_channelYAxisPair[e.ChannelNo]].Scale.Min;
                    // The step is one twenty-fourth of the current span, and isMoveUp reverses it.
                    // For example, an X range of 0 to 120 gives a step of 5, so the range becomes
                    // 5 to 125, or -5 to 115 with isMoveUp.
                    double Scale = (Max - Min) / 24;
                    if (e.isMoveUp) Scale = -Scale;

                    if (e.IsXAxis)
                    {
                        NormalGraphControl.GraphPane.XAxis.Scale.Min += Scale;
                        NormalGraphControl.GraphPane.XAxis.Scale.Max += Scale;

                        // After an X move, an open measurement tab gets the new visible range.
                        if (scopeSetupControl1.CheckTabPageVisible(ScopeSetupControl.TabPageType.MEASUREMENT))
                        {
                            scopeSetupControl1.DataObj.InitialCurveGraphX(NormalGraphControl.GraphPane.XAxis.Scale.Min, NormalGraphControl.GraphPane.XAxis.Scale.Max, true);
                        }
                    }
                    else
                    {
                        NormalGraphControl.GraphPane.YAxisList[m_channelYAxisPair[e.ChannelNo]].Scale.Min += Scale;
                        NormalGraphControl.GraphPane.YAxisList[m_channelYAxisPair[e.ChannelNo]].Scale.Max += Scale;
                    }
                    NormalGraphControl.AxisChange();
                    NormalGraphControl.Invalidate();
                }
            }
        }

        private void ChangeSignalType(object sender, SignalFeatureChangedEventArgs e)
        {
            // The setup is rebuilt only on an actual mode change. A repeat of the current mode
            // changes only the stored HSC rates.
            if (m_HighSpeedMode != e.HighSpeed)
            {
                m_HighSpeedMode = e.HighSpeed;
                // The FFT and target buttons exist only for high-speed signals.
                btnFFT.Visible = e.HighSpeed;
                btnFftTarget.Visible = e.HighSpeed;
                // The ASDB2 model never shows the parameter editor.
                if (TargetDriveModel == DriveProductModel.ASDB2)
                    resetParameterEditor(false);
                else
                    resetParameterEditor(e.HighSpeed);
                // The button goes back to idle. The "Disable" tag keeps Notify from enabling it on
                // reconnect until YAxisChanged runs.
                RunToolStripButton.Image = global::ServoUI.Properties.Resources.Osc_Run;
                // After a mode change Run stays disabled until signals are chosen again in
                // YAxisChanged.
                RunToolStripButton.Enabled = false;
                RunToolStripButton.Text = m_comResMgr.GetString("RunToolStripButton.Text");
                RunToolStripButton.Tag = "Disable";
            }
            // The HSC rates are stored even when the mode is unchanged, since they limit the
            // duration list.
            _hscTransmiteRate = e.HscUpdateRate;
            _hscBaudRate = e.HscBaudRate;
            _hscGetDataInterval = e.HscGetDataInterval;
            resetDisplayTimeList();
        }

        public void ChangeScaleRange(object sender, SignalScaleRangeChangedEventArgs e)
        {
            // sender is cast to int and used as an m_channelYAxisPair key. Channels without an
            // axis are ignored.
            int channelNo = (int)sender;
            if (m_channelYAxisPair.ContainsKey(channelNo))
            {
                NormalGraphControl.GraphPane.YAxisList[m_channelYAxisPair[channelNo]].Scale.Min = e.Minimum;
                NormalGraphControl.GraphPane.YAxisList[m_channelYAxisPair[channelNo]].Scale.Max = e.Maximum;
                NormalGraphControl.AxisChange();
                NormalGraphControl.Invalidate();
            }
        }

        /// <summary>
        /// 清除螢幕上的圖片
        /// </summary>
        private void ClearToolStripButton_Click(object sender, EventArgs e)
        {
            //clear FFT Graph
            resetFFTGraph();
            // Clear resets every tool as well as the data.
            clearCursor();
            clearZoom();
            clearMeasurement();
            foreach (LineItem li in NormalGraphControl.GraphPane.CurveList)
            {
                // Clear removes every point, including the initial (0, 0), so isCurveExist is
                // false afterwards.
                li.Clear();
            }
            NormalGraphControl.RestoreScale(NormalGraphControl.GraphPane);
            // The settings tab comes forward, since the other tool tabs were just hidden.
            scopeSetupControl1.SpecifyTabPage(ScopeSetupControl.TabPageType.SETTINGS);
        }

        /// <summary>
        /// 關閉表單 需要stop 高速或一般取樣
        /// </summary>
        private void OscilloscopeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            #region stop run
            // Only the acquisition belonging to the current mode is checked. Each one is stopped
            // only if its InfoCenter flag shows it active, and the monitor is restarted after it.
            if (!m_HighSpeedMode)
            {
                if (InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_NSC_MODE))
                {
                    ServiceAPI.GetInst().StopTrend();
                    InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_NSC_MODE, false, PageType.NONE);
                    PageManager.GetInst().StartMonitor();
                }
            }
            else
            {
                if (InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE))
                {
                    CommandManager.CmdInst.CommandHsc.StopHighSpeedCommunication();
                    InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_HSC_MODE, false, PageType.NONE);
                    PageManager.GetInst().StartMonitor();
                }

                // Test mode is checked only in high-speed mode. When active, it is turned off and
                // its settings are reset before the form closes.
                if (InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_OSC_TEST_MODE))
                {
                    CommandManager.CmdInst.DisableTestMode(this);
                    uC_TestMode1.ResetSettings();
                }
            }
            #endregion
            // The HSC-enabled flag is cleared on close in either mode.
            if (InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE_ENABLED))
                InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_HSC_MODE_ENABLED, false, PageType.NONE);
        }

        public override void Notify(object sender, NotifyInfo info)
        {
            // Reacts to app-wide notifications: connection changes, engineering mode, test mode
            // and product changes.
            switch (info.Type)
            {
                case NotificationInfoType.TYPE_CONNECTION:
                    // On disconnect, the active data source is stopped and its flag cleared, the
                    // editor tools are disabled in high-speed mode, and the timer stops.
                    // stopRunProcess is not called, so the tool buttons keep their current state.
                    if (!(bool)info.Data) //not connected any more
                    {
                        RunToolStripButton.Enabled = false;
                        scopeSetupControl1.Enabled = true;
                        RunToolStripButton.Image = global::ServoUI.Properties.Resources.Osc_Run;
                        RunToolStripButton.Text = m_comResMgr.GetString("RunToolStripButton.Text");

                        if (!m_HighSpeedMode)
                        {
                            if (InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_NSC_MODE))
                            {
                                ServiceAPI.GetInst().StopTrend();
                                InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_NSC_MODE, false, PageType.NONE);
                            }

                        }
                        else
                        {
                            // When the timeout flag is set, test mode is turned off on disconnect.
                            if ((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_TIMEOUT_FLAG))
                            {
                                CommandManager.CmdInst.DisableTestMode(this);
                            }

                            if (InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE))
                            {
                                CommandManager.CmdInst.CommandHsc.StopHighSpeedCommunication();
                                InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_HSC_MODE, false, PageType.NONE);
                            }
                            RefreshToolStripButton.Enabled = false;
                            WriteToolStripButton.Enabled = false;
                            uC_TestMode1.Enabled = false;
                            uC_TestMode1.SetDisplayOffline();
                        }
                        DrawTimer.Stop();
                    }
                    else //connected
                    {
                        // Run is re-enabled on reconnect only when signals were selected, which is
                        // when the Tag is not "Disable".
                        if (!RunToolStripButton.Tag.Equals("Disable"))
                            RunToolStripButton.Enabled = true;
                        else
                            RunToolStripButton.Enabled = false;
                        // Reconnecting revalidates the high-speed options in the setup control.
                        scopeSetupControl1.ValidateHsc();

                        // In high-speed mode, the parameter editor and test mode become usable
                        // again.
                        if (m_HighSpeedMode)
                        {
                            RefreshToolStripButton.Enabled = true;
                            WriteToolStripButton.Enabled = true;
                            uC_TestMode1.Enabled = true;
                            uC_TestMode1.SetDisplayOffline();
                        }
                    }
                    break;
                case NotificationInfoType.TYPE_ENGINEERING:
                    scopeSetupControl1.ValidateEngMode();
                    break;
                case NotificationInfoType.TYPE_OSC_TEST_MODE:
                    if ((bool)info.Data)
                    {
                        // The TYPE_DISCONNECTED setting decides whether test mode's editor tools
                        // are enabled.
                        if ((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED))
                        {
                            RefreshToolStripButton.Enabled = false;
                            WriteToolStripButton.Enabled = false;
                            uC_TestMode1.Enabled = false;
                            uC_TestMode1.SetDisplayOffline();
                        }
                        else //online
                        {
                            RefreshToolStripButton.Enabled = true;
                            WriteToolStripButton.Enabled = true;
                            uC_TestMode1.Enabled = true;
                            uC_TestMode1.SetDisplayOffline();
                        }
                    }
                    else
                    {
                        // When test mode is turned off and the timeout flag is set, test mode is
                        // also disabled on the drive side.
                        if ((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_TIMEOUT_FLAG))
                        {
                            CommandManager.CmdInst.DisableTestMode(this);
                        }
                    }
                    break;
                case NotificationInfoType.TYPE_PRODUCT_CHANGED:
                    // A product change resets the service's channels and reloads the sampling rate
                    // before the setup control revalidates its high-speed options.
                    ServiceAPI.GetInst().ResetChannel();
                    // When the setting is missing, the sampling rate falls back to 10000.
                    object st = InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SAMPLING_FREQUENCY);
                    if (st != null)
                        _currentSamplingRate = (int)st;
                    else _currentSamplingRate = 10000;
                    scopeSetupControl1.SignalSelectionObj.SetSamplingRate(_currentSamplingRate);
                    scopeSetupControl1.ValidateHsc();
                    break;
            }
        }

        private void tbHighSpeedDuration_Validated(object sender, EventArgs e)
        {
            // Worked cases: "" gives 20, "abc" fails to parse and leaves 0, which the range check
            // turns into 20, "75" gives 20, and "30" gives 30.
            short newvalue=0;
            if (tbHighSpeedDuration.Text == "")
            {
                tbHighSpeedDuration.Text = "20";
                newvalue = 20;
            }
            else if (!short.TryParse(tbHighSpeedDuration.Text, out newvalue))
            {
                tbHighSpeedDuration.Text = "20";
            }
            // The duration must be 1 to 60. Empty, non-numeric or out-of-range input becomes 20.
            if (newvalue > 60 || newvalue <= 0)
            {
                newvalue = 20;
                tbHighSpeedDuration.Text = "20";
            }
            m_highSpeedTime = newvalue;
        }

        private void btnFFT_Click(object sender, EventArgs e)
        {
            // Tag true means the FFT view is showing, so this press returns to the time view.
            if ((bool)btnFFT.Tag)
            {
                btnFFT.Image = global::ServoUI.Properties.Resources.Osc_FFT;
                btnFFT.Tag = false;
                btnFftTarget.Enabled = true;
                ClearToolStripButton.Enabled = true;
                ZoomToolStripButton.Enabled = true;
                SelectToolStripButton.Enabled = true;
                // The cursor tab comes back only if cursor lines were on when the FFT view opened.
                if (NormalGraphControl.IsShowCursorLine)    // Recover cursor
                    scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.CURSORS, true); 
                DatatoolStripButton.Enabled = true;
                // A Data button left in its pressed colour means measurement was open, so its tab
                // is shown again.
                if (DatatoolStripButton.BackColor != SystemColors.ControlLight)  // Recover measurement
                    scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.MEASUREMENT, true); 
                // Scale to Default acts on the time graph again.
                _targetGraphControl = NormalGraphControl;
                NormalGraphControl.Visible = true;
                FftGraphControl.Visible = false;
            }
            else
            {
                // With no target chosen, a single candidate is picked automatically. With several
                // candidates, the drop-down opens and the FFT view is not entered.
                string selectedFftTarget = btnFftTarget.Tag.ToString();
                // btnFftTarget.Tag holds the text of the checked target. YAxisChanged sets it to
                // empty on each new selection.
                if (selectedFftTarget.Equals(string.Empty))
                {
                    if (btnFftTarget.DropDownItems.Count == 1)
                    {
                        selectedFftTarget = btnFftTarget.DropDownItems[0].Text;
                        (btnFftTarget.DropDownItems[0] as ToolStripMenuItem).Checked = true;
                        m_fftEnabled = true;
                    }
                    else
                    {
                        btnFftTarget.ShowDropDown();
                        return;
                    }
                }
                else if (!selectedFftTarget.Equals(_currentFftTarget))
                    m_fftEnabled = true;

                _currentFftTarget = selectedFftTarget;

                btnFFT.Image = global::ServoUI.Properties.Resources.Osc_FFT_Pressed;
                // Tag true switches the title and point-value handlers to Hz.
                btnFFT.Tag = true;
                btnFftTarget.Enabled = false; 
                ClearToolStripButton.Enabled = false;
                SelectToolStripButton.Enabled = false;
                scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.CURSORS, false);
                ZoomToolStripButton.Enabled = false;
                scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.ZOOM, false);
                DatatoolStripButton.Enabled = false;
                scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.MEASUREMENT, false);
                // Scale to Default now acts on the FFT graph.
                _targetGraphControl = FftGraphControl;

                // The FFT is recomputed only after a reset or a change of target. Otherwise the
                // cached FFT curve is shown again.
                if (m_fftEnabled)
                {
                    m_fftEnabled = false;
                    GraphPane normalPane = NormalGraphControl.GraphPane;
                    GraphPane fftPane = FftGraphControl.GraphPane;
                    // The target text has the form "[ch#N] name", so character 4 is the channel
                    // digit N. For example, "[ch#3] Speed" gives 3. Only one digit is read, which
                    // means the text form supports channels 1 to 9.
                    int selectedIndex = m_channelYAxisPair[Convert.ToInt32(_currentFftTarget.Substring(4, 1))];

                    int num;

                    // Any previous FFT curve is removed by its stored index before the new one is
                    // added, so the pane holds at most one FFT curve.
                    if (m_channelYAxisPair.ContainsKey(m_FFTChannelNo))
                    {
                        fftPane.CurveList.RemoveAt(m_channelYAxisPair[m_FFTChannelNo]);
                        m_channelYAxisPair.Remove(m_FFTChannelNo);
                    }
                    // num is the number of recorded points on the chosen curve. Run clears each
                    // curve, so after a run it holds only samples.
                    num = (int)normalPane.CurveList[selectedIndex].Points.Count;

                    // The sample count is rounded up to a power of two and the rest is padded with
                    // zeros. For example, 1000 points gives exponent 10 and 1024 slots, with the
                    // last 24 set to 0.
                    UInt32 exponent = (UInt32)Math.Ceiling(Math.Log(num, 2));
                    FFT fft = new FFT();
                    // fft.init takes the exponent, preparing a transform of 2^exponent points.
                    fft.init(exponent);
                    int num1 = (int)Math.Pow(2, exponent);
                    // x receives the samples as real parts, and numArray starts as all-zero
                    // imaginary parts.
                    double[] x = new double[(int)num1];
                    double[] numArray = new double[(int)num1];
                    System.Array.Clear(x, 0, (int)num1);
                    System.Array.Clear(numArray, 0, (int)num1);
                    for (int i = 0; i < num; i++)
                    {
                        x[i] = normalPane.CurveList[selectedIndex].Points[i].Y;
                    }
                    
                    // Afterwards, x and numArray are read back as the real and imaginary part of
                    // each bin, so the result is written into the arrays passed in.
                    fft.run(x, numArray, false);


                    fftPane.YAxis.Title.IsVisible = false;
                    // Substring(6) skips "[ch#N]" and leaves the leading space and the signal name
                    // for the title.
                    fftPane.Title.Text = string.Format("FFT ({0})", _currentFftTarget.Substring(6));
                    fftPane.Title.FontSpec.FontColor = Color.Blue;
                    PointPairList pointPairLists = new PointPairList();
                    double num2 = (double)0;
                    // The bin spacing is the effective sample rate divided by the FFT length. Half
                    // rate halves the sample rate. For example, 10000 Hz over 1024 points gives
                    // bins about 9.77 Hz apart.
                    num2 = _hscTransmiteRate == HscUpdateRate.Update_HalfSampling ? _currentSamplingRate / 2 : _currentSamplingRate;
                    // In the half-rate case the division is between integers. For example, 10001
                    // becomes 5000 before the bin spacing is taken.
                    double totalNumber = num2 / (double)num1;
                    for (int i = 0; i < num1; i++)
                    {
                        // The Y value is power: (re² + im²) / N for each bin. All N bins are
                        // plotted, not only the lower half.
                        pointPairLists.Add(totalNumber * (double)i, (x[i] * x[i] + numArray[i] * numArray[i]) / (double)num1);
                    }
                    // The count is read before AddCurve, so it equals the index of the curve about
                    // to be added. Key m_FFTChannelNo in this map therefore points into
                    // FftGraphControl's curve list, not the normal pane's.
                    m_channelYAxisPair.Add(m_FFTChannelNo, (int)fftPane.CurveList.Count);
                    // The curve has an empty label, so its hover text starts with "(".
                    LineItem lineItem = fftPane.AddCurve("", pointPairLists, Color.Blue, SymbolType.None);
                    lineItem.Line.Width = 2; 
                    FftGraphControl.AxisChange();
                    FftGraphControl.Invalidate();
                }
                // The FFT graph is shown whether it was just computed or cached.
                FftGraphControl.Visible = true;
                NormalGraphControl.Visible = false;
            }
        }

        private void imageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Saves only the time-domain graph as an image.
            NormalGraphControl.SaveAs();
        }

        private void textToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Writes the normal graph's curves as CSV: a header of "Time," and the channel names,
            // then one row per point index with the time first and each channel's Y after, each
            // field followed by a comma.
            SaveFileDialog objSave = new SaveFileDialog();
            objSave.Filter = "CSV files(*.csv) | *.csv";
            objSave.RestoreDirectory = true;
            int index = 0;
            if (objSave.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The row count comes from curve 0 and applies to every channel.
                index = NormalGraphControl.GraphPane.CurveList.Count > 0 ? NormalGraphControl.GraphPane.CurveList[0].Points.Count : 0;
                try
                {
                    using (StreamWriter objWriter = new StreamWriter(objSave.OpenFile()))
                    {
                        if (objWriter != null)
                        {
                            string txt = "Time,";
                            // The CSV header lists each channel name, and m_FFTChannelNo is left
                            // out.
                            foreach (int channelNo in m_channelNamePair.Keys)
                            {
                                if (channelNo != m_FFTChannelNo)
                                {
                                    txt += m_channelNamePair[channelNo] + ",";
                                }
                            }
                            objWriter.WriteLine(txt);
                            for (int i = 0; i < index; ++i)
                            {
                                txt = string.Empty;
                                foreach (int channelNo in m_channelNamePair.Keys)
                                {
                                    // The time column is taken from the first channel listed in
                                    // each row.
                                    if (txt.Equals(string.Empty))
                                        txt = NormalGraphControl.GraphPane.CurveList[m_channelYAxisPair[channelNo]].Points[i].X.ToString() + ",";
                                    if (channelNo != m_FFTChannelNo)
                                        txt += NormalGraphControl.GraphPane.CurveList[m_channelYAxisPair[channelNo]].Points[i].Y.ToString() + ",";
                                }
                                objWriter.WriteLine(txt);
                            }
                            objWriter.Close();
                        }
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void SelectToolStripButton_Click(object sender, EventArgs e)
        {
            // The button colour toggles on every press, even when no cursor can be shown.
            SelectToolStripButton.BackColor = SelectToolStripButton.BackColor == System.Drawing.SystemColors.ControlLight ? System.Drawing.SystemColors.ButtonShadow : System.Drawing.SystemColors.ControlLight;
            // Cursors are toggled only when recorded data exists and no run is active. Otherwise
            // the settings tab comes forward.
            if (isCurveExist() && RunToolStripButton.Text.Equals(m_comResMgr.GetString("RunToolStripButton.Text")))
            {
                if (NormalGraphControl.IsShowCursorLine)
                {
                    NormalGraphControl.IsShowCursorLine = false;
                    NormalGraphControl.RemoveCursorLine(NormalGraphControl.GraphPane);
                    scopeSetupControl1.SpecifyTabPage(ScopeSetupControl.TabPageType.SETTINGS);
                    scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.CURSORS, false);
                }
                else
                {
                    NormalGraphControl.IsShowCursorLine = true;
                    NormalGraphControl.StartCursorLine(NormalGraphControl.GraphPane);
                    scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.CURSORS, true);
                    scopeSetupControl1.SpecifyTabPage(ScopeSetupControl.TabPageType.CURSORS);
                }
                // The cursor tab's positions are reset after every toggle.
                scopeSetupControl1.CursorObj.ResetCursors();
            }
            else
            {
                scopeSetupControl1.SpecifyTabPage(ScopeSetupControl.TabPageType.SETTINGS);
            }
        }

        /// <summary>
        /// check if there is any curve on the screen
        /// </summary>
        /// <returns>true of false</returns>
        private bool isCurveExist()
        {
            // Each curve starts with one (0, 0) point, so only a curve with two or more points
            // counts. A run that recorded a single sample also reads as no data.
            bool exist=false;
            for (int i = 0; i < NormalGraphControl.GraphPane.CurveList.Count; i++)
            {
                if (NormalGraphControl.GraphPane.CurveList[i].Points.Count > 1)
                {
                    exist = true; break;
                }
            }
            return exist;
        }

        public override void RefreshLanguage()
        {
            // The listed controls and containers are passed to the base form's language refresh.
            // The setup control and test mode control then refresh their own text.
            List<object> lstSpecifyControls = new List<object>()
            {
                this,
                SaveAsToolStripButton,
                ScaleToDefaultToolStripButton,
                ClearToolStripButton,
                lblDuraionUnit,
                SelectToolStripButton,
                RunToolStripButton,
                EditTabPage,
                TestModeTabPage,
                RefreshToolStripButton,
                WriteToolStripButton,
                ParameterName,
                ParameterValue,
                ZoomToolStripButton,
                DatatoolStripButton
            };
            List<Control> lstContainers = new List<Control>()
            {
                this,
                toolStrip1,
                scopeSetupControl1,
                toolStrip2
            };
            RefreshLanguage(lstSpecifyControls, lstContainers);
            scopeSetupControl1.RefreshLanguage();
            uC_TestMode1.RefreshLanguage(uC_TestMode1);
        }

        private void tbHighSpeedDuration_MouseDown(object sender, MouseEventArgs e)
        {

        }

        public override void ControlMouseClick(object sender, MouseEventArgs e)
        {
            base.ControlMouseClick(sender, e);
        }

        #region Zoom ToolStripButton

        /// <summary>
        /// Event handler of cursor movement.
        /// </summary>
        private void CursorDataChanged(object sender, int CursorNo, List<PointD> pt)
        {
            // Cursor numbers below 7 are ignored, and only the higher ones raise the warning.
            if (CursorNo < 7) return;
            // The warning carries only the cursor number. Location and CursorSettle are fixed at
            // 0.
            var e = new CursorMovedEventArgs();

            e.Location = 0;
            e.CursorSettle = 0; 
            e.CursorNo = CursorNo;
            scopeSetupControl1.CursorObj.DisplayCursorwarning(sender, e);
        }

        /// <summary>
        /// Event handler of cursor info changed.
        /// </summary>
        private void CursorInfoChanged(object sender, CursorInfoChangedEventArgs e)
        {
            // Check new CursorList before deploy
            bool isCursorEnabled = false;
            // With no cursor checked, the cursor list is hidden and the settings are left
            // unchanged.
            for (int i = 0; i < e.CursorList.Count; i++)
                if (e.CursorList[i]) { isCursorEnabled = true; break; }

            // The new cursor choice, move action, curve and list are applied only when at least
            // one cursor is on.
            if (isCursorEnabled)
            {
                NormalGraphControl.IsShowCursorList = true;
                NormalGraphControl.GraphPane.CursorSetting.SetCurve = e.SetCurve;
                NormalGraphControl.GraphPane.CursorSetting.MoveAction = e.MoveAction;
                NormalGraphControl.GraphPane.CursorSetting.CursorList = e.CursorList;
                // A style change needs the cursor lines rebuilt, so they are removed and started
                // again.
                if (NormalGraphControl.GraphPane.CursorSetting.CursorStyle != e.CursorStyle)
                {
                    NormalGraphControl.GraphPane.CursorSetting.CursorStyle = e.CursorStyle;
                    NormalGraphControl.RemoveCursorLine(NormalGraphControl.GraphPane);
                    NormalGraphControl.StartCursorLine(NormalGraphControl.GraphPane);
                    NormalGraphControl.IsShowCursorLine = true;
                }

                // removeCurve asks for the cursor lines to be rebuilt even when the style is
                // unchanged.
                if (e.removeCurve)
                {
                    NormalGraphControl.RemoveCursorLine(NormalGraphControl.GraphPane);
                    NormalGraphControl.StartCursorLine(NormalGraphControl.GraphPane);
                }
            }
            else
            {
                NormalGraphControl.IsShowCursorList = false;
            }
        }

        /// <summary>
        /// Event handler of cursor color change.
        /// </summary>
        private void CursorColorChanged(object sender, CursorColorChangedEventArgs e)
        {
            // Only the stored colour changes here.
            NormalGraphControl.GraphPane.CursorSetting.CursorColor = e.CursorColor;
        }

        private bool checkCurveDataRange(CursorMovedEventArgs e)
        {
            // Checks whether a cursor position lies inside the data. It takes the first shown
            // cursor channel, or channel 0, as the reference.
            int? index = null;

            // find the fist display cursor channel
            for (int i = 0; i < NormalGraphControl.GraphPane.CursorSetting.CursorList.Count; i++)
            {
                if (NormalGraphControl.GraphPane.CursorSetting.CursorList[i])
                {
                    index = i;
                    break;
                }
            }

            // With no cursor shown, channel 0 is used.
            if (!index.HasValue)
                index = 0;

            // get the curve info
            int num = NormalGraphControl.GraphPane.CurveList[index.Value].Points.Count;
            // The end of the time range is the X of the last point on the first shown cursor
            // channel, or channel 0 when none is shown.
            double endTime = NormalGraphControl.GraphPane.CurveList[index.Value].Points[num - 1].X;


            // The same index selects both the reference curve and its Y axis. Styles other than 0
            // and 1 always pass.
            switch (NormalGraphControl.GraphPane.CursorSetting.CursorStyle)
            {
                // Time cursors must lie between the left edge and the last sample. Amplitude
                // cursors must lie within the axis range.
                case 0://time cursor
                    if (e.Location < NormalGraphControl.GraphPane.XAxis.Scale.Min || e.Location > endTime)
                        return false;
                    break;
                case 1://amp cursor
                    if (e.Location < NormalGraphControl.GraphPane.YAxisList[index.Value].Scale.Min || e.Location > NormalGraphControl.GraphPane.YAxisList[index.Value].Scale.Max)
                        return false;
                    break;
            }
            return true;
        }

        /// <summary>
        /// Event handler of time duration change.
        /// </summary>
        private void xAxisDuration_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The duration is applied only while idle, since the Run button text shows the Run
            // label only when stopped.
            if (RunToolStripButton.Text.Equals(m_comResMgr.GetString("RunToolStripButton.Text")))
            {
                // The choice takes effect only while stopped. During a run the box is disabled by
                // RunToolStripButton_Click.
                if (xAxisDuration.SelectedIndex != 0)
                {
                    // The text before 's' is read as seconds. For example, "15s" gives 15, and
                    // Dtime is set to 15000 ms. Index 0 is "Initial", which turns the fixed
                    // duration off.
                    string[] arrStr = xAxisDuration.Items[xAxisDuration.SelectedIndex].ToString().Split('s');
                    string strTime = arrStr[0];
                    int iTime = Convert.ToInt32(strTime) * 1000;
                    NormalGraphControl.GraphPane.XAxis.Dtime = iTime;
                    NormalGraphControl.GraphPane.XAxis.IsDisplaytime = true;
                }
                else
                {
                    NormalGraphControl.GraphPane.XAxis.Dtime = 0;
                    NormalGraphControl.GraphPane.XAxis.IsDisplaytime = false;
                }
            }
        }

        private void ZoomToolStripButton_Click(object sender, EventArgs e)
        {
            // Entering zoom marks the button pressed, blocks FFT and opens the zoom tab. Leaving
            // it refills the curves from the zoom control's saved data and resets zoom state.
            if (!scopeSetupControl1.ZoomObj.CheckzoomStatus())
            {
                ZoomToolStripButton.BackColor = System.Drawing.SystemColors.ButtonShadow; ;
                btnFFT.Enabled = false;
                scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.ZOOM, true);
                StartZoom();
            }
            else
            {
                ZoomToolStripButton.BackColor = System.Drawing.SystemColors.ControlLight;
                btnFFT.Enabled = true;
                // Leaving zoom restores the full data kept by the zoom control into the curves, in
                // the same order.
                for (int i = 0; i < NormalGraphControl.GraphPane.CurveList.Count; i++)
                {
                    NormalGraphControl.GraphPane.CurveList[i].Clear();
                }
                CurveList zoomCurve;
                scopeSetupControl1.ZoomObj.GetCurvedata(out zoomCurve);
                // When the zoom control holds no curves, the graph curves stay empty.
                if (zoomCurve.Count > 0)
                {
                    for (int i = 0; i < zoomCurve.Count; i++)
                    {
                        for (int j = 0; j < zoomCurve[i].Points.Count; j++)
                            NormalGraphControl.GraphPane.CurveList[i].AddPoint(zoomCurve[i].Points[j].X, zoomCurve[i].Points[j].Y);
                    }
                }

                for (int i = 0; i < NormalGraphControl.GraphPane.YAxisList.Count; i++)
                {
                    NormalGraphControl.GraphPane.YAxisList[i].IsVisible = true;
                    NormalGraphControl.GraphPane.YAxisList[i].MajorGrid.IsVisible = false;
                }
                // Axis 0 gets the grid back after zoom.
                NormalGraphControl.GraphPane.YAxisList[0].MajorGrid.IsVisible = true;
            
                // Zoom state and measurement statistics are cleared before the scale is restored.
                scopeSetupControl1.ZoomObj.clearZoom();
                scopeSetupControl1.DataObj.ClearStatisticalData();
                NormalGraphControl.RestoreScale(NormalGraphControl.GraphPane);
                scopeSetupControl1.SpecifyTabPage(ScopeSetupControl.TabPageType.SETTINGS);
                scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.ZOOM, false);
                // clearCursor(true) keeps the Select button usable after leaving zoom.
                clearCursor(true);   // Clear cursor after restore scale
            }
        }

        /// <summary>
        /// Event Handler of zoom.
        /// </summary>
        private void SlidingZoomDataInfo(object sender, SlidingZoomDataEventArgs e)
        {
            // Applies a zoom window sent by the zoom control. The X and X2 ranges come from dx,
            // each checked channel's Y range comes from dy, and the curves are refilled from
            // e.Curves.
            GraphPane myPane = NormalGraphControl.GraphPane;
            //clean cursor
            if (e.CursorCheckedList.Count == 0)
            {
                // An empty checked list only brings the settings tab forward.
                scopeSetupControl1.SpecifyTabPage(ScopeSetupControl.TabPageType.SETTINGS);
            }
            else
            {
                // Cursor lines are removed during a sliding zoom, but Select stays enabled.
                SelectToolStripButton.Enabled = true;
                if (NormalGraphControl.IsShowCursorLine)
                {
                    NormalGraphControl.IsShowCursorLine = false;
                    NormalGraphControl.RemoveCursorLine(NormalGraphControl.GraphPane);
                    scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.CURSORS, false);
                    SelectToolStripButton.BackColor = System.Drawing.SystemColors.ControlLight;
                }
                for (int i = 0; i < myPane.YAxisList.Count; i++)
                {
                    myPane.YAxisList[i].MajorGrid.IsVisible = false;
                }
                // Equal bounds are set as given instead of being ordered by Min and Max.
                if (e.dx[0] == e.dx[1])
                {
                    myPane.XAxis.Scale.Min = e.dx[0];
                    myPane.XAxis.Scale.Max = e.dx[0];
                }
                else
                {
                    // Unequal bounds are ordered, so dx may arrive in either order.
                    myPane.XAxis.Scale.Min = Math.Min(e.dx[0], e.dx[1]);
                    myPane.XAxis.Scale.Max = Math.Max(e.dx[0], e.dx[1]);
                }
                if (e.dx[2] == e.dx[3])
                {
                    myPane.X2Axis.Scale.Min = e.dx[2];
                    myPane.X2Axis.Scale.Max = e.dx[2];
                }
                else
                {
                    myPane.X2Axis.Scale.Min = Math.Min(e.dx[2], e.dx[3]);
                    myPane.X2Axis.Scale.Max = Math.Max(e.dx[2], e.dx[3]);
                }
                // The same index i selects the checked flag, the Y axis and the curve, so the zoom
                // data must follow the pane's order.
                bool bsetY1 = false;
                // The first checked channel owns the major grid, and only checked channels get the
                // zoomed Y range.
                for (int i = 0; i < e.CursorCheckedList.Count; i++)
                {
                   
                    if (e.CursorCheckedList[i] && !bsetY1)
                    {
                        myPane.YAxisList[i].MajorGrid.IsVisible = true;
                        bsetY1 = true;
                    }
                    else
                    {
                        myPane.YAxisList[i].MajorGrid.IsVisible = false;
                    }
                    if (e.CursorCheckedList[i])
                    {
                        if (e.dy[0][i] == e.dy[1][i])
                        {
                            myPane.YAxisList[i].Scale.Min = e.dy[0][i];
                            myPane.YAxisList[i].Scale.Max = e.dy[0][i];
                        }
                        else
                        {
                            myPane.YAxisList[i].Scale.Min = Math.Min(e.dy[0][i], e.dy[1][i]);
                            myPane.YAxisList[i].Scale.Max = Math.Max(e.dy[0][i], e.dy[1][i]);
                        }
                    }
                }

                if (myPane.Y2AxisList.Count > 0)
                {
                    for (int i = 0; i < myPane.Y2AxisList.Count; i++)
                    {
                        // Y2 axes are matched to the checked flags by index too.
                        if (e.CursorCheckedList[i])
                        {
                            if (e.dy[2][i] == e.dy[3][i])
                            {
                                myPane.Y2AxisList[i].Scale.Min = e.dy[2][i];
                                myPane.Y2AxisList[i].Scale.Max = e.dy[2][i];
                            }
                            else
                            {
                                myPane.Y2AxisList[i].Scale.Min = Math.Min(e.dy[2][i], e.dy[3][i]);
                                myPane.Y2AxisList[i].Scale.Max = Math.Max(e.dy[2][i], e.dy[3][i]);
                            }
                        }
                    }
                }

                //redraw the information form CurveList(data accord)
                for (int i = 0; i < e.Curves.Count; i++)
                    myPane.CurveList[i].Clear();

                // Curves are filled again from the zoom data, and only for checked channels.
                for (int i = 0; i < e.CursorCheckedList.Count; i++)
                {
                    // Curves of unchecked channels stay empty after the clear above.
                    if (e.CursorCheckedList[i])
                    {
                        for (int j = 0; j < e.Curves[i].Points.Count; j++)
                            myPane.CurveList[i].AddPoint(e.Curves[i].Points[j].X, e.Curves[i].Points[j].Y);
                    }
                }
#region chk for zoom out
                // Unchecked channels also lose their visible axis.
                for (int i = 0; i < e.Curves.Count; i++)
                {
                    if (e.CursorCheckedList[i])
                        myPane.YAxisList[i].IsVisible = true;
                    else
                        myPane.YAxisList[i].IsVisible = false;
                }
#endregion

                // The cursor list mirrors the checked channels, so cursors follow the zoomed
                // signals.
                NormalGraphControl.GraphPane.CursorSetting.CursorList = e.CursorCheckedList;
                if (scopeSetupControl1.ZoomObj.CheckzoomStatus())
                {
                    scopeSetupControl1.CursorObj.Setupcurveindex(0, e);
                }
                NormalGraphControl.AxisChange();
                NormalGraphControl.Invalidate();
                // A closed measurement tab leaves the Data button enabled and unpressed. An open
                // one gets the new X range.
                if (!scopeSetupControl1.CheckTabPageVisible(ScopeSetupControl.TabPageType.MEASUREMENT))
                {
                    DatatoolStripButton.Enabled = true;
                    DatatoolStripButton.BackColor = SystemColors.ControlLight;
                    scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.MEASUREMENT, false);
                }
                else
                {
                    scopeSetupControl1.DataObj.InitialCurveGraphX(NormalGraphControl.GraphPane.XAxis.Scale.Min, NormalGraphControl.GraphPane.XAxis.Scale.Max, true);
                }
            }
        }

        private void resetMainScreen(List<bool> enabledSignalList)
        {
            // Raised by the zoom control to reset the screen. It empties every curve, sets axis
            // visibility from enabledSignalList, removes cursor lines, refreshes an open
            // measurement tab and restores the scale.
            SelectToolStripButton.Enabled = false;
            SelectToolStripButton.BackColor = SystemColors.ControlLight;

            //set the right axis status
            for (int i = 0; i < NormalGraphControl.GraphPane.CurveList.Count; i++)
            {
                NormalGraphControl.GraphPane.CurveList[i].Clear();
                // enabledSignalList must have an entry for each curve index.
                NormalGraphControl.GraphPane.YAxisList[i].IsVisible = enabledSignalList[i];
            }

            if (NormalGraphControl.IsShowCursorLine)
            {
                NormalGraphControl.IsShowCursorLine = false;
                NormalGraphControl.RemoveCursorLine(NormalGraphControl.GraphPane);
                scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.CURSORS, false);
            }
            // Update measurement table.
            if (scopeSetupControl1.CheckTabPageVisible(ScopeSetupControl.TabPageType.MEASUREMENT))
            {
                scopeSetupControl1.DataObj.InitialCurveGraph(NormalGraphControl.GraphPane.CurveList);
                scopeSetupControl1.DataObj.InitialCurveGraphX(NormalGraphControl.GraphPane.XAxis.Scale.Min, NormalGraphControl.GraphPane.XAxis.Scale.Max, true);
            }
            NormalGraphControl.RestoreScale(NormalGraphControl.GraphPane);
            NormalGraphControl.AxisChange();
            NormalGraphControl.Invalidate();
        }
        #endregion

        #region EditToolStripButton
        private void setParameterEditingPageStatus(bool enabled)
        {
            // Opening or closing the editor is a collapse of splitContainer2's side panel.
            splitContainer2.Panel2Collapsed = !enabled;
            // Leaving the editor leaves its test mode tab: JOG and position are turned off and the
            // jog settings read on entry are written back.
            if (!enabled && InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_OSC_TEST_MODE))
            {
                // The position thread is stopped before test mode is disabled and the display
                // reset.
                uC_TestMode1.TerminatePositionThread();
                CommandManager.CmdInst.DisableTestMode(this);
                uC_TestMode1.SetDisplayOffline();
                uC_TestMode1.ResetSettings();
            }
            // This is deferred until the collapse change has been processed, so Refresh, test mode
            // set-up and resize see the new layout.
            this.BeginInvoke((MethodInvoker)(() =>
            {
                if (enabled)
                {
                    // Opening the editor reloads the parameter grid, initializes test mode and
                    // raises the test mode notification.
                    btnRefresh_Click(null, null);
                    uC_TestMode1.Initialize();
                    InfoCenter.GetInst().SetInfo(this, NotificationInfoType.TYPE_OSC_TEST_MODE, true);
                }
                OscilloscopeForm_Resize(null, null);
            }));
        }

        string cellBeforeEdit = string.Empty;
        private void dgvEditParameters_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Runs before editing and records the cell's current text for CellEndEdit.
            object o = (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            // The value before editing is kept so an invalid entry can be restored.
            if (o == null) cellBeforeEdit = string.Empty;
            else cellBeforeEdit = o.ToString();
        }

        private void dgvEditParameters_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            // An emptied cell is rejected and its earlier text restored.
            if (dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null)
            {
                string msg = PageManager.GetInst().GetMultiLanguageString("STRING_INPUT_INVALID");
                MessageBox.Show(this, msg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = cellBeforeEdit;
                return;
            }
            string val = dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
            // An unchanged value does nothing. For example, typing "42" marks the cell red, bold
            // and italic and queues 42 for that row, while "abc" shows a warning and restores the
            // old text.
            if (cellBeforeEdit != val)
            {
                int n;
                if (int.TryParse(val, out n))
                {
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = System.Drawing.Color.Red;
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.Font = new Font(this.Font, FontStyle.Bold | FontStyle.Italic);
                    // Pending writes are keyed by row index. Only values that parse as int are
                    // queued, and a later edit of the same row replaces the earlier value.
                    _parameterChanges[e.RowIndex] = n;
                }
                else
                {
                    string msg = PageManager.GetInst().GetMultiLanguageString("STRING_INPUT_INVALID");
                    MessageBox.Show(this, msg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = cellBeforeEdit;
                }
            }
        }

        /// <summary>
        /// Pending parameter writes: grid row index to the new int value. WriteToolStripButton
        /// sends them, and Refresh discards them.
        /// </summary>
        Dictionary<int, int> _parameterChanges = new Dictionary<int, int>();
        private void btnSaveChanges_Click(object sender, EventArgs e)
        {
            int val=0;
            // The parameter name comes from column 0 of each pending row.
            foreach (int rowIdx in _parameterChanges.Keys)
            {
                string paramName = dgvEditParameters.Rows[rowIdx].Cells[0].Value.ToString();
                val = _parameterChanges[rowIdx];
                bool ok = false;
                // When high-speed communication is stopped, the parameter is written through the
                // normal path. Otherwise it is written over HSC with a 40 ms pause between writes.
                if (ServoAPI.app.models.GlobalValues.HighSpeedCommStop)
                {
                    if (PageManager.GetInst().WriteParameters(paramName, new int[] { val }) == ParameterWriteResult.Success)
                        ok = true;
                }
                else
                {
                    if (CommandManager.CmdInst.CommandHsc.WriteHscParameter(paramName, val))
                        ok = true;
                    // The pause runs on the UI thread for every HSC write. For example, five
                    // pending changes hold the form for about 200 ms.
                    System.Threading.Thread.Sleep(40);
                }

                if (ok)
                {
                    // A successful write drops the pending red styling.
                    dgvEditParameters.Rows[rowIdx].Cells[1].Style.ForeColor = Color.Black;
                    dgvEditParameters.Rows[rowIdx].Cells[1].Style.Font = new Font(this.Font, FontStyle.Regular);
                }
                else
                {
                    object o = dgvEditParameters.Rows[rowIdx].Cells[1].Value;
                    // A failed write keeps the red styling and appends " !" to the shown value.
                    dgvEditParameters.Rows[rowIdx].Cells[1].Value = (o == null) ? "!" : (o.ToString() + " !");
                }
            }
            // All pending changes are dropped after the attempt, including failed ones.
            _parameterChanges.Clear();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Pending edits are discarded, since the values are about to be reloaded.
            _parameterChanges.Clear();
            // Outside HSC mode the rows are rebuilt from the editable list. In HSC mode the
            // existing rows are kept and each value is read live, waiting 40 ms before every read.
            if (!InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE))
            {                
                dgvEditParameters.Rows.Clear();
                // The argument is the TYPE_DISCONNECTED setting. In HSC mode the call below passes
                // true.
                Dictionary<string, string> dicPara = ServiceAPI.GetInst().GetHscEditableParameters((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED));
                foreach (string key in dicPara.Keys)
                    dgvEditParameters.Rows.Add(key, dicPara[key]);
            }
            else
            {
                // In HSC mode, rows are loaded only when the grid is empty. After that, only their
                // values are read.
                if (dgvEditParameters.Rows.Count == 0)
                {
                    Dictionary<string, string> dicPara = ServiceAPI.GetInst().GetHscEditableParameters(true);
                    foreach (string key in dicPara.Keys)
                        dgvEditParameters.Rows.Add(key, dicPara[key]);
                }

                foreach (DataGridViewRow row in dgvEditParameters.Rows)
                {
                    string paramName = row.Cells[0].Value.ToString();
                    int val = 0;
                    System.Threading.Thread.Sleep(40);
                    if (CommandManager.CmdInst.CommandHsc.ReadHscParameter(paramName, out val))
                    {
                        row.Cells[1].Value = val.ToString();
                    }
                    else
                    {
                        // A failed read keeps the old text with " !" appended.
                        row.Cells[1].Value = row.Cells[1].Value + " !";
                    }
                    // Styles are reset after each read, so no cell keeps the pending-edit look.
                    row.Cells[1].Style.ForeColor = Color.Black;
                    row.Cells[1].Style.Font = new Font(this.Font, FontStyle.Regular);
                }
            }
        }

        #endregion

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
        }

        private void DatatoolStripButton_Click(object sender, EventArgs e)
        {
            // Toggles the measurement tab. Opening it hands the curves to the measurement control,
            // clears old statistics and sets the visible X range.
            if (scopeSetupControl1.CheckTabPageVisible(ScopeSetupControl.TabPageType.MEASUREMENT))
            {
                DatatoolStripButton.BackColor = SystemColors.ControlLight;
                scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.MEASUREMENT, false);
                scopeSetupControl1.SpecifyTabPage(ScopeSetupControl.TabPageType.SETTINGS);
            }
            else
            {
                DatatoolStripButton.BackColor = SystemColors.ButtonShadow;
                scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.MEASUREMENT, true);
                scopeSetupControl1.SpecifyTabPage(ScopeSetupControl.TabPageType.MEASUREMENT);
                scopeSetupControl1.DataObj.InitialCurveGraph(NormalGraphControl.GraphPane.CurveList);
                scopeSetupControl1.DataObj.ClearStatisticalData();
                scopeSetupControl1.DataObj.InitialCurveGraphX(NormalGraphControl.GraphPane.XAxis.Scale.Min, NormalGraphControl.GraphPane.XAxis.Scale.Max, true);
            }
        }

        /// <summary>
        /// Start use zoomIn.
        /// </summary>
        private void StartZoom()
        {
            // Zoom and cursors work only on recorded data while stopped.
            if (isCurveExist() && RunToolStripButton.Text.Equals(m_comResMgr.GetString("RunToolStripButton.Text")))
            {
                // An active zoom only brings its tab forward. Otherwise cursors are removed with
                // Select kept usable, measurement is cleared, and the curves are handed to the
                // zoom control.
                if (scopeSetupControl1.ZoomObj.CheckzoomStatus())
                {
                    scopeSetupControl1.SpecifyTabPage(ScopeSetupControl.TabPageType.ZOOM);
                }
                else
                {
                    clearCursor(true);
                    clearMeasurement();
                    scopeSetupControl1.ZoomObj.InitialCurveGraph(NormalGraphControl.GraphPane.CurveList);
                    NormalGraphControl.AxisChange();
                    NormalGraphControl.Invalidate();
                    scopeSetupControl1.SpecifyTabPage(ScopeSetupControl.TabPageType.ZOOM);
                }
            }
            else
            {
                scopeSetupControl1.SpecifyTabPage(ScopeSetupControl.TabPageType.SETTINGS);
            }
        }

        /// <summary>
        /// clear the status of cursor and button
        /// </summary>
        private void clearCursor(bool isCursorEnabled = false)
        {
            // Removes the cursor lines if shown, resets the cursor tab, hides it and unpresses
            // Select.
            if (NormalGraphControl.IsShowCursorLine)
            {
                NormalGraphControl.IsShowCursorLine = false;
                NormalGraphControl.RemoveCursorLine(NormalGraphControl.GraphPane);
                // 255 with null clears the curve index used by the cursor tab.
                scopeSetupControl1.CursorObj.Setupcurveindex(255, null);
                scopeSetupControl1.CursorObj.ResetCursors();
            }
            scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.CURSORS, false);
            SelectToolStripButton.BackColor = System.Drawing.SystemColors.ControlLight;
            // The Select button stays usable only when the caller passes true.
            SelectToolStripButton.Enabled = isCursorEnabled;
        }

        /// <summary>
        /// clear the status of zoom and button
        /// </summary>
        private void clearZoom()
        {
            // Ends any active zoom, hides its tab and disables the Zoom button. stopRunProcess and
            // leaving the FFT view enable it again.
            if (scopeSetupControl1.ZoomObj.CheckzoomStatus())
            {
                scopeSetupControl1.ZoomObj.clearZoom();
            }
            scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.ZOOM, false);
            ZoomToolStripButton.BackColor = System.Drawing.SystemColors.ControlLight;
            ZoomToolStripButton.Enabled = false;
        }

        /// <summary>
        /// clear the status of measurement and button
        /// </summary>
        private void clearMeasurement()
        {
            // Clears statistics, hides the measurement tab and disables the Data button until
            // stopRunProcess or a zoom enables it.
            scopeSetupControl1.DataObj.ClearStatisticalData();
            scopeSetupControl1.SetTabPageVisible(ScopeSetupControl.TabPageType.MEASUREMENT, false);
            DatatoolStripButton.BackColor = System.Drawing.SystemColors.ControlLight;
            DatatoolStripButton.Enabled = false;
        }
        #region Parameter Editor

        /// <summary>
        /// Controller of ToolStrpButton for EditToolStripButton and related form elements.
        /// </summary>
        private void resetParameterEditor(bool isVisible = true)
        {
            // Tag false marks the editor closed, and btnParameterEditor_Click flips it from there.
            // Closing through setParameterEditingPageStatus also ends test mode.
            btnParameterEditor.BackColor = System.Drawing.SystemColors.ControlLight;
            btnParameterEditor.Tag = false;
            btnParameterEditor.Visible = isVisible;
            btnParameterEditor.Enabled = isVisible;
            setParameterEditingPageStatus(false);
        }

        private void btnParameterEditor_Click(object sender, EventArgs e)
        {
            btnParameterEditor.BackColor = btnParameterEditor.BackColor == System.Drawing.SystemColors.ControlLight ? System.Drawing.SystemColors.ButtonShadow : System.Drawing.SystemColors.ControlLight;
            // The Tag and the button colour toggle together, so the colour shows whether the
            // editor is open.
            btnParameterEditor.Tag = !(bool)btnParameterEditor.Tag;

            setParameterEditingPageStatus((bool)btnParameterEditor.Tag);
        }

        /// <summary>
        /// Event handler of horizontal scroll bar drag done.
        /// </summary>
        private void hScrollDone(object sender, ScrollBar scrollBar, ZoomState oldState, ZoomState newState)
        {
            // After a scroll, an open measurement tab gets the new visible X range.
            if (scopeSetupControl1.CheckTabPageVisible(ScopeSetupControl.TabPageType.MEASUREMENT))
            {
                scopeSetupControl1.DataObj.InitialCurveGraphX(NormalGraphControl.GraphPane.XAxis.Scale.Min, NormalGraphControl.GraphPane.XAxis.Scale.Max, true);
            }
        }

        /// <summary>
        /// Event handler of mouse zoom done.
        /// </summary>
        private void NormalGraphControl_ZoomEvent(LitGraphControl sender, ZoomState oldState, ZoomState newState)
        {
            if (scopeSetupControl1.CheckTabPageVisible(ScopeSetupControl.TabPageType.MEASUREMENT))
            {
                // A wheel zoom updates the measurement X range with false, and a box zoom updates
                // it with true.
                if (newState.Type == ZoomState.StateType.WheelZoom)
                {
                    scopeSetupControl1.DataObj.InitialCurveGraphX(NormalGraphControl.GraphPane.XAxis.Scale.Min, NormalGraphControl.GraphPane.XAxis.Scale.Max, false);
                }
                else if (newState.Type == ZoomState.StateType.Zoom)
                {
                    scopeSetupControl1.DataObj.InitialCurveGraphX(NormalGraphControl.GraphPane.XAxis.Scale.Min, NormalGraphControl.GraphPane.XAxis.Scale.Max, true);
                }
            }
        }
        #endregion

        /// <summary>
        /// This is set from SetResultCallback and read on each DrawTimer tick.
        /// </summary>
        private class ErrorInfo
        {
            public bool IsErrorOccur { get; set; }
            public ErrorCodeType ErrType { get; set; }
            public uint ErrCode { get; set; }
        }

        #region Windows Form Designer generated code

        private ScopeSetupControl scopeSetupControl1;
        private SplitContainer splitContainer1;
        private ToolStrip toolStrip1;
        private ToolStripButton RunToolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Timer DrawTimer;
        private ToolStripButton ScaleToDefaultToolStripButton;
        private ToolStripButton ClearToolStripButton;
        private ToolStripTextBox tbHighSpeedDuration;
        private ToolStripLabel lblDuraionUnit;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripDropDownButton SaveAsToolStripButton;
        private ToolStripMenuItem imageToolStripMenuItem;
        private ToolStripMenuItem textToolStripMenuItem;
        private ToolStripButton SelectToolStripButton;
        private ToolStripComboBox xAxisDuration;
        private ToolStripLabel toolStripLabel1;
        private SplitContainer splitContainer2;
        private ToolStripButton ZoomToolStripButton;
        private DataGridView dgvEditParameters;
        private TabControl tabControl;
        private TabPage EditTabPage;
        private TabPage TestModeTabPage;
        private UC_TestMode uC_TestMode1;
        private ToolStrip toolStrip2;
        private ToolStripButton RefreshToolStripButton;
        private ToolStripButton WriteToolStripButton;
        private DataGridViewTextBoxColumn ParameterName;
        private DataGridViewTextBoxColumn ParameterValue;
        private ToolStripButton btnFFT;
        private ToolStripButton AddToolStripButton;
        private ToolStripButton DeleteToolStripButton;
        private ToolStripButton DatatoolStripButton;
        private LitGraphControl FftGraphControl;
        private ToolStripButton btnParameterEditor;
        private ToolStripDropDownButton btnFftTarget;

        private IContainer components = null;

        /// <summary>
        /// The components container holds DrawTimer, so disposing it also disposes the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree. splitContainer2's first panel holds splitContainer1, with both
        /// graphs stacked above the fixed-size setup panel. Its second panel holds the tab control
        /// with the parameter grid and test mode. DrawTimer is set to 1000 ms, and btnFFT.Tag
        /// starts as false for the handlers that cast it to bool. Layout and text come from
        /// resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OscilloscopeForm));
            this.splitContainer1 = new SplitContainer();
            this.FftGraphControl = new LitGraphControl();
            this.NormalGraphControl = new LitGraphControl();
            this.scopeSetupControl1 = new ScopeSetupControl();
            this.splitContainer2 = new SplitContainer();
            this.tabControl = new TabControl();
            this.EditTabPage = new TabPage();
            this.toolStrip2 = new ToolStrip();
            this.AddToolStripButton = new ToolStripButton();
            this.DeleteToolStripButton = new ToolStripButton();
            this.WriteToolStripButton = new ToolStripButton();
            this.RefreshToolStripButton = new ToolStripButton();
            this.dgvEditParameters = new DataGridView();
            this.ParameterName = new DataGridViewTextBoxColumn();
            this.ParameterValue = new DataGridViewTextBoxColumn();
            this.TestModeTabPage = new TabPage();
            this.uC_TestMode1 = new UC_TestMode();
            this.toolStrip1 = new ToolStrip();
            this.RunToolStripButton = new ToolStripButton();
            this.btnFFT = new ToolStripButton();
            this.btnFftTarget = new ToolStripDropDownButton();
            this.btnParameterEditor = new ToolStripButton();
            this.tbHighSpeedDuration = new ToolStripTextBox();
            this.lblDuraionUnit = new ToolStripLabel();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.SaveAsToolStripButton = new ToolStripDropDownButton();
            this.imageToolStripMenuItem = new ToolStripMenuItem();
            this.textToolStripMenuItem = new ToolStripMenuItem();
            this.ScaleToDefaultToolStripButton = new ToolStripButton();
            this.ClearToolStripButton = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.SelectToolStripButton = new ToolStripButton();
            this.xAxisDuration = new ToolStripComboBox();
            this.toolStripLabel1 = new ToolStripLabel();
            this.ZoomToolStripButton = new ToolStripButton();
            this.DatatoolStripButton = new ToolStripButton();
            this.DrawTimer = new System.Windows.Forms.Timer(this.components);
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.EditTabPage.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            ((ISupportInitialize)(this.dgvEditParameters)).BeginInit();
            this.TestModeTabPage.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = FixedPanel.Panel2;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.BackColor = SystemColors.ControlLight;
            this.splitContainer1.Panel1.Controls.Add(this.FftGraphControl);
            this.splitContainer1.Panel1.Controls.Add(this.NormalGraphControl);
            this.splitContainer1.Panel2.Controls.Add(this.scopeSetupControl1);
            this.splitContainer1.SplitterMoved += new SplitterEventHandler(this.splitContainer1_SplitterMoved);
            // 
            // FftGraphControl
            // 
            this.FftGraphControl.IsShowCursorList = false;
            resources.ApplyResources(this.FftGraphControl, "FftGraphControl");
            this.FftGraphControl.Name = "FftGraphControl";
            this.FftGraphControl.ScrollGrace = 0;
            this.FftGraphControl.ScrollMaxX = 0;
            this.FftGraphControl.ScrollMaxY = 0;
            this.FftGraphControl.ScrollMaxY2 = 0;
            this.FftGraphControl.ScrollMinX = 0;
            this.FftGraphControl.ScrollMinY = 0;
            this.FftGraphControl.ScrollMinY2 = 0;
            // 
            // NormalGraphControl
            // 
            this.NormalGraphControl.BackColor = Color.FromArgb(20, 20, 20);
            this.NormalGraphControl.IsShowCursorList = false;
            resources.ApplyResources(this.NormalGraphControl, "NormalGraphControl");
            this.NormalGraphControl.Name = "NormalGraphControl";
            this.NormalGraphControl.ScrollGrace = 0;
            this.NormalGraphControl.ScrollMaxX = 0;
            this.NormalGraphControl.ScrollMaxY = 0;
            this.NormalGraphControl.ScrollMaxY2 = 0;
            this.NormalGraphControl.ScrollMinX = 0;
            this.NormalGraphControl.ScrollMinY = 0;
            this.NormalGraphControl.ScrollMinY2 = 0;
            this.NormalGraphControl.MouseClick += new MouseEventHandler(this.ControlMouseClick);
            // 
            // scopeSetupControl1
            // 
            resources.ApplyResources(this.scopeSetupControl1, "scopeSetupControl1");
            this.scopeSetupControl1.Name = "scopeSetupControl1";
            this.scopeSetupControl1.MouseClick += new MouseEventHandler(this.ControlMouseClick);
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer1);
            this.splitContainer2.Panel2.Controls.Add(this.tabControl);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.EditTabPage);
            this.tabControl.Controls.Add(this.TestModeTabPage);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // EditTabPage
            // 
            this.EditTabPage.Controls.Add(this.toolStrip2);
            this.EditTabPage.Controls.Add(this.dgvEditParameters);
            resources.ApplyResources(this.EditTabPage, "EditTabPage");
            this.EditTabPage.Name = "EditTabPage";
            // 
            // toolStrip2
            // 
            this.toolStrip2.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new ToolStripItem[] {
            this.AddToolStripButton,
            this.DeleteToolStripButton,
            this.WriteToolStripButton,
            this.RefreshToolStripButton});
            resources.ApplyResources(this.toolStrip2, "toolStrip2");
            this.toolStrip2.Name = "toolStrip2";
            // 
            // AddToolStripButton
            // 
            this.AddToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.AddToolStripButton.Image = global::ServoUI.Properties.Resources.Osc_AddParameter;
            resources.ApplyResources(this.AddToolStripButton, "AddToolStripButton");
            this.AddToolStripButton.Name = "AddToolStripButton";
            // 
            // DeleteToolStripButton
            // 
            this.DeleteToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.DeleteToolStripButton.Image = global::ServoUI.Properties.Resources.Osc_DeleteParameter;
            resources.ApplyResources(this.DeleteToolStripButton, "DeleteToolStripButton");
            this.DeleteToolStripButton.Name = "DeleteToolStripButton";
            // 
            // WriteToolStripButton
            // 
            this.WriteToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.WriteToolStripButton.Image = global::ServoUI.Properties.Resources.Parameters_Write;
            resources.ApplyResources(this.WriteToolStripButton, "WriteToolStripButton");
            this.WriteToolStripButton.Name = "WriteToolStripButton";
            this.WriteToolStripButton.Click += new EventHandler(this.btnSaveChanges_Click);
            // 
            // RefreshToolStripButton
            // 
            this.RefreshToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.RefreshToolStripButton.Image = global::ServoUI.Properties.Resources.Parameters_Refresh;
            resources.ApplyResources(this.RefreshToolStripButton, "RefreshToolStripButton");
            this.RefreshToolStripButton.Name = "RefreshToolStripButton";
            this.RefreshToolStripButton.Click += new EventHandler(this.btnRefresh_Click);
            // 
            // dgvEditParameters
            // 
            this.dgvEditParameters.AllowUserToAddRows = false;
            this.dgvEditParameters.AllowUserToDeleteRows = false;
            this.dgvEditParameters.AllowUserToResizeRows = false;
            this.dgvEditParameters.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvEditParameters.Columns.AddRange(new DataGridViewColumn[] {
            this.ParameterName,
            this.ParameterValue});
            resources.ApplyResources(this.dgvEditParameters, "dgvEditParameters");
            this.dgvEditParameters.Name = "dgvEditParameters";
            this.dgvEditParameters.RowHeadersVisible = false;
            this.dgvEditParameters.RowTemplate.Height = 24;
            this.dgvEditParameters.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvEditParameters.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.dgvEditParameters_CellBeginEdit);
            this.dgvEditParameters.CellEndEdit += new DataGridViewCellEventHandler(this.dgvEditParameters_CellEndEdit);
            // 
            // ParameterName
            // 
            this.ParameterName.FillWeight = 70F;
            resources.ApplyResources(this.ParameterName, "ParameterName");
            this.ParameterName.Name = "ParameterName";
            this.ParameterName.ReadOnly = true;
            this.ParameterName.Resizable = DataGridViewTriState.True;
            this.ParameterName.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // ParameterValue
            // 
            resources.ApplyResources(this.ParameterValue, "ParameterValue");
            this.ParameterValue.Name = "ParameterValue";
            this.ParameterValue.Resizable = DataGridViewTriState.True;
            this.ParameterValue.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // TestModeTabPage
            // 
            this.TestModeTabPage.Controls.Add(this.uC_TestMode1);
            resources.ApplyResources(this.TestModeTabPage, "TestModeTabPage");
            this.TestModeTabPage.Name = "TestModeTabPage";
            this.TestModeTabPage.UseVisualStyleBackColor = true;
            // 
            // uC_TestMode1
            // 
            this.uC_TestMode1.BackColor = SystemColors.ActiveCaption;
            resources.ApplyResources(this.uC_TestMode1, "uC_TestMode1");
            this.uC_TestMode1.Name = "uC_TestMode1";
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = SystemColors.ControlLight;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.RunToolStripButton,
            this.btnFFT,
            this.btnFftTarget,
            this.btnParameterEditor,
            this.tbHighSpeedDuration,
            this.lblDuraionUnit,
            this.toolStripSeparator1,
            this.SaveAsToolStripButton,
            this.ScaleToDefaultToolStripButton,
            this.ClearToolStripButton,
            this.toolStripSeparator2,
            this.SelectToolStripButton,
            this.xAxisDuration,
            this.toolStripLabel1,
            this.ZoomToolStripButton,
            this.DatatoolStripButton});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.MouseClick += new MouseEventHandler(this.ControlMouseClick);
            // 
            // RunToolStripButton
            // 
            this.RunToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.RunToolStripButton, "RunToolStripButton");
            this.RunToolStripButton.Image = global::ServoUI.Properties.Resources.Osc_Run;
            this.RunToolStripButton.Name = "RunToolStripButton";
            this.RunToolStripButton.Click += new EventHandler(this.RunToolStripButton_Click);
            // 
            // btnFFT
            // 
            this.btnFFT.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnFFT, "btnFFT");
            this.btnFFT.Image = global::ServoUI.Properties.Resources.Osc_FFT;
            this.btnFFT.Name = "btnFFT";
            this.btnFFT.Tag = false;
            this.btnFFT.Click += new EventHandler(this.btnFFT_Click);
            // 
            // btnFftTarget
            // 
            this.btnFftTarget.DisplayStyle = ToolStripItemDisplayStyle.None;
            resources.ApplyResources(this.btnFftTarget, "btnFftTarget");
            this.btnFftTarget.Name = "btnFftTarget";
            // 
            // btnParameterEditor
            // 
            this.btnParameterEditor.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnParameterEditor.Image = global::ServoUI.Properties.Resources.Parameters_Edit;
            resources.ApplyResources(this.btnParameterEditor, "btnParameterEditor");
            this.btnParameterEditor.Name = "btnParameterEditor";
            this.btnParameterEditor.Click += new EventHandler(this.btnParameterEditor_Click);
            // 
            // tbHighSpeedDuration
            // 
            this.tbHighSpeedDuration.Name = "tbHighSpeedDuration";
            resources.ApplyResources(this.tbHighSpeedDuration, "tbHighSpeedDuration");
            this.tbHighSpeedDuration.Validated += new EventHandler(this.tbHighSpeedDuration_Validated);
            this.tbHighSpeedDuration.MouseDown += new MouseEventHandler(this.tbHighSpeedDuration_MouseDown);
            // 
            // lblDuraionUnit
            // 
            this.lblDuraionUnit.Name = "lblDuraionUnit";
            resources.ApplyResources(this.lblDuraionUnit, "lblDuraionUnit");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // SaveAsToolStripButton
            // 
            this.SaveAsToolStripButton.DropDownItems.AddRange(new ToolStripItem[] {
            this.imageToolStripMenuItem,
            this.textToolStripMenuItem});
            this.SaveAsToolStripButton.Image = global::ServoUI.Properties.Resources.Osc_SaveAs;
            resources.ApplyResources(this.SaveAsToolStripButton, "SaveAsToolStripButton");
            this.SaveAsToolStripButton.Name = "SaveAsToolStripButton";
            // 
            // imageToolStripMenuItem
            // 
            this.imageToolStripMenuItem.Name = "imageToolStripMenuItem";
            resources.ApplyResources(this.imageToolStripMenuItem, "imageToolStripMenuItem");
            this.imageToolStripMenuItem.Click += new EventHandler(this.imageToolStripMenuItem_Click);
            // 
            // textToolStripMenuItem
            // 
            this.textToolStripMenuItem.Name = "textToolStripMenuItem";
            resources.ApplyResources(this.textToolStripMenuItem, "textToolStripMenuItem");
            this.textToolStripMenuItem.Click += new EventHandler(this.textToolStripMenuItem_Click);
            // 
            // ScaleToDefaultToolStripButton
            // 
            this.ScaleToDefaultToolStripButton.Image = global::ServoUI.Properties.Resources.Osc_Restore;
            resources.ApplyResources(this.ScaleToDefaultToolStripButton, "ScaleToDefaultToolStripButton");
            this.ScaleToDefaultToolStripButton.Name = "ScaleToDefaultToolStripButton";
            this.ScaleToDefaultToolStripButton.Click += new EventHandler(this.scaleToDefaultToolStripButton_Click);
            // 
            // ClearToolStripButton
            // 
            this.ClearToolStripButton.Image = global::ServoUI.Properties.Resources.Osc_ClearScreen;
            resources.ApplyResources(this.ClearToolStripButton, "ClearToolStripButton");
            this.ClearToolStripButton.Name = "ClearToolStripButton";
            this.ClearToolStripButton.Click += new EventHandler(this.ClearToolStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // SelectToolStripButton
            // 
            resources.ApplyResources(this.SelectToolStripButton, "SelectToolStripButton");
            this.SelectToolStripButton.Image = global::ServoUI.Properties.Resources.Osc_Cursors;
            this.SelectToolStripButton.Name = "SelectToolStripButton";
            this.SelectToolStripButton.Click += new EventHandler(this.SelectToolStripButton_Click);
            // 
            // xAxisDuration
            // 
            this.xAxisDuration.Alignment = ToolStripItemAlignment.Right;
            resources.ApplyResources(this.xAxisDuration, "xAxisDuration");
            this.xAxisDuration.Name = "xAxisDuration";
            this.xAxisDuration.SelectedIndexChanged += new EventHandler(this.xAxisDuration_SelectedIndexChanged);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Alignment = ToolStripItemAlignment.Right;
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // ZoomToolStripButton
            // 
            resources.ApplyResources(this.ZoomToolStripButton, "ZoomToolStripButton");
            this.ZoomToolStripButton.Image = global::ServoUI.Properties.Resources.Osc_Zoom;
            this.ZoomToolStripButton.Name = "ZoomToolStripButton";
            this.ZoomToolStripButton.Click += new EventHandler(this.ZoomToolStripButton_Click);
            // 
            // DatatoolStripButton
            // 
            resources.ApplyResources(this.DatatoolStripButton, "DatatoolStripButton");
            this.DatatoolStripButton.Image = global::ServoUI.Properties.Resources.Osc_Measurement;
            this.DatatoolStripButton.Name = "DatatoolStripButton";
            this.DatatoolStripButton.Click += new EventHandler(this.DatatoolStripButton_Click);
            // 
            // DrawTimer
            // 
            this.DrawTimer.Interval = 1000;
            this.DrawTimer.Tick += new EventHandler(this.DrawTimer_Tick);
            // 
            // OscilloscopeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.splitContainer2);
            this.Name = "OscilloscopeForm";
            this.FormClosing += new FormClosingEventHandler(this.OscilloscopeForm_FormClosing);
            this.Resize += new EventHandler(this.OscilloscopeForm_Resize);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.EditTabPage.ResumeLayout(false);
            this.EditTabPage.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            ((ISupportInitialize)(this.dgvEditParameters)).EndInit();
            this.TestModeTabPage.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
