using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LitGraph;
using ServoUI;
using ServoUI.app.views;
using ServoUI.app.views.LitGraph;
using ServoUI.app.views.Scope;
using Xunit;
using static ServoTests.ProgramFixture;

namespace ServoTests
{
    /// <summary>
    /// Monitor > Scope against the stand-in drive, as a user runs it: connected through the setup
    /// panel's manual connection (ProgramFixture.Connect), signals picked per channel, Run and
    /// Stop, then the page's tools on the capture. Each test closes the scope and goes offline.
    /// </summary>
    [Collection("program"), Trait("Category", "Program")]
    public class ScopeTests : IDisposable
    {
        /// <summary>
        /// The same DC bus signal is listed under one name among the high-speed signals and under
        /// another among the normal-speed ones.
        /// </summary>
        const string HscDcBus = "[05] DC bus voltage [V]", DcBus = "DcBus: DC bus voltage [V]";
        readonly ProgramFixture program;
        readonly OscilloscopeForm scope;

        /// <summary>
        /// ProgramFixture.Connect first goes offline, so each test starts from a fresh connection.
        /// </summary>
        public ScopeTests(ProgramFixture fixture)
        {
            program = fixture;
            program.Connect();
            program.Menu("Monitor", "Scope");
            scope = program.Page<OscilloscopeForm>();
        }

        /// <summary>
        /// Reset closes the dialogs and the scope page and disconnects, which is the state the next
        /// constructor expects.
        /// </summary>
        public void Dispose() => program.Reset();

        /// <summary>
        /// These properties read private fields of the page by reflection, so they follow the
        /// page's field names.
        /// </summary>
        ScopeSetupControl Setup => F<ScopeSetupControl>(scope, "scopeSetupControl1");
        LitGraphControl Graph => F<LitGraphControl>(scope, "NormalGraphControl");
        ToolStripButton Button(string name) => F<ToolStripButton>(scope, name);
        /// <summary>
        /// Copies the curve's points on the UI thread into a list, so the test can read them on its
        /// own thread.
        /// </summary>
        List<PointPair> Points(int curve, LitGraphControl graph = null) =>
            program.Ui(() => { IPointList p = (graph ?? Graph).GraphPane.CurveList[curve].Points; return Enumerable.Range(0, p.Count).Select(i => p[i]).ToList(); });

        /// <summary>Picks the capture mode and one signal on the given channel (1-based).</summary>
        void Pick(bool highSpeed, int channel, string signal) => program.Ui(() =>
        {
            // The page keeps one checkbox and one signal combo per channel in lists; channel n
            // uses index n - 1.
            SignalSelectionPageControl page = Setup.SignalSelectionObj;
            F<RadioButton>(page, highSpeed ? "rbHighSpeed" : "rbNormal").Checked = true;
            F<List<CheckBox>>(page, "m_chkChannel")[channel - 1].Checked = true;
            F<List<ComboBox>>(page, "m_cbSignal")[channel - 1].SelectedItem = signal;
        });

