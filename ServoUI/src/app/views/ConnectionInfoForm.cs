/*
 * Builds a fixed-size dialog in code that lists saved connection names in a drop-down and shows a
 * two-column table of setting and value rows. Names are read once, when the form loads. Picking an
 * entry clears the table and refills it from that connection's serial port settings. A placeholder
 * row stands in when there are no saved names or the connection has no serial port. One button
 * both accepts and cancels, so Enter and Esc each close the dialog with OK.
 */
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
            PageManager pm = PageManager.GetInst();
            Label savedNameLabel = new Label() { Text = pm.GetMultiLanguageString("STRING_SAVED_CONNECTION"), Location = new Point(12, 15), AutoSize = true };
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
            // The two columns are 120 and 184 pixels wide, 304 together, which is within the
            // list's 310-pixel width.
            this.settingsListView.Columns.Add(pm.GetMultiLanguageString("STRING_SETTINGS"), 120);
            this.settingsListView.Columns.Add(pm.GetMultiLanguageString("STRING_MONITOR_VALUE"), 184);
            this.closeButton = new Button() { Text = pm.GetMultiLanguageString("STRING_CLOSE"), Location = new Point(247, 184), Size = new Size(75, 27), DialogResult = DialogResult.OK };
            // The handler is attached here, but the combo box is empty until Load fills it, so the
            // first selection change can only come from Load or the user.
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
            this.Text = pm.GetMultiLanguageString("STRING_CONNECTION_INFORMATION");
            this.Controls.Add(savedNameLabel);
            this.Controls.Add(this.savedNameComboBox);
            this.Controls.Add(this.settingsListView);
            this.Controls.Add(this.closeButton);
            // Load runs before the form is first shown, so the names are fetched when the dialog
            // opens, not when it is constructed.
            this.Load += new EventHandler(this.ConnectionInfoForm_Load);
            this.ResumeLayout(false);
        }

        private void ConnectionInfoForm_Load(object sender, EventArgs e)
        {
            List<string> names = ServiceAPI.GetInst().GetConnectionSavedName();
            foreach (string name in names)
                savedNameComboBox.Items.Add(name);

            // Setting SelectedIndex to 0 raises SelectedIndexChanged, which fills the table for
            // the first name; without this the table would stay empty until the user picks an
            // entry.
            if (savedNameComboBox.Items.Count > 0)
                savedNameComboBox.SelectedIndex = 0;
            else
                settingsListView.Items.Add(new ListViewItem(new[] { "-", PageManager.GetInst().GetMultiLanguageString("STRING_NO_SAVED_CONNECTION") }));
        }

        private void savedNameComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The table is cleared first so that each new pick replaces the rows instead of adding
            // to them.
            settingsListView.Items.Clear();
            PageManager pm = PageManager.GetInst();
            ConnectionOption option = ServiceAPI.GetInst().LoadConnectionSetting(savedNameComboBox.SelectedItem as string);
            // A missing option and an option without a COM port both become null here, so both
            // lead to the single "not serial" row.
            ComPort port = option == null ? null : option.myComPort;
            if (port == null)
            {
                settingsListView.Items.Add(new ListViewItem(new[] { "-", pm.GetMultiLanguageString("STRING_NOT_SERIAL_CONNECTION") }));
                return;
            }

            // Five rows are added in a fixed order, and each value is shown exactly as the ComPort
            // stores it.
            settingsListView.Items.Add(new ListViewItem(new[] { pm.GetMultiLanguageString("STRING_PORT_TYPE"), port.PortType }));
            settingsListView.Items.Add(new ListViewItem(new[] { pm.GetMultiLanguageString("STRING_PORT"), port.PortNumber }));
            settingsListView.Items.Add(new ListViewItem(new[] { pm.GetMultiLanguageString("STRING_BAUD_RATE"), port.BaudRate }));
            settingsListView.Items.Add(new ListViewItem(new[] { pm.GetMultiLanguageString("STRING_DATA_FORMAT"), port.ExtraSetting }));
            settingsListView.Items.Add(new ListViewItem(new[] { pm.GetMultiLanguageString("STRING_STATION"), port.StationNo }));
        }
    }
}
