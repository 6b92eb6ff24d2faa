using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using ServoUI;
using ServoUI.app.views;
using ServoUI.Custom;
using Xunit;

namespace ServoTests
{
    // Screens built in code (run under Xvfb).
    public class UiTests
    {
        [Fact]
        public void ListViewExEmbeddedControlsFollowTheirCells()
        {
            using (var form = new Form { ClientSize = new Size(300, 150) })
            {
                var lv = new ListViewEx { Dock = DockStyle.Fill };
                form.Controls.Add(lv);
                lv.Columns.Add("a", 60); lv.Columns.Add("b", 80); lv.Columns.Add("c", 90);
                for (int i = 0; i < 30; i++)
                    lv.Items.Add(new ListViewItem(new[] { "r" + i, "", "" }));
                var top = new TextBox(); var low = new ComboBox();
                lv.AddEmbeddedControl(top, 1, 0);
                lv.AddEmbeddedControl(low, 2, 20);
                form.Show();
                Application.DoEvents();

                Assert.Same(low, lv.GetEmbeddedControl(2, 20));
                Assert.Equal(lv.Items[0].SubItems[1].Bounds.Location, top.Location);
                Assert.False(low.Visible);                              // row 20 is below the view

                lv.Columns[0].Width = 100;
                Application.DoEvents();
                Assert.Equal(new Point(100, lv.Items[0].SubItems[1].Bounds.Top), top.Location);

                lv.EnsureVisible(25);
                Application.DoEvents();
                Assert.False(top.Visible);                              // row 0 scrolled away
                Assert.True(low.Visible);
                Assert.Equal(lv.Items[20].SubItems[2].Bounds.Location, low.Location);

                lv.RemoveAllEmbeddedControls();
                Assert.Null(lv.GetEmbeddedControl(2, 20));
                Assert.True(low.IsDisposed);
            }
        }

        [Fact]
        public void EngineeringModeTurnsOnOnlyForThePassCode()
        {
            // The menu handler of MainWindow as the menu calls it; only PageManager's pass code is
            // needed from the program, so neither window is built in full.
            var main = (MainWindow)FormatterServices.GetUninitializedObject(typeof(MainWindow));
            GC.SuppressFinalize(main);
            typeof(PageManager).GetField("_inst", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, FormatterServices.GetUninitializedObject(typeof(PageManager)));
            var click = typeof(MainWindow).GetMethod("engineeringCodeToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance);
            var item = new ToolStripMenuItem();
            try
            {
                foreach (var (code, accepted) in new[] { ("12345678", false), (PageManager.GetInst().EngineeringCode, true) })
                {
                    var timer = new Timer { Interval = 50 };
                    timer.Tick += (s, e) =>
                    {
                        var dialog = Application.OpenForms.OfType<EngineeringCodeForm>().FirstOrDefault();
                        if (dialog == null) return;
                        timer.Stop();
                        dialog.Controls.OfType<TextBox>().Single().Text = code;
                        ((Button)dialog.AcceptButton).PerformClick();
                    };
                    timer.Start();
                    click.Invoke(main, new object[] { item, EventArgs.Empty });
                    timer.Dispose();

                    Assert.Equal(accepted ? CheckState.Checked : CheckState.Unchecked, item.CheckState);
                    Assert.Equal(accepted, (bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_ENGINEERING_MODE));
                }
            }
            finally
            {
                typeof(PageManager).GetField("_inst", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                InfoCenter.GetInst().Stop();
            }
        }
    }
}
