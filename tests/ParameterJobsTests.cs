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

namespace ServoTests
{
    /// <summary>
    /// The parameter jobs (Parameter menu) run through the program against the stand-in drive,
    /// connected by the Setup panel's manual connection on station 01. Modal dialogs (message
    /// boxes, file dialogs, the detail dialog) are opened with BeginInvoke and answered through
    /// their own buttons.
    /// </summary>
    [Collection("program"), Trait("Category", "Program")]
    public class ParameterJobsTests : IDisposable
    {
        readonly ProgramFixture program;
        readonly List<string> restore = new List<string>();

        public ParameterJobsTests(ProgramFixture fixture) { program = fixture; }

        static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        static void Raise(object control, Type type, string method, EventArgs e) =>
            type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });

        static int Drive(string code) => (int)ServiceAPI.GetInst().GetAutoTuneParameter(new List<string> { code })[code];

        void Connect()
        {
            var config = Field<ConfigUserControl>(program.Main, "configUserControl1");
            program.Ui(() =>
            {
                Field<RadioButton>(config, "onlineRadioButton").Checked = true;
                Field<CheckBox>(config, "manualCheckBox").Checked = true;
                Field<ComboBox>(config, "portComboBox").SelectedItem = DriveFixture.Link;
                Field<ComboBox>(config, "stationComboBox").SelectedIndex = 0;
                Field<Button>(config, "autoDetectButton").PerformClick();
            });
            Assert.True(ProgramFixture.WaitUntil(() => program.Ui(() => Field<ToolStripStatusLabel>(program.Main, "connToolStripStatusLabel").Text == "Connected")));
        }

        /// <summary>Writes back the drive values a test changed, closes the pages and goes offline.</summary>
        public void Dispose()
        {
            foreach (string code in restore) ServiceAPI.GetInst().SaveParameter(new List<DataStructure.ParameterCell> { Cell(code) });
            program.Ui(() =>
            {
                foreach (Form f in Application.OpenForms.OfType<BaseForm>().ToList()) f.Close();
                Field<RadioButton>(Field<ConfigUserControl>(program.Main, "configUserControl1"), "offlineRadioButton").Checked = true;
            });
            Assert.True(ProgramFixture.WaitUntil(() => program.Ui(() => Field<ToolStripStatusLabel>(program.Main, "connToolStripStatusLabel").Text == "Disconnected")));
        }

        static readonly Dictionary<string, string> seeded = new Dictionary<string, string> { { "PB-03", "200" }, { "PB-04", "200" }, { "PC-01", "257" }, { "PG-05", "0" } };
        static DataStructure.ParameterCell Cell(string code) => new DataStructure.ParameterCell(code, seeded[code]);

        /// <summary>Runs the click without waiting, then returns the modal dialog it (or an earlier dialog) opened.</summary>
        Form Modal(Action click, params Form[] open)
        {
            if (click != null) program.Main.BeginInvoke(click);
            Form dialog = null;
            Assert.True(ProgramFixture.WaitUntil(() => (dialog = program.Ui(() => Application.OpenForms.Cast<Form>()
                .LastOrDefault(f => f.Modal && f.Visible && !open.Contains(f)))) != null), "no dialog opened");
            return dialog;
        }

        static string Message(Form box) => Field<string>(box, "msgbox_text");

        ToolStripMenuItem MenuItem(params string[] captions) => program.Ui(() => captions.Skip(1).Aggregate(
            program.Main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().First(i => i.Text == captions[0]),
            (item, caption) => item.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == caption)));

        /// <summary>Setup > Engineering mode: the pass code on, a confirmed question off.</summary>
        void Engineering(bool on)
        {
            var item = MenuItem("Setup", "Engineering mode");
            var dialog = Modal(() => item.PerformClick());
            if (on) program.Ui(() => AllControls(dialog).OfType<TextBox>().Single().Text = PageManager.GetInst().EngineeringCode);
            Press(dialog, on ? "OK" : "Yes");
            Assert.True(ProgramFixture.WaitUntil(() => program.Ui(() => item.Checked == on)));
        }

        void Press(Form dialog, string button) => program.Ui(() => AllControls(dialog).OfType<Button>().First(b => b.Text == button).PerformClick());

        /// <summary>Types the path into a file dialog's file name box and confirms.</summary>
        void PickFile(Form dialog, string path, string button)
        {
            program.Ui(() => dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path);
            Press(dialog, button);
        }

        static IEnumerable<Control> AllControls(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(AllControls(k)));

        /// <summary>Edits a grid cell as typing into it does.</summary>
        static void Edit(DataGridView grid, DataGridViewRow row, int column, string text)
        {
            grid.CurrentCell = row.Cells[column];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        OverviewForm OpenOverview()
        {
            Connect();
            program.Menu("Parameter", "List all");
            OverviewForm form = null;
            Assert.True(ProgramFixture.WaitUntil(() => (form = program.Page<OverviewForm>()) != null && program.Ui(() => Tabs(form).Count > 0)));
            return form;
        }

        static List<ParameterTabPage> Tabs(OverviewForm form) => Field<List<ParameterTabPage>>(form, "m_paramTabPageList") ?? new List<ParameterTabPage>();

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
                Assert.Equal(new[] { "PA", "PB", "PC", "PD", "PE", "PF", "PG", "PH", "PJ" }, Tabs(form).Select(t => t.Text.Substring(0, 2)));
                var pb03 = Row(form, "PB-03");
                Assert.Equal("200", Value(pb03));
                Assert.Equal("0 ~ 10000", pb03.Cells[(int)OverviewForm.ColumnIndex.Information].Value);
                // HEX rows drop the 0x and write what is typed as hexadecimal.
                Assert.Equal("HEX", Row(form, "PC-01").Tag);
                Assert.Equal("101", Value(Row(form, "PC-01")));
                var grid = pb03.DataGridView;
                Edit(grid, pb03, (int)OverviewForm.ColumnIndex.WorkingValue, "300");
                Assert.True((bool)pb03.Cells[0].Value);
                Edit(Row(form, "PA-00").DataGridView, Row(form, "PA-00"), (int)OverviewForm.ColumnIndex.WorkingValue, "5");
            });
            var pc01 = program.Ui(() => Row(form, "PC-01"));
            Press(Modal(() => Edit(pc01.DataGridView, pc01, (int)OverviewForm.ColumnIndex.WorkingValue, "1G")), "OK");
            Assert.Equal("101", program.Ui(() => Value(pc01)));
            var message = Modal(() => Field<ToolStripButton>(form, "writeToolStripButton").PerformClick());
            Assert.Equal("Failed to write PA-00", Message(message));
            Press(message, "OK");
            Assert.Equal(300, Drive("PB-03"));
            Assert.Equal(0, Drive("PA-00"));
            program.Ui(() =>
            {
                Assert.False((bool)Row(form, "PB-03").Cells[0].Value);
                Assert.True((bool)Row(form, "PA-00").Cells[0].Value);
            });
        }
    
        [Fact]
        public void ListAllSavesTheCsvAndOpenMarksTheValuesThatDiffer()
        {
            var form = OpenOverview();
            string path = Path.Combine(Path.GetTempPath(), "parameters-" + Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                PickFile(Modal(() => Field<ToolStripButton>(form, "saveToolStripButton").PerformClick()), path, "Save");
                int rows = program.Ui(() => Tabs(form).Sum(t => ((DataGridView)t.Controls[0]).Rows.Count));
                string[] lines = File.ReadAllLines(path);
                Assert.Equal(rows, lines.Length);
                Assert.Contains("PB-03,200", lines);
                Assert.Contains("PC-01,101", lines);
                File.WriteAllLines(path, lines.Select(l => l == "PB-04,200" ? "PB-04,250" : l));
                PickFile(Modal(() => Field<ToolStripButton>(form, "openFileToolStripButton").PerformClick()), path, "Open");
                program.Ui(() =>
                {
                    var pb04 = Row(form, "PB-04");
                    Assert.Equal("250", Value(pb04));
                    Assert.True((bool)pb04.Cells[0].Value);
                    Assert.Equal(System.Drawing.Color.Red, pb04.Cells[(int)OverviewForm.ColumnIndex.WorkingValue].Style.ForeColor);
                    Assert.Equal(1, Tabs(form).SelectMany(t => ((DataGridView)t.Controls[0]).Rows.Cast<DataGridViewRow>()).Count(r => r.Cells[0].Value is bool b && b));
                });
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void ListAllShowsTheFactoryAndEngineeringTabsOnlyInEngineeringMode()
        {
            var form = OpenOverview();
            Engineering(true);
            Assert.True(ProgramFixture.WaitUntil(() => program.Ui(() => Tabs(form).Any(t => t.Text.StartsWith("PR")))));
            Assert.Contains("PP", program.Ui(() => Tabs(form).Select(t => t.Text.Substring(0, 2)).ToList()));
            Engineering(false);
            Assert.True(ProgramFixture.WaitUntil(() => program.Ui(() => Tabs(form).Last().Text.StartsWith("PJ"))));
        }

        [Fact]
        public void DoubleClickedRowShowsItsMasksAndWritesTheHexValue()
        {
            var form = OpenOverview();
            restore.Add("PC-01");
            var row = program.Ui(() => Row(form, "PC-01"));
            var dialog = Modal(() => Raise(row.DataGridView, typeof(DataGridView), "OnCellMouseDoubleClick",
                new DataGridViewCellMouseEventArgs((int)OverviewForm.ColumnIndex.WorkingValue, row.Index, 0, 0, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0))));
            Assert.IsType<ParameterDetailForm>(dialog);
            program.Ui(() =>
            {
                Assert.Equal("PC-01", dialog.Text);
                string text = AllControls(dialog).OfType<RichTextBox>().Single().Text;
                Assert.Contains("\u25a1\u25a1\u25a0\u25a0 - Input function", text);
                Assert.Contains("1: Active when the contact is open", text);
                Field<TextBox>(dialog, "valueTextBox").Text = "105";
            });
            var confirm = Modal(() => Field<Button>(dialog, "writeButton").PerformClick(), dialog);
            Press(confirm, "Yes");
            var done = Modal(null, dialog, confirm);
            Assert.Equal("Success", Message(done));
            Press(done, "OK");
            program.Ui(() => dialog.Close());
            Assert.Equal(0x105, Drive("PC-01"));
            Assert.Equal("105", program.Ui(() => Value(row)));
        }

        [Fact]
        public void ListByFunctionShowsEachCategoryWithItsValuesAndWritesTheEdits()
        {
            Connect();
            restore.Add("PB-04");
            program.Menu("Parameter", "List by function");
            // The page reads every parameter of every category one by one (about 17 s here).
            ParameterCategoryForm form = null;
            Assert.True(ProgramFixture.WaitUntil(() => (form = program.Page<ParameterCategoryForm>()) != null
                && program.Ui(() => Field<ToolStripStatusLabel>(form, "toolStripStatusLabel1").Text) == "Loaded", 60000), "values not loaded");
            program.Ui(() =>
            {
                var tree = Field<TreeView>(form, "treeView1");
                Assert.Equal(new[] { "Basic", "Gain", "Filter", "Digital I/O", "Motion", "Communication", "Multi-step control" },
                    tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                tree.SelectedNode = tree.Nodes[0].Nodes[3];
                Assert.Equal("101 (hex)", Grid(form).Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "PC-01").Cells[3].Value);
                tree.SelectedNode = tree.Nodes[0].Nodes[4];
                var rows = Grid(form).Rows.Cast<DataGridViewRow>().ToList();
                Assert.Equal("200", rows.First(r => (string)r.Cells[0].Value == "PB-03").Cells[3].Value);
                Edit(Grid(form), rows.First(r => (string)r.Cells[0].Value == "PB-04"), 3, "250");
                Field<ToolStripButton>(form, "btnWrite").PerformClick();
                Assert.Equal("Success", Field<ToolStripStatusLabel>(form, "toolStripStatusLabel1").Text);
            });
            Assert.Equal(250, Drive("PB-04"));
        }

        static DataGridView Grid(ParameterCategoryForm form) => (DataGridView)Field<Panel>(form, "ContentPanel").Controls[0];

        [Fact]
        public void MscPagesLoadFromTheDriveAndSaveWritesTheEditedParameter()
        {
            Connect();
            restore.Add("PG-05");
            program.Menu("Parameter", "MSC");
            MSCForm form = null;
            Assert.True(ProgramFixture.WaitUntil(() => (form = program.Page<MSCForm>()) != null));
            Func<int, Control> show = page => program.Ui(() =>
            {
                var list = Field<ListView>(form, "listView1");
                var at = list.GetItemRect(page).Location;
                Raise(list, typeof(Control), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, at.X + 2, at.Y + 2, 0));
                return Field<Panel>(form, "contentPanel").Controls[0];
            });
            Assert.Equal(new[] { "MSCPage1UserControl", "MSCPage2UserControl", "MSCPage3UserControl", "MSCPage4UserControl", "MSCPage5UserControl" },
                new[] { 0, 1, 2, 3, 4 }.Select(i => show(i).GetType().Name));
            var grid = Field<DataGridView>(show(1), "dataGridView1");
            var pg05 = program.Ui(() => grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "PG-05"));
            // Page 2 checks the range the database gives (0~1000): an answer of Cancel keeps the old value.
            var ask = Modal(() => Edit(grid, pg05, 2, "5000"));
            Press(ask, "Cancel");
            Assert.Equal("0", program.Ui(() => pg05.Cells[2].Value.ToString()));
            program.Ui(() =>
            {
                Edit(grid, pg05, 2, "7");
                Field<ToolStripButton>(form, "btnSaveSettings").PerformClick();
                Assert.Equal("Done: Basic Settings", Field<ToolStripStatusLabel>(form, "statusLabel").Text);
            });
            Assert.Equal(7, Drive("PG-05"));
            ServiceAPI.GetInst().SaveParameter(new List<DataStructure.ParameterCell> { new DataStructure.ParameterCell("PG-05", "9") });
            program.Ui(() => Field<ToolStripButton>(form, "btnRefreshSettings").PerformClick());
            Assert.Equal("9", program.Ui(() => pg05.Cells[2].Value.ToString()));
        }

        internal static string SampleFile(string name)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "ServoUI.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            return Path.Combine(root, "tests", "import", name);
        }

        [Fact]
        public void ImportWritesTheParsedDefinitionFilesIntoTheReferenceDatabase()
        {
            string db = Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), "ISA-Pro",
                (string)typeof(DeviceInfoDatabase).GetField("_dbFileName", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            File.Copy(db, db + ".saved", true);
            Engineering(true);
            try
            {
                program.Menu("Parameter", "Import");
                var form = program.Page<ImportForm>();
                var selection = Field<ImportFilePathSelection>(form, "m_selectionPage");
                foreach (string kind in new[] { "Parameters", "Groups", "Alarm", "Monitor", "DI", "DO", "ParamMask" })
                    PickFile(Modal(() => Field<Button>(selection, "m_btn" + kind).PerformClick()), SampleFile((kind == "ParamMask" ? "ParametersMask" : kind) + ".txt"), "Open");
                program.Ui(() =>
                {
                    Field<Button>(selection, "btnOK").PerformClick();
                    var tabs = Field<TabControl>(form, "importTabCtrl").TabPages.Cast<ImportTabPage>().ToList();
                    Assert.Equal(new[] { "Groups", "PA", "PC", "Alarm", "DI", "DO", "Monitor", "ParametersMask" }, tabs.Select(t => t.Text));
                    Assert.Equal(new[] { "00", "01" }, tabs[1].ImportListView.Items.Cast<ListViewItem>().Select(i => i.Text));
                    Field<Button>(form, "btnAllParameters").PerformClick();
                });
                var api = ServiceAPI.GetInst();
                Assert.Equal(new[] { "PA-00", "PA-01", "PC-01" }, api.DBE_getTableData(6).Rows.Cast<System.Data.DataRow>().Select(r => r["parameter_group_code"].ToString()));
                Assert.Equal(new[] { "CtrlMode", "Control mode", "\"0\"...\"2\":DEC", "" }, api.GetParameterDescription("PA-00"));
                Assert.Equal("0x0202", api.getAddrMapped("PC-01"));
                api.GetParameterDescription("PC-01", out System.Data.DataTable options, out System.Data.DataTable masks);
                Assert.Equal(new[] { "01", "02", "0" }, masks.Rows.Cast<System.Data.DataRow>().Select(r => r["option_value"].ToString()));
                Assert.Equal(new[] { "SON", "ARST" }, api.DBE_getTableData(11).Rows.Cast<System.Data.DataRow>().Select(r => r["abbr"].ToString()));
                Assert.Equal(new[] { "AL-001", "AL-002" }, api.DBE_getTableData(10).Rows.Cast<System.Data.DataRow>().Select(r => r["alarm_code"].ToString()));
                Assert.Equal(2, api.DBE_getTableData(13).Rows.Count);
            }
            finally
            {
                program.Ui(() => program.Page<ImportForm>()?.Close());
                Engineering(false);
                File.Copy(db + ".saved", db, true);
                File.Delete(db + ".saved");
            }
        }
    }
}
