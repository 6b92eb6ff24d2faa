/*
 * Checks, on the UI thread of the program shared through ProgramFixture, that the main menu holds
 * Parameter and Monitor and that DO force on stays disabled while offline.
 */
using System.Linq;
using System.Windows.Forms;
using ServoUI.app.views;
using Xunit;

namespace ServoTests
{
    [Collection("program"), Trait("Category", "Program")]
    public class MainWindowTests
    {
        readonly ProgramFixture program;
        public MainWindowTests(ProgramFixture fixture) { program = fixture; }

        [Fact]
        public void ProgramStartsWithItsMenus()
        {
            var menus = program.Ui(() => program.Main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Select(i => i.Text).ToArray());
            Assert.Contains("Parameter", menus);
            Assert.Contains("Monitor", menus);
            Assert.False(program.Ui(() => program.Item("Test mode", "DO force on").Enabled));  // until a drive is connected
        }
    }
}
