/*
 * Shows a servo drive's current alarms on one tab and a stored alarm history on another, both
 * taken from PageManager. RefreshDisplay polls the active alarm data under a lock and rebuilds the
 * current-alarm list only when the alarm value, the row count or the restriction flag says
 * something changed; after a rebuild it may also reload the history. Each history row keeps its
 * raw time and a hex alarm value in sub-item tags, and its ItemStatus tag drives expand and
 * collapse. Expanding a row parses the stored value back into detail rows inserted beneath it. The
 * context menu deletes one entry, along with its detail rows, or all entries.
 */
#region Refrences
using static ServoAPI.app.models.DataStructure;
using System.Collections.Generic;
using System.Windows.Forms;


#endregion

namespace ServoUI.app.views
{
    
    public class AlarmForm : BaseForm
    {
        /// <summary>
        /// Row state kept in each history item's Tag: CLOSED rows show "+", EXPANDED rows show "-"
        /// with detail rows below them, and RONLY marks those detail rows, which clicks never
        /// toggle.
        /// </summary>
        enum ItemStatus
        {
            CLOSED = 0,
            EXPANDED,
            RONLY,
        }

        /// <summary>
        /// The alarm value returned by the last rebuilding refresh, compared on each poll to detect
        /// a change.
        /// </summary>
        private ulong _alarmValue = 0;
        private bool _showPriority = false;
        /// <summary>
        /// Serialises RefreshDisplay so two refreshes never clear and fill alarmListView at the
        /// same time.
        /// </summary>
        private object _lock = new object();

        public AlarmForm(IMainWindow parent)
            : base(parent, PageType.ALARM)
        {
            InitializeComponent();
            _alarmValue = 0;
            string curProductName = (string)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_PRODUCT_NAME);
            // When the product name contains "8", the first column shows the alarm priority
            // instead of the alarm code.
            if (curProductName != null && curProductName.Contains("8"))
                _showPriority = true;
            else
                _showPriority = false;
            // The history tab is filled once here and is later reloaded only by RefreshDisplay.
            showAlarmHistory(PageManager.GetInst().GetAlarmHistoryList());
        }

