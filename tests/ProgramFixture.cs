using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ServoUI;
using ServoUI.app.models;
using ServoUI.app.views;
using Xunit;

namespace ServoTests
{
    /// <summary>
    /// The program as its users start it: the stand-in drive on /dev/ttyUSB9, the host set-up
    /// start.sh makes (the registry key Program.Main checks), `ServoUI.exe install` (Util.Install),
    /// then Program.Main itself on its own UI thread, from the output folder (the tests' folder
    /// holds the same files). Tests reach the window through Ui(...), as a user's clicks do.
    /// The program keeps its state in statics and threads, so its tests (Trait Category=Program)
    /// run in a test process of their own (build-and-test.sh) and share this one program run.
    /// </summary>
    public sealed class ProgramFixture : IDisposable
    {
        public readonly DriveFixture Drive = new DriveFixture();
        public readonly MainWindow Main;
        readonly Thread ui;
        readonly string startDir = Directory.GetCurrentDirectory();

        public ProgramFixture()
        {
            Directory.CreateDirectory("/etc/mono/registry/LocalMachine/software/microsoft/net framework setup/ndp/v4.0");
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Util.Install(typeof(MainWindow).Assembly.GetName().Version.ToString());
            var main = typeof(MainWindow).Assembly.GetType("ServoUI.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            ui = new Thread(() => main.Invoke(null, null)) { IsBackground = true, Name = "ServoUI" };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(WaitUntil(() => PageManager.GetInst() != null && Application.OpenForms.OfType<MainWindow>().Any(f => f.Visible), 20000), "the main window did not open");
            Main = Application.OpenForms.OfType<MainWindow>().First();
        }

        /// <summary>
        /// Runs on the program's UI thread and returns its result. The test thread's execution
        /// context does not flow into the call, so what it sets on the UI thread (the UI culture a
        /// language choice sets) stays, as after a user's click.
        /// </summary>
        public T Ui<T>(Func<T> f)
        {
            if (!Main.InvokeRequired)
                return f();
            using (ExecutionContext.SuppressFlow())
                return (T)Main.Invoke(f);
        }
        public void Ui(Action a) => Ui(() => { a(); return 0; });

        /// <summary>Polls the condition (on the test thread) until it holds or the time is up.</summary>
        public static bool WaitUntil(Func<bool> condition, int ms = 10000)
        {
            for (var t = DateTime.Now.AddMilliseconds(ms); DateTime.Now < t; Thread.Sleep(50))
                if (condition()) return true;
            return condition();
        }

        /// <summary>Clicks a menu item of the main window by its captions, e.g. Menu("Monitor", "Scope").</summary>
        public void Menu(params string[] captions) => Ui(() => Item(captions).PerformClick());

        /// <summary>A menu item of the main window by its captions.</summary>
        public ToolStripMenuItem Item(params string[] captions) => Ui(() =>
        {
            var items = Main.MainMenuStrip.Items;
            ToolStripMenuItem item = null;
            foreach (var caption in captions)
            {
                item = items.OfType<ToolStripMenuItem>().First(i => i.Text == caption);
                items = item.DropDownItems;
            }
            return item;
        });

        /// <summary>A control of the main window (the Setup panel's too) by its name.</summary>
        public T Control<T>(string name) where T : Control => (T)Main.Controls.Find(name, true).Single();

        /// <summary>
        /// Runs a click that opens a modal dialog (a T; a message box is a Form) without waiting
        /// for it, and returns the dialog once shown; with no click, the next dialog of an earlier
        /// click. Dialogs still open underneath are given as open. Close it with Answer.
        /// </summary>
        public T Dialog<T>(Action click, params Form[] open) where T : Form
        {
            if (click != null)
                using (ExecutionContext.SuppressFlow())
                    clicks.Add(Main.BeginInvoke(click));
            T dialog = null;
            Assert.True(WaitUntil(() => (dialog = Shown<T>(open)) != null), "no " + typeof(T).Name + " was shown");
            return dialog;
        }

        readonly List<IAsyncResult> clicks = new List<IAsyncResult>();
        T Shown<T>(params Form[] open) where T : Form =>
            Ui(() => Application.OpenForms.OfType<T>().LastOrDefault(f => f != Main && f.Modal && f.Visible && !open.Contains(f)));

        /// <summary>Closes a modal dialog as its button does, e.g. Answer(box, DialogResult.Cancel).</summary>
        public void Answer(Form dialog, DialogResult result) => Answer(dialog, () => dialog.DialogResult = result);

        /// <summary>Presses the dialog's button of that caption, e.g. Answer(fileDialog, "Save").</summary>
        public void Answer(Form dialog, string button) => Answer(dialog, () => All(dialog).OfType<Button>().First(b => b.Text == button).PerformClick());

        /// <summary>
        /// Closes the dialog as press does (on the UI thread), then waits until the clicks that
        /// opened dialogs have returned (the code after their ShowDialog has run) or the next
        /// dialog shows.
        /// </summary>
        public void Answer(Form dialog, Action press)
        {
            Ui(press);
            Assert.True(WaitUntil(() => Ui(() => !dialog.Visible)), "the dialog stayed open");
            Assert.True(WaitUntil(() => clicks.TrueForAll(c => c.IsCompleted) || Shown<Form>() != null), "the click did not return");
            clicks.RemoveAll(c => c.IsCompleted);
            Ui(() => { });  // a dialog a timer opened: the rest of its tick has run
        }

        /// <summary>Types the path into the file name box of the file dialog the click opens and presses Open or Save.</summary>
        public void PickFile(Action click, string path, string button)
        {
            var dialog = Dialog<Form>(click);
            Ui(() => dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path);
            Answer(dialog, button);
        }

        /// <summary>Setup > Engineering mode: on with the pass code, off with a confirmed question.</summary>
        public void Engineering(bool on)
        {
            var dialog = Dialog<Form>(() => Item("Setup", "Engineering mode").PerformClick());
            if (on) Ui(() => dialog.Controls.OfType<TextBox>().Single().Text = PageManager.GetInst().EngineeringCode);
            Answer(dialog, on ? DialogResult.OK : DialogResult.Yes);
            Assert.Equal(on, Ui(() => Item("Setup", "Engineering mode").Checked));
        }

        public static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k)));

        /// <summary>A private field of a page or control (its class's or a base class's).</summary>
        public static object F(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }
        public static T F<T>(object o, string name) => (T)F(o, name);

        public bool Connected => Ui(() => PageManager.GetInst().IsConnected());
        public string Status(string label) => Ui(() => Control<StatusStrip>("paramEditStatusStrip").Items[label].Text);

        /// <summary>The station the tests connect on: the stand-in drive's own (it answers 0x7F too).</summary>
        public const int Station = 1;

        /// <summary>
        /// Connects to the stand-in drive as a user does on the Setup panel: Online, Manual
        /// connection, the drive's port, the station and framing, Connect; returns once the
        /// connection notice has gone round (the status bar shows it).
        /// </summary>
        public void Connect(string baud = "38400", string stop = "2 bits")
        {
            Disconnect();
            Ui(() =>
            {
                Control<RadioButton>("onlineRadioButton").Checked = true;
                Control<CheckBox>("manualCheckBox").Checked = true;
                Control<Button>("refreshPortButton").PerformClick();
                Control<ComboBox>("portComboBox").SelectedItem = DriveFixture.Link;
                Control<ComboBox>("stationComboBox").SelectedItem = Station.ToString("X2");
                Control<ComboBox>("baudComboBox").SelectedItem = baud;
                Control<ComboBox>("stopComboBox").SelectedItem = stop;
                Control<Button>("autoDetectButton").PerformClick();
            });
            Assert.True(WaitUntil(() => Connected && Status("connToolStripStatusLabel") == "Connected"), "the program did not connect to the stand-in drive");
        }

        /// <summary>Closes the dialogs and pages still open and goes offline: the state each program test starts from and leaves.</summary>
        public void Reset()
        {
            Ui(() => { foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f != Main && f.Modal).ToList()) dialog.DialogResult = DialogResult.Cancel; });
            Assert.True(WaitUntil(() => Shown<Form>() == null && clicks.TrueForAll(c => c.IsCompleted)), "a dialog stayed open");
            clicks.Clear();
            Ui(() => { foreach (var page in Application.OpenForms.OfType<BaseForm>().ToList()) page.Close(); });
            Disconnect();
        }

        /// <summary>Goes offline on the Setup panel; returns once the program shows it is disconnected.</summary>
        public void Disconnect()
        {
            Ui(() => Control<RadioButton>("offlineRadioButton").Checked = true);
            Assert.True(WaitUntil(() => !Connected && Status("connToolStripStatusLabel") == "Disconnected"), "the program did not disconnect");
        }

        /// <summary>The open page of the given type, if any.</summary>
        public T Page<T>() where T : Form => Ui(() => Application.OpenForms.OfType<T>().FirstOrDefault());

        public void Dispose()
        {
            try { Ui(() => Main.Close()); } catch (Exception) { }
            ui.Join(5000);
            Drive.Dispose();
            Directory.SetCurrentDirectory(startDir);
        }
    }

    [CollectionDefinition("program", DisableParallelization = true)]
    public class ProgramCollection : ICollectionFixture<ProgramFixture> { }
}
