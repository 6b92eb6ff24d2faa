/*
 * Drives the running program's pages through its menus and reads the drive's registers directly to
 * check what the pages wrote or show. Each test connects in its constructor through
 * ProgramFixture.Connect and ends with Reset. Control access runs on the UI thread through
 * program.Ui, waits poll with WaitUntil, and private handlers are invoked by reflection where a
 * click has no public entry. The register helpers go straight to the ServoCommunication link, so
 * they see the drive's own values and not a page's copy. Tests that change pin functions or
 * write-mode registers write the saved values back at their end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServoAPI.app.models;
using ServoUI;
using ServoUI.app.views;
using ServoUI.Custom;
using Xunit;
using static ServoTests.ProgramFixture;
using static ServoAPI.app.models.DataStructure;
using Cmd = ServoAPI.app.models.ServoCommunication.CommandType;

namespace ServoTests
{
    /// <summary>
    /// Monitor > Display all, Alarm information and I/O monitor, Test mode > DO force on, from the
    /// program's menus against the stand-in drive. Each test connects through the setup panel's
    /// manual connection (ProgramFixture.Connect) and goes offline again at its end.
    /// </summary>
    [Collection("program"), Trait("Category", "Program")]
    public class MonitorAlarmIOTests : IDisposable
    {
        /// <summary>
        /// Register addresses used by the tests. The pin function words are two addresses apart, so
        /// PC10 is PC01 + 9 * 2 and READ_PARAMETERS from PC01 with a count of 15 covers them all.
        /// </summary>
        const int PD06 = 0x030C, PD31 = 0x033E, PD32 = 0x0340, PD44 = 0x0358, PC01 = 0x0202, PC10 = 0x0214;
        readonly ProgramFixture program;

        public MonitorAlarmIOTests(ProgramFixture fixture)
        {
            program = fixture;
            program.Connect();
        }

        public void Dispose() => program.Reset();

        /// <summary>
        /// Searches all descendants and requires exactly one match, so a missing or duplicated
        /// control fails the test.
        /// </summary>
        static Control Find(Control root, string name) => root.Controls.Find(name, true).Single();
        /// <summary>
        /// Invokes a private instance handler by name; the caller must run it inside program.Ui.
        /// </summary>
        static void Handler(object o, string name, params object[] args) => o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        static object Io(Cmd command, params object[] args) => ServoCommunication.GetInst().issueIOCommand(command, args);
        /// <summary>
        /// The link returns a boxed value, which is cast to int.
        /// </summary>
        static int Reg(int address) => (int)Io(Cmd.GET_WORKING_VALUE, address);
        /// <summary>
        /// Asserts the write succeeded, so a refused write stops the test at that point.
        /// </summary>
        static void Set(int address, int value) => Assert.Equal(ParameterWriteResult.Success, Io(Cmd.SET_WORKING_VALUE, address, value));

        /// <summary>
        /// Opens the page through the menu path and waits until program.Page finds a form of type
        /// T.
        /// </summary>
        T Open<T>(params string[] menu) where T : Form
        {
            program.Menu(menu);
            Assert.True(WaitUntil(() => program.Page<T>() != null), typeof(T).Name + " did not open");
            return program.Page<T>();
        }

        /// <summary>
        /// Closes the page on the UI thread, then waits until PageManager no longer lists the page
        /// type, so the next test starts without it.
        /// </summary>
        void Close(Form page, PageType type)
        {
            program.Ui(() => page.Close());
            Assert.True(WaitUntil(() => !program.Ui(() => PageManager.GetInst().IsPageExist(type))));
        }

        [Fact]
        public void DisplayAllShowsLiveValuesAndAlarm31StaysOutOfTheHighHalf()
        {
            var page = Open<MonitorDisplayAllForm>("Monitor", "Display all");
            var list = (ListView)Find(page, "monitorListView");
            Func<string> dcBus = () => program.Ui(() => list.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == "DcBus")?.SubItems[2].Text);
            // The DC bus value first has to land in 308..312. Waiting for a different text then
            // shows that the list keeps refreshing from the drive.
            Assert.True(WaitUntil(() => int.TryParse(dcBus(), out int v) && v >= 308 && v <= 312));
            string first = dcBus();
            Assert.True(WaitUntil(() => dcBus() != first), "the DC bus value does not follow the drive");
            // Ten rows; the monitor block also carries two alarm words, which are read but not
            // listed.
            Assert.Equal(10, program.Ui(() => list.Items.Count));  // the two alarm words are not listed

            // With this page open the alarm words come from the monitor block read.
            program.Drive.Command("alarm 31 on");
            program.Drive.Command("alarm 33 on");
            ulong value = 0;
            bool lang = false;
            // Bits 31 and 33 together give 0x280000000; the last value read is printed if the wait
            // fails.
            Assert.True(WaitUntil(() => { PageManager.GetInst().GetAlarmDataInfo(ref value, ref lang); return value == (1UL << 31 | 1UL << 33); }), value.ToString("X"));
            // With both bits set, the parse returns only AL-033.
            Assert.Equal("AL-033", PageManager.GetInst().GetAlarmDataInfo(ref value, ref lang).Single().Alarm_Code);
            program.Drive.Command("alarm 31 off");
            program.Drive.Command("alarm 33 off");
            // With both alarms off, the alarm word must return to 0.
            Assert.True(WaitUntil(() => { PageManager.GetInst().GetAlarmDataInfo(ref value, ref lang); return value == 0; }));
            Close(page, PageType.MONITOR);
        }

        [Fact]
        public void AlarmBannerOpensTheLiveListAndHistoryWhoseRowsAreDeleted()
        {
            var strip = program.Ui(() => program.Main.Controls.OfType<StatusStrip>().Single());
            // The label is looked up by its name exactly as it is spelled in the form.
            var banner = program.Ui(() => strip.Items.Find("firstAlarmInfoToolStripStatusLabe", true).Single());
            program.Drive.Command("alarm 3 on");
            program.Drive.Command("alarm 33 on");
            // The banner shows the first alarm, with the count of active alarms, 2, in
            // parentheses.
            Assert.True(WaitUntil(() => program.Ui(() => banner.Text) == "[AL-003] DC bus under voltage (2)"));
            program.Ui(() => banner.PerformClick());
            Assert.True(WaitUntil(() => program.Page<AlarmForm>() != null));
            var page = program.Page<AlarmForm>();
            var live = F<ListView>(page, "alarmListView");
            var history = F<ListView>(page, "alarmHistoryListView");
            Assert.True(WaitUntil(() => program.Ui(() => live.Items.Count == 2)));
            // Each live row joins code, abbreviation and description.
            Assert.Equal(new[] { "AL-003 UV DC bus under voltage", "AL-033 WDT Control watchdog timeout" },
                program.Ui(() => live.Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray()));

            // The newest history entry holds both alarms as one 64-bit code with its time.
            AlarmHistoryInfo newest = PageManager.GetInst().GetAlarmHistoryList().Last();
            // Both bits are kept, and bit 33 lies in the upper 32 bits.
            Assert.Equal(1UL << 33 | 1UL << 3, newest.alarmValue);
            // alarmTime holds DateTime ticks; the entry must be less than a minute old.
            Assert.InRange(DateTime.Now - new DateTime(newest.alarmTime), TimeSpan.Zero, TimeSpan.FromMinutes(1));
            // Row 0 keeps the entry's ticks in the Tag of its first subitem, which ties the row to
            // the history entry.
            Assert.True(WaitUntil(() => program.Ui(() => history.Items.Count > 0 && (long)history.Items[0].SubItems[0].Tag == newest.alarmTime)));

            // Clicking "+" lists the alarms of the entry; Delete removes it from the list and the database.
            program.Ui(() =>
            {
                ((TabControl)Find(page, "tabControl1")).SelectedIndex = 1;
                var plus = history.Items[0].SubItems[1].Bounds;
                // A left click 2 pixels inside row 0's "+" cell inserts the entry's alarms as rows
                // 1 and 2.
                Handler(page, "alarmHistoryListView_MouseClick", history, new MouseEventArgs(MouseButtons.Left, 1, plus.X + 2, plus.Y + 2, 0));
            });
            Assert.Equal(new[] { "AL-003(UV): DC bus under voltage", "AL-033(WDT): Control watchdog timeout" },
                program.Ui(() => new[] { history.Items[1].SubItems[1].Text, history.Items[2].SubItems[1].Text }));
            program.Ui(() =>
            {
                var time = history.Items[0].SubItems[0].Bounds;
                // A right click on row 0's time cell selects that entry; Delete then acts on it,
                // and the menu is closed afterwards.
                Handler(page, "alarmHistoryListView_MouseClick", history, new MouseEventArgs(MouseButtons.Right, 1, time.X + 2, time.Y + 2, 0));
                F<ToolStripMenuItem>(page, "deleteToolStripMenuItem").PerformClick();
                F<ContextMenuStrip>(page, "historyContextMenu").Close();
            });
            // The entry is gone both from the stored history and from the list.
            Assert.DoesNotContain(PageManager.GetInst().GetAlarmHistoryList(), h => h.alarmTime == newest.alarmTime);
            Assert.DoesNotContain(program.Ui(() => history.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Tag).ToArray()), t => t is long l && l == newest.alarmTime);

            // Clearing the alarms in the drive clears the live list and the banner.
            program.Drive.Command("alarm 3 off");
            program.Drive.Command("alarm 33 off");
            // Once the drive clears its alarms, the live list empties and the banner hides.
            Assert.True(WaitUntil(() => program.Ui(() => live.Items.Count == 0 && !banner.Visible)));

            // Delete all empties the stored history and the list.
            program.Ui(() => F<ToolStripMenuItem>(page, "deleteAllToolStripMenuItem").PerformClick());
            Assert.Empty(PageManager.GetInst().GetAlarmHistoryList());
            Assert.Equal(0, program.Ui(() => history.Items.Count));
            Close(page, PageType.ALARM);
        }

        [Fact]
        public void HistoryKeepsAll64AlarmBitsOfACode()
        {
            var api = ServiceAPI.GetInst();
            // Bit 63 is the sign bit of a signed 64-bit value, so reading the value back checks
            // that all 64 bits survive storage.
            ulong code = 1UL << 63 | 1UL << 33 | 1UL << 1;
            // The ticks also serve as the key for the lookup and the delete.
            long time = DateTime.Now.Ticks;
            api.AddAlarmHistoryInfo(new AlarmHistoryInfo(time, code));
            Assert.Equal(code, api.GetAlarmHistoryList().Single(h => h.alarmTime == time).alarmValue);
            bool refresh = false;
            // Bit n is alarm n; a bit with no alarm in the database (63) is left out.
            Assert.Equal(new[] { "AL-001", "AL-033" }, api.ParseAlarmInfo(code, ref refresh).Select(a => a.Alarm_Code));
            api.DeleteAlarmInfo(time);
            Assert.DoesNotContain(api.GetAlarmHistoryList(), h => h.alarmTime == time);
        }

        [Fact]
        public void IOMonitorFollowsTheInputPinsUntilStopped()
        {
            var page = Open<MonitorIOForm>("Monitor", "I/O monitor");
            var di = (ListView)Find(page, "DIListView");
            var doList = (ListView)Find(page, "DOListView");
            Func<string> pd32 = () => program.Ui(() => Find(page, "lblPD32").Text);
            // Returns null until the row has its fourth column, the status column.
            Func<ListView, int, string> status = (l, i) => program.Ui(() => l.Items[i].SubItems.Count > 3 ? l.Items[i].SubItems[3].Text : null);

            // Inputs 1 and 3 on (0b101), so PD-32 shows 0x00000005.
            program.Drive.Command("di 5");
            Assert.True(WaitUntil(() => pd32() == "0x00000005"));
            Assert.True(WaitUntil(() => status(doList, 1) == "ON"));  // DO2 = servo on, which DI1 (SON) turns on
            // DI1 and DI3 read ON and DI2 reads OFF, matching bits 0 and 2.
            Assert.Equal(new[] { "ON", "OFF", "ON" }, new[] { status(di, 0), status(di, 1), status(di, 2) });
            Assert.Equal("0x0101", program.Ui(() => di.Items[0].SubItems[1].Text));

            var strip = (ToolStrip)Find(page, "toolStrip1");
            Func<string, ToolStripItem> button = name => strip.Items.Find(name, true).Single();
            // While stopped, the page keeps the old value even 1.5 s after the change. Refresh
            // then reads once and shows 0.
            program.Ui(() => button("btnStop").PerformClick());
            program.Drive.Command("di 0");
            System.Threading.Thread.Sleep(1500);
            Assert.Equal("0x00000005", pd32());
            program.Ui(() => button("btnRefresh").PerformClick());
            Assert.Equal("0x00000000", pd32());
            Assert.Equal("OFF", status(di, 0));
            // Start resumes polling. The final di 0 leaves the inputs cleared for later tests.
            program.Ui(() => button("btnStart").PerformClick());
            program.Drive.Command("di 4");
            Assert.True(WaitUntil(() => pd32() == "0x00000004"));
            program.Drive.Command("di 0");
            Close(page, PageType.IO_MONITOR);
        }

        [Fact]
        public void DOForcePageForcesOutputsWritesPinFunctionsAndLeavesWriteModeOff()
        {
            // The saved pin functions, written back at the end of the test.
            List<int> functions = (List<int>)Io(Cmd.READ_PARAMETERS, PC01, 15);
            // Both write-mode registers are put in a known state before the page opens, so the
            // page's own writes show in the next check.
            Set(PD06, 0);
            Set(PD44, 0x106);
            var page = Open<DigitalIOForm>("Test mode", "DO force on");
            Assert.Equal(new[] { 1, 6 }, new[] { Reg(PD06), Reg(PD44) });  // write mode on for inputs and outputs
            var dgvDI = F<DataGridView>(page, "dgvDI");
            var dgvDo = F<DataGridView>(page, "dgvDo");
            // Makes column 2 of the row current, then calls the page's private CellClick handler
            // as a click on it would.
            Action<DataGridView, int> click = (grid, row) => program.Ui(() =>
            {
                grid.CurrentCell = grid.Rows[row].Cells[2];
                Handler(page, "dgv_CellClick", grid, new DataGridViewCellEventArgs(2, row));
            });
            // Read through ServiceAPI on each call, so it reflects the drive's current output
            // state.
            Func<bool[]> outputs = () => ServiceAPI.GetInst().GetDigitalIOInfo().DoStatusList.ToArray();

            // Executed directly: DO6 goes on at the click (servo ready, zero speed, in position on).
            click(dgvDo, 5);
            Assert.Equal(new[] { true, false, true, false, true, true }, outputs());
            // Worked from the line above: DO2 and DO4 are off, so bits 1 and 3 are set, giving
            // 0b1010 = 0x0A.
            Assert.Equal(0x0A, Reg(PD31));  // logic 1 on every pin: an output that is on reads 0

            // With Apply: nothing reaches the drive before Apply; DI1 (SON) turns the servo on.
            program.Ui(() => F<ToolStripComboBox>(page, "cmbExecMode").SelectedIndex = 1);
            click(dgvDo, 5);
            click(dgvDI, 0);
            // DO6 is still on and PD-32 bit 0 is still 0, because neither click has been sent yet.
            Assert.True(outputs()[5]);
            Assert.Equal(0, Reg(PD32) & 1);
            program.Ui(() => { F<Button>(page, "doApplyButton").PerformClick(); F<Button>(page, "diApplyButton").PerformClick(); });
            // After Apply, DO6 is off and DI1's bit in PD-32 is set.
            Assert.False(outputs()[5]);
            Assert.Equal(1, Reg(PD32) & 1);

            // Settings: DI2 contact B and DO1 as the alarm output, written from PC-01 on; Reset takes back an unwritten change.
            var lvDI = F<ListViewEx>(page, "lvDI");
            var lvDO = F<ListViewEx>(page, "lvDO");
            program.Ui(() =>
            {
                F<TabControl>(page, "tabControl1").SelectedIndex = 1;
                ((ComboBox)lvDI.GetEmbeddedControl(1, 1)).SelectedIndex = 1;
                // Picks DO1's function entry whose text starts with 0x07.
                var function = (ComboBox)lvDO.GetEmbeddedControl(2, 0);
                function.SelectedItem = function.Items.Cast<string>().First(s => s.StartsWith("0x07"));
                F<Button>(page, "btnUpdate").PerformClick();
            });
            var expected = functions.ToArray();
            // Only two words change: index 1 (DI2) becomes 0x002 and index 9 (PC-10, DO1) becomes
            // 0x107.
            expected[1] = 0x002;
            expected[9] = 0x107;
            Assert.Equal(expected, (List<int>)Io(Cmd.READ_PARAMETERS, PC01, 15));
            program.Ui(() =>
            {
                ((ComboBox)lvDI.GetEmbeddedControl(1, 2)).SelectedIndex = 1;
                F<Button>(page, "btnReset").PerformClick();
            });
            Assert.Equal(new[] { 1, 0 }, program.Ui(() => new[] { ((ComboBox)lvDI.GetEmbeddedControl(1, 1)).SelectedIndex, ((ComboBox)lvDI.GetEmbeddedControl(1, 2)).SelectedIndex }));
            Assert.Equal(expected, (List<int>)Io(Cmd.READ_PARAMETERS, PC01, 15));

            // Leaving: servo off and write mode off behind the busy indicator, which goes away again.
            Close(page, PageType.IO);
            // After closing, the servo-on bit is 0 and PD-06 and PD-44 are back to the values set
            // before the page opened.
            Assert.Equal(new[] { 0, 0, 0x106 }, new[] { Reg(PD32) & 1, Reg(PD06), Reg(PD44) });
            // No busy indicator may stay open after the page closes.
            Assert.False(program.Ui(() => Application.OpenForms.OfType<WaitingForm>().Any()));
            // Restores the pin functions and the write-mode values for later tests.
            Assert.Equal(ParameterWriteResult.Success, Io(Cmd.WRITE_PARAMETERS, new object[] { PC01 }.Concat(functions.Cast<object>()).ToArray()));
            Set(PD06, 1);
            Set(PD44, 6);
        }

        [Fact]
        public void InputAndOutputLogicDecideTheBitForOn()
        {
            var api = ServiceAPI.GetInst();
            List<int> functions = (List<int>)Io(Cmd.READ_PARAMETERS, PC01, 15);
            // Turns on write mode for both inputs and outputs; the second call runs only if the
            // first one succeeds.
            Assert.True(api.ChangeDigitalIOWriteMode(true, true) && api.ChangeDigitalIOWriteMode(false, true));
            // DI1 logic 0, DI2 logic 1, DI3 logic 2 (on when the bit is set), the others logic 1.
            Set(PC01, 0x001); Set(PC01 + 2, 0x102); Set(PC01 + 4, 0x203);
            // One entry for each of the nine inputs: DI1 to DI3 on, the rest off.
            var on = new List<string> { "On", "On", "On", "Off", "Off", "Off", "Off", "Off", "Off" };
            Assert.True(api.WriteDigitalIOParameter(true, on));
            // Worked trace: DI1 on with logic 0 gives bit 0 = 0, while DI2 and DI3 on give bits 1
            // and 2 = 1. The off pins with logic 1 give 0, so the result is 0b110.
            Assert.Equal(0b110, Reg(PD32));
            // Reading back, the first three inputs report on and DI4 off.
            Assert.Equal(new[] { true, true, true, false }, api.GetDigitalIOInfo().DiStatusList.Take(4));

            // DO1 logic 0: on is 1; the others logic 1: on is 0.
            Set(PC10, 0x001);
            Assert.True(api.WriteDigitalIOParameter(false, new List<string> { "On", "On", "Off", "Off", "Off", "Off" }));
            // Worked trace: DO1 on with logic 0 gives bit 0 = 1 and DO2 on gives bit 1 = 0. DO3 to
            // DO6 are off with logic 1 and give 1s, so the result is 0b111101.
            Assert.Equal(0b111101, Reg(PD31));
            Assert.Equal(new[] { true, true, false, false, false, false }, api.GetDigitalIOInfo().DoStatusList);

            // Restores the pin functions and clears the input register for later tests.
            Assert.Equal(ParameterWriteResult.Success, Io(Cmd.WRITE_PARAMETERS, new object[] { PC01 }.Concat(functions.Cast<object>()).ToArray()));
            Set(PD32, 0);
        }
    }
}
