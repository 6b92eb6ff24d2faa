using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static ServoAPI.app.models.DataStructure;

namespace ServoUI.app.views
{
    /// <summary>
    /// Setup > Connection info: the saved connections (GetConnectionSavedName) and, for the one
    /// picked, its port settings (LoadConnectionSetting).
    /// </summary>
    public class ConnectionInfoForm : Form
    {
        private ComboBox savedNameComboBox;
        private ListView settingsListView;
        private Button closeButton;

        public ConnectionInfoForm()
        {
            Label savedNameLabel = new Label() { Text = "Saved connection:", Location = new Point(12, 15), AutoSize = true };
            this.savedNameComboBox = new ComboBox()
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Location = new Point(130, 12),
                Size = new Size(192, 23)
            };
            this.settingsListView = new ListView()
            {
                View = View.Details,
                FullRowSelect = true,
                GridLines = true,
                HeaderStyle = ColumnHeaderStyle.Nonclickable,
                Location = new Point(12, 44),
                Size = new Size(310, 130)
            };
            this.settingsListView.Columns.Add("Setting", 120);
            this.settingsListView.Columns.Add("Value", 184);
            this.closeButton = new Button() { Text = "Close", Location = new Point(247, 184), Size = new Size(75, 27), DialogResult = DialogResult.OK };
            this.savedNameComboBox.SelectedIndexChanged += new EventHandler(this.savedNameComboBox_SelectedIndexChanged);

            this.SuspendLayout();
            this.ClientSize = new Size(334, 223);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.AcceptButton = this.closeButton;
            this.CancelButton = this.closeButton;
            this.Name = "ConnectionInfoForm";
            this.Text = "Connection information";
            this.Controls.Add(savedNameLabel);
            this.Controls.Add(this.savedNameComboBox);
            this.Controls.Add(this.settingsListView);
            this.Controls.Add(this.closeButton);
            this.Load += new EventHandler(this.ConnectionInfoForm_Load);
            this.ResumeLayout(false);
        }

        private void ConnectionInfoForm_Load(object sender, EventArgs e)
        {
            List<string> names = ServiceAPI.GetInst().GetConnectionSavedName();
            foreach (string name in names)
                savedNameComboBox.Items.Add(name);

            if (savedNameComboBox.Items.Count > 0)
                savedNameComboBox.SelectedIndex = 0;
            else
                settingsListView.Items.Add(new ListViewItem(new[] { "-", "No saved connection" }));
        }

        private void savedNameComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            settingsListView.Items.Clear();
            ConnectionOption option = ServiceAPI.GetInst().LoadConnectionSetting(savedNameComboBox.SelectedItem as string);
            ComPort port = option == null ? null : option.myComPort;
            if (port == null)
            {
                settingsListView.Items.Add(new ListViewItem(new[] { "-", "Not a serial connection" }));
                return;
            }

            settingsListView.Items.Add(new ListViewItem(new[] { "Port type", port.PortType }));
            settingsListView.Items.Add(new ListViewItem(new[] { "Port", port.PortNumber }));
            settingsListView.Items.Add(new ListViewItem(new[] { "Baud rate", port.BaudRate }));
            settingsListView.Items.Add(new ListViewItem(new[] { "Data format", port.ExtraSetting }));
            settingsListView.Items.Add(new ListViewItem(new[] { "Station", port.StationNo }));
        }
    }
}
