/*
 * A small fixed dialog built in code, with one masked text box and OK and Cancel buttons. The form
 * checks nothing itself: the buttons' DialogResult values close it, and the caller then reads
 * PassCode.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    /// <summary>
    /// Asks for the engineering pass code. MainWindow compares PassCode with
    /// PageManager.EngineeringCode after the dialog closes with OK.
    /// </summary>
    public class EngineeringCodeForm : Form
    {
        private Label codeLabel;
        private TextBox codeTextBox;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// The code as typed.
        /// </summary>
        public string PassCode
        {
            // The text box is read when the property is called, so this returns the current text,
            // or an empty string if nothing was typed.
            get { return codeTextBox.Text; }
        }

        public EngineeringCodeForm()
        {
            PageManager pm = PageManager.GetInst();
            this.codeLabel = new Label() { Text = pm.GetMultiLanguageString("STRING_ENGINEERING_CODE"), Location = new Point(12, 15), AutoSize = true };
            // PasswordChar only hides what is shown on screen; Text still holds the real
            // characters.
            this.codeTextBox = new TextBox() { Location = new Point(12, 36), Size = new Size(260, 23), PasswordChar = '*' };
            // Each button's DialogResult closes the modal dialog when clicked and becomes its
            // result, so no click handlers are needed.
            this.okButton = new Button() { Text = pm.GetMultiLanguageString("STRING_OK"), Location = new Point(116, 70), Size = new Size(75, 27), DialogResult = DialogResult.OK };
            this.cancelButton = new Button() { Text = pm.GetMultiLanguageString("STRING_CANCEL"), Location = new Point(197, 70), Size = new Size(75, 27), DialogResult = DialogResult.Cancel };

            this.SuspendLayout();
            this.ClientSize = new Size(284, 109);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            // Enter clicks OK and Esc clicks Cancel.
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.Name = "EngineeringCodeForm";
            this.Text = pm.GetMultiLanguageString("STRING_ENGINEERING_MODE");
            this.Controls.Add(this.codeLabel);
            this.Controls.Add(this.codeTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.ResumeLayout(false);
        }
    }
}
