/*
 * Shows three tabbed grids, each editing 16 consecutive integers from the first category's
 * ParameterValueList, starting at index 0x0C, 0x1C and 0x2C. The constructor fills parallel
 * per-tab lists, and Initialize uses them to build each grid's columns, rows and edit handlers. An
 * accepted edit marks its row by setting Tag to true and turning the text red. Finalize copies the
 * marked rows into ParameterChanged under "PG-xx" keys, and ParseResult reads the write results,
 * clears successful marks and reports through the callback from SetCallback. Initialize must run
 * before Refresh, Finalize or SetReadOnly, because those index rows and columns it creates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static ServoAPI.app.models.DataStructure;

namespace ServoUI.app.views
{
    public class MSCPage3UserControl : UserControl, IMSCPage
    {
        //---------------------------------------------------------------------
        // 멤버 변수 - 속성
        //---------------------------------------------------------------------
        private List<DataGridView> _dataTableList;
        /// <summary>
        /// Start index of each tab's block in ParameterValueList; adding the row number also gives
        /// the "PG-" name, so tab 1 row 3 is 0x1C+3 = 31, "PG-31".
        /// </summary>
        private List<int> _dataFirstParameterList;
        private List<int> _dataParameterCountList;
        /// <summary>
        /// Each entry must be "min~max" with two integers, because initializeSubPage splits it on
        /// '~' and converts both halves.
        /// </summary>
        private List<string> _dataRangeList;
        private List<string> _dataUnitList;
        /// <summary>
        /// Joined with the row number in two hex digits to form the Parameters label; row 10 on the
        /// delay tab reads "Dely0A".
        /// </summary>
        private List<string> _dataParamPrefix;
        private Action<MscResponse, string> _callback;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.DataGridView AccDecDataGridView;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.DataGridView DelayDataGridView;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.DataGridView SpeedDataGridView;
        /// <summary>
        /// One field serves all three grids: CellBeginEdit stores the cell text here so CellEndEdit
        /// can compare with it and restore it.
        /// </summary>
        private string _previousCellValue = string.Empty;
        private Dictionary<int, Dictionary<string, string>> _parameterLookup = new Dictionary<int, Dictionary<string, string>>();
        //---------------------------------------------------------------------
        // 멤버 변수 - 컨트롤 및 설정값
        //---------------------------------------------------------------------
        private readonly DataGridViewCellStyle _enCellStyle = new DataGridViewCellStyle { Font = new Font("Calibri", 9), BackColor = Color.White };
        private readonly DataGridViewCellStyle _valueCellStyle = new DataGridViewCellStyle { Font = new Font("Calibri", 9, FontStyle.Italic), BackColor = Color.AliceBlue };
        private System.ComponentModel.IContainer components = null;
        //---------------------------------------------------------------------
        // 생성자
        //---------------------------------------------------------------------
        public MSCPage3UserControl()
        {
            InitializeComponent();

            // All six lists are parallel and indexed by tab, and index i also picks TabPages[i]
            // for width, so their order must match the tab order.
            _dataTableList = new List<DataGridView> { AccDecDataGridView, DelayDataGridView, SpeedDataGridView };
            _dataFirstParameterList = new List<int> { 0x0C, 0x1C, 0x2C };
            _dataParameterCountList = new List<int> { 16, 16, 16 };
            _dataRangeList = new List<string> { "1~65535", "0~32767", "1~60000" };
            _dataUnitList = new List<string> { "ms", "ms", "0.1rpm" };
            _dataParamPrefix = new List<string> { "AcDe", "Dely", "Sped" };
        }
        //---------------------------------------------------------------------
        // 메서드 구현
        //---------------------------------------------------------------------
        public void Initialize(object parametersInfo)
        {
            List<ParameterCategoryInfo> categories = parametersInfo as List<ParameterCategoryInfo>;
            // Only categories[0] is read; parametersInfo must be a non-empty
            // List<ParameterCategoryInfo>, since a failed cast leaves null and the indexing then
            // throws.
            List<int> valueList = categories[0].ParameterValueList;

            for (int i = 0; i < _dataTableList.Count(); i++)
            {
                // GetRange needs at least first+count values; the last tab needs 0x2C+16 = 60 or
                // it throws. A null list fills the grids with zeros instead.
                int[] valueArray =
                    (valueList != null ?
                        valueList.GetRange(_dataFirstParameterList[i], _dataParameterCountList[i]).ToArray() :
                        null);
                // Adds columns, rows and event handlers, so it builds a grid rather than updating
                // it; Refresh is the path that rewrites values.
                initializeSubPage(i, valueArray);
            }
        }
        public bool Finalize(object info)
        {
            bool isValid = true;
            List<ParameterCategoryInfo> categories = info as List<ParameterCategoryInfo>;

            for (int i = 0; i < _dataTableList.Count; i++)
            {
                for (int j = 0; j < _dataTableList[i].Rows.Count; j++)
                {
                    // Commits a pending edit first so that CellEndEdit validates it and sets the
                    // row Tag before the Tag is read below.
                    if (_dataTableList[i].CurrentCell != null && _dataTableList[i].CurrentCell.IsInEditMode)
                    {
                        _dataTableList[i].EndEdit();
                    }
                    // Tag is set to false when a row is built and to true only by an accepted
                    // edit, so only edited rows are sent; the cast needs every row to hold a bool.
                    if ((bool)_dataTableList[i].Rows[j].Tag)
                    {
                        if (_dataTableList[i].Rows[j].Cells[1].Value != null)
                        {
                            string value = _dataTableList[i].Rows[j].Cells[1].Value.ToString();
                            // D2 pads to two digits: 0x0C+0 = 12 gives "PG-12", and a value under
                            // 10 would give "PG-09".
                            string paramName = String.Format("PG-{0:D2}", _dataFirstParameterList[i] + j);

                            categories[0].ParameterChanged[paramName] = new ParameterCell(paramName, value);
                            // The row is kept with the entry so that ParseResult can reset its
                            // colour and Tag after a successful write.
                            categories[0].ParameterChanged[paramName].OptionInfo = _dataTableList[i].Rows[j];
                        }
                        else
                        {
                            // Returns at once on an empty value, and entries already added for
                            // earlier rows stay in ParameterChanged.
                            return false;
                        }
                    }
                }
            }
            return isValid;
        }
        public void Refresh(object parametersInfo)
        {
            List<ParameterCategoryInfo> categories = parametersInfo as List<ParameterCategoryInfo>;
            List<int> valueList = categories[0].ParameterValueList;

            for (int i = 0; i < _dataTableList.Count(); i++)
            {
                if (_dataTableList[i].CurrentCell != null && _dataTableList[i].CurrentCell.IsInEditMode)
                {
                    _dataTableList[i].EndEdit();
                }

                int[] valueArray =
                    (valueList != null ?
                        valueList.GetRange(_dataFirstParameterList[i], _dataParameterCountList[i]).ToArray() :
                        null);

                // Rewrites values and sets the text back to black but leaves row Tags alone, so a
                // marked row stays marked until ParseResult clears it.
                for (int j = 0; j < _dataParameterCountList[i]; j++)
                {
                    // Stores an int here, while CellEndEdit stores a string; Finalize and
                    // CellBeginEdit call ToString, so both forms work.
                    _dataTableList[i].Rows[j].Cells[1].Value = (valueArray != null ? valueArray[j] : 0);
                    _dataTableList[i].Rows[j].Cells[1].Style.ForeColor = Color.Black;
                }
            }
        }
        public void ParseResult(object paramInfo, string option)
        {
            List<ParameterCategoryInfo> categories = paramInfo as List<ParameterCategoryInfo>;
            string failList = string.Empty;
            bool isEncounted = false;

            for (int i = 0; i < _dataTableList.Count; i++)
            {
                for (int j = 0; j < _dataParameterCountList[i]; j++)
                {
                    // Checks all 48 names this page owns, so entries that other pages put in
                    // ParameterChanged are left for them.
                    string paramName = String.Format("PG-{0:D2}", _dataFirstParameterList[i] + j);
                    if (categories[0].ParameterChanged.ContainsKey(paramName))
                    {
                        isEncounted = true;
                        if (categories[0].ParameterChanged[paramName].Result != ParameterWriteResult.Success)
                        {
                            // The first failure gets the prefix ": " and later ones a comma, so
                            // failures of PG-12 and PG-30 give ": PG-12, PG-30".
                            if (failList.Equals(string.Empty)) failList = ": ";
                            else failList += ", ";
                            failList += paramName;
                        }
                        else
                        {
                            DataGridViewRow rowInfo = categories[0].ParameterChanged[paramName].OptionInfo as DataGridViewRow;
                            rowInfo.Cells[1].Style.ForeColor = Color.Black;
                            rowInfo.Tag = false;
                        }
                        // Each found entry is removed whether it failed or not, so a later
                        // Finalize starts with none of this page's keys.
                        categories[0].ParameterChanged.Remove(paramName);
                    }
                }
            }
            // Reports only when this page had entries; _callback must already be set through
            // SetCallback or the call throws.
            if (isEncounted)
            {
                if (failList.Equals(string.Empty)) _callback(MscResponse.DONE, ": " + option);
                else _callback(MscResponse.WRITE_FAIL, failList);
            }
        }
        private void initializeSubPage(int tabPageIndex, int[] valueArray)
        {
            DataGridView table = _dataTableList[tabPageIndex];
            // "0~32767" gives min 0 and max 32767, and both values are captured by the CellEndEdit
            // handler below.
            string[] values = _dataRangeList[tabPageIndex].Split('~');
            int minValue = Convert.ToInt32(values[0]);
            int maxValue = Convert.ToInt32(values[1]);

            int columnIndex = 0;
            int tableHeight = 0;

            // Sets the same grid behaviour on all three grids, since the designer sets several of
            // these flags only on AccDecDataGridView.
            table.AllowUserToAddRows = false;
            table.AllowUserToDeleteRows = false;
            table.AllowUserToOrderColumns = false;
            table.AllowUserToResizeRows = false;
            table.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            table.MultiSelect = false;
            table.RowHeadersVisible = false;

            // Column 1 (Value) is the one that Finalize, Refresh, ParseResult and SetReadOnly
            // reach as Cells[1] or Columns[1].
            columnIndex = table.Columns.Add("Parameters", "Parameters");
            table.Columns[columnIndex].ReadOnly = true;
            table.Columns[columnIndex].SortMode = DataGridViewColumnSortMode.NotSortable;
            table.Columns[columnIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            table.Columns[columnIndex].DefaultCellStyle.Font = _enCellStyle.Font;

            columnIndex = table.Columns.Add("Value", "Value");
            table.Columns[columnIndex].ReadOnly = false;
            table.Columns[columnIndex].SortMode = DataGridViewColumnSortMode.NotSortable;
            table.Columns[columnIndex].DefaultCellStyle.BackColor = _valueCellStyle.BackColor;
            table.Columns[columnIndex].DefaultCellStyle.Font = _valueCellStyle.Font;
            table.Columns[columnIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            columnIndex = table.Columns.Add("Range", "Range");
            table.Columns[columnIndex].ReadOnly = true;
            table.Columns[columnIndex].SortMode = DataGridViewColumnSortMode.NotSortable;
            table.Columns[columnIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            table.Columns[columnIndex].DefaultCellStyle.Font = _enCellStyle.Font;

            columnIndex = table.Columns.Add("Unit", "Unit");
            table.Columns[columnIndex].ReadOnly = true;
            table.Columns[columnIndex].SortMode = DataGridViewColumnSortMode.NotSortable;
            table.Columns[columnIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            table.Columns[columnIndex].DefaultCellStyle.Font = _enCellStyle.Font;

            tableHeight = table.ColumnHeadersHeight;
            for (int rowIndex = 0; rowIndex < _dataParameterCountList[tabPageIndex]; rowIndex++)
            {
                int value = (valueArray != null ? valueArray[rowIndex] : 0);    // 결과 ParamInfo 값이 null 이면 0으로 넣음.
                string paramName = String.Format("PG-{0}", rowIndex + _dataFirstParameterList[tabPageIndex]);
                // Row 11 on the first tab gives "AcDe0B".
                string designatorName = String.Format("{0}{1:X2}", _dataParamPrefix[tabPageIndex], rowIndex);

                int newRow = table.Rows.Add(new object[]{
                    designatorName, value, _dataRangeList[tabPageIndex], _dataUnitList[tabPageIndex]
                });
                table.Rows[newRow].Tag = false;
                // Uses rowIndex, which equals newRow because rows are added in order to an empty
                // grid.
                tableHeight += table.Rows[rowIndex].Height;
            }

            table.CellBeginEdit += (object sender, DataGridViewCellCancelEventArgs e) =>
            {
                // The cell may hold an int or a string, and ToString turns either into text that
                // can be compared.
                _previousCellValue = (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
            };
            table.CellEndEdit += (object sender, DataGridViewCellEventArgs e) =>
           {
               string currCellValue = (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
               // If the text is unchanged, the handler does nothing: the row is not marked and not
               // recoloured.
               if (_previousCellValue != currCellValue)
               {
                   int retValue = 0;
                   bool changed = true;

                   // 입력된 값이 int 타입이 아니면 원복
                   if (!int.TryParse(currCellValue, out retValue))
                   {
                       changed = false;
                       MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"));
                   }
                   // 범위 검사 후 범위에 맞지 않으면 경고 메시지
                   else if (retValue > maxValue || retValue < minValue)
                   {
                       // A value outside the range is still accepted if the user picks OK; Cancel
                       // is the default button, and Substring(1) drops the first character of the
                       // title string.
                       DialogResult result = MessageBox.Show(
                           PageManager.GetInst().GetMultiLanguageString("STRING_ASK_OVER_RANGE").Replace("\\n", "\n"),
                           PageManager.GetInst().GetMultiLanguageString("STRING_OVER_RANGE").Substring(1),
                           MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                       if (result == DialogResult.Cancel) changed = false;
                   }
                   // 이전 값과 같을 땐 색상 표시하지 않음.
                   else if (currCellValue.ToString().Equals(_previousCellValue))
                   {
                       changed = false;
                   }

                   // An accepted value is written back in normal int form, so "007" becomes "7"; a
                   // rejected value restores the earlier text and leaves the row Tag as it was.
                   if (changed)
                   {
                       (sender as DataGridView).Rows[e.RowIndex].Tag = true;
                       (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = Color.Red;
                       (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value = retValue.ToString();
                   }
                   else
                   {
                       (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex].Value = _previousCellValue;
                   }
               }
           };
            // Same width formula as tabControl1_Resize, with a 5-pixel margin inside the tab page.
            table.Width = this.tabControl1.TabPages[tabPageIndex].ClientSize.Width - 5;
            table.Height = tableHeight + 1;
        }
        //---------------------------------------------------------------------
        // Event Handler
        //---------------------------------------------------------------------
        private void tabControl1_Resize(object sender, EventArgs e)
        {
            // Returns early if Resize fires before the constructor has built _dataTableList.
            if (_dataTableList == null) return;
            this.tabControl1.Size = this.ClientSize;
            for (int i = 0; i < _dataTableList.Count(); i++)
            {
                _dataTableList[i].Width = this.tabControl1.TabPages[i].ClientSize.Width - 5;
            }
        }

        /// <summary>
        /// Stores the receiver that ParseResult calls with DONE or WRITE_FAIL.
        /// </summary>
        public void SetCallback(Action<MscResponse, string> callback)
        {
            _callback = callback;
        }

        public void RefreshLanguage()
        {
            tabControl1.Font = Font;
            // GetString looks up the tab titles for the current UI culture, so calling this after
            // a culture change renames the tabs.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(this.GetType());
            tabPage1.Text = resources.GetString("tabPage1.Text");
            tabPage2.Text = resources.GetString("tabPage2.Text");
            tabPage3.Text = resources.GetString("tabPage3.Text");
        }
        public void SetReadOnly(bool isReadOnly)
        {
            foreach (DataGridView table in _dataTableList)
            {
                // Only the Value column is locked, and its white background shows the locked state
                // in place of the editable AliceBlue.
                table.Columns[1].ReadOnly = isReadOnly;
                table.Columns[1].DefaultCellStyle.BackColor = isReadOnly ? Color.White : _valueCellStyle.BackColor;
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout: the sizes and texts come from resources, and the column and row setup
        /// is done later in initializeSubPage.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MSCPage3UserControl));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.AccDecDataGridView = new System.Windows.Forms.DataGridView();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.DelayDataGridView = new System.Windows.Forms.DataGridView();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.SpeedDataGridView = new System.Windows.Forms.DataGridView();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AccDecDataGridView)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DelayDataGridView)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SpeedDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Resize += new System.EventHandler(this.tabControl1_Resize);
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.AccDecDataGridView);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // AccDecDataGridView
            // 
            resources.ApplyResources(this.AccDecDataGridView, "AccDecDataGridView");
            this.AccDecDataGridView.AllowUserToAddRows = false;
            this.AccDecDataGridView.AllowUserToDeleteRows = false;
            this.AccDecDataGridView.AllowUserToResizeColumns = false;
            this.AccDecDataGridView.AllowUserToResizeRows = false;
            this.AccDecDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.AccDecDataGridView.Name = "AccDecDataGridView";
            this.AccDecDataGridView.RowHeadersVisible = false;
            this.AccDecDataGridView.RowTemplate.Height = 24;
            this.AccDecDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // tabPage2
            // 
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Controls.Add(this.DelayDataGridView);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // DelayDataGridView
            // 
            resources.ApplyResources(this.DelayDataGridView, "DelayDataGridView");
            this.DelayDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DelayDataGridView.Name = "DelayDataGridView";
            this.DelayDataGridView.RowTemplate.Height = 24;
            // 
            // tabPage3
            // 
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Controls.Add(this.SpeedDataGridView);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // SpeedDataGridView
            // 
            resources.ApplyResources(this.SpeedDataGridView, "SpeedDataGridView");
            this.SpeedDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SpeedDataGridView.Name = "SpeedDataGridView";
            this.SpeedDataGridView.RowTemplate.Height = 24;
            // 
            // MSCPage3UserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "MSCPage3UserControl";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AccDecDataGridView)).EndInit();
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DelayDataGridView)).EndInit();
            this.tabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SpeedDataGridView)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
