/*
 * Exercises single forms and controls of the UI project outside the running program. Static
 * calculators and table checkers are called directly, while the import form's private fields and
 * its parseFile method are reached through reflection. ParseIntoTab writes the content to a
 * temporary file, registers that path for one import type, runs the parser and returns the list
 * view on the tab with the given text. Because the parser is called by reflection, a parse error
 * reaches the test wrapped in a TargetInvocationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PointPairList = LitGraph.PointPairList;
using ServoUI.app.views;
using Xunit;
using static ServoAPI.app.models.DataStructure;

namespace ServoTests
{
    // Pages and controls on their own, driven as their callers drive them (needs the UI project
    // referenced and a display: xvfb-run).
    public class PagesTests
    {
        /// <summary>
        /// Smallest IMainWindow owner that ImportForm accepts: window-list notifications are
        /// ignored and GetInstance returns the host form itself.
        /// </summary>
        class Host : Form, IMainWindow
        {
            public Host() { IsMdiContainer = true; }
            public void AddWindowList(object sender, EventArgs e) { }
            public void RemoveWindowList(object sender, EventArgs e) { }
            public Form GetInstance() { return this; }
        }

        /// <summary>
        /// Reads a non-public instance field by name; a name that matches no field makes GetField
        /// return null, so the call throws instead of returning a default.
        /// </summary>
        static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        [Fact]
        public void RegenerationRejectsACycleShorterThanTheDeceleration()
        {
            double e, p, a;
            // The first call expects CYCLE_TIME; the second, with a negative second argument,
            // expects LOAD_INERTIA. The out values are not checked in either case.
            Assert.Equal(RegenerationPowerCalculationForm.InputError.CYCLE_TIME,
                RegenerationPowerCalculationForm.Calculate(0.5, 1.5, 3000, 500, 0.2, out e, out p, out a));
            Assert.Equal(RegenerationPowerCalculationForm.InputError.LOAD_INERTIA,
                RegenerationPowerCalculationForm.Calculate(0.5, -1, 3000, 100, 2, out e, out p, out a));
        }

        /// <summary>
        /// Ticking ProductCheckBox before parsing selects the ISA8 variant of the parser when
        /// isISA8 is true.
        /// </summary>
        static ListView ParseIntoTab(ImportType type, string content, string tab, bool isISA8 = false)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, content);
            var host = new Host();
            var form = new ImportForm(host, null);
            Field<CheckBox>(form, "ProductCheckBox").Checked = isISA8;
            Field<ImportFilePathSelection>(form, "m_selectionPage").m_dictImportPath[type] = path;
            // The temporary file is deleted whether or not parseFile throws.
            try { form.GetType().GetMethod("parseFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { type }); }
            finally { File.Delete(path); }
            var page = Field<TabControl>(form, "importTabCtrl").TabPages.Cast<TabPage>().FirstOrDefault(t => t.Text == tab);
            // Returns null when no tab has that text, as happens for an empty file; otherwise the
            // tab's first control is taken as its list view.
            return page == null ? null : (ListView)page.Controls[0];
        }

        // Import through the program, sample files and the database: ParameterJobsTests.
        [Fact]
        public void ImportStopsAtAnAlarmRowWhoseReservedFieldIsNoNumber()
        {
            // Tab-separated header and two alarm rows; in the second row the second column holds
            // "no", which the parser fails to read as a number.
            string file = "Code\tReserved\tAbbr\t1033\t1028\t2052\nAL-001\t0\tOC\ta\tb\tc\nAL-002\tno\tOV\ta\tb\tc\n";
            var e = Assert.Throws<TargetInvocationException>(() => ParseIntoTab(ImportType.Alarm, file, "Alarm"));
            Assert.IsType<FormatException>(e.InnerException);
        }

        [Fact]
        public void ImportOfAnEmptyFileAddsNoTab()
        {
            Assert.Null(ParseIntoTab(ImportType.Monitor, "", "Monitor"));
        }

        [Fact]
        public void ECamTableOverTheCurveAreaIsRefused()
        {
            // Master positions 0 to MAX_POINTS rise steadily, with every y at 0. That is one point
            // over the limit, while exactly MAX_POINTS points give NONE, so the limit itself is
            // allowed.
            var xs = Enumerable.Range(0, ECamForm.MAX_POINTS + 1).Select(i => i.ToString()).ToList();
            var ys = xs.Select(x => "0").ToList();
            ushort[] x; int[] y; int row;
            Assert.Equal(ECamForm.TableError.POINT_COUNT, ECamForm.CheckTable(xs, ys, out x, out y, out row));
            Assert.Equal(ECamForm.TableError.NONE, ECamForm.CheckTable(xs.Take(ECamForm.MAX_POINTS).ToList(), ys.Take(ECamForm.MAX_POINTS).ToList(), out x, out y, out row));
        }

        [Fact]
        public void ECamTableWithFallingMasterPositionIsRefusedAtThatRow()
        {
            ushort[] x; int[] y; int row;
            // The master position falls from 100 to 50 at index 2, and that zero-based index is
            // the row reported.
            Assert.Equal(ECamForm.TableError.X_ORDER,
                ECamForm.CheckTable(new[] { "0", "100", "50" }, new[] { "0", "-5", "7" }, out x, out y, out row));
            Assert.Equal(2, row);
        }

        [Fact]
        public void MachineAnalysisResponseGivesGainAndPhaseOfTheSpeed()
        {
            // Speed = 2 x torque, 90 degrees behind, at 50 Hz sampled at 5 kHz for 1 s.
            int fs = 5000;
            double[] t = new double[fs], s = new double[fs];
            for (int i = 0; i < fs; i++)
            {
                // The torque carries an offset of 3 and the speed has amplitude 2, so the expected
                // gain is 20·log10(2) ≈ 6.02 dB at -90 degrees, even with the constant term
                // present.
                t[i] = Math.Sin(2 * Math.PI * 50 * i / fs) + 3;
                s[i] = 2 * Math.Sin(2 * Math.PI * 50 * i / fs - Math.PI / 2);
            }
            var gain = new PointPairList();
            var phase = new PointPairList();
            // Only 50 Hz is requested, so each list receives one point, read back at index 0.
            MachineAnalysisForm.CalculateResponse(t, s, fs, new List<double> { 50 }, gain, phase);
            Assert.Equal(20 * Math.Log10(2), gain[0].Y, 2);
            Assert.Equal(-90, phase[0].Y, 1);
        }

        [Fact]
        public void MscPage2ReportsItsFailedWritesAndLeavesOtherPagesEntries()
        {
            var page = new MSCPage2UserControl();
            MscResponse status = MscResponse.EMPTY;
            string option = null;
            // The callback keeps the last status and option text it receives.
            page.SetCallback(new Action<MscResponse, string>((r, o) => { status = r; option = o; }));
            var pg = new ParameterCategoryInfo("PG", 87);
            pg.ParameterChanged["PG-05"] = new ParameterCell("PG-05", "7") { Result = ParameterWriteResult.Error };
            pg.ParameterChanged["PG-12"] = new ParameterCell("PG-12", "1");
            // PG-05 carries an Error result and PG-12 has none. ParseResult reports WRITE_FAIL
            // with ": PG-05", removes PG-05 from ParameterChanged and keeps PG-12.
            page.ParseResult(new List<ParameterCategoryInfo> { pg }, "Page 2");
            Assert.Equal(MscResponse.WRITE_FAIL, status);
            Assert.Equal(": PG-05", option);
            Assert.Equal(new[] { "PG-12" }, pg.ParameterChanged.Keys);
        }
    }
}
