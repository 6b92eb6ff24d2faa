using System;
using System.Collections.Generic;
using System.Linq;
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
    /// Monitor > Scope with the stand-in drive acting another model ("model" control command):
    /// the program is connected afresh so that it reads the model, and each test puts the drive
    /// back to the ISA-7X and the program back online or offline as it found it.
    /// </summary>
    [Collection("program"), Trait("Category", "Program")]
    public class ScopeModelsTests : IDisposable
    {
        readonly ProgramFixture program;

        public ScopeModelsTests(ProgramFixture fixture)
        {
            program = fixture;
        }

        /// <summary>Offline, the product chosen is the ISA-7X again (the one the other tests and the saved configuration expect).</summary>
        public void Dispose()
        {
            program.Reset();
            program.Drive.Command("model 7X");
            program.Ui(() => program.Control<ComboBox>("SetupProductComboBox").SelectedItem = "ISA-7X");
        }

        /// <summary>The drive becomes the model; the program connects to it again and shows the product it reports.</summary>
        string Reconnect(string model)
        {
            program.Drive.Command("model " + model);
            program.Connect();
            return program.Ui(() => (string)program.Control<ComboBox>("SetupProductComboBox").SelectedItem);
        }

        /// <summary>Opens the scope with one high-speed signal on channel 1 (if offered); returns the page.</summary>
        OscilloscopeForm Scope(out RadioButton highSpeed)
        {
            program.Menu("Monitor", "Scope");
            OscilloscopeForm scope = program.Page<OscilloscopeForm>();
            SignalSelectionPageControl page = F<ScopeSetupControl>(scope, "scopeSetupControl1").SignalSelectionObj;
            highSpeed = F<RadioButton>(page, "rbHighSpeed");
            RadioButton rb = highSpeed;
            program.Ui(() =>
            {
                if (!rb.Enabled) return;
                rb.Checked = true;
                F<List<CheckBox>>(page, "m_chkChannel")[0].Checked = true;
                F<List<ComboBox>>(page, "m_cbSignal")[0].SelectedItem = "[05] DC bus voltage [V]";
            });
            return scope;
        }

        [Fact]
        public void Isa7WithoutTheNewLinkIsReadFromPP77AndItsScopeOffersNoHighSpeedCapture()
        {
            Assert.Equal("ISA-7", Reconnect("7"));
            Scope(out RadioButton highSpeed);
            Assert.False(program.Ui(() => highSpeed.Enabled));
            Assert.False(program.Ui(() => highSpeed.Checked));
        }

        [Fact]
        public void Isa8eHighSpeedCaptureComesInV3PackagesAt16kHz()
        {
            Assert.Equal("ISA-8E", Reconnect("8E"));
            OscilloscopeForm scope = Scope(out RadioButton highSpeed);
            Assert.True(program.Ui(() => highSpeed.Checked));
            ToolStripButton run = F<ToolStripButton>(scope, "RunToolStripButton");
            Func<IPointList> curve = () => F<LitGraphControl>(scope, "NormalGraphControl").GraphPane.CurveList[0].Points;
            program.Ui(() => run.PerformClick());
            Assert.True(WaitUntil(() => program.Ui(() => curve().Count) > 8000, 30000), "points: " + program.Ui(() => curve().Count));
            program.Ui(() => run.PerformClick());
            List<PointPair> points = program.Ui(() => { IPointList p = curve(); return Enumerable.Range(0, p.Count).Select(i => p[i]).ToList(); });
            Assert.Equal(new[] { 308.0, 312.0 }, new[] { points.Min(p => p.Y), points.Max(p => p.Y) });
            Assert.Equal(0.0625, points[2].X - points[1].X, 6);  // 16 kHz
        }
    }
}
