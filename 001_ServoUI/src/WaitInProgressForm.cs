using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace ServoUI
{
    /// <summary>
    /// Busy indicator shared by the whole program. It lives on a UI thread of its own, so it
    /// keeps animating while the main thread is blocked; Start and Stop may be called from any
    /// thread (InfoCenter calls them from its queue thread).
    /// </summary>
    public class WaitInProgressForm : Form
    {
        private static WaitInProgressForm _inst = null;
        private static readonly object _instLock = new object();

        private readonly object _threadLock = new object();
        private Thread _uiThread = null;
        private readonly ManualResetEvent _handleReady = new ManualResetEvent(false);
        private const string WaitText = "Please wait";
        private Label waitLabel;
        private System.Windows.Forms.Timer dotTimer;

        public static WaitInProgressForm GetInstance()
        {
            lock (_instLock)
            {
                if (_inst == null)
                    _inst = new WaitInProgressForm();
                return _inst;
            }
        }

        private WaitInProgressForm()
        {
            // Only managed objects are made here; the window handles are created on the form's
            // own thread (see runMessageLoop).
            this.waitLabel = new Label()
            {
                Text = WaitText,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                ForeColor = Color.White
            };
            // The dots move while the indicator is shown; the timer runs on the form's thread.
            this.dotTimer = new System.Windows.Forms.Timer() { Interval = 500 };
            this.dotTimer.Tick += (sender, e) =>
                waitLabel.Text = waitLabel.Text.Length >= WaitText.Length + 3 ? WaitText : waitLabel.Text + ".";
            this.VisibleChanged += (sender, e) =>
            {
                waitLabel.Text = WaitText;
                dotTimer.Enabled = Visible;
            };

            this.SuspendLayout();
            this.Font = new Font("Calibri", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.BackColor = Color.FromArgb(117, 117, 117);
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ClientSize = new Size(160, 40);
            this.Name = "WaitInProgressForm";
            this.Text = "WaitInProgressForm";
            this.Controls.Add(this.waitLabel);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the indicator; it stays up until Stop. Calling Start while it is shown does
        /// nothing more.
        /// </summary>
        public void Start()
        {
            lock (_threadLock)
            {
                if (_uiThread == null)
                {
                    _uiThread = new Thread(runMessageLoop) { IsBackground = true, Name = "WaitInProgress" };
                    _uiThread.SetApartmentState(ApartmentState.STA);
                    _uiThread.Start();
                    _handleReady.WaitOne();
                }
            }
            BeginInvoke((MethodInvoker)delegate
            {
                if (!Visible)
                    Show();
                BringToFront();
            });
        }

        /// <summary>
        /// Hides the indicator. Without a Start before it, it does nothing.
        /// </summary>
        public void Stop()
        {
            lock (_threadLock)
            {
                if (_uiThread == null)
                    return;
            }
            BeginInvoke((MethodInvoker)Hide);
        }

        /// <summary>
        /// The thread owns the form's window and runs its message loop for the rest of the
        /// program (a background thread, so it ends with the program).
        /// </summary>
        private void runMessageLoop()
        {
            IntPtr handle = this.Handle;
            _handleReady.Set();
            Application.Run();
        }

        /// <summary>
        /// Closing the indicator only hides it, so the one instance can be shown again.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
