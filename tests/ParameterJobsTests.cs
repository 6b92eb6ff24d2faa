/*
 * Runs the Parameter menu pages of the live program through ProgramFixture. Each test connects,
 * opens a page by its menu path and polls with WaitUntil until the page is ready. Edits and clicks
 * run on the UI thread through program.Ui, and each dialog they raise is caught with Dialog and
 * closed with Answer. Written values are then read back from the drive through ServiceAPI. Codes a
 * test changes are added to restore, and Dispose writes their seeded values back before
 * program.Reset, so every test in the shared collection starts from the same drive values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServoUI;
using ServoUI.app.views;
using ServoAPI.app.models;
using Xunit;
using static ServoTests.ProgramFixture;

namespace ServoTests
{
    /// <summary>
    /// The parameter jobs (Parameter menu) run through the program against the stand-in drive,
    /// connected by the Setup panel's manual connection (ProgramFixture.Connect). Modal dialogs
    /// (message boxes, file dialogs, the detail dialog) are answered through their own buttons.
    /// </summary>
    [Collection("program"), Trait("Category", "Program")]
    public class ParameterJobsTests : IDisposable
    {
        /// <summary>
        /// The fixture is shared through the "program" collection, so these tests run against one
        /// program instance.
        /// </summary>
        readonly ProgramFixture program;
        /// <summary>
        /// Each code listed here must have an entry in seeded; otherwise Cell throws
        /// KeyNotFoundException during Dispose.
        /// </summary>
        readonly List<string> restore = new List<string>();

        public ParameterJobsTests(ProgramFixture fixture) { program = fixture; }

        /// <summary>
        /// Calls a non-public On… method declared on the given type, which lets a test deliver an
        /// input event to a control without real mouse input.
        /// </summary>
        static void Raise(object control, Type type, string method, EventArgs e) =>
            type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });

        /// <summary>
        /// Reads one code's current drive value; the returned dictionary must contain the code, and
        /// its value is cast to int.
        /// </summary>
        static int Drive(string code) => (int)ServiceAPI.GetInst().GetAutoTuneParameter(new List<string> { code })[code];

        /// <summary>Writes back the drive values a test changed, closes the pages and goes offline.</summary>
        public void Dispose()
        {
            // Each code is written back with its seeded value, whatever the test left on the
            // drive.
            foreach (string code in restore) ServiceAPI.GetInst().SaveParameter(new List<DataStructure.ParameterCell> { Cell(code) });
            program.Reset();
        }

        /// <summary>
        /// These are the values the tests assert before editing. PC-01's 257 equals 0x101, which
        /// hex rows display as "101".
        /// </summary>
        static readonly Dictionary<string, string> seeded = new Dictionary<string, string> { { "PB-03", "200" }, { "PB-04", "200" }, { "PC-01", "257" }, { "PG-05", "0" } };
        static DataStructure.ParameterCell Cell(string code) => new DataStructure.ParameterCell(code, seeded[code]);

        /// <summary>
        /// The message box form keeps its text in the private field msgbox_text.
        /// </summary>
        static string Message(Form box) => F<string>(box, "msgbox_text");

        /// <summary>Edits a grid cell as typing into it does.</summary>
        static void Edit(DataGridView grid, DataGridViewRow row, int column, string text)
        {
            grid.CurrentCell = row.Cells[column];
            // Committing through BeginEdit and EndEdit runs the grid's own validation and
            // value-changed handling, so the page reacts as it would to a user edit: it ticks the
            // row or opens a range dialog.
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        OverviewForm OpenOverview()
        {
            program.Connect();
            program.Menu("Parameter", "List all");
            OverviewForm form = null;
            // Polls until the page exists and has built at least one tab, since the tabs can
            // appear after the form does.
            Assert.True(WaitUntil(() => (form = program.Page<OverviewForm>()) != null && program.Ui(() => Tabs(form).Count > 0)));
            return form;
        }

        /// <summary>
        /// A null list counts as empty, so polling can start before the field is set.
        /// </summary>
        static List<ParameterTabPage> Tabs(OverviewForm form) => F<List<ParameterTabPage>>(form, "m_paramTabPageList") ?? new List<ParameterTabPage>();

        /// <summary>
        /// Searches every tab's grid and matches the Parameter column by prefix, because that text
        /// starts with the code. First throws if no row matches.
        /// </summary>
        static DataGridViewRow Row(OverviewForm form, string code) => Tabs(form).Select(t => (DataGridView)t.Controls[0])
            .SelectMany(g => g.Rows.Cast<DataGridViewRow>()).First(r => r.Cells[(int)OverviewForm.ColumnIndex.Parameter].Value.ToString().StartsWith(code));

        static string Value(DataGridViewRow row) => row.Cells[(int)OverviewForm.ColumnIndex.WorkingValue].Value.ToString();

        [Fact]
        public void ListAllWritesTheTickedRowsAndTheDriveRefusesAnOutOfRangeValue()
        {
            var form = OpenOverview();
            restore.Add("PB-03");
            program.Ui(() =>
            {
                // Outside engineering mode the tabs run from PA to PJ only.
                Assert.Equal(new[] { "PA", "PB", "PC", "PD", "PE", "PF", "PG", "PH", "PJ" }, Tabs(form).Select(t => t.Text.Substring(0, 2)));
                var pb03 = Row(form, "PB-03");
                Assert.Equal("200", Value(pb03));
                Assert.Equal("0 ~ 10000", pb03.Cells[(int)OverviewForm.ColumnIndex.Information].Value);
                // HEX rows drop the 0x and write what is typed as hexadecimal.
                Assert.Equal("HEX", Row(form, "PC-01").Tag);
                // The seeded 257 appears as "101", without the 0x prefix.
                Assert.Equal("101", Value(Row(form, "PC-01")));
                var grid = pb03.DataGridView;
                Edit(grid, pb03, (int)OverviewForm.ColumnIndex.WorkingValue, "300");
                // Editing the value ticks the check box in column 0, which marks the row for
                // writing.
                Assert.True((bool)pb03.Cells[0].Value);
                // PA-00 is ticked with 5, a value the drive refuses, as the write message and the
                // read-back of 0 below show.
                Edit(Row(form, "PA-00").DataGridView, Row(form, "PA-00"), (int)OverviewForm.ColumnIndex.WorkingValue, "5");
            });
            var pc01 = program.Ui(() => Row(form, "PC-01"));
            // "1G" is not hexadecimal, so the edit raises a box; after OK the cell still shows
            // "101".
            program.Answer(program.Dialog<Form>(() => Edit(pc01.DataGridView, pc01, (int)OverviewForm.ColumnIndex.WorkingValue, "1G")), "OK");
            Assert.Equal("101", program.Ui(() => Value(pc01)));
            // Writing sends every ticked row: PB-03 succeeds and PA-00 fails, and the box names
            // only the failure.
            var message = program.Dialog<Form>(() => F<ToolStripButton>(form, "writeToolStripButton").PerformClick());
            Assert.Equal("Failed to write PA-00", Message(message));
            program.Answer(message, "OK");
            Assert.Equal(300, Drive("PB-03"));
            Assert.Equal(0, Drive("PA-00"));
            program.Ui(() =>
            {
                // After the write, the row that succeeded is unticked and the failed row stays
                // ticked.
                Assert.False((bool)Row(form, "PB-03").Cells[0].Value);
                Assert.True((bool)Row(form, "PA-00").Cells[0].Value);
            });
        }
    
        [Fact]
        public void ListAllSavesTheCsvAndOpenMarksTheValuesThatDiffer()
        {
            var form = OpenOverview();
            // A GUID in the name keeps runs from reusing one another's file.
            string path = Path.Combine(Path.GetTempPath(), "parameters-" + Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                program.PickFile(() => F<ToolStripButton>(form, "saveToolStripButton").PerformClick(), path, "Save");
                int rows = program.Ui(() => Tabs(form).Sum(t => ((DataGridView)t.Controls[0]).Rows.Count));
                string[] lines = File.ReadAllLines(path);
                // The CSV has exactly one line per grid row across all tabs, with no header line.
                Assert.Equal(rows, lines.Length);
                Assert.Contains("PB-03,200", lines);
                Assert.Contains("PC-01,101", lines);
                // Only PB-04 is changed, to 250, so exactly one value in the file differs from the
                // drive.
                File.WriteAllLines(path, lines.Select(l => l == "PB-04,200" ? "PB-04,250" : l));
                program.PickFile(() => F<ToolStripButton>(form, "openFileToolStripButton").PerformClick(), path, "Open");
                program.Ui(() =>
                {
                    var pb04 = Row(form, "PB-04");
                    Assert.Equal("250", Value(pb04));
                    Assert.True((bool)pb04.Cells[0].Value);
                    Assert.Equal(System.Drawing.Color.Red, pb04.Cells[(int)OverviewForm.ColumnIndex.WorkingValue].Style.ForeColor);
                    // Opening the file ticks only the differing row and colours its value red; the
                    // other rows stay unticked.
                    Assert.Equal(1, Tabs(form).SelectMany(t => ((DataGridView)t.Controls[0]).Rows.Cast<DataGridViewRow>()).Count(r => r.Cells[0].Value is bool b && b));
                });

                // A hex value in the file that is no hex number is not written as 0.
                restore.Add("PC-01");
                // The file's PC-01 becomes "1G". After opening and writing, the drive still reads
                // 0x101, so the value was not written as 0.
                File.WriteAllLines(path, lines.Select(l => l == "PC-01,101" ? "PC-01,1G" : l));
                program.PickFile(() => F<ToolStripButton>(form, "openFileToolStripButton").PerformClick(), path, "Open");
                program.Ui(() => F<ToolStripButton>(form, "writeToolStripButton").PerformClick());
                Assert.Equal(0x101, Drive("PC-01"));
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void ListAllShowsTheFactoryAndEngineeringTabsOnlyInEngineeringMode()
        {
            var form = OpenOverview();
            program.Engineering(true);
            // Engineering mode adds tabs starting with PR and PP; switching it off leaves PJ as
            // the last tab again.
            Assert.True(WaitUntil(() => program.Ui(() => Tabs(form).Any(t => t.Text.StartsWith("PR")))));
            Assert.Contains("PP", program.Ui(() => Tabs(form).Select(t => t.Text.Substring(0, 2)).ToList()));
            program.Engineering(false);
            Assert.True(WaitUntil(() => program.Ui(() => Tabs(form).Last().Text.StartsWith("PJ"))));
        }

        [Fact]
        public void DoubleClickedRowShowsItsMasksAndWritesTheHexValue()
        {
            var form = OpenOverview();
            restore.Add("PC-01");
            var row = program.Ui(() => Row(form, "PC-01"));
            // A two-click left mouse event on the working-value cell opens ParameterDetailForm as
            // a modal dialog.
            var dialog = program.Dialog<Form>(() => Raise(row.DataGridView, typeof(DataGridView), "OnCellMouseDoubleClick",
                new DataGridViewCellMouseEventArgs((int)OverviewForm.ColumnIndex.WorkingValue, row.Index, 0, 0, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0))));
            Assert.IsType<ParameterDetailForm>(dialog);
            program.Ui(() =>
            {
                Assert.Equal("PC-01", dialog.Text);
                string text = All(dialog).OfType<RichTextBox>().Single().Text;
                Assert.Contains("\u25a1\u25a1\u25a0\u25a0 - Input function", text);
                Assert.Contains("1: Active when the contact is open", text);
                // "105" is typed without a prefix and is written as hexadecimal 0x105, as the
                // drive read-back shows.
                F<TextBox>(dialog, "valueTextBox").Text = "105";
            });
            // Write first asks for confirmation; answering Yes leads to a second box that reads
            // Success.
            var confirm = program.Dialog<Form>(() => F<Button>(dialog, "writeButton").PerformClick(), dialog);
            program.Answer(confirm, "Yes");
            var done = program.Dialog<Form>(null, dialog, confirm);
            Assert.Equal("Success", Message(done));
            program.Answer(done, "OK");
            // The detail dialog closes with Cancel after the write, yet the drive keeps 0x105 and
            // the row shows "105".
            program.Answer(dialog, DialogResult.Cancel);
            Assert.Equal(0x105, Drive("PC-01"));
            Assert.Equal("105", program.Ui(() => Value(row)));
        }

        [Fact]
        public void ListByFunctionShowsEachCategoryWithItsValuesAndWritesTheEdits()
        {
            program.Connect();
            restore.Add("PB-04");
            program.Menu("Parameter", "List by function");
            // The page reads every parameter of every category one by one (about 17 s here, twice that on a loaded 2-core machine).
            ParameterCategoryForm form = null;
            // A two-minute limit allows for the slow one-by-one read; the message names the
            // failure if the status never reads Loaded.
            Assert.True(WaitUntil(() => (form = program.Page<ParameterCategoryForm>()) != null
                && program.Ui(() => F<ToolStripStatusLabel>(form, "toolStripStatusLabel1").Text) == "Loaded", 120000), "values not loaded");
            program.Ui(() =>
            {
                var tree = F<TreeView>(form, "treeView1");
                Assert.Equal(new[] { "Basic", "Gain", "Filter", "Digital I/O", "Motion", "Communication", "Multi-step control" },
                    tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                // Index 3 is the "Digital I/O" category, where PC-01's column 3 shows "101 (hex)";
                // index 4, "Motion", holds PB-03 and PB-04.
                tree.SelectedNode = tree.Nodes[0].Nodes[3];
                Assert.Equal("101 (hex)", Grid(form).Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "PC-01").Cells[3].Value);
                tree.SelectedNode = tree.Nodes[0].Nodes[4];
                var rows = Grid(form).Rows.Cast<DataGridViewRow>().ToList();
                Assert.Equal("200", rows.First(r => (string)r.Cells[0].Value == "PB-03").Cells[3].Value);
                Edit(Grid(form), rows.First(r => (string)r.Cells[0].Value == "PB-04"), 3, "250");
                // The write finishes inside this UI call, so the status already reads Success when
                // checked.
                F<ToolStripButton>(form, "btnWrite").PerformClick();
                Assert.Equal("Success", F<ToolStripStatusLabel>(form, "toolStripStatusLabel1").Text);
            });
            Assert.Equal(250, Drive("PB-04"));
        }

        /// <summary>
        /// The category page shows its grid as the first control of ContentPanel.
        /// </summary>
        static DataGridView Grid(ParameterCategoryForm form) => (DataGridView)F<Panel>(form, "ContentPanel").Controls[0];

        [Fact]
        public void MscPagesLoadFromTheDriveAndSaveWritesTheEditedParameter()
        {
            program.Connect();
            restore.Add("PG-05");
            program.Menu("Parameter", "MSC");
            MSCForm form = null;
            Assert.True(WaitUntil(() => (form = program.Page<MSCForm>()) != null));
            // Shows one MSC page by raising a click two pixels inside that list item's rectangle,
            // then returns the first control of the content panel.
            Func<int, Control> show = page => program.Ui(() =>
            {
                var list = F<ListView>(form, "listView1");
                var at = list.GetItemRect(page).Location;
                Raise(list, typeof(Control), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, at.X + 2, at.Y + 2, 0));
                return F<Panel>(form, "contentPanel").Controls[0];
            });
            // The five list items open MSC pages one to five, in order.
            Assert.Equal(new[] { "MSCPage1UserControl", "MSCPage2UserControl", "MSCPage3UserControl", "MSCPage4UserControl", "MSCPage5UserControl" },
                new[] { 0, 1, 2, 3, 4 }.Select(i => show(i).GetType().Name));
            var grid = F<DataGridView>(show(1), "dataGridView1");
            var pg05 = program.Ui(() => grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "PG-05"));
            // Page 2 checks the range the database gives (0~1000): an answer of Cancel keeps the old value.
            var ask = program.Dialog<Form>(() => Edit(grid, pg05, 2, "5000"));
            program.Answer(ask, "Cancel");
            Assert.Equal("0", program.Ui(() => pg05.Cells[2].Value.ToString()));
            program.Ui(() =>
            {
                Edit(grid, pg05, 2, "7");
                F<ToolStripButton>(form, "btnSaveSettings").PerformClick();
                // The status line names the page whose settings were saved.
                Assert.Equal("Done: Basic Settings", F<ToolStripStatusLabel>(form, "statusLabel").Text);
            });
            Assert.Equal(7, Drive("PG-05"));
            // Changing PG-05 on the drive directly and then pressing Refresh shows that the grid
            // reloads the value from the drive.
            ServiceAPI.GetInst().SaveParameter(new List<DataStructure.ParameterCell> { new DataStructure.ParameterCell("PG-05", "9") });
            program.Ui(() => F<ToolStripButton>(form, "btnRefreshSettings").PerformClick());
            Assert.Equal("9", program.Ui(() => pg05.Cells[2].Value.ToString()));
        }

        /// <summary>
        /// Walks up from the base directory until it finds the folder holding ServoUI.slnx, then
        /// returns that folder's tests/import path. Trimming the trailing '/' makes
        /// GetDirectoryName move up one level instead of returning the same folder.
        /// </summary>
        internal static string SampleFile(string name)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "ServoUI.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            return Path.Combine(root, "tests", "import", name);
        }

        [Fact]
        public void ImportWritesTheParsedDefinitionFilesIntoTheReferenceDatabase()
        {
            // The reference database lives in the output folder under the name held by the private
            // static _dbFileName. It is copied aside here and copied back in finally, because the
            // import rewrites it.
            string db = Path.Combine(ServoUI.app.models.Util.GetOutputPath(),
                (string)typeof(DeviceInfoDatabase).GetField("_dbFileName", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            File.Copy(db, db + ".saved", true);
            program.Connect();
            program.Engineering(true);
            try
            {
                // The Parameters button refuses a parameters file without its groups before it
                // clears anything.
                int parameters = ServiceAPI.GetInst().DBE_getTableData(6).Rows.Count;
                // A parameters file picked alone is refused before anything is cleared, so the row
                // count of table 6 read above stays the same.
                program.Menu("Parameter", "Import");
                var alone = program.Page<ImportForm>();
                var aloneSelection = F<ImportFilePathSelection>(alone, "m_selectionPage");
                program.PickFile(() => F<Button>(aloneSelection, "m_btnParameters").PerformClick(), SampleFile("Parameters.txt"), "Open");
                program.Ui(() => F<Button>(aloneSelection, "btnOK").PerformClick());
                var refusal = program.Dialog<Form>(() => F<Button>(alone, "btnParameters").PerformClick());
                Assert.Equal("No Groups table imported", Message(refusal));
                program.Answer(refusal, "OK");
                Assert.Equal(parameters, ServiceAPI.GetInst().DBE_getTableData(6).Rows.Count);
                program.Ui(() => alone.Close());

                program.Menu("Parameter", "Import");
                var form = program.Page<ImportForm>();
                var selection = F<ImportFilePathSelection>(form, "m_selectionPage");
                // Every kind is picked from its own button; ParamMask reads ParametersMask.txt.
                foreach (string kind in new[] { "Parameters", "Groups", "Alarm", "Monitor", "DI", "DO", "ParamMask" })
                    program.PickFile(() => F<Button>(selection, "m_btn" + kind).PerformClick(), SampleFile((kind == "ParamMask" ? "ParametersMask" : kind) + ".txt"), "Open");
                program.Ui(() =>
                {
                    F<Button>(selection, "btnOK").PerformClick();
                    var tabs = F<TabControl>(form, "importTabCtrl").TabPages.Cast<ImportTabPage>().ToList();
                    // Groups comes first, then one tab per parameter group found (PA, PC), then
                    // the other kinds.
                    Assert.Equal(new[] { "Groups", "PA", "PC", "Alarm", "DI", "DO", "Monitor", "ParametersMask" }, tabs.Select(t => t.Text));
                    Assert.Equal(new[] { "00", "01" }, tabs[1].ImportListView.Items.Cast<ListViewItem>().Select(i => i.Text));
                    // Writes every parsed table into the database, which the reads below then
                    // check.
                    F<Button>(form, "btnAllParameters").PerformClick();
                });
                var api = ServiceAPI.GetInst();
                Assert.Equal(new[] { "PA-00", "PA-01", "PC-01" }, api.DBE_getTableData(6).Rows.Cast<System.Data.DataRow>().Select(r => r["parameter_group_code"].ToString()));
                Assert.Equal(new[] { "CtrlMode", "Control mode", "\"0\"...\"2\":DEC", "" }, api.GetParameterDescription("PA-00"));
                // The import maps PC-01 to address 0x0202, and reading that address from the drive
                // returns 0x101.
                Assert.Equal("0x0202", api.getAddrMapped("PC-01"));
                Assert.Equal(0x101, Drive("PC-01"));  // the drive's own value at the imported address
                api.GetParameterDescription("PC-01", out System.Data.DataTable options, out System.Data.DataTable masks);
                Assert.Equal(new[] { "01", "02", "0" }, masks.Rows.Cast<System.Data.DataRow>().Select(r => r["option_value"].ToString()));
                Assert.Equal(new[] { "SON", "ARST" }, api.DBE_getTableData(11).Rows.Cast<System.Data.DataRow>().Select(r => r["abbr"].ToString()));
                Assert.Equal(new[] { "AL-001", "AL-002" }, api.DBE_getTableData(10).Rows.Cast<System.Data.DataRow>().Select(r => r["alarm_code"].ToString()));
                Assert.Equal(2, api.DBE_getTableData(13).Rows.Count);
            }
            finally
            {
                // Closes any import form still open, even when an assertion failed; ?. covers the
                // case where none is open.
                program.Ui(() => program.Page<ImportForm>()?.Close());
                program.Engineering(false);
                File.Copy(db + ".saved", db, true);
                File.Delete(db + ".saved");
            }
        }
    }
}
