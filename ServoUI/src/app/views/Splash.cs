using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    /// <summary>
    /// Start-up screen: MainWindow shows it on a thread of its own while it builds itself, and
    /// ends that thread when it is ready.
    /// </summary>
    public class Splash : Form
    {
        public Splash()
        {
            // The name this assembly gives itself (the entry assembly may be another program's).
            string programName = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute))).Product;
            Label nameLabel = new Label()
            {
                Text = programName,
                Font = new Font("Calibri", 24F, FontStyle.Bold),
                ForeColor = Color.White,
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Fill
            };
            Label statusLabel = new Label()
            {
                Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "    Loading...",
                Font = new Font("Calibri", 9.75F),
                ForeColor = Color.White,
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Bottom,
                Height = 30
            };

            this.SuspendLayout();
            this.BackColor = Color.FromArgb(70, 112, 130);
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ClientSize = new Size(400, 200);
            this.Name = "Splash";
            this.Text = programName;
            this.Controls.Add(nameLabel);
            this.Controls.Add(statusLabel);
            this.ResumeLayout(false);
        }
    }
}
