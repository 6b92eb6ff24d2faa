/*
 * Shows servo parameters grouped by category: a tree lists each category, and selecting one puts
 * that category's grid into the content panel. SetInitializeInfo builds one grid per category,
 * stores it in the node's Tag, and starts the background fetch. DoWork fills the category objects'
 * value lists off the UI thread, and the completion handler copies them into column 3. Edits in
 * that column are checked, shown in red and queued in the category's ParameterChanged dictionary.
 * The write button sends that queue and removes the entries that succeed.
 */
using static ServoAPI.app.models.DataStructure;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    public partial class ParameterCategoryForm : BaseForm
    {
        /// <summary>
        /// Category list given to SetInitializeInfo; the same objects go to the background fetch,
        /// whose completion handler reads their value lists back.
        /// </summary>
        private List<ParameterCategoryInfo> m_catInfoList;

        public ParameterCategoryForm(IMainWindow parent)
            : base(parent, PageType.PARAMETER_CATEGORY)
        {
            InitializeComponent();
            // Without a connection, refresh and write stay disabled until Notify reports that the
            // connection is up.
            if (!PageManager.GetInst().IsConnected())
            {
                btnRefresh.Enabled = false;
                btnWrite.Enabled = false;
            }
        }

        public override void Notify(object sender, NotifyInfo info)
        {
            if (info.Type == NotificationInfoType.TYPE_CONNECTION)
            {
                // A lost connection only disables the buttons; values already shown stay in the
                // grids.
                if (!(bool)info.Data)
                {
                    btnRefresh.Enabled = false;
                    btnWrite.Enabled = false;
                }
                else
                {
                    // On reconnect the values are reloaded, unless a fetch is already running.
                    if (!bwFetchWorkingValue.IsBusy)
                    {
                        toolStripStatusLabel1.Text = PageManager.GetInst().GetMultiLanguageString("STRING_LOADING");
                        bwFetchWorkingValue.RunWorkerAsync(m_catInfoList);
                    }
                    btnRefresh.Enabled = true;
                    btnWrite.Enabled = true;
                }
            }
            else if (info.Type == NotificationInfoType.TYPE_HSC_MODE)
            {
                // HSC mode notifications lock or unlock the whole toolbar, not only the two
                // buttons.
                toolStrip1.Enabled = !(bool)info.Data;
            }
        }

        public override void RefreshLanguage()
        {
            List<object> objs = new List<object> { this, btnRefresh, btnWrite };
            List<Control> containers = new List<Control> { this };

            RefreshLanguage(objs, containers);

            // Categories are matched to tree nodes by node Name, which SetInitializeInfo sets to
            // CategoryName, so only direct children of the root are searched. The grid's Tag is
            // replaced with the object returned here, so later edits are queued in that object's
            // ParameterChanged.
            List<ParameterCategoryInfo> parameterCategoryList = PageManager.GetInst().GetParameterCategoryInfo();
            foreach (ParameterCategoryInfo info in parameterCategoryList)
            {
                TreeNode[] nodes = treeView1.Nodes[0].Nodes.Find(info.CategoryName, false);
                DataGridView dataGridView = nodes[0].Tag as DataGridView;
                dataGridView.Tag = info;
                // update table contents
                for (int i = 0; i < dataGridView.Rows.Count; i++)
                {
                    // Row i is assumed to match ParameterList[i], because rows were added in list
                    // order; only the description column (index 2) is translated.
                    dataGridView.Rows[i].Cells[2].Value = info.ParameterList[i].ParameterDescription;
                }
            }

            // The root node shares the first category's grid, so selecting the root shows that
            // category.
            treeView1.Nodes[0].Tag = treeView1.Nodes[0].Nodes[0].Tag;
            toolStripStatusLabel1.Text = string.Empty;
        }

        public override void SetInitializeInfo(object info)
        {
            if (info is List<ParameterCategoryInfo>)
            {
                m_catInfoList = info as List<ParameterCategoryInfo>;
                foreach (ParameterCategoryInfo catInfo in m_catInfoList)
                {
                    // Node Name is set to the category name so RefreshLanguage and the completion
                    // handler can find it with Nodes.Find.
                    TreeNode node = treeView1.Nodes[0].Nodes.Add(catInfo.CategoryName);
                    node.Name = catInfo.CategoryName;
                    node.Tag = initializeDataGridView(catInfo);
                }
                // Needs at least one category, because the root borrows the first child's grid.
                treeView1.Nodes[0].Tag = treeView1.Nodes[0].Nodes[0].Tag;
            }

            treeView1.ExpandAll();
            // Runs even when info was not a category list; DoWork then skips the fetch because its
            // argument fails the type check.
            bwFetchWorkingValue.RunWorkerAsync(m_catInfoList);
        }

        #region Initialization

        private DataGridView initializeDataGridView(ParameterCategoryInfo info)
        {
            #region Initialize DataGridView's properties

            DataGridView dataGridView = new DataGridView();
            dataGridView.Tag = info;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;

            // The grid Name doubles as the category title that treeView1_AfterSelect shows in
            // funcLabel.
            dataGridView.Name = info.CategoryName;
            dataGridView.Location = new System.Drawing.Point(3, 3);
            dataGridView.RowTemplate.Height = 24;
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridView.RowHeadersVisible = false;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.Color.Navy;
            dataGridView.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.Color.White;
            dataGridView.ColumnHeadersDefaultCellStyle.Font = this.Font;

            // Set up DataGridView columns
            DataGridViewTextBoxColumn columnHeader1 = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn columnHeader2 = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn columnHeader3 = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn columnHeader4 = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn columnHeader5 = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn columnHeader6 = new DataGridViewTextBoxColumn();
            // Column order is fixed: 0 parameter name (used as the write key), 1 abbreviation, 2
            // description, 3 working value, 4 unit, 5 mode; other handlers index cells by these
            // numbers.
            dataGridView.Columns.AddRange(
                columnHeader1, columnHeader2,
                columnHeader3, columnHeader4, columnHeader5, columnHeader6);

            // Column: Parameter
            columnHeader1.Name = "columnHeader1";
            columnHeader1.HeaderText = "Parameter";
            columnHeader1.Width = 75;

            // Column: Abbreviation
            columnHeader2.Name = "columnHeader2";
            columnHeader2.HeaderText = "Abbr.";
            columnHeader2.Width = 50;

            // Column: Description
            columnHeader3.Name = "columnHeader3";
            columnHeader3.HeaderText = "Description";
            columnHeader3.Width = 438;

            // Column: Working value
            columnHeader4.Name = "columnHeader4";
            columnHeader4.HeaderText = "Working value";
            columnHeader4.Width = 95;

            // Column: Unit
            columnHeader5.Name = "columnHeader5";
            columnHeader5.HeaderText = "Unit";
            columnHeader5.Width = 58;

            // Column: Mode
            columnHeader6.Name = "columnHeader6";
            columnHeader6.HeaderText = "Mode";
            columnHeader6.Width = 60;

            dataGridView.Resize += (sender, e) =>
            {
                DataGridView dgv = sender as DataGridView;
                // The description column takes the width that remains. With a parent 800 wide: 800
                // - 75 - 50 - 95 - 58 - 60 - 5 = 457.
                columnHeader3.Width = dgv.Parent.Width - columnHeader1.Width -
                                     columnHeader2.Width - columnHeader4.Width -
                                     columnHeader5.Width - columnHeader6.Width - 5;
            };

            dataGridView.Columns[3].ReadOnly = false;

            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                // Only the working-value column is editable; every other column is read-only.
                if (column.Index == 3)
                {
                    column.ReadOnly = false;
                    column.DefaultCellStyle.BackColor = System.Drawing.Color.AliceBlue;
                    column.DefaultCellStyle.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Italic);
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }
                else
                {
                    column.ReadOnly = true;
                }
            }

            #endregion Initialize DataGridView's properties and its columns

            // Add rows in dataGridView
            string workingValue, unit, mode;
            foreach (ParameterCategoryInfo.ParameterInfo paraInfo in info.ParameterList)
            {
                // The value stays "-" until the first fetch completes.
                workingValue = "-";
                // A UnitConvert of "1" leaves the unit bare; otherwise it is prefixed, so "0.1"
                // with "ms" shows as "0.1ms".
                unit = paraInfo.UnitConvert.Equals("1") ? paraInfo.Unit : paraInfo.UnitConvert + paraInfo.Unit;
                // Commas become line breaks so each mode sits on its own line in the wrapped cell;
                // "R-only" is still found in that text later.
                mode = paraInfo.Mode.Contains(",") ? paraInfo.Mode.Replace(",", Environment.NewLine) : paraInfo.Mode;
                int rowIndex = dataGridView.Rows.Add(
                        paraInfo.ParameterName,
                        paraInfo.AbbrName,
                        paraInfo.ParameterDescription,
                        workingValue,
                        unit,
                        mode);
                // Read-only parameters lock their working-value cell even though the column is
                // editable.
                if (paraInfo.Mode.Contains("R-only"))
                {
                    dataGridView.Rows[rowIndex].Cells[3].ReadOnly = true;
                }
            }

            dataGridView.CellMouseEnter += (sender, e) =>
            {
                DataGridView dgv = sender as DataGridView;
                if (e.ColumnIndex >= 0 && e.ColumnIndex < dgv.Columns.Count &&
                    e.RowIndex >= 0 && e.RowIndex < dgv.Rows.Count)
                {
                    if (e.ColumnIndex == 3)
                    {
                        // The edit cursor appears only over working-value cells whose mode text
                        // (column 5) does not contain "R-only".
                        if (!dgv.Rows[e.RowIndex].Cells[5].Value.ToString().Contains("R-only"))
                        {
                            this.Cursor = new Cursor(Properties.Resources.C_1_6_32.Handle);
                        }
                    }
                }
            };

            dataGridView.CellMouseLeave += (sender, e) =>
            {
                this.Cursor = Cursors.Default;
            };

            // Shared by this grid's BeginEdit and EndEdit handlers, so it holds the value from
            // before the edit in progress.
            string cellValueBefore = string.Empty;
            dataGridView.CellBeginEdit += (sender, e) =>
            {
                // The " (hex)" suffix is removed before editing, so the user edits bare digits and
                // the comparison in CellEndEdit sees the same form.
                cellValueBefore = (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()
                                        .Replace(" (hex)", string.Empty);
                (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value = cellValueBefore;
            };

            dataGridView.CellEndEdit += (sender, e) =>
            {
                DataGridView dgv = sender as DataGridView;
                // The row Tag is set to "HEX" or "DEC" by the fetch completion handler; a row with
                // no Tag is parsed as decimal.
                bool isHex = "HEX".Equals(dgv.Rows[e.RowIndex].Tag);
                string cellValueModified = dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                int value = 0;
                if (isHex)
                {
                    // A "0x" prefix is allowed. "0x1a" parses to 26 and is shown again as "1A".
                    if (cellValueModified.StartsWith("0x"))
                        cellValueModified = cellValueModified.Substring(2);
                    if (int.TryParse(cellValueModified,
                                     System.Globalization.NumberStyles.HexNumber,
                                     null,
                                     out value))
                    {
                        cellValueModified = value.ToString("X");
                    }
                    else
                    {
                        MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"));
                        // Invalid input restores the earlier text, so the comparison below finds
                        // no change and nothing is queued.
                        cellValueModified = cellValueBefore;
                    }
                }
                else
                {
                    if (int.TryParse(cellValueModified, out value))
                    {
                        // Decimal input is normalized, so "007" becomes "7" and counts as a change
                        // only if the text differs.
                        cellValueModified = value.ToString();
                    }
                    else
                    {
                        MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"));
                        cellValueModified = cellValueBefore;
                    }
                }
                // A change is marked in red bold and queued under the parameter name; editing the
                // same row again replaces the queued entry.
                if (!cellValueBefore.Equals(cellValueModified))
                {
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = System.Drawing.Color.Red;
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.Font =
                        new System.Drawing.Font(this.Font, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic));
                    string key = dgv.Rows[e.RowIndex].Cells[0].Value.ToString();
                    // The value is stored as a decimal string even for hex rows, so "1A" is queued
                    // as "26".
                    ParameterCell paraCell = new ParameterCell(key, value.ToString());
                    // The row index lets btnWrite_Click find the cell again and reset its style
                    // after a successful write.
                    paraCell.OptionInfo = e.RowIndex; // for later to index the working value in table purpose
                    (dgv.Tag as ParameterCategoryInfo).ParameterChanged[key] = paraCell;
                }
                // The " (hex)" suffix is added back so the cell looks the same as values written
                // by the fetch.
                dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = isHex ? cellValueModified + " (hex)" : cellValueModified;
            };

            return dataGridView;
        }
        #endregion

        #region Events
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Nodes without a grid in their Tag leave the panel unchanged.
            if (e.Node.Tag != null)
            {
                DataGridView utilityInfoTable = e.Node.Tag as DataGridView;
                funcLabel.Text = utilityInfoTable.Name;
                // The panel holds only one grid at a time; the write and refresh buttons read it
                // as Controls[0].
                ContentPanel.Controls.Clear();
                ContentPanel.Controls.Add(utilityInfoTable);
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Any open edit is committed first so CellEndEdit can check and queue it before the
            // values are reloaded. A grid with a current cell must be showing.
            if ((ContentPanel.Controls[0] as DataGridView).CurrentCell.IsInEditMode)
                (ContentPanel.Controls[0] as DataGridView).EndEdit();

            if (!bwFetchWorkingValue.IsBusy)
            {
                toolStripStatusLabel1.Text = PageManager.GetInst().GetMultiLanguageString("STRING_LOADING");
                bwFetchWorkingValue.RunWorkerAsync(m_catInfoList);
            }
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            if (ContentPanel.Controls[0] is DataGridView)
            {
                // Committing the open edit first makes sure the value still being typed is in
                // ParameterChanged before it is sent.
                if ((ContentPanel.Controls[0] as DataGridView).CurrentCell.IsInEditMode)
                    (ContentPanel.Controls[0] as DataGridView).EndEdit();
            }
            else
            {
                Console.WriteLine("No DataGridView");
                return;
            }

            // The grid's Tag is its category object, which holds the pending edits for this grid
            // only.
            ParameterCategoryInfo info = ContentPanel.Controls[0].Tag as ParameterCategoryInfo;
            if (info.ParameterChanged.Count != 0)
            {
                List<ParameterCell> paraList = info.ParameterChanged.Values.ToList<ParameterCell>();
                // Every queued cell is sent in one call; each cell then carries its own Result,
                // and the return value picks the error text.
                ParameterWriteResult result = PageManager.GetInst().SaveParameter(paraList);

                string failedList = string.Empty;
                bool isWrongData = false;
                foreach (ParameterCell p in paraList)
                {
                    if (p.Result != ParameterWriteResult.Success)
                    {
                        if (!failedList.Equals(string.Empty))
                            failedList += ", ";
                        // Failed numbers are joined with commas: failures 3 and 7 give "3, 7",
                        // shown as "[3, 7] " before the message.
                        failedList += p.No;
                        isWrongData = true;
                    }
                    else
                    {
                        // reset the style of the written cell
                        (ContentPanel.Controls[0] as DataGridView).Rows[(int)(p.OptionInfo)].Cells[3].Style.ForeColor
                            = System.Drawing.Color.Black;
                        (ContentPanel.Controls[0] as DataGridView).Rows[(int)(p.OptionInfo)].Cells[3].Style.Font =
                            new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Italic);
                        // Only written entries leave the queue, so failed ones are sent again on
                        // the next write.
                        info.ParameterChanged.Remove(p.No);
                    }
                }

                if (!failedList.Equals(string.Empty))
                    failedList = string.Format("[{0}] ", failedList);

                if (!isWrongData)
                {
                    toolStripStatusLabel1.Text = PageManager.GetInst().GetMultiLanguageString("STRING_SUCCESS");
                }
                else
                {
                    string msg = failedList +
                        PageManager.GetInst().GetMultiLanguageString("STRING_FAIL_TO_WRITE");
                    // The over-range or unknown suffix is chosen from the result of the whole
                    // call, not from each failed cell.
                    if (result == ParameterWriteResult.Error_OverRange)
                    {
                        msg += PageManager.GetInst().GetMultiLanguageString("STRING_OVER_RANGE");
                    }
                    else
                    {
                        msg += PageManager.GetInst().GetMultiLanguageString("STRING_UNKNOWN_ERROR");
                    }
                    toolStripStatusLabel1.Text = msg;
                }
            }
        }
        #endregion

        #region BackgroundWork
        private void bwFetchWorkingValue_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, so UI state is changed only through Invoke.
            if (PageManager.GetInst().IsConnected())
            {
                if (e.Argument is List<ParameterCategoryInfo>)
                {
                    // The wait cursor is set for the whole application while the fetch runs, and
                    // it is reset by the completion handler.
                    this.Invoke((MethodInvoker)(() => System.Windows.Forms.Application.UseWaitCursor = true));
                    PageManager.GetInst().GetWorkingValueOfParameterCategory(e.Argument as List<ParameterCategoryInfo>);
                }
            }
            else
            {
                // Cancelling makes the completion handler skip the grid update.
                e.Cancel = true;
            }
        }

        private void bwFetchWorkingValue_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared before the cancel check, so the wait cursor is reset in both cases.
            System.Windows.Forms.Application.UseWaitCursor = false;
            if (e.Cancelled)
                return;
            toolStripStatusLabel1.Text = PageManager.GetInst().GetMultiLanguageString("STRING_LOADING");
            // Lets the loading text paint before the loop below blocks the UI thread.
            Application.DoEvents();

            bool no_data = false;
            foreach (TreeNode node in treeView1.Nodes[0].Nodes)
            {
                foreach (ParameterCategoryInfo info in m_catInfoList)
                {
                    // An empty value list in any category marks the whole load as failed, while
                    // categories that have values are still filled in.
                    if (info.ParameterValueList.Count == 0)
                    {
                        Console.WriteLine("NO Data??");
                        no_data = true;
                    }
                    else
                    {
                        // Nodes are matched to categories by their visible text, which equals
                        // CategoryName.
                        if (info.CategoryName.Equals(node.Text))
                        {
                            DataGridView dgv = node.Tag as DataGridView;
                            for (int i = 0; i < dgv.Rows.Count; i++)
                            {
                                // Refreshed values replace edited cells and reset their red
                                // marking, although entries already queued in ParameterChanged
                                // stay.
                                dgv.Rows[i].Cells[3].Style.ForeColor = System.Drawing.Color.Black; ;
                                dgv.Rows[i].Cells[3].Style.Font =
                                    new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Italic);
                                // Rows map to ParameterList and ParameterValueList by index; a hex
                                // parameter with value 255 shows "FF (hex)".
                                dgv.Rows[i].Cells[3].Value = info.ParameterList[i].DisplayHex ?
                                    info.ParameterValueList[i].ToString("X") + " (hex)" :
                                    info.ParameterValueList[i].ToString();
                                // This tag decides how CellEndEdit parses the next edit of the
                                // row.
                                dgv.Rows[i].Tag = info.ParameterList[i].DisplayHex ? "HEX" : "DEC";
                            }
                            break;
                        }
                        else //change of device type cause uninity of parameter category information 
                        {
                            // A category that has no node in the tree has its pending edits
                            // discarded.
                            if (treeView1.Nodes[0].Nodes.Find(info.CategoryName, false).Length == 0)
                                info.ParameterChanged.Clear();
                        }
                    }
                }
            }

            // The status line reports the load result after the wait cursor has been cleared.
            if (no_data)
                toolStripStatusLabel1.Text = PageManager.GetInst().GetMultiLanguageString("STRING_LOAD_DATA_FAIL");
            else
                toolStripStatusLabel1.Text = PageManager.GetInst().GetMultiLanguageString("STRING_LOADED");


        }
        #endregion
    }
}
