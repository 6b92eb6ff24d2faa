/*
 * Drives the running program's main window through the Setup panel and the Setup, Window, Help and
 * engineering menus, and checks the status bar, labels, menu items, saved settings and files. All
 * tests work on one shared program run, so each restores what it changes (product, language, drive
 * power, help viewer), in finally blocks or through Reset after the test. The last tests start
 * separate ServoUI.exe processes with a private APPDATA. One installs and uninstalls from the
 * command line. Another runs two start-and-exit rounds on a private Xvfb display, closing the
 * window with raw X11 calls and reading and changing USERDATA.db between rounds.
 */
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ServoAPI.app.models;
using ServoUI;
using ServoUI.app.views;
using ServoUI.app.views.Tool;
using Xunit;

namespace ServoTests
{
    /// <summary>
    /// The main window's own jobs (Setup panel, Setup/Window/Help menus, exit) in the program's run.
    /// </summary>
    [Collection("program"), Trait("Category", "Program")]
    public class SetupTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new SetupTests for each test, but this reference is the same program run
        /// every time.
        /// </summary>
        readonly ProgramFixture program;
        public SetupTests(ProgramFixture fixture) { program = fixture; }
        /// <summary>
        /// Runs after each test, so a failed test leaves no open dialog, page or connection for the
        /// next one.
        /// </summary>
        public void Dispose() => program.Reset();

        string Status(string label) => program.Status(label);

        [Fact]
        public void AutoDetectConnectsAndTheStatusBarShowsIt()
        {
            program.Ui(() =>
            {
                program.Control<RadioButton>("onlineRadioButton").Checked = true;
                program.Control<ComboBox>("stationComboBox").SelectedItem = ProgramFixture.Station.ToString("X2");
                // Unchecking manual makes the Connect button scan for the drive instead of using
                // the chosen port.
                program.Control<CheckBox>("manualCheckBox").Checked = false;
                program.Control<Button>("autoDetectButton").PerformClick();
            });
            // A scan can take long, hence 60 seconds; the status bar text follows the connection
            // notice, so it is awaited separately.
            Assert.True(ProgramFixture.WaitUntil(() => program.Connected, 60000));
            Assert.True(ProgramFixture.WaitUntil(() => Status("connToolStripStatusLabel") == "Connected"));
            // The port the scan settled on shows in the port box, and the label must name that
            // port followed by " is connected".
            string port = program.Ui(() => program.Control<ComboBox>("portComboBox").Text);
            Assert.Equal(port + " is connected", program.Ui(() => program.Control<Label>("connectStatusLabel").Text));
        }

        [Fact]
        public void ManualConnectionWithItsFramingIsSaved()
        {
            // Uses 115200 baud and one stop bit rather than the defaults, so the saved record
            // shows that the framing came from the panel.
            program.Connect("115200", "1 bit");
            program.Ui(() => program.Control<Button>("saveConnButton").PerformClick());

            // Reads the record back through ServiceAPI under the key "123", not from the panel's
            // controls.
            var saved = ServiceAPI.GetInst().LoadConnectionSetting("123").myComPort;
            // The station is saved in decimal as "1", while the station box shows "01"; the
            // one-stop-bit framing is expected as "8N1R".
            Assert.Equal(new[] { DriveFixture.Link, "115200", "8N1R", ProgramFixture.Station.ToString() }, new[] { saved.PortNumber, saved.BaudRate, saved.ExtraSetting, saved.StationNo });
        }

