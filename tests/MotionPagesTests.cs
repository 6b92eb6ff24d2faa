/*
 * Drives the program's motion and tuning pages through their menus and checks what they show and
 * write against values read back from the connected drive. The constructor connects through the
 * shared fixture and Dispose resets it, so each test starts online and ends with its pages closed.
 * Helpers open a page by its menu path and wait for it, raise protected Control events by
 * reflection so mouse and validation handlers run as they would from user input, answer modal
 * dialogs, and read working values and JOG settings straight from the drive. UI work goes through
 * program.Ui, while drive state, which changes asynchronously, is polled with WaitUntil.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServoAPI.app.models;
using ServoUI;
using ServoUI.app.views;
using Xunit;
using static ServoTests.ProgramFixture;
using static ServoAPI.app.models.DataStructure;
using Cmd = ServoAPI.app.models.ServoCommunication.CommandType;

namespace ServoTests
{
    /// <summary>
    /// The motion and tuning jobs (JOG, position, auto-tuning, FRA, machine analysis, eCAM,
    /// regeneration) run from the program's menus against the stand-in drive. Each test connects
    /// through the Setup panel's manual connection (ProgramFixture.Connect) and goes offline, with
    /// its pages closed, when it ends.
    /// </summary>
    [Collection("program"), Trait("Category", "Program")]
    public class MotionPagesTests : IDisposable
    {
        /// <summary>
        /// Shared by every test in the "program" collection; the constructor and Dispose bracket
        /// each test with Connect and Reset.
        /// </summary>
        readonly ProgramFixture program;

        public MotionPagesTests(ProgramFixture fixture)
        {
            program = fixture;
            // Connecting before the test body means every page opened afterwards finds the drive
            // online.
            program.Connect();
        }

        /// <summary>
        /// xUnit disposes the test class after each test whether it passed or failed, so Reset also
        /// runs after a failed assert.
        /// </summary>
        public void Dispose() => program.Reset();

        /// <summary>Raises a control event as the framework does (OnMouseDown, OnValidated...).</summary>
        static void Raise(Control c, string method, EventArgs e) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });

        /// <summary>
        /// Left button, one click, at (5, 5) inside the control, with no wheel delta; the same
        /// arguments serve both MouseDown and MouseUp.
        /// </summary>
        static readonly MouseEventArgs LeftButton = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);

        /// <summary>
        /// Clicks through the menu path, then waits for a page of type T; on timeout the failure
        /// message names the form type.
        /// </summary>
        T Open<T>(params string[] menu) where T : Form
        {
            program.Menu(menu);
            Assert.True(WaitUntil(() => program.Page<T>() != null), typeof(T).Name + " did not open");
            return program.Page<T>();
        }

        /// <summary>Runs a UI action that ends in a modal dialog and presses the dialog's button.</summary>
        void Answer(Action action, string button) => program.Answer(program.Dialog<Form>(action), button);

        /// <summary>
        /// Reads a working value at the given address; the test uses 0x2004 as speed and 0x2008 as
        /// position, and the returned object is cast to int.
        /// </summary>
        static int Read(int address) => (int)ServoCommunication.GetInst().issueIOCommand(Cmd.GET_WORKING_VALUE, address);

        /// <summary>
        /// Returns speed, acceleration, deceleration and S-curve in that order, so index 0 is the
        /// speed, and Assert.Equal compares the arrays element by element.
        /// </summary>
        static int[] JogSettings()
        {
            int speed = 0, acc = 0, dec = 0, scurve = 0;
            ServiceAPI.GetInst().GetJogPositionInfo(ref speed, ref acc, ref dec, ref scurve);
            return new[] { speed, acc, dec, scurve };
        }

        [Fact]
        public void JogFollowsTheHeldButtonAndClosingRestoresTheSettings()
        {
            // Captured before the page opens so the end of the test can check that closing the JOG
            // page put every setting back.
            int[] before = JogSettings();
            var jog = Open<JOGForm>("Test mode", "JOG");
            program.Ui(() =>
            {
                F<TextBox>(jog, "motorSpeedTextBox").Text = "500";
                // Setting Text alone does not fire Validated, so the handler that takes the new
                // speed is raised explicitly before the move starts.
                Raise(F<TextBox>(jog, "motorSpeedTextBox"), "OnValidated", EventArgs.Empty);
                // The jog runs only while the button is held: MouseDown starts it here and MouseUp
                // below stops it.
                Raise(F<Button>(jog, "upButton"), "OnMouseDown", LeftButton);
            });
            // Allows 5 rpm either side of 500, since the value read back is a measured speed.
            Assert.True(WaitUntil(() => Math.Abs(Read(0x2004) - 500) <= 5), "the drive does not jog at 500 rpm");
            // While jogging, the entered speed is already stored in the drive's JOG settings.
            Assert.Equal(500, JogSettings()[0]);
            program.Ui(() => Raise(F<Button>(jog, "upButton"), "OnMouseUp", LeftButton));
            Assert.True(WaitUntil(() => Read(0x2004) == 0), "the jog did not stop");

            // Only one of JOG / position / auto-tuning: the position page asks to close the JOG page.
            Answer(() => program.Menu("Test mode", "Position"), "Cancel");
            // Cancel keeps the JOG page open and no position page is created.
            Assert.Null(program.Page<PositionForm>());
            Answer(() => program.Menu("Test mode", "Position"), "OK");
            // With OK the position page opens and the JOG page is gone.
            Assert.True(WaitUntil(() => program.Page<PositionForm>() != null && program.Page<JOGForm>() == null));
            Assert.Equal(before, JogSettings());
        }

        [Fact]
        public void PositionMoveRepeatsOneWayAndCompletes()
        {
            var form = Open<PositionForm>("Test mode", "Position");
            // Baseline for the relative move checked after completion.
            int start = Read(0x2008);
            program.Ui(() =>
            {
                F<TextBox>(form, "distanceTextBox").Text = "20000";
                F<TextBox>(form, "motorSpeedTextBox").Text = "1000";
                F<TextBox>(form, "accDecTimeTextBox").Text = "50";
                F<CheckBox>(form, "cbRepeatTime").Checked = true;
                // Two repeats with no dwell, one way: 2 × 20000 = 40000 from the start position,
                // matched within 2 counts below.
                F<NumericUpDown>(form, "repeatTimesNUD").Value = 2;
                F<NumericUpDown>(form, "dwellTimeNUD").Value = 0;
                F<CheckBox>(form, "chkOneWayRepeat").Checked = true;
                F<CheckBox>(form, "chkServoOn").Checked = true;
                F<Button>(form, "upButton").PerformClick();
            });
            // The start button is disabled while the move runs.
            Assert.False(program.Ui(() => F<Button>(form, "upButton").Enabled));
            // Completion means start is enabled again and stop disabled; 15 s is allowed for both
            // moves.
            Assert.True(WaitUntil(() => program.Ui(() => F<Button>(form, "upButton").Enabled && !F<Button>(form, "stopButton").Enabled), 15000), "the move did not complete");
            Assert.InRange(Read(0x2008) - start, 39998, 40002);

            // A move cut off by going offline: closing the page ends its polling thread.
            program.Ui(() =>
            {
                F<TextBox>(form, "motorSpeedTextBox").Text = "100";
                F<CheckBox>(form, "cbRepeatTime").Checked = false;
                F<Button>(form, "upButton").PerformClick();
            });
            // Taken before going offline so the thread can still be checked after the page is
            // gone.
            var polling = program.Ui(() => F<System.Threading.Thread>(form, "m_CheckStateThread"));
            program.Disconnect();
            program.Ui(() => form.Close());
            // The thread must end within 3 s of Close even though the link dropped first.
            Assert.True(WaitUntil(() => !polling.IsAlive, 3000), "the polling thread outlives the page");
        }

        [Fact]
        public void AutoTuningEstimatesAreShownFineTunedAndWritten()
        {
            var form = Open<AutoTuneForm>("Adjustment", "Auto tuning");
            var position = F<UC_PositionControl>(form, "uC_PositionControl1");
            var ratio = F<UC_RatioLoadInertia>(form, "uC_RatioLoadInertia1");
            // Estimates are listed by parameter name, with the value in the third column,
            // SubItems[2].
            var estimates = F<ListView>(F<UC_AutoTuneParameters>(form, "uC_AutoTuneParameters1"), "listView1");
            string Estimate(string name) => program.Ui(() => estimates.Items.Cast<ListViewItem>().Single(i => i.Text == name).SubItems[2].Text);

            // One-touch: the move runs until the drive has its estimates (inertia ratio 320 %, level 31).
            program.Ui(() => F<Button>(position, "btnStart").PerformClick());
            // Waits up to 20 s for PB-35 to read 320 and for fine tune to become available.
            Assert.True(WaitUntil(() => Estimate("PB-35") == "320" && program.Ui(() => F<Button>(form, "btnFineTune").Enabled), 20000), "no estimates shown");
            // The PB-35 value 320 shows as a ratio of 32.0 in the control, a factor of ten,
            // compared to three decimals.
            Assert.Equal(32.0, program.Ui(() => ratio.RatioOfLoadInertia), 3);
            Assert.Equal("31", Estimate("PA-21"));
            Assert.Equal("620", Estimate("PB-12"));
            // Writing asks for confirmation first; OK sends the estimates to the drive.
            Answer(() => F<Button>(F<UC_AutoTuneParameters>(form, "uC_AutoTuneParameters1"), "btnWrite").PerformClick(), "OK");
            Assert.Equal(320, Read(0x0146));  // PB-35
            Assert.Equal(31, Read(0x002A));   // PA-21

            // Fine tune: the user's ratio and level give new estimates.
            program.Ui(() =>
            {
                F<Button>(form, "btnFineTune").PerformClick();
                F<TextBox>(ratio, "tbRatio").Text = "5";
                F<TextBox>(ratio, "tbResponseLevel").Text = "20";
                // An entered ratio of 5 gives a PB-35 estimate of 50, the same factor of ten as
                // before.
                F<Button>(ratio, "btnCalculate").PerformClick();
            });
            Assert.Equal("50", Estimate("PB-35"));
            Assert.Equal("502", Estimate("PB-24"));  // 2π · 80 Hz
        }

        [Fact]
        public void FrequencySweepIsPlottedAndSaved()
        {
            string folder = Path.Combine(Path.GetTempPath(), "fra-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The menu needs engineering mode; finally turns it off, closes the page and deletes
            // the folder even when an assert fails.
            program.Engineering(true);
            try
            {
                var form = Open<AnalyzerForm>("Test mode", "Frequency analysis");
                // A speed offset that is no whole number is refused before the sweep locks the page.
                program.Ui(() => F<TextBox>(form, "tbSpeedOffset").Text = "1.5");
                // The refusal comes as a message box; after OK, the start button and the settings
                // group stay enabled.
                Answer(() => F<Button>(form, "btnStart").PerformClick(), "OK");
                Assert.True(program.Ui(() => F<Button>(form, "btnStart").Enabled && F<GroupBox>(form, "groupBox2").Enabled));
                program.Ui(() =>
                {
                    F<NumericUpDown>(form, "nudStartFreq").Value = 20;
                    F<NumericUpDown>(form, "nudEndFreq").Value = 180;
                    // Three steps from 20 to 180 Hz give three rows in FRA.csv, three points on
                    // the gain curve and three cmd_fbk files.
                    F<NumericUpDown>(form, "nudTotalSteps").Value = 3;
                    F<TextBox>(form, "tbSpeedOffset").Text = "0";
                    F<TextBox>(form, "tbSpeedAmplitude").Text = "100";
                    F<CheckBox>(form, "chkSaveData").Checked = true;
                    F<CheckBox>(form, "chkImage").Checked = true;
                    F<TextBox>(form, "tbFolderPath").Text = folder;
                    F<Button>(form, "btnStart").PerformClick();
                });
                Assert.True(WaitUntil(() => program.Ui(() => F<Label>(form, "lblProgress").Text).EndsWith("Completed!"), 30000), "the sweep did not complete");
                var panes = F<object>(form, "synchronizedPanesControl1");
                Assert.Equal(3, program.Ui(() => F<LitGraph.CurveItem>(panes, "GainCurve").Points.Count));

                // The stand-in's speed loop: 150 Hz, damping 0.6. At 180 Hz: -4.0 dB, -110 degrees.
                var rows = File.ReadAllLines(Path.Combine(folder, "FRA.csv")).Skip(1).Select(l => l.Split(',').Select(double.Parse).ToArray()).ToArray();
                Assert.Equal(3, rows.Length);
                // The first step, at 20 Hz, is far below the loop's 150 Hz, so its gain rounds to
                // 0 dB.
                Assert.Equal(0, rows[0][1], 0);
                // The last step lies near 180 Hz, allowing for the frequency actually swept.
                Assert.InRange(rows[2][0], 175, 185);
                Assert.InRange(rows[2][1], -5, -3);
                Assert.InRange(rows[2][2], -120, -100);
                Assert.True(File.Exists(Path.Combine(folder, "FRA.png")));
                Assert.Equal(3, Directory.GetFiles(folder, "cmd_fbk_*Hz.csv").Length);
            }
            finally
            {
                // The null-conditional call covers a page that never opened.
                program.Ui(() => program.Page<AnalyzerForm>()?.Close());
                program.Engineering(false);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void MachineAnalysisPlotsTheMechanicsResponse()
        {
            program.Engineering(true);
            try
            {
                var form = Open<MachineAnalysisForm>("Test mode", "Machine analysis");
                program.Ui(() =>
                {
                    F<NumericUpDown>(form, "nudStartFreq").Value = 100;
                    F<NumericUpDown>(form, "nudEndFreq").Value = 1000;
                    F<NumericUpDown>(form, "nudDuration").Value = 1000;
                    F<Button>(form, "btnStart").PerformClick();
                });
                Assert.True(WaitUntil(() => program.Ui(() => F<ProgressBar>(form, "progressBar1").Value == 100 && F<Button>(form, "btnStart").Enabled), 30000), "no response plotted");
                var panes = F<object>(form, "synchronizedPanesControl1");
                var gain = program.Ui(() => F<LitGraph.CurveItem>(panes, "GainCurve").Points);
                // The stand-in's mechanics: anti-resonance at 400 Hz, resonance at 620 Hz.
                int top = Enumerable.Range(0, gain.Count).OrderByDescending(i => gain[i].Y).First();
                Assert.InRange(gain[top].X, 560, 680);
            }
            finally
            {
                program.Ui(() => program.Page<MachineAnalysisForm>()?.Close());
                program.Engineering(false);
            }
        }

        [Fact]
        public void ECamTableIsWrittenToTheDriveAndReadBack()
        {
            var form = Open<ECamForm>("Advanced", "eCAM");
            var grid = F<DataGridView>(form, "ecamDataGridView");
            // 130 points: both curves go to the drive in more than one 240-byte chunk.
            program.Ui(() =>
            {
                // The count is set first so the grid has 130 rows before cells are filled; values
                // run from -50000 for point 1 to 79000 for point 130 in steps of 1000.
                F<NumericUpDown>(form, "nudPointCount").Value = 130;
                for (int i = 0; i < 130; i++) grid.Rows[i].Cells[2].Value = (i * 1000 - 50000).ToString();
                F<ToolStripButton>(form, "btnWrite").PerformClick();
            });
            Assert.StartsWith("Success", program.Ui(() => F<ToolStripStatusLabel>(form, "statusLabel").Text));
            // The X curve is two bytes per point, 260 bytes for 130 points; skipping 258 leaves
            // point 130's bytes, most significant byte first.
            Assert.Equal(new byte[] { 0x32, 0x64 }, ServiceAPI.GetInst().GeteCurve_X(130).Skip(258).ToArray());  // X of point 130: 12900

            program.Ui(() =>
            {
                // The count is lowered to 2 before reading, so finding 130 rows afterwards shows
                // the read took the count from the drive.
                F<NumericUpDown>(form, "nudPointCount").Value = 2;
                F<ToolStripButton>(form, "btnRead").PerformClick();
            });
            Assert.Equal(130, program.Ui(() => grid.Rows.Count));
            // Row index 129 carries 129 × 1000 − 50000 = 79000 back from the drive.
            Assert.Equal("79000", program.Ui(() => grid.Rows[129].Cells[2].Value.ToString()));
        }

        [Fact]
        public void RegenerationPowerIsCalculatedFromTheInputs()
        {
            var form = Open<RegenerationPowerCalculationForm>("Advanced", "Regeneration power");
            // 0.5 + 1.5 kg·cm² at 3000 rpm: 1/2 · 2e-4 · (100π)² = 9.87 J, over 100 ms and 2 s.
            program.Ui(() =>
            {
                F<TextBox>(form, "tbMotorInertia").Text = "0.5";
                F<TextBox>(form, "tbLoadInertia").Text = "1.5";
                F<TextBox>(form, "tbSpeed").Text = "3000";
                F<TextBox>(form, "tbDecelerationTime").Text = "100";
                F<TextBox>(form, "tbCycleTime").Text = "2";
                F<Button>(form, "btnCalculate").PerformClick();
            });
            Assert.Equal(9.87, double.Parse(program.Ui(() => F<Label>(form, "lblEnergyValue").Text)), 2);
            // 9.87 J released over 100 ms gives 98.7 W.
            Assert.Equal(98.7, double.Parse(program.Ui(() => F<Label>(form, "lblDecelerationPowerValue").Text)), 1);
            // The same 9.87 J spread over the 2 s cycle gives 4.93 W.
            Assert.Equal(4.93, double.Parse(program.Ui(() => F<Label>(form, "lblAveragePowerValue").Text)), 2);

            // A speed that is no number is refused: the results are cleared and the box is focused.
            program.Ui(() => F<TextBox>(form, "tbSpeed").Text = "fast");
            // The refusal is a message box; OK dismisses it before the labels are checked.
            Answer(() => F<Button>(form, "btnCalculate").PerformClick(), "OK");
            Assert.Equal("-", program.Ui(() => F<Label>(form, "lblEnergyValue").Text));
        }
    }
}
