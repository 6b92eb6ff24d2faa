using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServoUI.app.views.Tool
{
    /// <summary>
    /// Engineering tool: asks the connected drive for an answer (DeviceService.CheckConnect)
    /// and shows whether it came.
    /// </summary>
    public class CommunicationTest : Form
    {
        private Button testButton;
        private Button closeButton;
        private Label resultLabel;

        public CommunicationTest()
        {
            PageManager pm = PageManager.GetInst();
            this.testButton = new Button() { Text = pm.GetMultiLanguageString("STRING_TEST"), Location = new Point(12, 12), Size = new Size(90, 27) };
            this.closeButton = new Button() { Text = pm.GetMultiLanguageString("STRING_CLOSE"), Location = new Point(182, 12), Size = new Size(90, 27), DialogResult = DialogResult.Cancel };
            this.resultLabel = new Label()
            {
                Text = "-",
                Location = new Point(12, 50),
                Size = new Size(260, 40),
                TextAlign = ContentAlignment.MiddleCenter,
                BorderStyle = BorderStyle.FixedSingle
            };
            this.testButton.Click += new EventHandler(this.testButton_Click);

            this.SuspendLayout();
            this.ClientSize = new Size(284, 102);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.CancelButton = this.closeButton;
            this.Name = "CommunicationTest";
            this.Text = pm.GetMultiLanguageString("STRING_COMMUNICATION_TEST");
            this.Controls.Add(this.testButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.resultLabel);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The monitor is paused for the check, as PageManager does around its own drive reads,
        /// so the two do not talk over each other on the port.
        /// </summary>
        private void testButton_Click(object sender, EventArgs e)
        {
            bool answered;
            this.Cursor = Cursors.WaitCursor;
            PageManager.GetInst().SetTimerState(false);
            try
            {
                answered = ServiceAPI.GetInst().CheckConnect(this);
            }
            finally
            {
                PageManager.GetInst().SetTimerState(true);
                this.Cursor = Cursors.Default;
            }

            resultLabel.Text = PageManager.GetInst().GetMultiLanguageString(answered ? "STRING_DRIVE_ANSWERED" : "STRING_ERROR_TIMEOUT");
            resultLabel.ForeColor = answered ? Color.Green : Color.Red;
        }
    }
}