        [Fact]
        public void NoDriveAnsweringIsReported()
        {
            program.Ui(() =>
            {
                program.Control<RadioButton>("onlineRadioButton").Checked = true;
                program.Control<ComboBox>("stationComboBox").SelectedItem = "05";  // no drive there
                program.Control<CheckBox>("manualCheckBox").Checked = true;
                program.Control<ComboBox>("portComboBox").SelectedItem = DriveFixture.Link;
            });
            // Manual: the link's error is shown, then "No connection".
            program.Answer(program.Dialog<Form>(() => program.Control<Button>("autoDetectButton").PerformClick()), DialogResult.OK);
            // Answer waits until the click has returned, so the label already shows the outcome
            // here.
            Assert.Equal("No connection", program.Ui(() => program.Control<Label>("connectStatusLabel").Text));

            // Auto detect, cancelled while it scans (which clears the stop flag as it starts): no
            // drive found, the user gives up.
            GlobalValues.StopAutoDetect = true;
            // The flag was set true just before, so its return to false shows that the scan has
            // begun; a cancel sent earlier could arrive before the scan clears the flag.
            program.Ui(() =>
            {
                program.Control<CheckBox>("manualCheckBox").Checked = false;
                program.Control<Button>("autoDetectButton").PerformClick();
            });
            Assert.True(ProgramFixture.WaitUntil(() => !GlobalValues.StopAutoDetect), "the scan did not start");
            // The cancel click opens a question; Answer returns only after that click has
            // finished, so the label is read afterwards.
            program.Answer(program.Dialog<Form>(() => program.Control<Button>("cancelDetectButton").PerformClick()), DialogResult.Cancel);
            Assert.Equal("No connection", program.Ui(() => program.Control<Label>("connectStatusLabel").Text));
            Assert.False(program.Connected);
        }

        [Fact]
        public void ReconnectsWhenTheDriveComesBack()
        {
            program.Connect();
            // The drive stops answering; while the program retries, it shows Reconnecting... and
            // reports that it is not connected.
            program.Drive.Command("power off");
            try
            {
                Assert.True(ProgramFixture.WaitUntil(() => Status("connToolStripStatusLabel") == "Reconnecting...", 20000));
                Assert.False(program.Connected);
            }
            finally
            {
                // Power comes back in finally, so later tests find an answering drive even when an
                // assertion above fails.
                program.Drive.Command("power on");
            }
            // No click follows power on: the program reconnects by itself.
            Assert.True(ProgramFixture.WaitUntil(() => program.Connected && Status("connToolStripStatusLabel") == "Connected", 20000));
        }

