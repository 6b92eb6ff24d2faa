/*
 * Shows 32 PG parameters (PG-01 to PG-11, PG-61 to PG-75, PG-81 to PG-86) in a grid and carries
 * the user's edits to and from the shared list of parameter categories. Initialize builds one row
 * per number and keeps the limits parsed from the database range text in two lists that share the
 * row index. Refresh later overwrites only the values. CellEndEdit checks each cell edit and, when
 * the edit is kept, marks the row through its Tag and paints the value red. Finalize copies the
 * marked rows into the first category's ParameterChanged map with the row attached, and
 * ParseResult reads the write results back, clears the marks of rows that succeeded and reports
 * through the callback given to SetCallback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using static ServoAPI.app.models.DataStructure;

namespace ServoUI.app.views
{
    /// <summary>
    /// Settings page for the PG parameters that the other pages leave out: PG-01 to PG-11 (between
    /// the mode of page 1 and the presets of page 3), PG-61 to PG-75 and PG-81 to PG-86 (around
    /// the rows of page 4). One grid row per parameter; the value column is edited and checked
    /// against the range the database gives for the parameter.
    /// </summary>
    public class MSCPage2UserControl : UserControl, IMSCPage
    {
        /// <summary>
        /// Parameter numbers of the PG group shown here, in row order.
        /// </summary>
        private static readonly List<int> _parameterNumbers = buildParameterNumbers();

        /// <summary>
        /// Set by SetCallback; ParseResult calls it only when it is not null, so results are not
        /// reported until a callback is set.
        /// </summary>
        private Action<MscResponse, string> _callback;
        /// <summary>
        /// Text of the cell before the current edit, taken in CellBeginEdit so CellEndEdit can
        /// compare with it and put it back when the new text is rejected.
        /// </summary>
        private string _previousCellValue = string.Empty;

        /// <summary>
        /// Limits per row; a row whose range the database does not give accepts any integer.
        /// </summary>
        private List<int> _minValues = new List<int>();
        /// <summary>
        /// Initialize fills both lists in row order, so index i belongs to _parameterNumbers[i];
        /// CellEndEdit looks them up by row index.
        /// </summary>
        private List<int> _maxValues = new List<int>();

        /// <summary>
        /// Template for the value column; InitializeComponent gives the column a clone, so
        /// SetReadOnly can change the column's background and still read the editable AliceBlue
        /// here.
        /// </summary>
        private readonly DataGridViewCellStyle _valueCellStyle = new DataGridViewCellStyle { Font = new Font("Calibri", 9, FontStyle.Italic), BackColor = Color.AliceBlue };

        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnParameter;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnRange;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnUnit;
        private System.ComponentModel.IContainer components = null;

        public MSCPage2UserControl()
        {
            // The grid has no rows until Initialize runs.
            InitializeComponent();
        }

        private static List<int> buildParameterNumbers()
        {
            List<int> numbers = new List<int>();
            // Gives 11 + 15 + 6 = 32 numbers; row i of the grid stays bound to element i, because
            // the grid lets the user neither add, delete nor sort rows.
            for (int i = 1; i <= 11; i++) numbers.Add(i);
            for (int i = 61; i <= 75; i++) numbers.Add(i);
            for (int i = 81; i <= 86; i++) numbers.Add(i);
            return numbers;
        }

        private static string getParameterName(int number)
        {
            // D2 pads to two digits: 3 gives PG-03, 61 gives PG-61.
            return String.Format("PG-{0:D2}", number);
        }

        /// <summary>
        /// The language pack names the general settings (STRING_PG_01 ...); any other parameter
        /// takes the description of the database.
        /// </summary>
        private static string getDescription(int number, string[] dbInfo)
        {
            string text = PageManager.GetInst().GetMultiLanguageString(String.Format("STRING_PG_{0:D2}", number));
            // dbInfo[1] is the description slot of the array from getDBInfo.
            if (string.IsNullOrEmpty(text) && dbInfo != null)
                text = dbInfo[1];
            // When both sources give null, the cell shows empty text.
            return text ?? string.Empty;
        }

        /// <summary>
        /// Returns abbreviation, description, range text and unit, or null when the database has
        /// no such parameter.
        /// </summary>
        private static string[] getDBInfo(string parameterName)
        {
            try
            {
                return PageManager.GetInst().GetParameterDescription(parameterName);
            }
            catch
            {
                // Any failure of the lookup counts as an unknown parameter, so the row still
                // appears, with no range and an empty unit.
                return null;
            }
        }

        /// <summary>
        /// Reads the limits from a range text such as "0"..."100":DEC (hex limits as "0x.."). Any
        /// other text gives no limits.
        /// </summary>
        internal static bool ParseRange(string rangeText, out int minValue, out int maxValue)
        {
            // The widest int range is the result on failure, so a row without parsed limits
            // accepts any integer in CellEndEdit.
            minValue = int.MinValue;
            maxValue = int.MaxValue;
            if (rangeText == null)
                return false;

            // Only the start of the text must match; for "0"..."100":DEC the groups are 0 and 100,
            // and the :DEC tail is ignored.
            Match match = Regex.Match(rangeText, "^\"(-?\\w+)\"\\.\\.\\.\"(-?\\w+)\"");
            if (!match.Success)
                return false;

            int min, max;
            // A group such as abc matches \w but fails parseNumber; the out values then keep
            // int.MinValue and int.MaxValue.
            if (!parseNumber(match.Groups[1].Value, out min) || !parseNumber(match.Groups[2].Value, out max))
                return false;

            minValue = min;
            maxValue = max;
            return true;
        }

        private static bool parseNumber(string text, out int value)
        {
            // Hex limits are parsed without the prefix: 0x1F gives 31.
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return int.TryParse(text.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out value);
            return int.TryParse(text, out value);
        }

        public void Initialize(object info)
        {
            List<ParameterCategoryInfo> categories = info as List<ParameterCategoryInfo>;
            // Only the PG group is used; its list is indexed by parameter number and can be null.
            List<int> valueList = categories[0].ParameterValueList;

            dataGridView1.Rows.Clear();
            _minValues.Clear();
            _maxValues.Clear();

            foreach (int number in _parameterNumbers)
            {
                string paramName = getParameterName(number);
                string[] dbInfo = getDBInfo(paramName);

                int minValue, maxValue;
                // dbInfo[2] is the range text; without it the row shows "-" and keeps the open
                // limits.
                bool hasRange = ParseRange(dbInfo != null ? dbInfo[2] : null, out minValue, out maxValue);
                _minValues.Add(minValue);
                _maxValues.Add(maxValue);

                // A null list, or a number past its end, such as 75 with a list of 70 entries,
                // shows 0.
                int value = (valueList != null && number < valueList.Count) ? valueList[number] : 0;
                int newRow = dataGridView1.Rows.Add(new object[] {
                    paramName, getDescription(number, dbInfo), value,
                    hasRange ? String.Format("{0}~{1}", minValue, maxValue) : "-",
                    dbInfo != null ? dbInfo[3] : string.Empty
                });
                // False marks an unedited row; CellEndEdit sets it to true when an edit is kept.
                dataGridView1.Rows[newRow].Tag = false;
            }
        }

        /// <summary>
        /// Records every edited row in the PG group's ParameterChanged. A marked row without a
        /// value ends the pass with false, as on page 3.
        /// </summary>
        public bool Finalize(object info)
        {
            List<ParameterCategoryInfo> categories = info as List<ParameterCategoryInfo>;

            // Ending an open edit first runs CellEndEdit, so a value still being typed is checked
            // and marked before the rows are read.
            if (dataGridView1.CurrentCell != null && dataGridView1.CurrentCell.IsInEditMode)
                dataGridView1.EndEdit();

            for (int row = 0; row < dataGridView1.Rows.Count; row++)
            {
                // Only rows whose Tag is true are sent; unedited rows stay out of
                // ParameterChanged.
                if (dataGridView1.Rows[row].Tag != null && (bool)dataGridView1.Rows[row].Tag)
                {
                    // Returning here leaves the rows handled earlier in this pass already in
                    // ParameterChanged.
                    if (dataGridView1.Rows[row].Cells[2].Value == null)
                        return false;

                    // The row index maps back to the parameter through _parameterNumbers, so the
                    // grid order must match that list.
                    string paramName = getParameterName(_parameterNumbers[row]);
                    categories[0].ParameterChanged[paramName] = new ParameterCell(paramName, dataGridView1.Rows[row].Cells[2].Value.ToString());
                    // The row goes with the change so ParseResult can clear its mark after the
                    // write.
                    categories[0].ParameterChanged[paramName].OptionInfo = dataGridView1.Rows[row];
                }
            }
            return true;
        }

        public void Refresh(object parametersInfo)
        {
            List<ParameterCategoryInfo> categories = parametersInfo as List<ParameterCategoryInfo>;
            List<int> valueList = categories[0].ParameterValueList;

            if (dataGridView1.CurrentCell != null && dataGridView1.CurrentCell.IsInEditMode)
                dataGridView1.EndEdit();

            for (int row = 0; row < dataGridView1.Rows.Count; row++)
            {
                int number = _parameterNumbers[row];
                // Values from the device replace any pending edit; the same bounds check as in
                // Initialize gives 0 for numbers past the list.
                dataGridView1.Rows[row].Cells[2].Value = (valueList != null && number < valueList.Count) ? valueList[number] : 0;
                dataGridView1.Rows[row].Cells[2].Style.ForeColor = Color.Black;
                // With the marks cleared, a Finalize right after Refresh sends nothing.
                dataGridView1.Rows[row].Tag = false;
            }
        }

        public void ParseResult(object info, string option)
        {
            List<ParameterCategoryInfo> categories = info as List<ParameterCategoryInfo>;
            string failList = string.Empty;
            bool isEncounted = false;

            foreach (int number in _parameterNumbers)
            {
                string paramName = getParameterName(number);
                // Entries that belong to other pages stay in the map; this page handles and
                // removes only its own names.
                if (!categories[0].ParameterChanged.ContainsKey(paramName))
                    continue;

                isEncounted = true;
                ParameterCell cell = categories[0].ParameterChanged[paramName];
                if (cell.Result != ParameterWriteResult.Success)
                {
                    // The list reads like ": PG-03, PG-65", with the first name after the colon
                    // and the rest after commas.
                    if (failList.Equals(string.Empty)) failList = ": ";
                    else failList += ", ";
                    failList += paramName;
                }
                else
                {
                    // OptionInfo holds the grid row that Finalize attached.
                    DataGridViewRow rowInfo = cell.OptionInfo as DataGridViewRow;
                    rowInfo.Cells[2].Style.ForeColor = Color.Black;
                    rowInfo.Tag = false;
                }
                // Failed entries are removed as well, but their rows keep the red text and a true
                // Tag, so the next Finalize sends them again.
                categories[0].ParameterChanged.Remove(paramName);
            }

            // Only a save that carried one of this page's parameters is reported.
            if (isEncounted && _callback != null)
            {
                // Success reports the option text after ": ", in the same form as the fail list.
                if (failList.Equals(string.Empty)) _callback(MscResponse.DONE, ": " + option);
                else _callback(MscResponse.WRITE_FAIL, failList);
            }
        }

        public void SetCallback(Action<MscResponse, string> callback)
        {
            _callback = callback;
        }

        public void RefreshLanguage()
        {
            dataGridView1.Font = Font;
            // Resources are looked up by the runtime type, and GetString uses the current UI
            // culture, so the headers follow the language in effect when this runs.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(this.GetType());
            columnParameter.HeaderText = resources.GetString("columnParameter.HeaderText");
            columnDescription.HeaderText = resources.GetString("columnDescription.HeaderText");
            columnValue.HeaderText = resources.GetString("columnValue.HeaderText");
            columnRange.HeaderText = resources.GetString("columnRange.HeaderText");
            columnUnit.HeaderText = resources.GetString("columnUnit.HeaderText");

            // Descriptions are fetched again because the language pack text for STRING_PG_xx
            // changes with the language.
            for (int row = 0; row < dataGridView1.Rows.Count; row++)
            {
                int number = _parameterNumbers[row];
                dataGridView1.Rows[row].Cells[1].Value = getDescription(number, getDBInfo(getParameterName(number)));
            }
        }

        public void SetReadOnly(bool isReadOnly)
        {
            columnValue.ReadOnly = isReadOnly;
            // A read-only column turns white; otherwise it takes back the AliceBlue of the
            // template.
            columnValue.DefaultCellStyle.BackColor = isReadOnly ? Color.White : _valueCellStyle.BackColor;
        }

        private void dataGridView1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Value may be an int from Initialize or Refresh, or a string after an edit; ToString
            // gives the same text for both.
            object value = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            _previousCellValue = (value != null) ? value.ToString() : string.Empty;
        }

        /// <summary>
        /// Text that is no integer is put back; a value outside the range is kept only when the
        /// user confirms, as on page 3.
        /// </summary>
        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewCell cell = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex];
            string currCellValue = (cell.Value != null) ? cell.Value.ToString() : string.Empty;
            // Opening and closing a cell without changing it leaves its mark and color as they
            // were.
            if (_previousCellValue == currCellValue)
                return;

            int retValue = 0;
            bool changed = true;
            // Text such as 12a, or an empty cell, fails here and is put back after the message.
            if (!int.TryParse(currCellValue, out retValue))
            {
                changed = false;
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"));
            }
            else if (retValue > _maxValues[e.RowIndex] || retValue < _minValues[e.RowIndex])
            {
                // The second button, Cancel, is the default, so pressing Enter rejects the value.
                // With limits 0~100, entering 150 asks: Cancel restores the old text and OK keeps
                // 150.
                DialogResult result = MessageBox.Show(
                    PageManager.GetInst().GetMultiLanguageString("STRING_ASK_OVER_RANGE").Replace("\\n", "\n"),
                    PageManager.GetInst().GetMultiLanguageString("STRING_OVER_RANGE").Substring(1),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (result == DialogResult.Cancel) changed = false;
            }

            if (changed)
            {
                dataGridView1.Rows[e.RowIndex].Tag = true;
                cell.Style.ForeColor = Color.Red;
                // The parsed value is written back as text, so input like 007 shows as 7.
                cell.Value = retValue.ToString();
            }
            else
            {
                // The row's Tag and color stay as they were, so an edit kept earlier stays marked.
                cell.Value = _previousCellValue;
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
        /// Runs from the constructor after the field initializers, so _valueCellStyle already
        /// exists when the value column takes its clone.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MSCPage2UserControl));
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.columnParameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnRange = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnUnit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnParameter,
            this.columnDescription,
            this.columnValue,
            this.columnRange,
            this.columnUnit});
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridView1_CellBeginEdit);
            this.dataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            // 
            // columnParameter
            // 
            resources.ApplyResources(this.columnParameter, "columnParameter");
            this.columnParameter.Name = "columnParameter";
            this.columnParameter.ReadOnly = true;
            this.columnParameter.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // columnDescription
            // 
            resources.ApplyResources(this.columnDescription, "columnDescription");
            this.columnDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnDescription.Name = "columnDescription";
            this.columnDescription.ReadOnly = true;
            this.columnDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // columnValue
            // 
            resources.ApplyResources(this.columnValue, "columnValue");
            this.columnValue.DefaultCellStyle = this._valueCellStyle.Clone();
            this.columnValue.Name = "columnValue";
            this.columnValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // columnRange
            // 
            resources.ApplyResources(this.columnRange, "columnRange");
            this.columnRange.Name = "columnRange";
            this.columnRange.ReadOnly = true;
            this.columnRange.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // columnUnit
            // 
            resources.ApplyResources(this.columnUnit, "columnUnit");
            this.columnUnit.Name = "columnUnit";
            this.columnUnit.ReadOnly = true;
            this.columnUnit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // MSCPage2UserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView1);
            this.Name = "MSCPage2UserControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
