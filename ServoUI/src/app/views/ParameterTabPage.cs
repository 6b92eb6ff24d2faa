/*
 * Hosts one DataGridView of servo parameters on a tab page and handles viewing and editing of its
 * working-value column. Double-clicking column 5 looks up the parameter's description and option
 * tables through PageManager. It builds either a rich-text summary or a ListView table from them
 * and opens a modal ParameterDetailForm, whose callback writes the chosen value back into the same
 * row. Inline edits run between CellBeginEdit, which saves the old text in _orgEditValue, and
 * CellEndEdit, which parses the new text as hex or decimal according to the row's Tag and marks
 * changed rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ServoAPI.app.models;
using System.Drawing;
using ServoUI.Custom;
using System.ComponentModel;
using System.Data;
using ServoUI.Properties;
using System.Globalization;

namespace ServoUI.app.views
{
    // Parameter View의 DataGridView가 들어있는 TabPage입니다.
    internal class ParameterTabPage : TabPage
    {
        #region Member fields
        /// <summary>
        /// Keeps the page name given to the constructor, which is also shown as the tab text.
        /// </summary>
        private String m_pageName;
        private DataGridView m_dgvData;
        public bool enableEdit = true;
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent runs first so the grid exists before size and font are applied;
        /// assigning a different Font raises FontChanged, which copies the font onto the grid.
        /// </summary>
        public ParameterTabPage(String pageName, Size size, BaseForm frm)
        {
            InitializeComponent();
            m_pageName = pageName;
            AutoScroll = true;
            this.Size = size;
            this.Text = pageName;
            m_baseForm = frm;
            this.Font = frm.Font;

            // _isISA8 is true only when the product-name setting is non-null and contains the
            // character "8"; it picks the parameter-code length used for detail lookups.
            string productName = (string)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_PRODUCT_NAME);
            if (productName != null && productName.Contains("8"))
                _isISA8 = true;
            else
                _isISA8 = false;
        }
        #endregion

        #region


        /// <summary>
        /// Although the grid is docked to fill, this handler also sizes it one pixel short of the
        /// client area in each direction.
        /// </summary>
        private void ParameterTabPage_Resize(object sender, EventArgs e)
        {
            m_dgvData.Size = new Size(ClientSize.Width - 1, ClientSize.Height - 1);
        }

        #endregion



        #region Intialize control
        /// <summary>
        /// Besides the layout settings, the CellMouseEnter handler shows the custom cursor only
        /// over working-value cells whose Parameter text lacks "R-only"; header cells report index
        /// -1 and are skipped.
        /// </summary>
        private void InitializeComponent()
        {
            m_dgvData = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(m_dgvData)).BeginInit();
            this.SuspendLayout();

            // dataGridData
            m_dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            this.m_dgvData.Location = new System.Drawing.Point(0, 0);
            this.m_dgvData.Name = "_dgvData";
            this.m_dgvData.RowTemplate.Height = 24;
            m_dgvData.Size = new System.Drawing.Size(240, 150);
            m_dgvData.Dock = DockStyle.Fill;
            this.m_dgvData.TabIndex = 0;
            m_dgvData.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;
            m_dgvData.BorderStyle = BorderStyle.Fixed3D;
            m_dgvData.AllowUserToAddRows = false;
            m_dgvData.AllowUserToDeleteRows = false;
            m_dgvData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            this.m_dgvData.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._dgvData_CellMouseDoubleClick);

            this.m_dgvData.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDataCellEndEdit);
            this.m_dgvData.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgvDataCellBeginEdit);

            m_dgvData.MouseDown += (sender, e) =>
            {
                if (m_baseForm != null)
                    m_baseForm.ControlMouseClick(sender, e);
            };
            this.FontChanged += ParameterTabPage_FontChanged;


            // add cell cursor when mouse enter
            m_dgvData.CellMouseEnter += (sender, e) =>
            {
                if (e.ColumnIndex < 0 || e.RowIndex < 0) return;

                DataGridView dgv = sender as DataGridView;
                if (e.ColumnIndex == Convert.ToInt32(OverviewForm.ColumnIndex.WorkingValue) &&
                    !dgv.Rows[e.RowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.Parameter)].Value.ToString().Contains("R-only"))
                    dgv.Cursor = new Cursor(Resources.C_1_6_32.Handle);
                else
                    dgv.Cursor = Cursors.Default;
            };






            this.Controls.Add(this.m_dgvData);

            this.Padding = new System.Windows.Forms.Padding(3);
            this.UseVisualStyleBackColor = true;
            this.Resize += new System.EventHandler(this.ParameterTabPage_Resize);

            ((System.ComponentModel.ISupportInitialize)(this.m_dgvData)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Collects the row's description text or option table and opens the detail dialog for that
        /// row.
        /// </summary>
        private void _dgvData_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only column 5 of data rows opens the dialog; header clicks report RowIndex -1 and
            // are ignored.
            if (e.ColumnIndex == 5 && e.RowIndex >= 0) // value
            {
                DataTable parameterInformation;
                DataTable parameterDetailInformation;
                String drawString = String.Empty;
                String tempString = String.Empty;

                String tempMask = String.Empty;

                ListView listView_listContent = null;

                // isKorean is true when the language setting equals "ENGLISH"; it only matters in
                // the ISA8 branch below.
                bool isKorean = ((String)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_LANGUAGE)).Equals("ENGLISH");

                // when cell edit enabled, edit must be end
                if ((sender as DataGridView).CurrentCell != null && (sender as DataGridView).CurrentCell.IsInEditMode)
                {
                    (sender as DataGridView).EndEdit();
                }

                // ISA8 - length of parameter is increased from 5 to 6 (ex) S1D24 => S2.44)
                if (!_isISA8)
                    PageManager.GetInst().GetParameterDetailDescription(m_dgvData.Rows[e.RowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.Parameter)].Value.ToString().Substring(0, 5),
                                                                        out parameterInformation, out parameterDetailInformation);
                else
                    if (isKorean == false)
                        PageManager.GetInst().GetParameterDetailDescription(m_dgvData.Rows[e.RowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.Parameter)].Value.ToString().Substring(0, 6),
                                                                            out parameterInformation, out parameterDetailInformation);
                    else
                    {
                        // For ISA8 with isKorean true, no lookup is made, so the dialog gets an
                        // empty text box.
                        parameterDetailInformation = null;
                        parameterInformation = null;
                    }



                // Both tables must be non-null; otherwise drawString and tempString stay empty.
                if (parameterInformation != null && parameterDetailInformation != null)
                {
                    // Row 0, column 1 of parameterInformation is the summary; stored literal "\n"
                    // pairs become real line breaks.
                    drawString = parameterInformation.Rows.Count > 0 ? 
                        parameterInformation.Rows[0][1].ToString().Replace("\\n", "\n") : String.Empty;
                    // The blank-line separator is added only when there is a summary to separate
                    // from.
                    tempString = drawString.Equals(String.Empty) ? 
                        String.Empty : "\n\n";
                    // Detail rows are grouped by mask_value; a group heading is emitted each time
                    // the value changes from the previous row.
                    foreach (DataRow dr in parameterDetailInformation.Rows)
                    {
                        // A null mask_value ends the loop, so rows after it are not shown.
                        if (dr["mask_value"] == DBNull.Value)
                        {
                            break;
                        }

                        if(!dr["mask_value"].Equals(tempMask))
                        {
                            // A blank line separates groups, but none is added before the first
                            // group because tempMask is still empty.
                            if(!tempMask.Equals(String.Empty)) tempString += "\n";
                            // A "<c>" marker turns the group into a table: text from the first
                            // "<c>" is split into column titles, so "Mode<c>A<c>B" yields columns
                            // Setting, A and B and drops "Mode".
                            if(dr["mask_string"].ToString().Contains("<c>"))
                            {

                                int first = dr["mask_string"].ToString().IndexOf("<c>");
                                String[] attributeList = dr["mask_string"].ToString().Substring(first).Split(new string[]{"<c>"}, StringSplitOptions.RemoveEmptyEntries);
                                // Each table group makes a fresh ListView, replacing any earlier
                                // one.
                                listView_listContent = new ListView();
                                listView_listContent.GridLines = true;
                                listView_listContent.View = View.Details;
                                listView_listContent.LabelWrap = true;
                                listView_listContent.Columns.Add("Setting", 50);
                                foreach(String attribute in attributeList)
                                    listView_listContent.Columns.Add(attribute, 100);

                            }
                            else
                            {
                                // Plain groups get a heading of the mask symbol, " - " and the
                                // mask description.
                                tempString +=
                                    getMaskSymbol(dr["mask_value"].ToString()) + " - " +
                                    dr["mask_string"].ToString().Replace("\\n", "\n") + "\n";
                            }


                            // Remembered so later rows with the same mask_value join this group.
                            tempMask = dr["mask_value"].ToString();
                        }

                        // Once any group has created a ListView, every later row goes into it as
                        // an item instead of into the text.
                        if(listView_listContent != null)
                        {
                            // options_string is split on "<i>" into sub-items after option_value,
                            // so "x<i>y" fills two columns.
                            String[] option_values = dr["options_string"].ToString().Split(new string[] {"<i>"}, StringSplitOptions.RemoveEmptyEntries);
                            ListViewItem lst = new ListViewItem(dr["option_value"].ToString());
                            lst.SubItems.AddRange(option_values);
                            listView_listContent.Items.Add(lst);
                        }
                        else
                        {
                                // Plain options are indented four spaces as "value: text".
                                tempString +=
                                "    " +
                                dr["option_value"].ToString() + ": " +
                                dr["options_string"].ToString().Replace("\\n", "\n") +
                                "\n";
                        }
                    }
                }

                ParameterDetailForm pdf = null;

                Control lv;
                // With no table the content is a read-only RichTextBox holding summary and
                // options; with a table only the ListView is shown, so the summary text is not
                // displayed.
                if(listView_listContent == null)
                {
                    RichTextBox rt = new RichTextBox();
                    rt.ReadOnly = true;
                    rt.BorderStyle = BorderStyle.None;
                    rt.TabStop = false;
                    rt.Text  = drawString + tempString;
                    lv = rt;
                }
                else
                {
                    lv = listView_listContent;
                }

                Control content = lv;

                // The row index goes in so the callback can update the same row; the argument
                // after the content is true when PageManager reports no connection.
                pdf = new ParameterDetailForm(
                    e.RowIndex,
                    m_dgvData.Rows[e.RowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.Parameter)].Value.ToString(),
                    m_dgvData.Rows[e.RowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.Unit)].Value.ToString(),
                    m_dgvData.Rows[e.RowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.Information)].Value.ToString(),
                    m_dgvData.Rows[e.RowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.Default)].Value.ToString(),
                    m_dgvData.Rows[e.RowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.WorkingValue)].Value.ToString(),
                    content, !PageManager.GetInst().IsConnected(),
                    ((m_dgvData.Rows[e.RowIndex].Tag.Equals("HEX")) ? true : false)); // 현재 표시되고 있는 값의 Format : HEX or DECIAML, Tag에 지정함

                pdf.Font = PageManager.GetInst().GetCurrentFont();
                // The callback must be set before ShowDialog, which blocks until the dialog
                // closes.
                pdf.SetCallback(_dgvData_WorkingValueChanged);
                pdf.ShowDialog(
                    PageManager.GetInst().GetMainWindow());



            }
        }

        /// <summary>
        /// Values without "0x" come back unchanged; otherwise the prefix is dropped and each F
        /// becomes ■ and each 0 becomes □, so "0xF0" gives "■□" while other digits stay as written.
        /// </summary>
        private String getMaskSymbol(String maskValueStr)
        {
            if(!maskValueStr.Contains("0x"))
                return maskValueStr;

            String symbol = maskValueStr.Substring(2);
            symbol = symbol.Replace("F", "■");
            symbol = symbol.Replace("0", "□");
            return symbol;
        }

        /// <summary>
        /// Reverses the marking made by dgvDataCellEndEdit: the new value is shown in black and the
        /// row's check box is cleared.
        /// </summary>
        private void _dgvData_WorkingValueChanged(int rowIndex, String value)
        {
            m_dgvData.SuspendLayout();

            m_dgvData.Rows[rowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.WorkingValue)].Value = value;
            m_dgvData.Rows[rowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.WorkingValue)].Style.ForeColor = Color.Black;
            m_dgvData.Rows[rowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.CheckBox)].Value = false;

            m_dgvData.ResumeLayout();
        }

        /// <summary>
        /// Validates an inline working-value edit against the text saved in dgvDataCellBeginEdit.
        /// </summary>
        private void dgvDataCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == Convert.ToInt32(OverviewForm.ColumnIndex.WorkingValue))
            {
                // A null cell value is treated as the empty string.
                String value = String.Empty;
                if ((sender as DataGridView).Rows[e.RowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.WorkingValue)].Value != null)
                {
                    value = (sender as DataGridView).Rows[e.RowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.WorkingValue)].Value.ToString();
                }

                int i = 0;
                // Unchanged text leaves the row untouched; any other text, even if rejected and
                // reset to _orgEditValue, marks the row checked and red below.
                if (!_orgEditValue.Equals(value))
                {
                    // On HEX rows an optional "0x" prefix is stripped and the text is parsed as
                    // hex, then stored as uppercase digits without a prefix, so "0x1a" becomes
                    // "1A".
                    if ((sender as DataGridView).Rows[e.RowIndex].Tag.Equals("HEX"))
                    {
                        if (value.StartsWith("0x"))
                            value = value.Substring(2);

                        if (!int.TryParse(value, NumberStyles.HexNumber, null, out i))
                        {
                            MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INPUT_INVALID"));
                            (sender as DataGridView).Rows[e.RowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.WorkingValue)].Value = _orgEditValue;
                        }
                        else
                        {
                            (sender as DataGridView).Rows[e.RowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.WorkingValue)].Value = i.ToString("X");
                        }
                    }
                    else
                    {
                        // Decimal rows store the parsed int itself in the cell rather than a
                        // string.
                        if (!int.TryParse(value, out i))
                        {
                            MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_INPUT_INVALID"));
                            (sender as DataGridView).Rows[e.RowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.WorkingValue)].Value = _orgEditValue;
                        }
                        else
                        {
                            (sender as DataGridView).Rows[e.RowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.WorkingValue)].Value = i;
                        }
                    }


                    (sender as DataGridView).Rows[e.RowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.CheckBox)].Value = true;
                    (sender as DataGridView).Rows[e.RowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.WorkingValue)].Style.ForeColor = Color.Red;
                }
            }


        }

        /// <summary>
        /// Saves the working value's text before editing; the cell value must be non-null here,
        /// since ToString is called on it.
        /// </summary>
        private void dgvDataCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.ColumnIndex == Convert.ToInt32(OverviewForm.ColumnIndex.WorkingValue))
            {
                _orgEditValue = (sender as DataGridView).Rows[e.RowIndex].Cells[Convert.ToInt32(OverviewForm.ColumnIndex.WorkingValue)].Value.ToString();
            }
        }

        /// <summary>
        /// Keeps the grid and its default cell style in step with the page font.
        /// </summary>
        private void ParameterTabPage_FontChanged(object sender, EventArgs e)
        {
            m_dgvData.Font = Font;
            m_dgvData.DefaultCellStyle.Font = Font;
        }

        /// <summary>
        /// Receives mouse-down events from the grid; the handler checks it for null.
        /// </summary>
        BaseForm m_baseForm = null;

        /// <summary>
        /// Text of the working value when editing began, compared in dgvDataCellEndEdit.
        /// </summary>
        String _orgEditValue = String.Empty;

        /// <summary>
        /// Selects a six-character parameter code for lookups instead of five.
        /// </summary>
        bool _isISA8 = false;

        #endregion
    }
}
