/*
 * Shows servo parameters as one tab page per parameter group, with a DataGridView as each page's
 * first control, and lets the user edit, write, save and load working values. A BackgroundWorker
 * fetches a ParameterTable, and its completion handler either builds the tab pages from the table
 * rows or, after a language change, only relabels the pages that already exist. LayoutArrangement
 * finishes each new grid with the checkbox column, widths, edit rights and value formatting. The
 * toolbar handlers read the grids back: write sends checked rows through PageManager, save writes
 * one id,value CSV line per row, and load marks rows whose file value differs. The handlers share
 * the tab page list, the column name to header text dictionary, the fetched table and the flag
 * that selects the relabel-only path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using static ServoAPI.app.models.DataStructure;
using ServoAPI.app.models;

namespace ServoUI.app.views
{
    public partial class OverviewForm : BaseForm
    {
        #region Enumration
        /// <summary>
        /// Grid column positions once LayoutArrangement has inserted the checkbox column at 0. In
        /// the fetched DataRow there is no checkbox column, so the same field sits at value - 1.
        /// For example, Description is grid column 4 and row field 3.
        /// </summary>
        public enum ColumnIndex
        {
            CheckBox,
            Group,
            Parameter,
            Abbreviation,
            Description,
            WorkingValue,
            Unit,
            Information,
            Default
        };
        /// <summary>
        /// Matched to ColumnIndex by position. Each name is passed as a key to
        /// GetMultiLanguageString to get the header text.
        /// </summary>
        public enum ColumnHeaderMultiLanguage
        {
            STRING_OVERVIEW_CHECKBOX,
            STRING_OVERVIEW_GROUP,
            STRING_OVERVIEW_PARAMETER,
            STRING_OVERVIEW_ABBR,
            STRING_OVERVIEW_DESCRIPTION,
            STRING_OVERVIEW_WORKINGVALUE,
            STRING_OVERVIEW_UNIT,
            STRING_OVERVIEW_INFORMATION,
            STRING_OVERVIEW_DEFAULT
        }
        /// <summary>
        /// Column widths in pixels, used by LayoutArrangement. The visible columns total 825:
        /// 45+100+80+200+100+100+120+80, with Group hidden.
        /// </summary>
        public enum ColumnWidth
        {
            CheckBox = 45,
            Group = 140,
            Parameter = 100,
            Abbreviation = 80,
            Description = 200,
            WorkingValue = 100,
            Unit = 100,
            Information = 120,
            Default = 80
        }
        #endregion Enumration
        #region Members
        /// <summary>
        /// One page per displayed group, in the order the groups first appear in the table. The
        /// relabel-only path indexes this list by group order, and the refresh handler sets it to
        /// null before a full rebuild.
        /// </summary>
        private List<ParameterTabPage> m_paramTabPageList;
        /// <summary>
        /// Column names from ColumnIndex, without CheckBox. They are handed to InitTableColumn
        /// before each fetch.
        /// </summary>
        private List<string> m_columnName = null;
        /// <summary>
        /// Maps a column name to its header text in the current language. Its keys also become the
        /// grid column Names, which is how the relabel path finds each header.
        /// </summary>
        private Dictionary<string, string> m_dictColumnNameText = null;

        #region Grid view members
        /// <summary>
        /// Scratch reference, reassigned to the current page's grid by each handler that walks the
        /// pages.
        /// </summary>
        DataGridView _dgvData = null;
        #endregion Grid view members
        #endregion Members

        #region Constructor
        /// <summary>
        /// Builds the column lists and starts the first fetch right away. The tab pages appear only
        /// once RunWorkerCompleted has run.
        /// </summary>
        public OverviewForm(IMainWindow parent)
            : base(parent, PageType.PARAMETER)
        {
            InitializeComponent();

            // Prepare column name & text
            m_columnName = new List<string>();
            // Starts empty. Only index 1 and above of the enums are added below.
            m_dictColumnNameText = new Dictionary<string, string>();
            string[] columns = Enum.GetNames(typeof(ColumnIndex));
            string[] columnTexts = Enum.GetNames(typeof(ColumnHeaderMultiLanguage));
            // Starting at 1 skips CheckBox. That column is added later by LayoutArrangement as
            // "chk" and has no entry in the dictionary.
            for (int index = 1; index < columns.Length; ++index)
            {
                m_columnName.Add(columns[index]);
                // The header text is looked up once here. RefreshLanguage overwrites these entries
                // when the language changes.
                m_dictColumnNameText.Add(columns[index],
                    PageManager.GetInst().GetMultiLanguageString(columnTexts[index]));
            }

            // RunWorkerAsync throws if the worker is already busy, so the refresh handler checks
            // IsBusy before calling it again.
            bwFetchParameter.RunWorkerAsync();
        }
        #endregion Constructor.

        #region Background worker
        /// <summary>
        /// Runs on the worker thread. The only shared state it writes is m_paramTable, which the
        /// completion handler reads afterwards.
        /// </summary>
        private void bwFetchParameter_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cleared at the end of bwFetchParameter_RunWorkerCompleted, so the wait cursor spans
            // both the fetch and the grid build.
            Application.UseWaitCursor = true;

            // Prepare column name.
            ServiceAPI.GetInst().InitTableColumn(m_columnName);

            // A result with no Data_Table is fetched once more. If the second try also fails, the
            // completion handler skips both of its paths.
            m_paramTable = PageManager.GetInst().GetOverviewParameter();
            if (m_paramTable != null && m_paramTable.Data_Table == null)
            {
                m_paramTable = PageManager.GetInst().GetOverviewParameter();
            }
        }

        /// <summary>
        /// Set by RefreshLanguage and cleared by both branches of the completion handler. It stays
        /// set while a busy worker blocks a refresh, and the next completion uses it then.
        /// </summary>
        private bool m_refreshLanguageOnly = false;
        /// <summary>
        /// Table from the latest fetch. Both completion paths walk its rows in order.
        /// </summary>
        private ParameterTable m_paramTable;

        /// <summary>
        /// Runs on the UI thread after DoWork. The modes are read here, so the same filters apply
        /// to a relabel as to the build, as long as neither mode changed in between.
        /// </summary>
        private void bwFetchParameter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Engineering mode decides whether groups containing "PP" are shown.
            bool engineeringMode = (bool)(InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_ENGINEERING_MODE));
            // Outside MSC mode, rows whose group contains PG, PH, PJ or PL are hidden.
            bool mscMode = InfoCenter.GetInst().GetInfoStatus(NotificationInfoType.TYPE_MSC_MODE);

            // The relabel path needs pages that already exist. Without them it falls through to a
            // full build.
            if (m_refreshLanguageOnly && m_paramTable != null && m_paramTable.Data_Table != null
                && m_paramTabPageList != null)
            {
                // groupIndex starts at -1 so that the first group change moves it to page 0.
                string groupName = string.Empty;
                int groupIndex = -1, rowIndex = 0;
                DataGridView dgvData = null;
                foreach (DataRow oneRow in m_paramTable.Data_Table.Rows)
                {
                    // Group is 1 in ColumnIndex, so the group name is read from row field 0.
                    string group = oneRow[Convert.ToInt32(ColumnIndex.Group) - 1].ToString();
                    if (!mscMode)
                    {
                        // This filter must match the one in the build branch. Otherwise groupIndex
                        // would point at the wrong page.
                        if (group.Contains("PG") || group.Contains("PH") || group.Contains("PJ")
                            || group.Contains("PL"))
                        {
                            // continue skips only this row; later rows of other groups are still
                            // processed.
                            continue;
                        }
                    }
                    // break drops this row and every row after it, not just the "PP" group.
                    if (group.Contains("PP") && !engineeringMode)
                    {
                        // Rows that come after the first "PP" row are never relabelled.
                        break;
                    }
                    // A new group begins whenever the name changes between neighbouring rows. A
                    // group split into two runs would therefore use up two pages.
                    if (!group.Equals(groupName))
                    {
                        // Remembered so that later rows of the same group stay on this page.
                        groupName = group;
                        // Assumes the groups arrive in the same order as when the pages were
                        // built. An extra group here would index past the end of the list and
                        // throw.
                        groupIndex++;
                        // Rows are matched to grid rows by position within the group.
                        rowIndex = 0;
                        // Tab text shows the group name, because the Group column itself is
                        // hidden.
                        m_paramTabPageList[groupIndex].Text = group;

                        // Workaround: Resize the form to accommodate all columns.
                        dgvData = m_paramTabPageList[groupIndex].Controls[0] as DataGridView;
                        // Same sum as in LayoutArrangement: with the default widths the visible
                        // columns give 825.
                        int width = 0;
                        foreach (DataGridViewColumn column in dgvData.Columns)
                        {
                            // "chk" is skipped because it has no dictionary entry and its header
                            // stays blank.
                            if (!column.Name.Equals("chk"))
                                column.HeaderText = m_dictColumnNameText[column.Name];
                            // Only visible columns count, so the hidden Group column adds no
                            // width.
                            if (column.Visible)
                                width += column.Width;
                        }
                        // Example: 825 + 60 = 885. If the tab control is not 885 wide, the form
                        // width becomes 925.
                        width += 60;
                        if (paramTabControl.Width != width)
                        {
                            this.Width = width + 40;
                        }
                    }
                    // dgvData stays null until the first group change.
                    if (dgvData != null)
                    {
                        // Only Description is refreshed. Working values and checkmarks typed by
                        // the user are kept.
                        try
                        {
                            // Grid column 4 is filled from row field 3. A failure, such as more
                            // table rows than grid rows, is swallowed and that row keeps its old
                            // text.
                            dgvData.Rows[rowIndex++].Cells[Convert.ToInt32(ColumnIndex.Description)].Value = oneRow[3].ToString();
                        }
                        catch
                        {
                        }
                    }
                }
                // Cleared so that the next refresh is a full rebuild unless RefreshLanguage sets
                // the flag again.
                m_refreshLanguageOnly = false;
            }
            else
            {
                // Cleared here too, so a relabel request that finds no pages becomes a plain
                // rebuild.
                m_refreshLanguageOnly = false;
                // With no usable table, no pages are built and m_paramTabPageList keeps its
                // earlier value, which may be null.
                if (m_paramTable != null && m_paramTable.Data_Table != null)
                {
                    // A new list each build. The refresh handler has already removed the old pages
                    // from the tab control.
                    m_paramTabPageList = new List<ParameterTabPage>();

                    // Starts empty, so the first row always opens a page.
                    string groupName = string.Empty;
                    // Holds the page being filled. It is laid out only when the next group starts
                    // or after the loop ends.
                    ParameterTabPage paramTabPage = null;
                    DataGridView dgvData = null;
                    // The filters below match the relabel path, so both paths produce the same
                    // page sequence.
                    foreach (DataRow oneRow in m_paramTable.Data_Table.Rows)
                    {
                        // Row field 0 holds the group, as in the relabel path.
                        string group = oneRow[Convert.ToInt32(ColumnIndex.Group) - 1].ToString();
                        // The same MSC filter as in the relabel path, which keeps the two page
                        // sequences aligned.
                        if (!mscMode)
                        {
                            if (group.Contains("PG") || group.Contains("PH") || group.Contains("PJ")
                            || group.Contains("PL"))
                            {
                                // The row is skipped. Later rows of other groups can still open
                                // pages.
                                continue;
                            }
                        }
                        // Only display engineering page and section only when supervisor logged in.
                        if (group.Contains("PP"))
                        {
                            // Every row from this point on is dropped, which works only when the
                            // "PP" rows come after all the others.
                            if (!engineeringMode)
                            {
                                // Logs the group where the build stopped.
                                Console.WriteLine(group + " Break");
                                // Pages already built stay. The page in progress is laid out after
                                // the loop.
                                break;
                            }
                        }
                        // A change of name between neighbouring rows starts a new page.
                        if (!group.Equals(groupName))
                        {
                            // groupName is empty only before the first page, when there is no
                            // earlier page to finish.
                            if(groupName != string.Empty)
                            {
                                // Finishes the previous page before the new one starts. The
                                // checkbox column is inserted only here, after all of that page's
                                // rows are in.
                                LayoutArrangement(paramTabPage);
                            }
                            
                            // Later rows of the same group are then added to this page.
                            groupName = group;
                            // The page gets the form's current size.
                            paramTabPage = new ParameterTabPage(group, this.Size, this);
                            // Added to the tab control at once, so pages appear in the order their
                            // groups are met.
                            paramTabControl.Controls.Add(paramTabPage);
                            // Repaints the tab control so the new page shows during the build.
                            paramTabControl.Refresh();
                            // This list order is what the relabel, write, save and load handlers
                            // rely on.
                            m_paramTabPageList.Add(paramTabPage);
                            // The grid is expected to be the page's first control.
                            dgvData = paramTabPage.Controls[0] as DataGridView;
                            // Adds the eight data columns, named by the ColumnIndex names, with
                            // translated headers. There is no checkbox column yet, so row field i
                            // goes into grid column i.
                            foreach (string columnName in m_dictColumnNameText.Keys)
                                dgvData.Columns.Add(columnName, m_dictColumnNameText[columnName]);
                        }

                        // Copies the first eight row fields: Group through Default.
                        if(dgvData != null)
                            dgvData.Rows.Add(oneRow[0].ToString(),
                            oneRow[1].ToString(),
                            oneRow[2].ToString(),
                            oneRow[3].ToString(),
                            oneRow[4].ToString(),
                            oneRow[5].ToString(),
                            oneRow[6].ToString(),
                            oneRow[7].ToString());
                    }

                    // paramTabPage is still null here if no row passed the filters, so nothing
                    // is laid out then.
                    if (paramTabPage != null)
                        LayoutArrangement(paramTabPage);
                }
            }
            // Reached on both paths and on the no-table case, so the wait cursor set in DoWork is
            // always cleared here.
            Application.UseWaitCursor = false;
        }
        #endregion Background worker

        #region UI Event
        /// <summary>
        /// Finishes a newly filled page. It inserts the checkbox column, sets widths, read-only
        /// flags and styles by connection state, and reformats each row's cells. The grid must
        /// already hold all of its rows, because the row formatting runs only once.
        /// </summary>
        private void LayoutArrangement(TabPage page)
        {
            DataGridView dgvData;
            // A page whose first control is not a grid is left as it is.
            if (page.Controls[0] is DataGridView) dgvData = page.Controls[0] as DataGridView;
            else return;

            DataGridViewCheckBoxColumn oDataGridViewCheckBoxColumn;
            #region Checkbox column
            // Named "chk" so that the relabel path can skip it when setting headers.
            oDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            oDataGridViewCheckBoxColumn.Width = Convert.ToInt32(ColumnWidth.CheckBox);
            oDataGridViewCheckBoxColumn.HeaderText = "";
            oDataGridViewCheckBoxColumn.Name = "chk";
            oDataGridViewCheckBoxColumn.ValueType = typeof(bool);
            oDataGridViewCheckBoxColumn.TrueValue = true;
            oDataGridViewCheckBoxColumn.FalseValue = false;
            // Inserting at 0 moves every data column up by one, so grid indexes from then on equal
            // the ColumnIndex values.
            dgvData.Columns.Insert(0, oDataGridViewCheckBoxColumn);
            #endregion Checkbox column
            // Centres the column header text.
            dgvData.ColumnHeadersDefaultCellStyle.Alignment =
                DataGridViewContentAlignment.MiddleCenter;
            // Wrapping lets the newlines put into Unit cells below show as extra lines.
            dgvData.RowsDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            // The row header column is hidden.
            dgvData.RowHeadersVisible = false;
            // Hidden because the tab text already names the group. It also drops out of the width
            // sum.
            dgvData.Columns[Convert.ToInt32(ColumnIndex.Group)].Visible = false;

            // WorkingValue and Unit use the Parameter width and Default uses the Abbreviation
            // width. The numbers are the same as their own enum values: 100, 100 and 80.
            dgvData.Columns[Convert.ToInt32(ColumnIndex.Parameter)].Width = Convert.ToInt32(ColumnWidth.Parameter);
            dgvData.Columns[Convert.ToInt32(ColumnIndex.Abbreviation)].Width = Convert.ToInt32(ColumnWidth.Abbreviation);
            dgvData.Columns[Convert.ToInt32(ColumnIndex.Description)].Width = Convert.ToInt32(ColumnWidth.Description);
            dgvData.Columns[Convert.ToInt32(ColumnIndex.WorkingValue)].Width = Convert.ToInt32(ColumnWidth.Parameter);
            dgvData.Columns[Convert.ToInt32(ColumnIndex.Unit)].Width = Convert.ToInt32(ColumnWidth.Parameter);
            dgvData.Columns[Convert.ToInt32(ColumnIndex.Information)].Width = Convert.ToInt32(ColumnWidth.Information);
            dgvData.Columns[Convert.ToInt32(ColumnIndex.Default)].Width = Convert.ToInt32(ColumnWidth.Abbreviation);
            // Sum of the visible widths. With the defaults: 45+100+80+200+100+100+120+80 = 825.
            int width = 0;
            foreach (DataGridViewColumn column in dgvData.Columns)
            {
                if (column.Visible)
                {
                    // Every visible column, checkbox included, starts read-only and unsortable.
                    // Sorting would break the row order that load and relabel depend on.
                    column.SortMode = DataGridViewColumnSortMode.NotSortable;
                    column.ReadOnly = true;
                    width += column.Width;
                }
            }
            // Example: 825 + 60 = 885. The form is resized to 925 when the tab control is not
            // already 885 wide.
            width += 60;

            if (paramTabControl.Width != width)
            {
                this.Width = width + 40;
            }

            // Only while connected do the checkbox and WorkingValue columns become editable.
            // Notify turns WorkingValue back to read-only on disconnect.
            if (PageManager.GetInst().IsConnected())
            {
                dgvData.Columns[Convert.ToInt32(ColumnIndex.CheckBox)].ReadOnly = false;
                dgvData.Columns[Convert.ToInt32(ColumnIndex.WorkingValue)].ReadOnly = false;
                // Editable values are shown yellow and italic. Notify resets them to white and
                // regular on disconnect.
                dgvData.Columns[Convert.ToInt32(ColumnIndex.WorkingValue)].DefaultCellStyle.BackColor = Color.Yellow;
                dgvData.Columns[Convert.ToInt32(ColumnIndex.WorkingValue)].DefaultCellStyle.Alignment =
                    DataGridViewContentAlignment.MiddleRight;
                dgvData.Columns[Convert.ToInt32(ColumnIndex.WorkingValue)].DefaultCellStyle.Font =
                    new Font(dgvData.Font.FontFamily, dgvData.Font.Size, FontStyle.Italic);
                dgvData.Columns[Convert.ToInt32(ColumnIndex.Unit)].DefaultCellStyle.WrapMode = DataGridViewTriState.True;

                (page as ParameterTabPage).enableEdit = true;
            }
            else
            {
                (page as ParameterTabPage).enableEdit = false;
            }
            // Centring is applied whether or not the form is connected.
            dgvData.Columns[Convert.ToInt32(ColumnIndex.Unit)].DefaultCellStyle.Alignment =
                   DataGridViewContentAlignment.MiddleCenter;
            dgvData.Columns[Convert.ToInt32(ColumnIndex.Information)].DefaultCellStyle.Alignment =
                    DataGridViewContentAlignment.MiddleCenter;
            // Runs once per page, right after its rows are added, so the text changes below are
            // never applied twice.
            foreach (DataGridViewRow oneRow in dgvData.Rows)
            {
                // Handle R-only tracking factor
                if (oneRow.Cells[Convert.ToInt32(ColumnIndex.Parameter)].Value.ToString().Contains("R-only"))
                {
                    // Cell-level ReadOnly overrides the editable columns, so "R-only" rows can be
                    // neither ticked nor edited.
                    oneRow.Cells[Convert.ToInt32(ColumnIndex.WorkingValue)].ReadOnly = true;
                    oneRow.Cells[Convert.ToInt32(ColumnIndex.CheckBox)].ReadOnly = true;
                }
                // Each space becomes a space followed by a newline, so "a b" shows on two lines.
                if (oneRow.Cells[Convert.ToInt32(ColumnIndex.Unit)].Value.ToString().Contains(" "))
                {
                    // Unit width is 100, it display 3 letters with line wrapped.
                    oneRow.Cells[Convert.ToInt32(ColumnIndex.Unit)].Value =
                        oneRow.Cells[Convert.ToInt32(ColumnIndex.Unit)].Value.ToString().Replace(" ", " " + Environment.NewLine);
                }

                // Replace "..." with ~, which is easier to read.
                oneRow.Cells[Convert.ToInt32(ColumnIndex.Information)].Value =
                    oneRow.Cells[Convert.ToInt32(ColumnIndex.Information)].Value.ToString().Replace("...", " ~ ").Replace("\"", "");
                // Working values containing "0x" lose their first two characters, so "0x1F" is
                // shown as "1F". The "HEX" tag tells write to parse the text back as hex.
                if (oneRow.Cells[Convert.ToInt32(ColumnIndex.WorkingValue)].Value.ToString().Contains("0x"))
                {
                    // Write tests this Tag on every checked row. Rows that do not go through this
                    // method have no tag.
                    oneRow.Tag = "HEX";
                    oneRow.Cells[Convert.ToInt32(ColumnIndex.WorkingValue)].Value =
                        oneRow.Cells[Convert.ToInt32(ColumnIndex.WorkingValue)].Value.ToString().Substring(2);
                }
                else
                    oneRow.Tag = "DEC";
            }
        }

        /// <summary>
        /// Fills the client area below the tool strip and leaves 1 pixel.
        /// </summary>
        private void OverviewForm_Resize(object sender, EventArgs e)
        {
            paramTabControl.Size = new Size(this.ClientSize.Width,
                this.ClientSize.Height - overviewToolStrip.Height - 1);
        }

        /// <summary>
        /// Collects the checked rows from all pages and writes them in one SaveParameter call. It
        /// then unticks the rows that succeeded and lists the failed ones in one message.
        /// </summary>
        private void writeToolStripButton_Click(object sender, EventArgs e)
        {
            if (!PageManager.GetInst().IsConnected())
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString(
                    "STRING_CONNECT_TO_SERVO"));
                return;
            }

            // The parameter id is the first 5 characters of the Parameter cell, or 6 when the
            // product name contains "8". The save and load handlers use the same rule.
            int characterLength = 5;
            string product = (string)InfoCenter.GetInst().GetSettingsValue(
                SystemSettingsType.TYPE_PRODUCT_NAME);
            if (product != null && product.Contains("8"))
                characterLength = 6;

            // Null until the first build finishes, and again during a full refresh.
            if (m_paramTabPageList == null)
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString(
                    "STRING_NO_DATA"));
                return;
            }
            List<ParameterCell> selectedItems = new List<ParameterCell>();
            foreach (ParameterTabPage paramTabPage in m_paramTabPageList)
            {
                // A page without a grid stops collecting. Rows already gathered are still written.
                _dgvData = paramTabPage.Controls[0] as DataGridView;
                if (_dgvData == null)
                {
                    MessageBox.Show(PageManager.GetInst().GetMultiLanguageString(
                        "STRING_NO_DATA"));
                    break;
                }
                // Commits a value still being typed. Without this, the cell would hold its old
                // value when it is read below.
                if (_dgvData.CurrentCell != null && _dgvData.CurrentCell.IsInEditMode)
                    _dgvData.EndEdit(); // Ensure the cell content is parsed and correct.

                foreach (DataGridViewRow oneRow in _dgvData.Rows)
                {
                    // A checkbox that was never touched has a null value and counts as unticked.
                    if ((oneRow.Cells[Convert.ToInt32(ColumnIndex.CheckBox)].Value != null) &&
                        (bool)oneRow.Cells[Convert.ToInt32(ColumnIndex.CheckBox)].Value)
                    {
                        string strWorkingValue =
                                    oneRow.Cells[Convert.ToInt32(ColumnIndex.WorkingValue)].Value.ToString();
                        // The tag was set in LayoutArrangement. Hex rows are converted to decimal
                        // text before sending.
                        if (oneRow.Tag.Equals("HEX") == true)
                        {
                            int tmp = 0;
                            // A row whose text fails the hex parse is not written. For
                            // example, "1F" is sent as "31".
                            if (!int.TryParse(strWorkingValue,
                                System.Globalization.NumberStyles.HexNumber,
                                null, out tmp))
                                continue;
                            strWorkingValue = tmp.ToString();
                        }
                        // Sends the id prefix of the Parameter text, not the whole cell.
                        ParameterCell oneCell = new ParameterCell(
                                        oneRow.Cells[Convert.ToInt32(ColumnIndex.Parameter)].Value.ToString().Substring(0, characterLength),
                                        strWorkingValue);
                        oneCell.OptionInfo = oneRow; // parameter could be retrieved for ui update after setting
                        selectedItems.Add(oneCell);
                    }
                }
            }

            // Each cell's own Result is checked below, whatever the overall return value is.
            ParameterWriteResult res = PageManager.GetInst().SaveParameter(selectedItems);
            string errorMessage = string.Empty;
            foreach (ParameterCell oneCell in selectedItems)
            {
                if (oneCell.Result != ParameterWriteResult.Success)
                {
                    // Example: if two cells fail, the message reads the fail text, then the first
                    // No, ", ", and the second No.
                    if (errorMessage.Equals(string.Empty))
                        errorMessage = PageManager.GetInst().GetMultiLanguageString("STRING_FAIL_TO_WRITE") + " ";
                    else
                        errorMessage += ", ";
                    errorMessage += oneCell.No;
                }
                else
                {
                    (oneCell.OptionInfo as DataGridViewRow).Cells[Convert.ToInt32(ColumnIndex.CheckBox)].Value = false;
                    (oneCell.OptionInfo as DataGridViewRow).Cells[Convert.ToInt32(ColumnIndex.WorkingValue)].Style.ForeColor = Color.Black;
                }
            }
            // Shown only when at least one cell failed.
            if (!errorMessage.Equals(string.Empty))
                MessageBox.Show(errorMessage);
        }

        /// <summary>
        /// Full rebuild unless a relabel is pending. Shared by the toolbar button, Notify and
        /// RefreshLanguage.
        /// </summary>
        private void refreshToolStripButton_Click(object sender, EventArgs e)
        {
            if (bwFetchParameter.IsBusy)
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString(
                    "STRING_READING_PROCESS_IS_BUSY"));
            }
            else
            {
                // In relabel mode the pages are kept, because the completion handler rewrites
                // their text in place.
                if (!m_refreshLanguageOnly)
                {
                    if (m_paramTabPageList != null && m_paramTabPageList.Count != 0)
                    {
                        foreach(ParameterTabPage pageToRemove in m_paramTabPageList)
                            paramTabControl.Controls.Remove(pageToRemove);
                        m_paramTabPageList.Clear();
                        // Setting the list to null sends the completion handler to the build path
                        // and makes write, save and load report no data until the build finishes.
                        m_paramTabPageList = null;
                    }
                }

                // The worker fetches the table again in both modes.
                bwFetchParameter.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs as the form closes. The worker is disposed only while it is still busy.
        /// </summary>
        private void OverviewForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bwFetchParameter.IsBusy)
            {
                bwFetchParameter.Dispose();
            }
        }

        /// <summary>
        /// Writes one "id,value" line per row that has a Parameter value, across all pages in list
        /// order. Hex values are written as displayed, without "0x", which is also how load
        /// compares them.
        /// </summary>
        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            int characterLength = 5;
            string product = (string)InfoCenter.GetInst().GetSettingsValue(
                SystemSettingsType.TYPE_PRODUCT_NAME);
            if (product != null && product.Contains("8"))
                characterLength = 6;

            if (m_paramTabPageList == null)
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString(
                    "STRING_NO_DATA"));
                return;
            }
            SaveFileDialog sfd = new SaveFileDialog();
            // Only .csv files are listed.
            sfd.Filter = "CSV files(*.csv) | *.csv";
            sfd.RestoreDirectory = true ;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // The using block closes the writer even if a write throws.
                using (StreamWriter sw = new StreamWriter(sfd.OpenFile()))
                {
                    if (sw != null)
                    {
                        string strLine = string.Empty;
                        foreach (ParameterTabPage paramTabPage in m_paramTabPageList)
                        {
                            _dgvData = paramTabPage.Controls[0] as DataGridView;
                            foreach (DataGridViewRow oneRow in _dgvData.Rows)
                            {
                                if (oneRow.Cells[Convert.ToInt32(ColumnIndex.Parameter)].Value != null)
                                {
                                    strLine = oneRow.Cells[Convert.ToInt32(ColumnIndex.Parameter)].Value.ToString().Substring(0, characterLength)
                                        + "," + oneRow.Cells[Convert.ToInt32(ColumnIndex.WorkingValue)].Value.ToString();
                                    sw.WriteLine(strLine);
                                    strLine = string.Empty;
                                }
                            }
                        }

                        sw.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Loads an "id,value" file made by save, matching lines to grid rows by position. Rows
        /// whose value differs get the file value in red and are ticked, except "R-only" rows, so
        /// that write can send them.
        /// </summary>
        private void openFileToolStripButton_Click(object sender, EventArgs e)
        {
            int characterLength = 5;
            string product = (string)InfoCenter.GetInst().GetSettingsValue(
                SystemSettingsType.TYPE_PRODUCT_NAME);
            if (product != null && product.Contains("8"))
                characterLength = 6;

            if (m_paramTabPageList == null)
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString(
                    "STRING_NO_DATA"));
                return;
            }
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = PageManager.GetInst().GetMultiLanguageString("STRING_OPEN_SAVED_FILE");
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    using (StreamReader sr = new StreamReader(openFileDialog.OpenFile()))
                    {
                        if (sr != null)
                        {
                            string strLine = string.Empty;
                            int rowID = 0;
                            // The first page is assumed to hold the group whose ids contain "PA".
                            // A first line without "PA" moves straight to the second page.
                            string paramGroup = "PA";
                            int dgvID = 0;
                            // Starts at page 0. Pages are then advanced one at a time, so the
                            // file's groups must come in tab order.
                            _dgvData = m_paramTabPageList[dgvID].Controls[0] as DataGridView;
                            while ((strLine = sr.ReadLine()) != null)
                            {
                                string[] lineCells = strLine.Split(',');
                                // A line of a new group moves to the next page and takes the first
                                // two characters of its id as the group. Rows restart at 0.
                                if (!lineCells[0].Contains(paramGroup))
                                {
                                    _dgvData = m_paramTabPageList[++dgvID].Controls[0] as DataGridView;
                                    paramGroup = lineCells[0].Substring(0, 2);
                                    rowID = 0;
                                }
                                // Compares the file id with the row at the same position. A
                                // mismatch skips the line but still advances the row counter, so
                                // one missing line shifts every later line in that group.
                                if (_dgvData.Rows[rowID].Cells[Convert.ToInt32(ColumnIndex.Parameter)].Value.ToString().Substring(0, characterLength).Equals(lineCells[0]))
                                {
                                    // Equal values are left untouched and unticked.
                                    if (!_dgvData.Rows[rowID].Cells[Convert.ToInt32(ColumnIndex.WorkingValue)].Value.ToString().Equals(lineCells[1]))
                                    {
                                        // For R-only tracking factor
                                        if (_dgvData.Rows[rowID].Cells[Convert.ToInt32(ColumnIndex.Parameter)].Value.ToString().Contains("R-only"))
                                            _dgvData.Rows[rowID].Cells[Convert.ToInt32(ColumnIndex.CheckBox)].Value = false;
                                        else
                                            _dgvData.Rows[rowID].Cells[Convert.ToInt32(ColumnIndex.CheckBox)].Value = true;
                                        // The value is stored as text from the file. For "HEX"
                                        // rows, write parses it as hex.
                                        _dgvData.Rows[rowID].Cells[Convert.ToInt32(ColumnIndex.WorkingValue)].Value = lineCells[1];
                                        // The red colour marks changed values until a successful
                                        // write turns them black.
                                        _dgvData.Rows[rowID].Cells[Convert.ToInt32(ColumnIndex.WorkingValue)].Style.ForeColor = Color.Red;
                                    }
                                    // Both outcomes advance the row counter, so file line n of a
                                    // group is always compared with row n.
                                    rowID++;
                                }
                                else
                                {
                                    rowID++;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // Any exception in the load lands here, including a line without a comma, an
                    // index past the last page or row, and IO errors. The same message is shown
                    // for all of them.
                    MessageBox.Show(openFileDialog.FileName + " is used by another process?");
                }
            }
        }
        #endregion UI Event

        #region Implemented of BaseForm
        /// <summary>
        /// Implement Notify interface of Observer.
        /// </summary>
        /// <param name="sender">Subject who sends notify</param>
        /// <param name="info">Notify information</param>
        public override void Notify(object sender, NotifyInfo info)
        {
            // On disconnect, WorkingValue is locked and restyled on every page. On reconnect, the
            // buttons come back and a refresh is offered.
            if (info.Type == NotificationInfoType.TYPE_CONNECTION)
            {
                // The buttons are disabled inside the page loop, so they keep their state when no
                // pages exist.
                if ((bool)info.Data == false)
                {
                    if (m_paramTabPageList != null)
                    {
                        foreach (ParameterTabPage paramTabPage in m_paramTabPageList)
                        {
                            _dgvData = paramTabPage.Controls[0] as DataGridView;
                            // Only the column flag changes. The cell-level ReadOnly set on
                            // "R-only" rows stays.
                            _dgvData.Columns[Convert.ToInt32(ColumnIndex.WorkingValue)].ReadOnly = true;
                            _dgvData.Columns[Convert.ToInt32(ColumnIndex.WorkingValue)].DefaultCellStyle.BackColor = Color.White;
                            _dgvData.Columns[Convert.ToInt32(ColumnIndex.WorkingValue)].DefaultCellStyle.Font =
                                new Font(_dgvData.Font.FontFamily, _dgvData.Font.Size, FontStyle.Regular);
                            refreshToolStripButton.Enabled = false;
                            writeToolStripButton.Enabled = false;
                            paramTabPage.enableEdit = false;
                        }
                    }
                }
                else
                {
                    refreshToolStripButton.Enabled = true;
                    writeToolStripButton.Enabled = true;
                    // No is the default button. Yes runs the same refresh as the toolbar.
                    if (MessageBox.Show(PageManager.GetInst().GetMultiLanguageString(
                        "STRING_REFRESH_PARAMETERS"),
                        PageManager.GetInst().GetMultiLanguageString(
                        "STRING_CONFIRMATION"),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        // Calling with null sender and arguments is fine, because the handler uses
                        // neither.
                        refreshToolStripButton_Click(null, null);
                    }
                }
            }
            else if (info.Type == NotificationInfoType.TYPE_ENGINEERING)
            {
                // A login rebuilds the pages. The completion handler reads engineering mode again,
                // so "PP" rows are no longer cut off.
                if ((bool)info.Data) // login
                {
                    // Refresh tab pages
                    refreshToolStripButton_Click(null, null);
                } 
                else // logout
                {
                    // Remove engineering tab pages
                    List<ParameterTabPage> toRemoveList = m_paramTabPageList.FindAll(
                        delegate(ParameterTabPage x)
                        {
                            // Pages whose tab text contains "PP" or "PR" are removed from both the
                            // tab control and the list. No refetch happens.
                            return x.Text.Contains("PP") || x.Text.Contains("PR");
                        }
                        );
                    foreach (ParameterTabPage toRemove in toRemoveList)
                    {
                        paramTabControl.Controls.Remove(toRemove);
                        m_paramTabPageList.Remove(toRemove);
                    }
                }
            }
            else if (info.Type == NotificationInfoType.TYPE_PRODUCT_CHANGED)
            {
                // A product change triggers a refresh only while the disconnected setting is true.
                if ((bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_DISCONNECTED))
                    refreshToolStripButton_Click(null, null);
            }
            else if (info.Type == NotificationInfoType.TYPE_HSC_MODE)
            {
                // The whole tool strip is disabled while the data flag is true.
                overviewToolStrip.Enabled = !(bool)info.Data;
            }
        }

        /// <summary>
        /// Implement refreshing multi-language.
        /// </summary>
        public override void RefreshLanguage()
        {
            // Objects whose text the base RefreshLanguage updates.
            List<Object> toolstrips = new List<object> {
                this,
                openFileToolStripButton,
                saveToolStripButton,
                refreshToolStripButton,
                writeToolStripButton
            };
            List<Control> controls = new List<Control> {
                this,
                overviewToolStrip,
                paramTabControl
            };
            // Updates the form and toolbar texts first. Grid headers and tab text are updated
            // through the refresh below.
            RefreshLanguage(toolstrips, controls);

            // Prepare column name & text
            string[] columns = Enum.GetNames(typeof(ColumnIndex));
            string[] columnTexts = Enum.GetNames(typeof(ColumnHeaderMultiLanguage));
            // Both enums have the same number of names, so the bound fits both arrays. Index 0,
            // CheckBox, is skipped as in the constructor.
            for (int index = 1; index < columnTexts.Length; ++index)
            {
                m_dictColumnNameText[columns[index]] = PageManager.GetInst().GetMultiLanguageString(columnTexts[index]);
            }
            // Requests the relabel path. If the worker is busy, the flag stays set for its next
            // completion.
            m_refreshLanguageOnly = true;
            // DoWork fetches the table again. The completion handler then copies tab text, headers
            // and Description cells from it and keeps the other cells as they are.
            refreshToolStripButton_Click(null, null);
        }

        /// <summary>
        /// Wired to MouseDown of the tab control and tool strip in InitializeComponent, and passes
        /// each click to BaseForm.
        /// </summary>
        public override void ControlMouseClick(Object sender, MouseEventArgs e)
        {
            base.ControlMouseClick(sender, e);
        }
        #endregion Implemented of BaseForm

        private List<ParameterGroupInformation> ParameterInfo
            = new List<ParameterGroupInformation>();
    }
}
