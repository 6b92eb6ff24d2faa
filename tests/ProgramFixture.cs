using System;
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

        /// <summary>Runs on the program's UI thread and returns its result.</summary>
        public T Ui<T>(Func<T> f) => (T)Main.Invoke(f);
        public void Ui(Action a) => Main.Invoke(a);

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
        /// for it, and returns the dialog once shown. Close it with Answer.
        /// </summary>
        public T Dialog<T>(Action click) where T : Form
        {
            Main.BeginInvoke(click);
            T dialog = null;
            Assert.True(WaitUntil(() => (dialog = Ui(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f != Main && f.Modal && f.Visible))) != null), "no " + typeof(T).Name + " was shown");
            return dialog;
        }

        /// <summary>Closes a modal dialog as its button does, e.g. Answer(box, DialogResult.Cancel).</summary>
        public void Answer(Form dialog, DialogResult result)
        {
            Ui(() => dialog.DialogResult = result);
            Assert.True(WaitUntil(() => Ui(() => !dialog.Visible)), "the dialog stayed open");
        }

        public bool Connected => Ui(() => PageManager.GetInst().IsConnected());

        /// <summary>
        /// Connects to the stand-in drive as a user does on the Setup panel: Online, Manual
        /// connection, the drive's port, Connect. Does nothing when already connected.
        /// </summary>
        public void Connect()
        {
            if (Connected) return;
            Ui(() =>
            {
                Control<RadioButton>("onlineRadioButton").Checked = true;
                Control<CheckBox>("manualCheckBox").Checked = true;
                Control<Button>("refreshPortButton").PerformClick();
                Control<ComboBox>("portComboBox").SelectedItem = DriveFixture.Link;
                Control<Button>("autoDetectButton").PerformClick();
            });
            Assert.True(WaitUntil(() => Connected), "the program did not connect to the stand-in drive");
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
