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
        }

        static readonly Dictionary<string, string> seeded = new Dictionary<string, string> { { "PB-03", "200" }, { "PB-04", "200" }, { "PC-01", "257" }, { "PB-24", "0" }, { "PG-05", "0" } };
        static DataStructure.ParameterCell Cell(string code) => new DataStructure.ParameterCell(code, seeded[code]);

        /// <summary>Runs the click without waiting, then returns the modal dialog it (or an earlier dialog) opened.</summary>
        Form Modal(Action click = null, Form previous = null)
        {
            if (click != null) program.Main.BeginInvoke(click);
            Form dialog = null;
            Assert.True(ProgramFixture.WaitUntil(() => (dialog = program.Ui(() => Application.OpenForms.Cast<Form>()
                .LastOrDefault(f => f.Modal && f.Visible && f != previous))) != null), "no dialog opened");
            return dialog;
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
            var message = Modal(() => Field<ToolStripButton>(form, "writeToolStripButton").PerformClick());
            Assert.Equal("Failed to write PA-00", Field<string>(message, "msgbox_text"));
            Press(message, "OK");
            Assert.Equal(300, Drive("PB-03"));
            Assert.Equal(0, Drive("PA-00"));
            program.Ui(() =>
            {
                Assert.False((bool)Row(form, "PB-03").Cells[0].Value);
                Assert.True((bool)Row(form, "PA-00").Cells[0].Value);
            });
        }
    }
}
