/*
 * Shows a ListViewEx with thirty three-column rows, embeds a TextBox and a ComboBox in two cells,
 * and checks that each control sits at its subitem's bounds, hides when its row is out of view,
 * follows column resizes and scrolling, and is disposed on removal.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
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
                // The arguments are column then row, as the lookup and bounds checks below
                // confirm.
                lv.AddEmbeddedControl(top, 1, 0);
                lv.AddEmbeddedControl(low, 2, 20);
                form.Show();
                // DoEvents lets pending layout and paint messages run before asserting.
                Application.DoEvents();

                Assert.Same(low, lv.GetEmbeddedControl(2, 20));
                Assert.Equal(lv.Items[0].SubItems[1].Bounds.Location, top.Location);
                Assert.False(low.Visible);                              // row 20 is below the view

                lv.Columns[0].Width = 100;
                Application.DoEvents();
                // Column 0 grows from 60 to 100, so column 1's left edge, and the text box, move
                // to x 100.
                Assert.Equal(new Point(100, lv.Items[0].SubItems[1].Bounds.Top), top.Location);

                lv.EnsureVisible(25);
                Application.DoEvents();
                Assert.False(top.Visible);                              // row 0 scrolled away
                Assert.True(low.Visible);
                Assert.Equal(lv.Items[20].SubItems[2].Bounds.Location, low.Location);

                lv.RemoveAllEmbeddedControls();
                Assert.Null(lv.GetEmbeddedControl(2, 20));
                // Removal disposes the controls, not just detaches them.
                Assert.True(low.IsDisposed);
            }
        }
    }
}
