/*
 * Hosts five settings pages in the right-hand content panel and switches between them when a row
 * of the left list is clicked; the list's Tag holds the selected row index. Initialize fetches
 * working values for three parameter categories through PageManager into one shared list, then
 * gives that list to every page, registers setStatusInfo as each page's status callback and sets
 * each page read-only by connection state. Saving asks each page to Finalize, which validates
 * input and records edits into ParameterChanged, sends each non-empty change set to
 * PageManager.SaveParameter, then lets each page report through ParseResult. Refresh clears and
 * reloads the same list and calls each page's Refresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static ServoAPI.app.models.DataStructure;
using ServoUI.app;
using ServoUI.Properties;

namespace ServoUI.app.views
{
    public partial class MSCForm : BaseForm
    {
        // Datas
        private List<IMSCPage> _pageList = new List<IMSCPage>();
        private IMSCPage _currentPage = null;
        /// <summary>
        /// Kept along with _currentOptionMsg so RefreshLanguage can rebuild the status text in the
        /// new language.
        /// </summary>
        private MscResponse _currentStatus = MscResponse.EMPTY;
        private String _currentOptionMsg = String.Empty;

        /// <summary>
        /// Shared with all pages and read by position: 0 is "PG", 1 is "PH", 2 is "PJ";
        /// MSCPage1UserControl reads only index 0.
        /// </summary>
        private List<ParameterCategoryInfo> _parameterInfo = new List<ParameterCategoryInfo>();

        // Whether console parameter is variable.
        // PC1-19: MVC Speed Range Variability
        private bool isMscRWEnabled = true;

        /*
         * Note for multi-language!
         * + m_listview Item shall be same as Label string of each page!
         * see RefreshLanguage()
         * + ref for _statusLookup
         */
        private Dictionary<MscResponse, string> _statusLookup = new Dictionary<MscResponse, string>()
        {
            { MscResponse.EMPTY, String.Empty },
            { MscResponse.LOADING, "STRING_LOADING" },
            { MscResponse.LOADED, "STRING_LOADED" },
            { MscResponse.WRITING, "STRING_WRITING" },
            { MscResponse.WRITE_FAIL, "STRING_ERROR_WRITE_FAIL" },
            { MscResponse.INPUT_ERROR, "STRING_INPUT_INVALID" },
            { MscResponse.REFRESH, "STRING_REFRESH" },
            { MscResponse.DONE, "STRING_DONE" },
            { MscResponse.NO_DATA_CHANGED, "STRING_NO_DATA_CHANGED" },
        };

        /// <summary>
        /// Order matters: the pages must exist and the first one must be shown before Initialize,
        /// because Initialize loops over _pageList and the resize step sizes the visible layout.
        /// </summary>
        public MSCForm(IMainWindow parent)
            : base(parent, PageType.MSC)
        {
            InitializeComponent();

            // dockstyle fill to n/a
            listView1.Width = (listView1.Columns[0].Width + 5);
            listView1.Height = splitContainer1.Panel1.Height;

            // _pageList order must match listView1 row order, because a clicked row index selects
            // the page and Save labels page i with listView1.Items[i].
            _pageList.Add(new MSCPage1UserControl() { Location = new Point(0, 0), Dock = DockStyle.Fill });
            _pageList.Add(new MSCPage2UserControl() { Location = new Point(0, 0), Dock = DockStyle.Fill });
            _pageList.Add(new MSCPage3UserControl() { Location = new Point(0, 0), Dock = DockStyle.Fill });
            _pageList.Add(new MSCPage4UserControl() { Location = new Point(0, 0), Dock = DockStyle.Fill });
            _pageList.Add(new MSCPage5UserControl() { Location = new Point(0, 0), Dock = DockStyle.Fill });

            // Tag starts at 0 to match the highlighted first row; the click handler and
            // RefreshLanguage cast Tag to int.
            listView1.Items[0].BackColor = SystemColors.Highlight;
            listView1.Tag = 0;

            _currentPage = _pageList[0];
            contentPanel.Controls.Add(_pageList[0] as UserControl);
            topicLabel.Text = listView1.Items[0].SubItems[0].Text;
            
            Initialize();
        }

        public void Initialize() // initial Load
        {
            // Cleared first so a repeated call does not append a second set of the three
            // categories.
            _parameterInfo.Clear();

            // Init
            setStatusInfo(MscResponse.LOADING, String.Empty);

            // Init global value
            _parameterInfo.Add(new ParameterCategoryInfo("PG", 87));
            // The second argument is passed as given to ParameterCategoryInfo; the shown code does
            // not use it directly.
            _parameterInfo.Add(new ParameterCategoryInfo("PH", 100));
            _parameterInfo.Add(new ParameterCategoryInfo("PJ", 36));

            // Get working Value of Drive and ControlUnit
            PageManager.GetInst().GetWorkingValueOfParameterGroup(_parameterInfo);

            // PC2-19: MVC Writeable
            if (_parameterInfo[0].ParameterValueList != null &&
                _parameterInfo[1].ParameterValueList != null && _parameterInfo[2].ParameterValueList != null)
            {
                // Writing is allowed only when all three categories came back with a value list;
                // any null list makes the form read-only for Save.
                isMscRWEnabled = true;
            }
            else
            {
                isMscRWEnabled = false;
            }

            bool isConnected = PageManager.GetInst().IsConnected();

            for (int i = 0; i < _pageList.Count; i++)
            {
                // Every page gets the same list object, so edits a page records in
                // ParameterChanged are seen here on Save.
                _pageList[i].Initialize(_parameterInfo);
                // set callback function call
                _pageList[i].SetCallback(setStatusInfo);

                // connection check
                _pageList[i].SetReadOnly(!isConnected);
            }

            // Called directly with null arguments to pin the splitter and list height once loading
            // is done.
            MSCForm_Resize(null, null);
        }

        /// <summary>
        /// The status key is translated through PageManager except for EMPTY, which maps straight
        /// to an empty string; a non-empty option is appended, e.g. DONE with ": label" gives the
        /// translated done text followed by ": label". Any status missing from _statusLookup would
        /// throw KeyNotFoundException.
        /// </summary>
        private void setStatusInfo(MscResponse resp, String option)
        {
            _currentStatus = resp;
            _currentOptionMsg = option;

            // make Message
            if (_currentStatus != MscResponse.EMPTY)
                statusLabel.Text = PageManager.GetInst().GetMultiLanguageString(_statusLookup[resp]);
            else
                statusLabel.Text = _statusLookup[resp];

            if (option != null && !(option.Equals(String.Empty)))
                statusLabel.Text += option;

            // LOADING locks the list and both buttons; only a later LOADED unlocks them here.
            // Other statuses change only the text and leave enabled states as they are.
            if (resp == MscResponse.LOADING)
            {
                listView1.Enabled = false;
                btnRefreshSettings.Enabled = false;
                btnSaveSettings.Enabled = false;
                return;
            }
            else if (resp == MscResponse.LOADED)
            {
                listView1.Enabled = true;
                // Inverter connection status changes Btn enable status
                bool isConnected = PageManager.GetInst().IsConnected();
                // Save additionally needs isMscRWEnabled, so a connected drive with any missing
                // value list still has Save disabled.
                btnRefreshSettings.Enabled = isConnected;

                // PC1-19: MVC Speed Range Variability
                btnSaveSettings.Enabled = isConnected && isMscRWEnabled ? true : false;
            }
        }

        /// <summary>
        /// Clicks outside any row, or on the row already selected, do nothing; otherwise the old
        /// row loses its highlight and the page at the same index replaces the current one.
        /// </summary>
        private void listView1_MouseClick(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo hit = listView1.HitTest(e.X, e.Y);
            if (hit.Item == null)
                return;
            int idx = hit.Item.Index;

            // selected item color
            if (listView1.Tag != null)
            {
                // Not Changed 
                if ((int)listView1.Tag == idx)
                    return;

                // Restores the previously selected row to the normal window colour before
                // highlighting the new one.
                listView1.Items[(int)listView1.Tag].BackColor = SystemColors.Window;
            }

            listView1.Items[idx].BackColor = SystemColors.Highlight;
            listView1.Tag = idx;

            //deactive each tab pages if it need to.
            contentPanel.Controls.Clear();

            //2. change tab page..
            contentPanel.Controls.Add(_pageList[idx] as UserControl);

            topicLabel.Text = listView1.Items[idx].SubItems[0].Text;
        }

        /// <summary>
        /// Pins the splitter to the list's width so the left pane keeps its size, and stretches the
        /// list to the pane's client height.
        /// </summary>
        private void MSCForm_Resize(object sender, EventArgs e)
        {
            // only used to prevent movement of splitter
            splitContainer1.SplitterDistance = listView1.Width;

            listView1.Height = splitContainer1.Panel1.ClientSize.Height;
        }

        /// <summary>
        /// Sets REFRESH first, which changes only the label, so buttons stay as they were while
        /// reloading.
        /// </summary>
        private void btnRefreshSettings_Click(object sender, EventArgs e)
        {
            setStatusInfo(MscResponse.REFRESH, String.Empty);

            // 1. Refresh Data of each page
            for (int i = 0; i < 3; i++)
            {
                // Nulling each value list and clearing pending changes ensures stale values and
                // unsaved edits do not survive the reload; the loop covers the three categories
                // Initialize added.
                _parameterInfo[i].ParameterValueList = null;
                _parameterInfo[i].ParameterChanged.Clear();
            }

            // Get working Value of Drive and ControlUnit
            PageManager.GetInst().GetWorkingValueOfParameterGroup(_parameterInfo);

            // MVC Writeable
            if (_parameterInfo[0].ParameterValueList != null &&
                _parameterInfo[1].ParameterValueList != null && _parameterInfo[2].ParameterValueList != null)
            {
                isMscRWEnabled = true;
            }
            else
            {
                isMscRWEnabled = false;
            }
            // The refresh button is not touched here; only Save is re-evaluated from connection
            // and writability.
            btnSaveSettings.Enabled = PageManager.GetInst().IsConnected() && isMscRWEnabled;

            // 2. Update components of each page
            for (int i = 0; i < _pageList.Count; i++)
            {
                _pageList[i].Refresh(_parameterInfo);
            }
            // Clears the status text once every page has refreshed.
            setStatusInfo(MscResponse.EMPTY, String.Empty);
        }

        /// <summary>
        /// Pages are finalized in list order and the first one that fails stops the save with a
        /// message naming that page's list text; pages finalized before it may already have
        /// recorded changes in ParameterChanged.
        /// </summary>
        private void btnSaveSettings_Click(object sender, EventArgs e)
        {
            // Check error
            for (int i = 0; i < _pageList.Count; i++)
            {
                bool isCorrect = _pageList[i].Finalize(_parameterInfo);
                if (!isCorrect)
                {
                    string msg = String.Format("[{0}]\n{1}", listView1.Items[i].Text,
                        PageManager.GetInst().GetMultiLanguageString(_statusLookup[MscResponse.INPUT_ERROR]));

                    MessageBox.Show(msg);

                    return;
                }
            }
            setStatusInfo(MscResponse.EMPTY, String.Empty);
            // If nothing will be changed, do nothing.
            bool isAnyChanged = false;
            // One SaveParameter call per category with pending changes, e.g. if only the "PG"
            // category changed, one call carries just its cells.
            for (int i = 0; i < _parameterInfo.Count; i++)
            {
                ParameterCategoryInfo info = _parameterInfo[i];
                if (info.ParameterChanged.Count != 0)
                {
                    isAnyChanged = true;
                    // save Request
                    PageManager.GetInst().SaveParameter(info.ParameterChanged.Values.ToList());
                }
            }
            // Call Callback function
            if (isAnyChanged)
            {
                for (int i = 0; i < _pageList.Count; i++)
                {
                    // Each page gets its own list label, which it may append to its DONE status
                    // message.
                    _pageList[i].ParseResult(_parameterInfo, listView1.Items[i].SubItems[0].Text);
                }
            }
            else
            {
                setStatusInfo(MscResponse.NO_DATA_CHANGED, String.Empty);
            }
        }


        /// <summary>
        /// For connection notices, Data is a bool: true enables both buttons and reloads through
        /// btnRefreshSettings_Click, which then narrows Save to writable data; false makes every
        /// page read-only and disables both buttons.
        /// </summary>
        public override void Notify(object sender, NotifyInfo info)
        {
            if (info.Type == NotificationInfoType.TYPE_CONNECTION)
            {
                // update all pages to control on/off according to the connection state
                foreach (var page in _pageList)
                {            // if connection lost is true
                    page.SetReadOnly(!(bool)info.Data);
                }

                if (!(bool)info.Data)
                {
                    btnRefreshSettings.Enabled = false;
                    btnSaveSettings.Enabled = false;
                }
                else
                {
                    btnRefreshSettings.Enabled = true;
                    btnSaveSettings.Enabled = true;
                    btnRefreshSettings_Click(null, null);
                }
            }
            else if (info.Type == NotificationInfoType.TYPE_HSC_MODE)
            {
                // For the other mode notice the whole toolbar is disabled while Data is true.
                toolStrip1.Enabled = !(bool) info.Data;
            }
        }

        /// <summary>
        /// Row texts are reloaded from the form's resource manager with the same keys the designer
        /// used, so the five index-based lines below depend on exactly five rows; the topic label
        /// then follows the row stored in Tag.
        /// </summary>
        public override void RefreshLanguage()
        {
            // BaseForm
            var controlList = new List<object> { this, btnRefreshSettings, btnSaveSettings };
            var designedList = new List<Control> { this, listView1 };
            RefreshLanguage(controlList, designedList);

            // Customizing
            topicLabel.Font = new System.Drawing.Font(this.Font.Name, 12F);
            btnRefreshSettings.Font = this.Font;
            btnSaveSettings.Font = this.Font;

            // other controls don't manipulate language
            foreach (ListViewItem item in listView1.Items)
                item.Font = this.Font;

            listView1.Items[0].Text = (this.m_comResMgr.GetObject("listView1.Items") as ListViewItem).Text;
            listView1.Items[1].Text = (this.m_comResMgr.GetObject("listView1.Items1") as ListViewItem).Text;
            listView1.Items[2].Text = (this.m_comResMgr.GetObject("listView1.Items2") as ListViewItem).Text;
            listView1.Items[3].Text = (this.m_comResMgr.GetObject("listView1.Items3") as ListViewItem).Text;
            listView1.Items[4].Text = (this.m_comResMgr.GetObject("listView1.Items4") as ListViewItem).Text;

            topicLabel.Text = listView1.Items[(int)listView1.Tag].Text;

            // dynamically created pages
            foreach (var page in _pageList)
            {
                (page as UserControl).Font = this.Font;
                page.RefreshLanguage();
            }

            // status don't manipulate language
            statusLabel.Font = this.Font;
            // Re-applying the stored status rebuilds the label in the new language and, for
            // LOADING or LOADED, also re-applies the matching button states.
            setStatusInfo(_currentStatus, _currentOptionMsg);
        }

    }
}
