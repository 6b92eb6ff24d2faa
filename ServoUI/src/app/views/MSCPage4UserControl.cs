/*
 * Shows PG-76 to PG-79, PG-60 and PG-80 as ten rows of an editable grid and carries user edits
 * back into the shared parameter list. Initialize builds the rows from
 * paramList[0].ParameterValueList and wires the edit handlers, splitting each of PG-76 to PG-79
 * into two rows, value / 100 and value % 100. Edits are validated when a cell edit ends and are
 * marked by a row Tag of true and red text. Finalize turns marked rows into ParameterChanged
 * entries keyed by parameter name. ParseResult later reads the write results for those keys,
 * clears the marks that succeeded and reports through the callback given to SetCallback.
 */
using ServoAPI.app.models;
using static ServoAPI.app.models.DataStructure;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    public class MSCPage4UserControl : UserControl, IMSCPage
    {
        /// <summary>
        /// Text of the value cell when editing began; CellBeginEdit writes it and CellEndEdit
        /// compares against it to decide whether anything changed, and restores it when a value is
        /// rejected.
        /// </summary>
        string _previousCellValue = string.Empty;

        /// <summary>
        /// Receives the summary from ParseResult; it is set only by SetCallback, so that must run
        /// before any write result is parsed.
        /// </summary>
        Action<MscResponse, string> _callbackFunc;

        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column3;
        /// <summary>
        /// Columns are added as Column1, Column3, Column2, so Column2, the editable value column,
        /// is cell index 2 everywhere else in this class.
        /// </summary>
        private DataGridViewTextBoxColumn Column2;

        private IContainer components = null;

        /// <summary>
        /// Maps grid row index to parameter key. Rows 0-1, 2-3, 4-5 and 6-7 share one key because
        /// each pair holds the hundreds part and the remainder of one value; row 8 is PG-60 and row
        /// 9 is PG-80.
        /// </summary>
        Dictionary<int, string> _paramLookupTable = new Dictionary<int,string>()
        { 
            {0, "PG-76"},
            {1, "PG-76"},
            {2, "PG-77"},
            {3, "PG-77"},
            {4, "PG-78"},
            {5, "PG-78"},
            {6, "PG-79"},
            {7, "PG-79"},
            {8, "PG-60"},
            {9, "PG-80"},
        };

        public MSCPage4UserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the six raw values from the first category's value list by parameter number (60
        /// and 76 to 80) and passes them to init; with no value list every row starts at 0.
        /// paramList itself is indexed without a check, so the argument has to be a non-empty
        /// List&lt;ParameterCategoryInfo&gt;.
        /// </summary>
        public void Initialize(object parametersInfo)
        {
            List<ParameterCategoryInfo> paramList = parametersInfo as List<ParameterCategoryInfo>;

            // 변수 초기화
            byte pg_60 = 0;
            Int16 pg_76 = 0;
            Int16 pg_77 = 0;
            Int16 pg_78 = 0;
            Int16 pg_79 = 0;
            Int32 pg_80 = 0;

            // 파라메터 정보 리스트가 null일 경우 0값으로 초기화
            if (paramList[0].ParameterValueList != null)
            {
                pg_60 = (byte)paramList[0].ParameterValueList[60];
                pg_76 = (Int16)paramList[0].ParameterValueList[76];
                pg_77 = (Int16)paramList[0].ParameterValueList[77];
                pg_78 = (Int16)paramList[0].ParameterValueList[78];
                pg_79 = (Int16)paramList[0].ParameterValueList[79];
                pg_80 = (Int32)paramList[0].ParameterValueList[80];
            }

            init(pg_60, pg_76, pg_77, pg_78, pg_79, pg_80);
        }

        /// <summary>
        /// Adds the ten rows in the order fixed by _paramLookupTable and attaches the grid event
        /// handlers. Example: pg_76 = 1234 gives row 0 = 12 and row 1 = 34. Each call appends ten
        /// more rows and another set of handlers, while Refresh and RefreshLanguage index rows 0 to
        /// 9 as a single set.
        /// </summary>
        private void init(byte pg_60 = 0, Int16 pg_76 = 0, Int16 pg_77 = 0, Int16 pg_78 = 0, Int16 pg_79 = 0, Int32 pg_80 = 0)
        {
            this.dataGridView1.Rows.Add
            (
                PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG76_A"),
                "0~68",
                pg_76 / 100
            );

            this.dataGridView1.Rows.Add
            (
                PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG76_B"),
                "0~68",
                pg_76 % 100
            );

            this.dataGridView1.Rows.Add
            (
                PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG77_A"),
                "0~68",
                pg_77 / 100
            );

            this.dataGridView1.Rows.Add
            (
                PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG77_B"),
                "0~68",
                pg_77 % 100
            );

            this.dataGridView1.Rows.Add
            (
                PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG78_A"),
                "0~68",
                pg_78 / 100
            );

            this.dataGridView1.Rows.Add
            (
                PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG78_B"),
                "0~68",
                pg_78 % 100
            );

            this.dataGridView1.Rows.Add
            (
                PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG79_A"),
                "0~68",
                pg_79 / 100
            );

            this.dataGridView1.Rows.Add
            (
                PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG79_B"),
                "0~68",
                pg_79 % 100
            );

            // PG-60's range text comes from the language table; escaped \n sequences in it become
            // real line breaks, which the wrapping row style displays.
            this.dataGridView1.Rows.Add
            (
                PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG60"),
                PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG60_DESC").Replace("\\n", "\n"),
                pg_60
            );

            this.dataGridView1.Rows.Add
            (
                PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG80"),
                "10~1000000000",
                pg_80
            );

            // Remembers the value text at edit start so CellEndEdit can detect a real change and
            // roll back to it.
            this.dataGridView1.CellBeginEdit += new DataGridViewCellCancelEventHandler((sender, e) =>
            {
                _previousCellValue = (sender as DataGridView).Rows[e.RowIndex].Cells[2].Value.ToString();
            }); //end of dataGridView1.CellBeginEdit

            // Validates the committed text. Text equal to the value at edit start is left alone;
            // otherwise it must parse as an int, pass the per-row limits and, if outside the
            // displayed range, be confirmed by the user.
            this.dataGridView1.CellEndEdit += new DataGridViewCellEventHandler((sender, e) =>
            {
                string editedValue = (sender as DataGridView).Rows[e.RowIndex].Cells[2].Value.ToString();
                if (editedValue != _previousCellValue)
                {
                    bool isChanged = true;

                    //check if value is number
                    int val = 0;
                    if (!int.TryParse(editedValue, out val))
                    {
                        MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"));
                        isChanged = false;
                    }
                    else
                    {
                        //check if value is in range (pg0 - pg7)
                        if (e.RowIndex < 8 && e.RowIndex % 2 == 0 && val * 100 > Int32.MaxValue)
                        {
                            MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"));
                            isChanged = false;
                        }
                        else if (e.RowIndex < 8 && e.RowIndex % 2 != 0 && val >= 100)
                        {
                            // The second row of a pair takes 0 to 99 because getValue multiplies
                            // the first row by 100 and adds this one; 100 or more would spill into
                            // the hundreds part.
                            MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INVALID_VALUE"));
                            isChanged = false;
                        }
                        else if (((e.RowIndex < 8 && val > 68) || (e.RowIndex == 8 && val > 2)) || (e.RowIndex > 8 && (val < 10 || val > 1000000000)))
                        {
                            // Values past the displayed range are not rejected outright: rows 0-7
                            // above 68, row 8 above 2 and row 9 outside 10 to 1000000000 need
                            // confirmation. Cancel is the default button, so Enter keeps the old
                            // value; OK accepts the new one as changed.
                            DialogResult result = MessageBox.Show(
                                PageManager.GetInst().GetMultiLanguageString("STRING_ASK_OVER_RANGE").Replace("\\n", "\n"),
                                PageManager.GetInst().GetMultiLanguageString("STRING_OVER_RANGE").Substring(1),
                                MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button2); // for warning msg box

                            if (result == DialogResult.Cancel)
                                isChanged = false;
                        }
                        else
                        {
                            // No Changed
                            if (val.ToString().Equals(_previousCellValue))
                            {
                                // Reached when the text differs only in form, e.g. "07" against a
                                // previous "7": the parsed value matches, so the cell is reset to
                                // "7" and the row stays unmarked.
                                isChanged = false;
                            }
                        }
                    }

                    // Accepted values mark the row for Finalize with Tag = true, turn red until
                    // ParseResult sees a successful write, and are stored in normalized form, e.g.
                    // "0012" becomes "12". Rejected ones get the text from edit start back.
                    if (isChanged)
                    {
                        (sender as DataGridView).Rows[e.RowIndex].Tag = true;

                        (sender as DataGridView).Rows[e.RowIndex].Cells[2].Style.ForeColor = Color.Red;
                        (sender as DataGridView).Rows[e.RowIndex].Cells[2].Value = val.ToString();
                    }
                    else
                        (sender as DataGridView).Rows[e.RowIndex].Cells[2].Value = _previousCellValue;
                }
            }); //end of dataGridView1.CellEndEdit

            // Only value-column cells get Column2_KeyPress, so digits alone can be typed there and
            // minus signs or decimal points are blocked at the keyboard.
            dataGridView1.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler((sender, e) =>
            {
                // Remove an existing event-handler, if present, to avoid
                // adding multiple handlers when the editing control is reused.
                e.Control.KeyPress -= new KeyPressEventHandler(Column2_KeyPress);

                // Add the event handler. 
                if (dataGridView1.CurrentCell.ColumnIndex == 2)
                {
                    TextBox tb = e.Control as TextBox;
                    if (tb != null)
                    {
                        tb.KeyPress += new KeyPressEventHandler(Column2_KeyPress);
                    }
                }//end of if dataGridView
            }); //end of dataGridView1.EditingControlShowing  
        }

        /// <summary>
        /// Swallows every key that is neither a digit nor a control character; control characters
        /// such as Backspace pass so editing still works. CellEndEdit still parses the final text
        /// in any case.
        /// </summary>
        private void Column2_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar)
                && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        } //end of Column2_KeyPress

        /// <summary>
        /// Commits any open edit first so its CellEndEdit validation runs, then copies every row
        /// marked by Tag into paramList[0].ParameterChanged. Both rows of a pair share one key and
        /// getValue returns the combined value for either, so a pair with two marked rows writes
        /// the same entry twice. Returns false at the first row whose value cell is null; entries
        /// added for earlier rows stay in the dictionary.
        /// </summary>
        public bool Finalize(object info)
        {
            bool result = true;

            if (dataGridView1.CurrentCell != null && dataGridView1.CurrentCell.IsInEditMode)
            {
                dataGridView1.EndEdit();
            }

            List<ParameterCategoryInfo> PG76_77_78_79_and_80_List = info as List<ParameterCategoryInfo>;


            for (int row = 0; row < dataGridView1.Rows.Count; row++)
            {
                if (dataGridView1.Rows[row].Cells[2].Value != null)
                {
                    if (dataGridView1.Rows[row].Tag != null && (bool)dataGridView1.Rows[row].Tag == true)
                    {
                        // Example: rows 2 and 3 showing 12 and 34 store "1234" under PG-77.
                        PG76_77_78_79_and_80_List[0].ParameterChanged[_paramLookupTable[row]] =
                            new ParameterCell(
                                _paramLookupTable[row],
                                getValue(row).ToString());
                    }
                }
                else
                {
                    return false;
                }
            }

            return result;
        }

        /// <summary>
        /// Rebuilds a parameter value from the grid. For rows 0-7 it finds the pair whatever the
        /// row's parity and returns first * 100 + second; rows 8 and 9 are read directly. Any
        /// conversion failure, such as the "-" placeholder Refresh writes, yields 0.
        /// </summary>
        private int getValue(int index)
        {
            try
            {
                if (index < 8)
                {
                    int left = 0;
                    int right = 0;
                    if (index % 2 == 0)
                    {
                        left = System.Convert.ToInt32(dataGridView1.Rows[index].Cells[2].Value);
                        right = System.Convert.ToInt32(dataGridView1.Rows[index + 1].Cells[2].Value);
                    }
                    else
                    {
                        left = System.Convert.ToInt32(dataGridView1.Rows[index - 1].Cells[2].Value);
                        right = System.Convert.ToInt32(dataGridView1.Rows[index].Cells[2].Value);
                    }
                    return (left * 100) + right;
                }
                else
                {
                    return System.Convert.ToInt32(dataGridView1.Rows[index].Cells[2].Value);
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Reloads the value column with the same split as init and turns the text black; the array
        /// order matches the row order and _paramLookupTable. With a value list the row Tags are
        /// left as they are; without one every cell shows "-" and every mark is cleared.
        /// </summary>
        public void Refresh(object parametersInfo)
        {
            if (dataGridView1.CurrentCell != null && dataGridView1.CurrentCell.IsInEditMode)
                dataGridView1.EndEdit();

            List<ParameterCategoryInfo> paramList = parametersInfo as List<ParameterCategoryInfo>;

            if (paramList[0].ParameterValueList != null)
            {
                int[] TempPG76_77_78_79_and_80_Val =
                     {
                         paramList[0].ParameterValueList[76] / 100,//PG-76 left
                         paramList[0].ParameterValueList[76] % 100,//PG-76 right
                         paramList[0].ParameterValueList[77] / 100,//PG-77 left
                         paramList[0].ParameterValueList[77] % 100,//PG-77 right
                         paramList[0].ParameterValueList[78] / 100,//PG-78 left
                         paramList[0].ParameterValueList[78] % 100,//PG-78 right
                         paramList[0].ParameterValueList[79] / 100,//PG-79 left
                         paramList[0].ParameterValueList[79] % 100,//PG-79 right
                         paramList[0].ParameterValueList[60],//PG-60
                         paramList[0].ParameterValueList[80],//PG-80
                     };

                for (int i = 0; i < dataGridView1.Rows.Count; i++)
                {
                    dataGridView1.Rows[i].Cells[2].Value = TempPG76_77_78_79_and_80_Val[i];
                    dataGridView1.Rows[i].Cells[2].Style.ForeColor = Color.Black;
                }
            }
            else
            {
                for (int i = 0; i < dataGridView1.Rows.Count; i++)
                {
                    dataGridView1.Rows[i].Cells[2].Value = "-";
                    dataGridView1.Rows[i].Cells[2].Style.ForeColor = Color.Black;
                    dataGridView1.Rows[i].Tag = false;
                }
            }
        }

        /// <summary>
        /// Looks at one row per parameter, the first row of each pair plus rows 8 and 9, so a pair
        /// is not counted twice. For each key still in ParameterChanged it records a failure name
        /// or clears the marks, then removes the key so the next Finalize starts clean.
        /// </summary>
        public void ParseResult(object paramInfo, string option)
        {
            List<ParameterCategoryInfo> paramList = paramInfo as List<ParameterCategoryInfo>;

            string failparam = string.Empty;
            bool changed = false;

            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if ((row.Index < 8 && row.Index % 2 == 0) || row.Index >= 8)
                {
                    string conditionStr = _paramLookupTable[row.Index];

                    if (paramList[0].ParameterChanged.ContainsKey(conditionStr))
                    {
                        changed = true;

                        if (paramList[0].ParameterChanged[conditionStr].Result != ParameterWriteResult.Success)
                        {
                            // Builds the failure text as ": PG-76, PG-78", with ": " before the
                            // first name and ", " before each later one.
                            if (failparam.Equals(string.Empty))
                                failparam = ": ";
                            else
                                failparam += ", ";

                            failparam += conditionStr;
                        }
                        else
                        {
                            // On success both rows of a pair are reset, since either may have been
                            // the edited one; failed rows stay red and marked, so the next
                            // Finalize sends them again.
                            row.Cells[2].Style.ForeColor = Color.Black;
                            row.Tag = false;

                            if (row.Index < 8)
                            {
                                dataGridView1.Rows[row.Index + 1].Cells[2].Style.ForeColor = Color.Black;
                                dataGridView1.Rows[row.Index + 1].Tag = false;
                            }
                        }

                        paramList[0].ParameterChanged.Remove(conditionStr);
                    }
                }
            }

            // The callback runs only if at least one key was found; DONE carries the caller's
            // option text, WRITE_FAIL the failure list.
            if (changed)
            {
                if (failparam.Equals(string.Empty))
                    _callbackFunc(MscResponse.DONE, ": " + option);
                else
                    _callbackFunc(MscResponse.WRITE_FAIL, failparam);
            }
        }

        private void MSCPage4UserControl_SizeChanged(object sender, EventArgs e)
        {
            if (this.Parent == null)
            {
                return;
            }
        }

        public void SetCallback(Action<MscResponse, string> callback)
        {
            _callbackFunc = callback;
        }

        /// <summary>
        /// Rewrites the label column and PG-60's range text in the current language and reapplies
        /// the control's font; it indexes rows 0 to 9 directly, so init must have run first.
        /// </summary>
        public void RefreshLanguage()
        {
            this.dataGridView1.Font = this.Font;

            this.dataGridView1.Rows[0].Cells[0].Value = PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG76_A");
            this.dataGridView1.Rows[1].Cells[0].Value = PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG76_B");
            this.dataGridView1.Rows[2].Cells[0].Value = PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG77_A");
            this.dataGridView1.Rows[3].Cells[0].Value = PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG77_B");
            this.dataGridView1.Rows[4].Cells[0].Value = PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG78_A");
            this.dataGridView1.Rows[5].Cells[0].Value = PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG78_B");
            this.dataGridView1.Rows[6].Cells[0].Value = PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG79_A");
            this.dataGridView1.Rows[7].Cells[0].Value = PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG79_B");
            this.dataGridView1.Rows[8].Cells[0].Value = PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG60");
            this.dataGridView1.Rows[8].Cells[1].Value = PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG60_DESC").Replace("\\n", "\n");
            this.dataGridView1.Rows[9].Cells[0].Value = PageManager.GetInst().GetMultiLanguageString("STRING_PR_PG80");

            foreach (DataGridViewColumn column in dataGridView1.Columns)
                column.DefaultCellStyle.Font = this.Font;
        }

        /// <summary>
        /// Locks or unlocks only the value column; AliceBlue is the background InitializeComponent
        /// gives it when editable, and white shows it locked.
        /// </summary>
        public void SetReadOnly(bool isReadOnly)
        {
            this.dataGridView1.Columns[2].ReadOnly = isReadOnly;
            dataGridView1.Columns[2].DefaultCellStyle.BackColor = isReadOnly ? Color.White : Color.AliceBlue;
        }

        /// <summary>
        /// Disposes the designer container when one exists; components is never assigned here, so
        /// normally only the base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid layout: no user add, delete or resize of rows, single selection,
        /// wrapping text so multi-line range text fits, and sorting disabled on every column so row
        /// indexes keep matching _paramLookupTable.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle rowsCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rangeCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle valueCellStyle = new DataGridViewCellStyle();
            this.dataGridView1 = new DataGridView();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.Column3 = new DataGridViewTextBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
                this.Column1,
                this.Column3,
                this.Column2});
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Location = new Point(0, 0);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            rowsCellStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.RowsDefaultCellStyle = rowsCellStyle;
            this.dataGridView1.RowTemplate.Height = 24;
            this.dataGridView1.Size = new Size(483, 384);
            this.dataGridView1.TabIndex = 0;
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Command";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column1.Width = 180;
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            rangeCellStyle.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Column3.DefaultCellStyle = rangeCellStyle;
            this.Column3.HeaderText = "Range";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column2
            // 
            valueCellStyle.BackColor = Color.AliceBlue;
            valueCellStyle.Font = new Font("Calibri", 9F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
            this.Column2.DefaultCellStyle = valueCellStyle;
            this.Column2.HeaderText = "Value";
            this.Column2.Name = "Column2";
            this.Column2.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Column2.Width = 114;
            // 
            // MSCPage4UserControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView1);
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "MSCPage4UserControl";
            this.Size = new Size(483, 384);
            this.SizeChanged += new EventHandler(this.MSCPage4UserControl_SizeChanged);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