        /// <summary>Presses Run (or Stop) and waits until the page has announced the run (or its end).</summary>
        void Run(bool on)
        {
            // The same button starts and stops a run.
            program.Ui(() => Button("RunToolStripButton").PerformClick());
            // The run counts as started or stopped only once the page has set or cleared its mode
            // notification.
            Assert.True(WaitUntil(() => Running == on), on ? "the run did not start" : "the run did not stop");
        }
        /// <summary>
        /// A run is on while either the high-speed or the normal-speed mode status is set.
        /// </summary>
        static bool Running => InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_HSC_MODE) || InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_NSC_MODE);

        /// <summary>Runs until the first curve spans the time (ms) and stops; returns its points.</summary>
        List<PointPair> Capture(double ms, Action running = null)
        {
            Run(true);
            // running is called while the capture runs, which lets a test check the page's state
            // mid-run.
            running?.Invoke();
            // Waits up to 30 s for the first curve to span ms from its first to its last point;
            // the time axis is in ms.
            Assert.True(WaitUntil(() => program.Ui(() => { IPointList p = Graph.GraphPane.CurveList[0].Points; return p.Count > 1 && p[p.Count - 1].X - p[0].X >= ms; }), 30000), "no capture of " + ms + " ms");
            Run(false);
            return Points(0);
        }

        /// <summary>Presses and releases the mouse on a control (its protected handlers), optionally dragging.</summary>
        void Mouse(Control c, PointF from, PointF? to = null, bool release = true) => program.Ui(() =>
        {
            // Calls the control's protected mouse handler directly with a left-button event; the
            // pixel is cut down to whole numbers.
            Action<string, PointF> raise = (what, p) => c.GetType().GetMethod(what, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(MouseEventArgs) }, null)
                .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)p.X, (int)p.Y, 0) });
            // Passing release as false leaves the button held, which is how a jog button is kept
            // down.
            raise("OnMouseDown", from);
            if (to != null) raise("OnMouseMove", to.Value);
            // The release happens where the drag ended, or where it started if there was no drag.
            if (release) raise("OnMouseUp", to ?? from);
        });

        /// <summary>A monitor value of the drive (0x2004 speed, 0x2008 feedback position), read over the program's own link.</summary>
        static int Monitor(int address) => (int)ServoAPI.app.models.ServoCommunication.GetInst().issueIOCommand(ServoAPI.app.models.ServoCommunication.CommandType.GET_WORKING_VALUE, address);

        /// <summary>The pixel of a fraction of a chart's plot area.</summary>
        static PointF At(LitGraphControl chart, double fx, double fy) =>
            new PointF(chart.GraphPane.Chart.Rect.Left + (float)fx * chart.GraphPane.Chart.Rect.Width, chart.GraphPane.Chart.Rect.Top + (float)fy * chart.GraphPane.Chart.Rect.Height);

        [Fact]
        public void NormalSpeedTrendDrawsTheDrivesDcBusVoltage()
        {
            // This picks the normal-speed signal list's name for the DC bus.
            Pick(false, 1, DcBus);
            List<PointPair> points = Capture(2000);
            // Two seconds of normal-speed trend must give more than 20 points.
            Assert.True(points.Count > 20, "points: " + points.Count);
            Assert.All(points, p => Assert.InRange(p.Y, 300, 320));
            // The time axis is in whole ms of when the page took each sample in: two within one ms share it.
            Assert.True(points.Zip(points.Skip(1), (a, b) => b.X >= a.X).All(up => up), "the time goes back");
        }

        [Fact]
        public void HighSpeedCaptureDisablesTheMenusAndItsFftPeaksAtTheDcBusRipple()
        {
            Pick(true, 1, HscDcBus);
            // displayAll is a menu item of the main window, not of the scope, and it is disabled
            // only while the capture runs.
            ToolStripMenuItem displayAll = F<ToolStripMenuItem>(program.Main, "displayAllToolStripMenuItem");
            // 4 s: long enough for the 100 Hz ripple (2 V) to stand above the leakage of the 310 V mean, which the FFT keeps.
            List<PointPair> points = Capture(4000, () => Assert.True(WaitUntil(() => !program.Ui(() => displayAll.Enabled)), "menus stay enabled"));
            // Once the run stops, the main menus are enabled again.
            Assert.True(WaitUntil(() => program.Ui(() => displayAll.Enabled)), "menus stay disabled");
            // Four seconds at 8 kHz is about 32000 points, so 16000 leaves plenty of margin.
            Assert.True(points.Count > 16000, "points: " + points.Count);
            Assert.Equal(new[] { 308.0, 312.0 }, new[] { points.Min(p => p.Y), points.Max(p => p.Y) });
            // With X in ms, the step between samples is 0.125 ms, which is 8 kHz.
            Assert.Equal(0.125, points[2].X - points[1].X, 6);  // 8 kHz

            program.Ui(() => Button("btnFFT").PerformClick());
            // The FFT button shows the spectrum on a separate graph of the page.
            LitGraphControl fft = F<LitGraphControl>(scope, "FftGraphControl");
            Assert.True(program.Ui(() => fft.Visible));
            List<PointPair> spectrum = Points(0, fft);
            // Bin width is the X of the second point. The peak is searched above 50 Hz, to skip
            // the 310 V mean at 0 Hz, and below 4000 Hz, half the 8 kHz rate.
            double bin = spectrum[1].X, peak = spectrum.Where(p => p.X > 50 && p.X < 4000).OrderByDescending(p => p.Y).First().X;
            // The ripple peak must fall within one bin of 100 Hz.
            Assert.InRange(peak, 100 - bin, 100 + bin);
        }

        [Fact]
        public void TriggerOnTheSecondChannelStartsAtItsLevelAndEndsAfterItsDuration()
        {
            // The trigger below watches channel 2, so the signal is put on channel 2.
            Pick(true, 2, HscDcBus);
            TriggerUserControl trigger = Setup.TriggerObj;
            program.Ui(() =>
            {
                F<CheckBox>(trigger, "TriggerCheckBox").Checked = true;
                // The second signal radio button selects channel 2 as the trigger source.
                F<List<RadioButton>>(trigger, "m_signalRadioButtonList")[1].Checked = true;
                F<List<CheckBox>>(trigger, "m_chkConditionList")[2].Checked = true;  // Duration
                // The trigger list's second row is set to a start level of >= 311 and a duration
                // of 1 sec.
                ListViewItem row = F<ListView>(trigger, "m_listViewEx1").Items[1];
                row.SubItems[1].Text = ">= 311";
                row.SubItems[3].Text = "1 sec";
                // Run is pressed in the same UI call, so the trigger settings are in place when
                // the run starts.
                Button("RunToolStripButton").PerformClick();
            });
            program.Answer(program.Dialog<Form>(null), DialogResult.OK);  // the run has reached the trigger's end
            List<PointPair> points = Points(0);
            // The first shown sample is the one that met the 311 level, and the ripple tops out at
            // 312.
            Assert.InRange(points.First().Y, 311, 312);
            // The shown span is the 1 s duration, within 1 ms.
            Assert.InRange(points.Last().X - points.First().X, 999, 1001);
            // After a triggered end, the page is back in its stopped state, with Run and the
            // duration box enabled.
            Assert.True(program.Ui(() => Button("RunToolStripButton").Enabled && F<ToolStripComboBox>(scope, "xAxisDuration").Enabled), "the run did not stop");
            program.Ui(() => F<CheckBox>(trigger, "TriggerCheckBox").Checked = false);
        }

        [Fact]
        public void CursorRangePositionZoomAndDataListWorkOnACapture()
        {
            Pick(true, 1, HscDcBus);
            Capture(1000);
            GraphPane pane = Graph.GraphPane;

            // Y range and position of channel 1.
            Button range = F<List<Button>>(Setup.SignalSelectionObj, "m_btnRange")[0];
            // Opens the Y range dialog of channel 1 from that channel's range button.
            var f = program.Dialog<AxisRangeForm>(range.PerformClick);
            program.Answer(f, () =>
            {
                F<TextBox>(f, "tbMinValue").Text = "-2000";
                F<TextBox>(f, "tbMaxValue").Text = "2000";
                F<Button>(f, "btnOK").PerformClick();
                F<Button>(f, "btnOK").PerformClick();
            });
            // Channel 1's range is set on the pane's first Y axis.
            Assert.Equal(new[] { -2000.0, 2000.0 }, program.Ui(() => new[] { pane.YAxisList[0].Scale.Min, pane.YAxisList[0].Scale.Max }));
            // The arrow control beside the range button is found by its top lying within 10 px of
            // the button's top.
            program.Ui(() => ((DirectionMoveArrows)range.Parent.Controls.OfType<DirectionMoveArrows>().First(a => a.Top > range.Top - 10 && a.Top < range.Top + 10)).Button1.PerformClick());
            // Button1 lowers the range by a 24th of its 4000 span: Min goes from -2000 to about
            // -2166.67.
            Assert.Equal(-2000 - 4000 / 24.0, program.Ui(() => pane.YAxisList[0].Scale.Min), 6);

            // Cursor 1 dragged to the middle: the cursor list shows the sample under it.
            program.Ui(() => Button("SelectToolStripButton").PerformClick());
            // Drags, in select mode, from a third of the plot's width to its middle at 10 % of its
            // height.
            Mouse(Graph, At(Graph, 1 / 3.0, 0.1), At(Graph, 0.5, 0.1));
            double x = program.Ui(() => pane.CursorSetting.X[0]);
            // An exact match is required: the cursor's X is expected to be the X of a captured
            // sample.
            PointPair sample = Points(0).FirstOrDefault(p => p.X == x);
            Assert.True(sample != null, "cursor at " + x + " of " + Points(0).First().X + ".." + Points(0).Last().X);
            ListView cursors = F<ListView>(Setup.CursorObj, "m_datalist");
            // The cursor list's first row must show that sample's value.
            Assert.Contains(sample.Y.ToString(), program.Ui(() => cursors.Items[0].SubItems[0].Text));

            // Sliding zoom over the middle half of the overview: the graph shows that span.
            program.Ui(() => Button("ZoomToolStripButton").PerformClick());
            var tabs = F<TabControl>(Setup, "SetupTabControl");
            // The Zoom button also switches the setup tabs to the Zoom page.
            Assert.True(program.Ui(() => tabs.SelectedTab.Contains(Setup.ZoomObj) && tabs.SelectedTab.Visible), "the Zoom tab is not the one shown");
            LitGraphControl overview = F<LitGraphControl>(Setup.ZoomObj, "ZoomGraphControl");
            // Checking a signal in the zoom list draws the overview. The wait below is for its
            // plot area to be laid out before the drag.
            program.Ui(() => F<ListView>(Setup.ZoomObj, "m_signallist").Items[0].Checked = true);
            Assert.True(WaitUntil(() => program.Ui(() => overview.GraphPane.Chart.Rect.Width) > 50), "overview not drawn");
            double min = program.Ui(() => overview.GraphPane.XAxis.Scale.Min), max = program.Ui(() => overview.GraphPane.XAxis.Scale.Max);
            // Drags across the middle half of the overview's width.
            Mouse(overview, At(overview, 0.25, 0.1), At(overview, 0.75, 0.9));
            // The main graph's X range must match a quarter to three quarters of the overview's
            // span, within 2 % of that span. For a span of 0 to 1000 ms, Min must fall within 230
            // to 270.
            Assert.InRange(program.Ui(() => pane.XAxis.Scale.Min), min + (max - min) / 4 - (max - min) / 50, min + (max - min) / 4 + (max - min) / 50);
            Assert.InRange(program.Ui(() => pane.XAxis.Scale.Max), min + (max - min) * 3 / 4 - (max - min) / 50, min + (max - min) * 3 / 4 + (max - min) / 50);

            // Data list of the zoomed span: max, min, peak to peak, RMS of the DC bus voltage.
            program.Ui(() => Button("DatatoolStripButton").PerformClick());
            ListView data = F<ListView>(Setup.DataObj, "DataListView");
            // The value column of the first four rows, in the order max, min, peak to peak and
            // RMS.
            double[] stats = program.Ui(() => Enumerable.Range(0, 4).Select(i => double.Parse(data.Items[i].SubItems[1].Text)).ToArray());
            Assert.Equal(new[] { 312.0, 308.0, 4.0 }, stats.Take(3));
            // The RMS of a 310 V mean with a 2 V ripple stays close to 310.
            Assert.InRange(stats[3], 309.9, 310.1);
        }

        [Fact]
        public void CaptureIsSavedAsImageAndAsCsvWithATimeColumnAndOneColumnPerChannel()
        {
            Pick(true, 1, HscDcBus);
            // A second channel gives the CSV a second value column.
            Pick(true, 2, "[01] Feedback speed [rpm]");
            Capture(1000);
            string png = Path.GetTempFileName() + ".png", csv = Path.GetTempFileName() + ".csv";
            // Saves through the page's file dialog, typing in the path and pressing Save.
            program.PickFile(F<ToolStripMenuItem>(scope, "imageToolStripMenuItem").PerformClick, png, "Save");
            // The first four bytes of the PNG file signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
            program.PickFile(F<ToolStripMenuItem>(scope, "textToolStripMenuItem").PerformClick, csv, "Save");
            string[] lines = File.ReadAllLines(csv);
            // The header, like each row, ends with a comma.
            Assert.Equal("Time,[05] DC bus voltage [V],[01] Feedback speed [rpm],", lines[0]);
            List<PointPair> ch1 = Points(0), ch2 = Points(1);
            // There is one line per sample plus the header line, and both channels have the same
            // number of samples.
            Assert.True(ch1.Count + 1 == lines.Length && ch2.Count == ch1.Count, $"{ch1.Count} {ch2.Count} {lines.Length}");
            // The line at index 10 is the tenth data row, which is sample 9, with the time of
            // channel 1 followed by each channel's value.
            Assert.Equal($"{ch1[9].X},{ch1[9].Y},{ch2[9].Y},", lines[10]);
            File.Delete(png);
            File.Delete(csv);
        }

        [Fact]
        public void ParameterEditorReadsAndWritesTheDriveDuringAHighSpeedRun()
        {
            Pick(true, 1, HscDcBus);
            DataGridView grid = F<DataGridView>(scope, "dgvEditParameters");
            program.Ui(() => Button("btnParameterEditor").PerformClick());
            // Opening the editor fills the grid with five parameters, and PB-18 is the first row.
            Assert.True(WaitUntil(() => program.Ui(() => grid.Rows.Count) == 5));
            Assert.Equal("PB-18", program.Ui(() => grid.Rows[0].Cells[0].Value));
            string before = program.Ui(() => (string)grid.Rows[0].Cells[1].Value);

            // The edits below are made while a high-speed run is going.
            Run(true);
            // Edits the first row's value as a user does and writes it to the drive; it must run
            // on the UI thread.
            Action<string> edit = value =>
            {
                grid.CurrentCell = grid.Rows[0].Cells[1];
                grid.BeginEdit(true);
                grid.EditingControl.Text = value;
                grid.EndEdit();
                Button("WriteToolStripButton").PerformClick();
            };
            program.Ui(() => edit("321"));
            // The cell is cleared to "?" before Refresh, so a 321 after the refresh has come back
            // from the drive.
            program.Ui(() => { grid.Rows[0].Cells[1].Value = "?"; Button("RefreshToolStripButton").PerformClick(); });
            Assert.Equal("321", program.Ui(() => (string)grid.Rows[0].Cells[1].Value));
            Run(false);

            // The written value is also what the service reads back for PB-18 after the run.
            Assert.Equal("321", ServiceAPI.GetInst().GetHscEditableParameters(false)["PB-18"]);
            // Writes the original value back, so the drive is left as it was found.
            program.Ui(() => edit(before));
            Assert.Equal(before, ServiceAPI.GetInst().GetHscEditableParameters(false)["PB-18"]);
        }

        /// <summary>
        /// Sets a text box of the test-mode tab and runs the page's private tbParameters_Validated
        /// handler with that box as sender, the handler that takes the box's value.
        /// </summary>
        static void Validate(UC_TestMode test, string box, string text)
        {
            F<TextBox>(test, box).Text = text;
            test.GetType().GetMethod("tbParameters_Validated", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(test, new object[] { F(test, box), EventArgs.Empty });
        }

        /// <summary>Runs a click that the page refuses with the invalid-value message, and closes the message.</summary>
        void Refused(Action click)
        {
            Form box = program.Dialog<Form>(click);
            // The message box's text is read from its private field and compared with the
            // program's invalid-value string.
            Assert.Equal(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"), program.Ui(() => F<string>(box, "msgbox_text")));
            program.Answer(box, "OK");
        }

        [Fact]
        public void TestModeTabJogsAndMovesTheDriveAndRestoresTheJogSettingsOnLeaving()
        {
            // The feedback speed curve is the one that shows the jog below.
            Pick(true, 1, "[01] Feedback speed [rpm]");
            program.Ui(() => Button("btnParameterEditor").PerformClick());
            UC_TestMode test = F<UC_TestMode>(scope, "uC_TestMode1");
            program.Ui(() => F<TabControl>(scope, "tabControl").SelectedTab = F<TabPage>(scope, "TestModeTabPage"));
            // The tab has loaded the drive's jog settings once the speed box is filled.
            Assert.True(WaitUntil(() => program.Ui(() => F<TextBox>(test, "tbMotorSpeed").Text) != ""));
            int speed = 0, acc = 0, dec = 0, scurve = 0;
            // The drive's jog settings are kept here so they can be compared after leaving the
            // editor.
            ServiceAPI.GetInst().GetJogPositionInfo(ref speed, ref acc, ref dec, ref scurve);

            // JOG at 200 rpm while the capture runs: the feedback speed curve reaches it.
            Run(true);
            program.Ui(() =>
            {
                // btnServoOn toggles the servo; this press turns it on.
                F<Button>(test, "btnServoOn").PerformClick();
                Validate(test, "tbMotorSpeed", "200");
            });
            Button up = F<Button>(test, "btnJogRotateUp");
            // The button is held down, so the jog keeps going until the release below.
            Mouse(up, new PointF(5, 5), release: false);
            Assert.True(WaitUntil(() => Points(0).Any(p => p.Y >= 195)), "the speed did not reach 200 rpm");
            Mouse(up, new PointF(5, 5));
            Run(false);
            // The speed peaked within 5 rpm of the 200 rpm set.
            Assert.InRange(Points(0).Max(p => p.Y), 195, 205);
            // The speed set back to the drive's own is what the next jog turns at.
            program.Ui(() => Validate(test, "tbMotorSpeed", speed.ToString()));
            // The JOG command handler now holds the speed typed back in.
            Assert.Equal(speed, CommandManager.CmdInst.GetUniqueCmdHandler(ServoAPI.app.models.DataStructure.UniqueCommandType.JOG).RotationSpeed);
            // A second press of the servo button turns the servo off.
            program.Ui(() => F<Button>(test, "btnServoOn").PerformClick());
            // 0x2004 is the drive's speed monitor, which reads 0 once the jog has stopped.
            Assert.True(WaitUntil(() => Monitor(0x2004) == 0), "the jog did not stop");

            // An empty speed leaves the servo off.
            Refused(() => { Validate(test, "tbMotorSpeed", ""); F<Button>(test, "btnServoOn").PerformClick(); });
            // After the refused click, the jog buttons stay disabled and the servo stays off.
            Assert.False(program.Ui(() => F<Button>(test, "btnJogRotateUp").Enabled || F<bool>(test, "_isServoOn")));
            // Puts the original speed back so the rest of the test has a valid value.
            program.Ui(() => F<TextBox>(test, "tbMotorSpeed").Text = speed.ToString());

            // A position move of 10000 pulses, once its empty repeat count has been refused.
            int start = Monitor(0x2008);
            program.Ui(() =>
            {
                // Switches the tab to position moves and turns the servo on with a 10000-pulse
                // distance and no dwell.
                F<RadioButton>(test, "PositionRadioButton").Checked = true;
                F<Button>(test, "btnServoOn").PerformClick();
                F<TextBox>(test, "tbDistance").Text = "10000";
                // The empty repeat count is what the next click is refused for.
                F<TextBox>(test, "tbRepeat").Text = "";
                F<TextBox>(test, "tbDwellTime").Text = "0";
            });
            Refused(() => F<Button>(test, "btnPositionRotateUp").PerformClick());
            // With the move refused, Stop is not enabled.
            Assert.False(program.Ui(() => F<Button>(test, "btnPositionStop").Enabled));
            program.Ui(() =>
            {
                // Under Mono the message box disables the page, and that turns the servo off.
                if (!F<bool>(test, "_isServoOn")) F<Button>(test, "btnServoOn").PerformClick();
                // One repeat makes a single move.
                F<TextBox>(test, "tbRepeat").Text = "1";
                F<Button>(test, "btnPositionRotateUp").PerformClick();
            });
            // Rotate-down is enabled again once the move has finished; 20 s is allowed for it.
            Assert.True(WaitUntil(() => program.Ui(() => F<Button>(test, "btnPositionRotateDown").Enabled), 20000), "move not done " + (Monitor(0x2008) - start));
            // 0x2008 is the feedback position, which must have advanced 10000 pulses within 1.
            Assert.InRange(Monitor(0x2008) - start, 9999, 10001);

            // Leaving the editor turns the test mode off and writes the jog settings back.
            program.Ui(() => Button("btnParameterEditor").PerformClick());
            // speed2 starts at -1, so the wait below cannot pass before the drive has been read.
            int speed2 = -1, acc2 = 0, dec2 = 0, scurve2 = 0;
            // The wait holds until the read succeeds and the drive's speed is back to the value
            // saved at the start.
            Assert.True(WaitUntil(() => ServiceAPI.GetInst().GetJogPositionInfo(ref speed2, ref acc2, ref dec2, ref scurve2) && speed2 == speed));
            // Acceleration, deceleration and S-curve are also restored to what they were.
            Assert.Equal(new[] { acc, dec, scurve }, new[] { acc2, dec2, scurve2 });
        }
    }
}