        [Fact]
        public void ProductChoiceSetsTheMenusAndTheStatusBar()
        {
            var combo = program.Control<ComboBox>("SetupProductComboBox");
            try
            {
                // Setting SelectedItem raises the combo box's change events as a user's choice
                // does.
                program.Ui(() => combo.SelectedItem = "ISA-8E");
                Assert.Equal("ISA-8E", Status("prodStripStatusLabel"));
                // Available gives the item's own visibility setting, whereas Visible is false for
                // any item whose menu is closed.
                Assert.False(program.Ui(() => program.Item("Parameter", "MSC").Available || program.Item("Parameter", "List by function").Available));
                // The product choice also sets the sampling frequency in InfoCenter's settings,
                // which is 16000 for ISA-8E.
                Assert.Equal(16000, (int)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_SAMPLING_FREQUENCY));
                Assert.False(program.Ui(() => program.Control<ComboBox>("stationComboBox").Enabled));
            }
            finally
            {
                // Switches back to ISA-7X even on failure, because that is the product the other
                // tests and the saved configuration expect.
                program.Ui(() => combo.SelectedItem = "ISA-7X");
            }
            Assert.Equal("ISA-7X", Status("prodStripStatusLabel"));
            Assert.True(program.Ui(() => program.Item("Parameter", "MSC").Available));
        }

        [Fact]
        public void LanguageChoiceChangesTheMenusTheSetupPanelThePagesAndTheMessages()
        {
            var combo = program.Control<ComboBox>("SetupLangComboBox");
            // Checks the three entries and their order.
            Assert.Equal(new[] { "ENGLISH", "繁體中文", "简体中文" }, program.Ui(() => combo.Items.Cast<string>().ToArray()));
            // A page stays open across the changes, so its title shows that pages already open are
            // retitled too.
            program.Menu("Advanced", "Regeneration power");
            var page = program.Page<RegenerationPowerCalculationForm>();
            // These items are fetched once and their Text is read after each change, so the same
            // objects must be retitled rather than replaced.
            var menu = program.Ui(() => program.Main.MainMenuStrip.Items["parameterToolStripMenuItem"]);
            var engineering = program.Ui(() => ((ToolStripMenuItem)program.Main.MainMenuStrip.Items["SetupStripMenuItem"]).DropDownItems["engineeringCodeToolStripMenuItem"]);
            try
            {
                // Language, its database cid, then a main-menu, a Setup-panel, a page and a dialog
                // caption, and the status bar's connection text (LanguagePack).
                foreach (var texts in new[] { new[] { "繁體中文", "1028", "參數", "語言", "回生功率計算", "工程模式", "未連線" },
                                              new[] { "简体中文", "2052", "参数", "语言", "再生功率计算", "工程模式", "未连接" },
                                              new[] { "ENGLISH", "1033", "Parameter", "Language", "Regeneration Power Calculation", "Engineering mode", "Disconnected" } })
                {
                    program.Ui(() => combo.SelectedItem = texts[0]);
                    // The status bar's language label shows that the change has gone through
                    // before anything else is read.
                    Assert.True(ProgramFixture.WaitUntil(() => Status("lanStripStatusLabel") == texts[0]));
                    Assert.Equal(texts[1], GlobalValues.LCID);  // the database's texts in that language
                    // The engineering dialog is opened in each language and then cancelled, so its
                    // caption is checked without turning the mode on.
                    var dialog = program.Dialog<EngineeringCodeForm>(() => engineering.PerformClick());
                    Assert.Equal(texts.Skip(2), program.Ui(() => new[] { menu.Text, program.Control<Label>("LabelLanguage").Text, page.Text, dialog.Text,
                                                                         Status("connToolStripStatusLabel") }));
                    program.Answer(dialog, DialogResult.Cancel);
                }
            }
            finally
            {
                // The loop ends on ENGLISH anyway; this restores it when an assertion stops the
                // loop midway.
                program.Ui(() => combo.SelectedItem = "ENGLISH");
            }
        }

        [Fact]
        public void SetupPanelHidesAndShows()
        {
            var panel = program.Control<Panel>("configPanel");
            // The panel's own hide button also unchecks the Setup menu's Show setup panel entry.
            program.Ui(() => program.Control<Button>("btnHide").PerformClick());
            Assert.False(program.Ui(() => panel.Visible || program.Item("Setup", "Show setup panel").Checked));
            // Clicking the entry shows the panel again, which is the state the other tests expect.
            program.Menu("Setup", "Show setup panel");
            Assert.True(program.Ui(() => panel.Visible));
        }

        [Fact]
        public void EngineeringModeTurnsOnOnlyForThePassCode()
        {
            var item = program.Item("Setup", "Engineering mode");
            // True only when all three entries are available; the check before the loop needs just
            // one of them to be hidden.
            Func<bool> engineeringMenus = () => program.Ui(() => new[] { program.Item("Test mode", "Frequency analysis"),
                program.Item("Test mode", "Machine analysis"), program.Item("Parameter", "Import") }.All(i => i.Available));
            Assert.False(engineeringMenus());

            // A wrong code comes first, then the program's own code read from PageManager; only
            // the second may check the item.
            foreach (var code in new[] { "12345678", PageManager.GetInst().EngineeringCode })
            {
                var dialog = program.Dialog<EngineeringCodeForm>(() => item.PerformClick());
                program.Ui(() => dialog.Controls.OfType<TextBox>().Single().Text = code);
                program.Answer(dialog, DialogResult.OK);
                Assert.Equal(code != "12345678", program.Ui(() => item.Checked));
            }
            Assert.True(engineeringMenus());

            // Leaving asks first.
            program.Answer(program.Dialog<Form>(() => item.PerformClick()), DialogResult.Yes);
            // Answering Yes to the question turns the mode off and hides the entries again.
            Assert.False(program.Ui(() => item.Checked) || engineeringMenus());
        }

        [Fact]
        public void ConnectionInfoShowsTheSavedConnection()
        {
            program.Connect();
            // Saves first, so the information dialog shows this connection.
            program.Ui(() => program.Control<Button>("saveConnButton").PerformClick());
            var dialog = program.Dialog<ConnectionInfoForm>(() => program.Item("Setup", "Connection information").PerformClick());
            // Maps each row's first column to its second, for example Port to the port name; the
            // rows are read before the dialog closes.
            var rows = program.Ui(() => dialog.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().ToDictionary(i => i.Text, i => i.SubItems[1].Text));
            program.Answer(dialog, DialogResult.OK);
            Assert.Equal(program.Ui(() => program.Control<ComboBox>("portComboBox").Text), rows["Port"]);
            // Here too the station appears in decimal, as "1".
            Assert.Equal(ProgramFixture.Station.ToString(), rows["Station"]);
        }

        [Fact]
        public void WindowMenuListsHidesAndRaisesPages()
        {
            program.Menu("Advanced", "Regeneration power");
            var page = program.Page<RegenerationPowerCalculationForm>();
            try
            {
                // The Window menu lists each open page by its title, and exactly one entry must
                // match this page.
                var entry = program.Ui(() => program.Item("Window").DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == page.Text));
                // The size before minimizing is kept so it can be compared after the page is
                // raised.
                var size = program.Ui(() => page.Size);
                program.Menu("Window");
                Assert.True(program.Ui(() => program.Item("Window", "Minimize all").Enabled));
                program.Menu("Window", "Minimize all");
                Assert.Equal(FormWindowState.Minimized, program.Ui(() => page.WindowState));
                // Clicking the page's own entry restores it from minimized.
                program.Ui(() => entry.PerformClick());
                Assert.Equal(FormWindowState.Normal, program.Ui(() => page.WindowState));
                Assert.Equal(size, program.Ui(() => page.Size));  // back at the size it had
            }
            finally
            {
                // The page is closed in finally, so no page is left for the next test's Window
                // menu.
                program.Ui(() => page.Close());
            }
            // Once the page has closed, its entry must be gone.
            Assert.DoesNotContain(page.Text, program.Ui(() => program.Item("Window").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));
        }

        [Fact]
        public void HelpOpensTheManualAndAboutShowsTheVersion()
        {
            // Mono's Help.ShowHelp hands the file to the viewer MONO_HELP_VIEWER names; touch
            // stands in for it, so the manual's time shows that it was asked for. The manual
            // follows the language.
            var combo = program.Control<ComboBox>("SetupLangComboBox");
            var help = program.Item("Help", "View help");
            // The variable is set in this process, which is also the program's process, so the
            // help call on the UI thread sees it.
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", "touch");
            try
            {
                foreach (var language in new[] { new[] { "ENGLISH", "_EN" }, new[] { "简体中文", "_Hans" } })
                {
                    program.Ui(() => combo.SelectedItem = language[0]);
                    // The help folder must hold exactly one manual with this language's suffix.
                    string manual = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help"), "*" + language[1] + ".pdf").Single();
                    // An old time, so any touch moves the year past 2001.
                    File.SetLastWriteTime(manual, new DateTime(2001, 1, 1));
                    program.Ui(() => help.PerformClick());
                    // The time is polled because the viewer may finish after the click returns.
                    Assert.True(ProgramFixture.WaitUntil(() => File.GetLastWriteTime(manual).Year > 2001), manual);
                }
            }
            finally
            {
                // Cleared even on failure, so no later help call runs touch.
                Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", null);
                program.Ui(() => combo.SelectedItem = "ENGLISH");
            }

            var about = program.Dialog<ISAProAboutBox>(() => program.Item("Help", "About").PerformClick());
            // Joins the texts of all labels, since the version may sit in any of them.
            string text = program.Ui(() => string.Join(" ", about.Controls.OfType<Label>().Select(l => l.Text)));
            program.Answer(about, DialogResult.OK);
            Assert.Contains(typeof(MainWindow).Assembly.GetName().Version.ToString(), text);
        }

        [Fact]
        public void HiddenCommunicationTestAsksTheDrive()
        {
            program.Connect();
            // The menu is not available, yet its item can still be clicked from code.
            Assert.False(program.Ui(() => program.Item("Engineering tools").Available));
            var dialog = program.Dialog<CommunicationTest>(() => program.Item("Engineering tools", "Communication test").PerformClick());
            // The Test button asks the connected drive, and the answer shows in the dialog's only
            // label.
            program.Ui(() => dialog.Controls.OfType<Button>().First(b => b.Text == "Test").PerformClick());
            string result = program.Ui(() => dialog.Controls.OfType<Label>().Single().Text);
            program.Answer(dialog, DialogResult.Cancel);
            Assert.Equal("The drive answered.", result);
        }

        // Install, uninstall and a second program's start and exit run as processes of their own
        // (ServoUI.exe from the output folder), with their own data folder.
        static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServoUI.exe");

        /// <summary>The program's data folder (Util.GetOutputPath's name) under another APPDATA.</summary>
        static string DataFolder(string appData) => Path.Combine(appData, Path.GetFileName(ServoUI.app.models.Util.GetOutputPath()));

        /// <summary>
        /// Runs ServoUI.exe under mono with APPDATA set to the given folder; quoting keeps a path
        /// with spaces in one argument. Standard output is captured only when a display is given,
        /// which RunAndExit uses to wait for the window.
        /// </summary>
        static Process Start(string appData, string args, string display = null)
        {
            var info = new ProcessStartInfo("mono", $"\"{Exe}\" {args}") { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, RedirectStandardOutput = display != null };
            info.EnvironmentVariables["APPDATA"] = appData;
            // Without a display argument, the child keeps this process's DISPLAY.
            if (display != null) info.EnvironmentVariables["DISPLAY"] = display;
            return Process.Start(info);
        }

        [Fact]
        public void InstallAndUninstallFromTheCommandLine()
        {
            // A fresh APPDATA for each run, so the shared program's own data folder is not
            // touched.
            string appData = Path.Combine(Path.GetTempPath(), "servo-install-" + Guid.NewGuid().ToString("N"));
            Assert.True(Start(appData, "install").WaitForExit(60000));
            // Ordinal order makes the comparison independent of the current culture.
            Assert.Equal(new[] { "INFO.db", "SERVO.db", "SERVO8E.db", "USERDATA.db" },
                         Directory.GetFiles(DataFolder(appData)).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
            // Uninstall removes the data folder but not the APPDATA folder above it, which the
            // test deletes itself.
            Assert.True(Start(appData, "UNINSTALL").WaitForExit(60000));
            Assert.False(Directory.Exists(DataFolder(appData)));
            Directory.Delete(appData, true);
        }

        [Fact]
        public void ExitSavesTheConfigurationAndTheNextStartLoadsIt()
        {
            // The second program gets an X display of its own, where its window is the only one.
            var xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -screen 0 1280x800x24") { UseShellExecute = false, RedirectStandardOutput = true });
            // With -displayfd 1, Xvfb writes its display number to standard output once it is
            // ready, so reading one line both waits for it and gives the number.
            string display = ":" + xvfb.StandardOutput.ReadLine();
            string appData = Path.Combine(Path.GetTempPath(), "servo-exit-" + Guid.NewGuid().ToString("N"));
            // The USERDATA.db of this install, opened directly to read and change the saved
            // configuration.
            string userData = $"Data Source={Path.Combine(DataFolder(appData), "USERDATA.db")};Version=3";
            string sql(string command, params object[] values)
            {
                using (var db = new SQLiteConnection(userData))
                {
                    // The password is set before Open, as System.Data.SQLite requires for a
                    // password-protected file.
                    db.SetPassword("DB_PASSWORD_PLACEHOLDER");
                    db.Open();
                    var cmd = new SQLiteCommand(command, db);
                    // Values are bound to @p0, @p1 and so on, in order.
                    for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                    // Returns the first column of the first row as text; a null result, as an
                    // update gives, becomes an empty string.
                    return Convert.ToString(cmd.ExecuteScalar());
                }
            }
            try
            {
                // Install creates the databases that both runs use.
                Start(appData, "install").WaitForExit(60000);
                RunAndExit(appData, display);
                // After the first run, the configuration holds the default product.
                Assert.Contains("ISA-7X", sql("select config_info from configuration"));   // the defaults

                // As if the user had chosen another product before the last exit.
                sql("update configuration set config_info = replace(config_info, @p0, @p1), updated_at = @p2", "ISA-7X", "ISA-8E", "");
                RunAndExit(appData, display);
                // The second start loaded ISA-8E, and its exit saved it back.
                Assert.Contains("ISA-8E", sql("select config_info from configuration"));
                // The save at exit fills updated_at again.
                Assert.NotEqual("", sql("select updated_at from configuration"));
            }
            finally
            {
                // Stops Xvfb and removes the temporary APPDATA even when the test fails.
                xvfb.Kill();
                if (Directory.Exists(appData)) Directory.Delete(appData, true);
            }
        }

        /// <summary>
        /// Starts the program, waits until its main window is shown (the Setup panel, filled when
        /// it is, logs the product's MSC mode) and closes it as its close box does.
        /// </summary>
        static void RunAndExit(string appData, string display)
        {
            var run = Start(appData, "", display);
            var shown = new ManualResetEventSlim();
            // The program writes a line naming TYPE_MSC_MODE when it fills the Setup panel; the
            // handler runs on a reader thread, so it only sets an event.
            run.OutputDataReceived += (sender, e) => { if (e.Data != null && e.Data.Contains("TYPE_MSC_MODE")) shown.Set(); };
            run.BeginOutputReadLine();
            IntPtr x = XOpenDisplay(display), window = IntPtr.Zero;
            try
            {
                var program = typeof(MainWindow).Assembly;
                // The window is looked up by this exact title: the product name, a space and the
                // version.
                string title = program.GetCustomAttribute<AssemblyProductAttribute>().Product + " " + program.GetName().Version;
                Assert.True(shown.Wait(60000) && (window = TopWindow(x, title)) != IntPtr.Zero, "the second program did not open");
                // A ClientMessage event (type 33) of WM_PROTOCOLS carrying WM_DELETE_WINDOW in its
                // first long (format 32), which is the request a close box makes.
                var close = new XClientMessageEvent { type = 33, display = x, window = window, message_type = XInternAtom(x, "WM_PROTOCOLS", false), format = 32, l0 = XInternAtom(x, "WM_DELETE_WINDOW", false) };
                // With an empty event mask, X delivers the event to the client that created the
                // window, so no window manager is needed on the bare display.
                XSendEvent(x, window, false, IntPtr.Zero, ref close);
                // Sends the buffered request to the server before waiting for the exit.
                XFlush(x);
                Assert.True(run.WaitForExit(30000), "the second program did not exit");
            }
            finally
            {
                // Kills a program that did not exit, so no process outlives the test.
                if (!run.HasExited) run.Kill();
                XCloseDisplay(x);
            }
        }

        static IntPtr TopWindow(IntPtr x, string title)
        {
            // Lists the root window's direct children; with no window manager on this display,
            // top-level windows are not reparented and appear there.
            XQueryTree(x, XDefaultRootWindow(x), out _, out _, out IntPtr children, out int n);
            try
            {
                for (int i = 0; i < n; i++)
                {
                    // children is an array of n window ids, each IntPtr.Size bytes long.
                    IntPtr w = Marshal.ReadIntPtr(children, i * IntPtr.Size);
                    // Nonzero only when the window has a name; windows without one are skipped.
                    if (XFetchName(x, w, out IntPtr name) != 0)
                    {
                        string text = Marshal.PtrToStringAnsi(name);
                        // The name is copied into a managed string before its buffer is freed.
                        XFree(name);
                        if (text == title) return w;
                    }
                }
                return IntPtr.Zero;
            }
            finally
            {
                // The child array is freed on every path, including the early return.
                if (children != IntPtr.Zero) XFree(children);
            }
        }

        /// <summary>
        /// Matches Xlib's XClientMessageEvent on 64-bit Linux: long-sized fields map to IntPtr, int
        /// fields to int, and the five data longs to l0 through l4.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct XClientMessageEvent
        {
            public int type; public IntPtr serial; public int send_event; public IntPtr display, window, message_type;
            public int format; public IntPtr l0, l1, l2, l3, l4;
        }
        /// <summary>
        /// Xlib functions called directly from libX11.so.6.
        /// </summary>
        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(string name);
        [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr x);
        [DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr x);
        [DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr x, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int n);
        [DllImport("libX11.so.6")] static extern int XFetchName(IntPtr x, IntPtr w, out IntPtr name);
        [DllImport("libX11.so.6")] static extern int XFree(IntPtr data);
        [DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr x, string name, bool onlyIfExists);
        [DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr x, IntPtr w, bool propagate, IntPtr mask, ref XClientMessageEvent e);
        [DllImport("libX11.so.6")] static extern int XFlush(IntPtr x);
    }
}
