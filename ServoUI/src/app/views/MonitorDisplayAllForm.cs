using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    /// <summary>
    /// Lists every monitor item of the drive with its live value and unit. While this page is open
    /// the monitor thread reads the whole monitor table each cycle (PageManager sets its flag when
    /// it creates the page); the page timer then shows the latest copy.
    /// </summary>
    public partial class MonitorDisplayAllForm : BaseForm
    {
        /// <summary>
        /// Column order of the monitor table the library fills: code, description, unit, value and
        /// address.
        /// </summary>
        private enum MonitorColumn
        {
            DisplayName = 0,
            Description,
            Unit,
            Value,
            Address
        }

        private object m_lock = new object();

        public MonitorDisplayAllForm(IMainWindow parent)
            : base(parent, PageType.MONITOR)
        {
            InitializeComponent();

            if (PageManager.GetInst() != null)
                this.Font = PageManager.GetInst().GetCurrentFont();

            setColumnHeaders();

            // The library builds the monitor table with the column names last given to it; set
            // them here so the table exists even when no parameter page has named them.
            ServiceAPI.GetInst().InitTableColumn(new List<string>(Enum.GetNames(typeof(MonitorColumn))));

            // A fresh read of the database names, so no value of an earlier session is shown
            // before the first monitor cycle.
            showMonitorItems(PageManager.GetInst().GetMonitorDataInfo(true));
        }

        /// <summary>
        /// The column titles come from the language pack; a missing string keeps the resource
        /// text.
        /// </summary>
        private void setColumnHeaders()
        {
            ColumnHeader[] headers = { columnDisplayName, columnDescription, columnValue, columnUnit, columnAddress };
            string[] ids = { "STRING_MONITOR_DISPLAYNAME", "STRING_MONITOR_DESCRIPTION", "STRING_MONITOR_VALUE", "STRING_MONITOR_UNIT", "STRING_MONITOR_ADDRESS" };
            for (int i = 0; i < headers.Length; i++)
            {
                string text = PageManager.GetInst().GetMultiLanguageString(ids[i]);
                if (!string.IsNullOrEmpty(text))
                    headers[i].Text = text;
            }
        }

        /// <summary>
        /// Values read by the library are numbers already scaled by the unit factor; they are shown
        /// with up to three decimals. Anything else (the "-" of an item not yet read) is shown as
        /// it is.
        /// </summary>
        internal static string FormatValue(object value)
        {
            string text = (value == null || value == DBNull.Value) ? "-" : value.ToString();
            double number;
            if (double.TryParse(text, out number))
                return number.ToString("0.###");
            return text;
        }

        private static string formatUnit(object unit)
        {
            string text = (unit == null || unit == DBNull.Value) ? string.Empty : unit.ToString();
            // "N/A" in the database means the item has no unit.
            return text.Equals("N/A") ? string.Empty : text;
        }

        /// <summary>
        /// Rebuilds the rows when the number of items changed, otherwise rewrites only the cells
        /// whose text changed so the list does not flicker on every tick.
        /// </summary>
        private void showMonitorItems(DataTable table)
        {
            if (table == null || table.Columns.Count <= (int)MonitorColumn.Address)
                return;

            lock (m_lock)
            {
                if (monitorListView.Items.Count != table.Rows.Count)
                {
                    monitorListView.BeginUpdate();
                    monitorListView.Items.Clear();
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        DataRow row = table.Rows[i];
                        ListViewItem item = new ListViewItem(row[(int)MonitorColumn.DisplayName].ToString());
                        item.SubItems.Add(row[(int)MonitorColumn.Description].ToString());
                        item.SubItems.Add(FormatValue(row[(int)MonitorColumn.Value]));
                        item.SubItems.Add(formatUnit(row[(int)MonitorColumn.Unit]));
                        item.SubItems.Add(row[(int)MonitorColumn.Address].ToString());
                        if ((i % 2) != 0)
                            item.BackColor = Color.AliceBlue;
                        monitorListView.Items.Add(item);
                    }
                    monitorListView.EndUpdate();
                    return;
                }

                for (int i = 0; i < table.Rows.Count; i++)
                {
                    DataRow row = table.Rows[i];
                    ListViewItem item = monitorListView.Items[i];
                    string code = row[(int)MonitorColumn.DisplayName].ToString();
                    string description = row[(int)MonitorColumn.Description].ToString();
                    string value = FormatValue(row[(int)MonitorColumn.Value]);

                    if (!item.Text.Equals(code)) item.Text = code;
                    if (!item.SubItems[1].Text.Equals(description)) item.SubItems[1].Text = description;
                    if (!item.SubItems[2].Text.Equals(value)) item.SubItems[2].Text = value;
                }
            }
        }

        public override void RefreshDisplay()
        {
            showMonitorItems(PageManager.GetInst().GetMonitorDataInfo());
        }

        public override void RefreshLanguage()
        {
            List<object> controlList = new List<object>()
            {
                this,
                columnDisplayName, columnDescription, columnValue, columnUnit, columnAddress
            };
            List<Control> controlListText = new List<Control>() { this, monitorListView };

            RefreshLanguage(controlList, controlListText);
            setColumnHeaders();

            // The descriptions are stored per language, so they are read again.
            showMonitorItems(PageManager.GetInst().GetMonitorDataInfo(true));
        }

        public override void Notify(object sender, NotifyInfo info)
        {
            if (info.Type == NotificationInfoType.TYPE_CONNECTION)
            {
                // Without a connection no value is read any more, so none is shown.
                if (!(bool)info.Data)
                {
                    lock (m_lock)
                    {
                        foreach (ListViewItem item in monitorListView.Items)
                            item.SubItems[2].Text = "-";
                    }
                }
            }
            else if (info.Type == NotificationInfoType.TYPE_PRODUCT_CHANGED)
            {
                // Another product has other monitor items.
                showMonitorItems(PageManager.GetInst().GetMonitorDataInfo(true));
            }
        }

        public override void ControlMouseClick(Object sender, MouseEventArgs e)
        {
            base.ControlMouseClick(sender, e);
        }
    }
}