        public override void RefreshDisplay()
        {
            lock (_lock)
            {
                ulong tmpAlarmvalue = 0;
                bool bHasRestection = false;
                List<AlarmTable> alarmInfoList = PageManager.GetInst().GetAlarmDataInfo(ref tmpAlarmvalue, ref bHasRestection);
                if (alarmInfoList == null)
                    return;
                // Rebuilds when the value changed, the row count differs, or the restriction flag
                // is set. After Notify clears the list on disconnect, a non-empty alarm list fails
                // the count check, so the rows come back even if the value is unchanged.
                if (tmpAlarmvalue != _alarmValue || alarmListView.Items.Count != alarmInfoList.Count || bHasRestection)
                {
                    _alarmValue = tmpAlarmvalue;

                    // update alarm realtime data ...
                    try
                    {
                        alarmListView.SuspendLayout();
                        alarmListView.Items.Clear();
                        foreach (AlarmTable alarmInfo in alarmInfoList)
                        {
                            ListViewItem item;
                            if(_showPriority)
                                item = new ListViewItem(alarmInfo.Alarm_Priority);
                            else
                                item = new ListViewItem(alarmInfo.Alarm_Code);
                            item.SubItems.Add(alarmInfo.Alarm_Abbr);
                            item.SubItems.Add(alarmInfo.Alarm_Description);
                            alarmListView.Items.Add(item);
                        }
                        alarmListView.ResumeLayout();

                        // With no active alarm and no restriction, the history is not reloaded;
                        // the current list has still been rebuilt, possibly to empty.
                        if (_alarmValue == 0 && !bHasRestection)
                            return;
                        showAlarmHistory(PageManager.GetInst().GetAlarmHistoryList());

                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Clears and refills the history tab. Inserting each entry at index 0 reverses the list
        /// order, so the last entry in the list ends up at the top.
        /// </summary>
        private void showAlarmHistory(List<AlarmHistoryInfo> alarmHistoryList)
        {
            alarmHistoryListView.Items.Clear();
            if (alarmHistoryList != null)
            {
                foreach (AlarmHistoryInfo alarmHistory in alarmHistoryList)
                {
                    // The en-GB culture fixes the date format to day-before-month, regardless of
                    // the machine's locale.
                    System.Globalization.CultureInfo culNow = new System.Globalization.CultureInfo("en-GB");
                    System.DateTime myTimeNow = System.DateTime.FromBinary(alarmHistory.alarmTime);
                    ListViewItem item = new ListViewItem(myTimeNow.ToString(culNow));
                    item.SubItems.Add("+");
                    alarmHistoryListView.Items.Insert(0, item);
                    // The raw binary time is kept so that delete can pass it to DeleleteAlarmInfo;
                    // detail rows leave this tag null.
                    item.SubItems[0].Tag = alarmHistory.alarmTime;
                    // Stored as hex text, for example 26 becomes "1A", and parsed back with
                    // HexNumber when the row is expanded.
                    item.SubItems[1].Tag = alarmHistory.alarmValue.ToString("X");
                    item.Tag = ItemStatus.CLOSED;
                }
            }
        }

        /// <summary>
        /// On a disconnection, only the current-alarm list is cleared; the history and _alarmValue
        /// are left as they are.
        /// </summary>
        public override void Notify(object sender, NotifyInfo info)
        {
            if (info.Type == NotificationInfoType.TYPE_CONNECTION)
            {
                bool bConnected = (bool)info.Data;
                if (!bConnected)
                {
                    alarmListView.Items.Clear();
                }
            }
        }

        #region Language

        /// <summary>
        /// Objects get their text from resources, and controls also get their font, through the
        /// base helper.
        /// </summary>
        public override void RefreshLanguage()
        {
            List<object> ObjectList = new List<object>{
                this,
                AlarmCode,
                AlarmContent,
                AlarmName,
                tabPage1,
                tabPage2
              };
            List<Control> ControlList = new List<Control>
             {
                this,
                tabControl1,
                alarmListView,
                alarmHistoryListView
             };
            this.RefreshLanguage(ObjectList, ControlList);
        }

        #endregion
        #region Event

        public override void ControlMouseClick(object sender, MouseEventArgs e)
        {
            base.ControlMouseClick(sender, e);
        }

        /// <summary>
        /// A left click in column 1 toggles expand or collapse, and a right click in column 0 opens
        /// the delete menu. IndexOf returns -1 when no sub-item was hit, so neither branch runs.
        /// </summary>
        private void alarmHistoryListView_MouseClick(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo info = this.alarmHistoryListView.HitTest(e.X, e.Y);
            if (info.Item == null)
                return;
            int row = info.Item.Index;
            int col = info.Item.SubItems.IndexOf(info.SubItem);

            if (col == 1 && e.Button == MouseButtons.Left)
            {
                if ((ItemStatus)alarmHistoryListView.Items[row].Tag == ItemStatus.CLOSED)
                {
                    bool bHasRestection = false;
                    // Example: a tag of "1A" is parsed to 26, and ParseAlarmInfo turns it back
                    // into alarm table entries.
                    List<AlarmTable> alarmTableList = PageManager.GetInst().ParseAlarmInfo(ulong.Parse((string)alarmHistoryListView.Items[row].SubItems[col].Tag, System.Globalization.NumberStyles.HexNumber), ref bHasRestection);
                    if (alarmTableList != null && alarmTableList.Count != 0)
                    {
                        // Each detail row goes directly below the previous one. For row 2 with
                        // three alarms, rows 3, 4 and 5 are inserted, and older rows shift down by
                        // three.
                        int expandRow = row;
                        foreach (AlarmTable alarmInfo in alarmTableList)
                        {
                            expandRow++;
                            string str = string.Format("{0}({1}): {2}", alarmInfo.Alarm_Code, alarmInfo.Alarm_Abbr, alarmInfo.Alarm_Description);
                            alarmHistoryListView.Items.Insert(expandRow, new ListViewItem(new string[] { string.Empty, str }));
                            alarmHistoryListView.Items[expandRow].Tag = ItemStatus.RONLY;
                        }
                    }
                    // The row is marked expanded even when parsing produced no entries; collapsing
                    // it then just finds no RONLY rows to remove.
                    alarmHistoryListView.Items[row].Tag = ItemStatus.EXPANDED;
                    alarmHistoryListView.Items[row].SubItems[1].Text = "-";
                }
                else if ((ItemStatus)alarmHistoryListView.Items[row].Tag == ItemStatus.EXPANDED)
                {
                    int itemNum = alarmHistoryListView.Items.Count;
                    for (int i = row + 1; i < itemNum; i++)
                    {
                        // Always checks row + 1, because each removal shifts the next item up into
                        // that slot. The loop stops at the first non-detail row, which is the next
                        // history entry.
                        if ((ItemStatus)alarmHistoryListView.Items[row + 1].Tag == ItemStatus.RONLY)
                            alarmHistoryListView.Items.RemoveAt(row + 1);
                        else
                            break;
                    }
                    alarmHistoryListView.Items[row].Tag = ItemStatus.CLOSED;
                    alarmHistoryListView.Items[row].SubItems[1].Text = "+";
                }
            }
            else if (col == 0 && e.Button == MouseButtons.Right)
            {
                // Only history entry rows carry a time tag, so delete is disabled on detail rows.
                deleteToolStripMenuItem.Enabled = alarmHistoryListView.Items[row].SubItems[0].Tag != null ? true : false;
                // The clicked row index is kept on the menu for deleteToolStripMenuItem_Click to
                // read.
                historyContextMenu.Tag = row;
                historyContextMenu.Show(this.PointToScreen(e.Location));
            }
        }

        /// <summary>
        /// Deletes the stored entry by its binary time, then removes its detail rows before
        /// removing the entry row itself. Doing it in this order keeps rowIndex valid, since
        /// removing rows below it does not move it.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, System.EventArgs e)
        {

            int rowIndex = (int)historyContextMenu.Tag;

            PageManager.GetInst().DeleleteAlarmInfo((long)alarmHistoryListView.Items[rowIndex].SubItems[0].Tag);

            int itemNum = alarmHistoryListView.Items.Count;
            for (int i = rowIndex + 1; i < itemNum; i++)
            {
                if ((ItemStatus)alarmHistoryListView.Items[rowIndex + 1].Tag == ItemStatus.RONLY)
                    alarmHistoryListView.Items.RemoveAt(rowIndex + 1);
                else
                    break;
            }
            alarmHistoryListView.Items.RemoveAt(rowIndex);
        }

        /// <summary>
        /// Clears both the stored history and the history tab in one step.
        /// </summary>
        private void deleteAllToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            PageManager.GetInst().DeleteAllAlarmInfo();
            alarmHistoryListView.Items.Clear();
        }

        #endregion

        #region Designer

        private System.ComponentModel.IContainer components = null;

        private ListView alarmListView;
        private ColumnHeader AlarmCode;
        private ColumnHeader AlarmName;
        private ColumnHeader AlarmContent;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private ListView alarmHistoryListView;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ContextMenuStrip historyContextMenu;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem deleteAllToolStripMenuItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds both tabs, their list views and the history context menu, loads layout and text
        /// from the form's resources, and wires the mouse and menu handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmForm));
            this.alarmListView = new ListView();
            this.AlarmCode = new ColumnHeader();
            this.AlarmName = new ColumnHeader();
            this.AlarmContent = new ColumnHeader();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.alarmHistoryListView = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.historyContextMenu = new ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new ToolStripMenuItem();
            this.deleteAllToolStripMenuItem = new ToolStripMenuItem();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.historyContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // alarmListView
            // 
            resources.ApplyResources(this.alarmListView, "alarmListView");
            this.alarmListView.Columns.AddRange(new ColumnHeader[] {
            this.AlarmCode,
            this.AlarmName,
            this.AlarmContent});
            this.alarmListView.FullRowSelect = true;
            this.alarmListView.GridLines = true;
            this.alarmListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.alarmListView.MultiSelect = false;
            this.alarmListView.Name = "alarmListView";
            this.alarmListView.UseCompatibleStateImageBehavior = false;
            this.alarmListView.View = System.Windows.Forms.View.Details;
            this.alarmListView.MouseDown += new MouseEventHandler(this.ControlMouseClick);
            // 
            // AlarmCode
            // 
            this.AlarmCode.Name = "AlarmCode";
            resources.ApplyResources(this.AlarmCode, "AlarmCode");
            // 
            // AlarmName
            // 
            this.AlarmName.Name = "AlarmName";
            resources.ApplyResources(this.AlarmName, "AlarmName");
            // 
            // AlarmContent
            // 
            this.AlarmContent.Name = "AlarmContent";
            resources.ApplyResources(this.AlarmContent, "AlarmContent");
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.MouseClick += new MouseEventHandler(this.ControlMouseClick);
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.alarmListView);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Controls.Add(this.alarmHistoryListView);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // alarmHistoryListView
            // 
            resources.ApplyResources(this.alarmHistoryListView, "alarmHistoryListView");
            this.alarmHistoryListView.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.alarmHistoryListView.FullRowSelect = true;
            this.alarmHistoryListView.GridLines = true;
            this.alarmHistoryListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.alarmHistoryListView.HideSelection = false;
            this.alarmHistoryListView.Name = "alarmHistoryListView";
            this.alarmHistoryListView.UseCompatibleStateImageBehavior = false;
            this.alarmHistoryListView.View = System.Windows.Forms.View.Details;
            this.alarmHistoryListView.MouseClick += new MouseEventHandler(this.alarmHistoryListView_MouseClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // historyContextMenu
            // 
            resources.ApplyResources(this.historyContextMenu, "historyContextMenu");
            this.historyContextMenu.Items.AddRange(new ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.deleteAllToolStripMenuItem});
            this.historyContextMenu.Name = "historyContextMenu";
            // 
            // deleteToolStripMenuItem
            // 
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // deleteAllToolStripMenuItem
            // 
            resources.ApplyResources(this.deleteAllToolStripMenuItem, "deleteAllToolStripMenuItem");
            this.deleteAllToolStripMenuItem.Name = "deleteAllToolStripMenuItem";
            this.deleteAllToolStripMenuItem.Click += new System.EventHandler(this.deleteAllToolStripMenuItem_Click);
            // 
            // AlarmForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "AlarmForm";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.historyContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
