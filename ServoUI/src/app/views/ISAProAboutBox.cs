/*
 * Builds a fixed-size About dialog in code, with a bold label for the product name, a localized
 * version line and a single OK button. Both texts come from the executing assembly's metadata, and
 * the product name is also used in the window title.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    /// <summary>
    /// Help > About: the program name and the assembly version.
    /// </summary>
    public class ISAProAboutBox : Form
    {
        public ISAProAboutBox()
        {
            // The name this assembly gives itself (the entry assembly may be another program's).
            PageManager pm = PageManager.GetInst();
            // The cast and the .Product access need the assembly to carry an
            // AssemblyProductAttribute, because GetCustomAttribute returns null when it has none.
            string programName = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute))).Product;
            Label nameLabel = new Label()
            {
                Text = programName,
                Font = new Font("Calibri", 14F, FontStyle.Bold),
                Location = new Point(12, 12),
                Size = new Size(260, 28)
            };
            Label versionLabel = new Label()
            {
                Text = pm.GetMultiLanguageString("STRING_VERSION") + " " + Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                Location = new Point(12, 44),
                Size = new Size(260, 20)
            };
            Button okButton = new Button() { Text = pm.GetMultiLanguageString("STRING_OK"), Location = new Point(197, 74), Size = new Size(75, 27), DialogResult = DialogResult.OK };

            this.SuspendLayout();
            this.ClientSize = new Size(284, 113);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            // One button serves as both the accept and the cancel button, so Enter and Esc each
            // close the dialog with OK.
            this.AcceptButton = okButton;
            this.CancelButton = okButton;
            this.Name = "ISAProAboutBox";
            // The title joins the localized word with the same product name shown in the large
            // label.
            this.Text = pm.GetMultiLanguageString("STRING_ABOUT") + " " + programName;
            this.Controls.Add(nameLabel);
            this.Controls.Add(versionLabel);
            this.Controls.Add(okButton);
            this.ResumeLayout(false);
        }
    }
}
