/*
 * Shows a servo drive's digital inputs and outputs on two tabs: a grid page of live on/off states
 * and a settings page where each pin gets a contact or type combo box and a function combo box.
 * resetDiDoExecutionPage reads the drive's IO table, fills both grids and decodes each pin's
 * setting word into m_DIOSettings and the working copy m_tmpDIOSettings. resetDiDoSettingsPage
 * then builds its rows from those maps and from the grid name text, so it has to run after the
 * grid page is loaded. Clicking a grid button flips On and Off and, depending on the
 * execution-mode combo, either writes that side's whole list at once or waits for Apply. Update
 * packs the working copy back into words and writes them, Reset reloads from the drive and
 * reselects the combos, and Notify follows connection, mode and product changes.
 */
using static ServoAPI.app.models.DataStructure;
using ServoUI.Custom;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    public class DigitalIOForm : BaseForm
    {
        /// <summary>
        /// On/off text for each DI row in grid row order, as loaded by resetDiDoExecutionPage and
        /// then updated by clicks in direct mode; direct-mode writes send this whole list.
        /// </summary>
        private List<string> m_lDiOnOff = new List<string>();
        /// <summary>
        /// Same as the DI list but for the DO grid rows; it is cleared and refilled on every reload
        /// that finds data.
        /// </summary>
        private List<string> m_lDoOnOff = new List<string>();
        /// <summary>
        /// True means a click writes to the drive at once; false means changes wait for Apply.
        /// </summary>
        private bool m_isExecuteDirectly = true;//執行模式為直接執行
        /// <summary>
        /// Product name from the settings store. The "7" substring test on it chooses how DI words
        /// are decoded and encoded and which contact items the DI combo boxes offer.
        /// </summary>
        private string m_productName = string.Empty;

        /// <summary>
        /// Button column of the DO grid, created anew on each reload; editButton_Click picks it up
        /// together with the other per-side objects.
        /// </summary>
        private DataGridViewButtonColumn m_doButtonColumn = null;
        /// <summary>
        /// Button column of the DI grid, created anew on each reload like the DO one.
        /// </summary>
        private DataGridViewButtonColumn m_diButtonColumn = null;

        /// <summary>
        /// Maps each edit button to the grid it controls, so Notify can reach the grid from a
        /// button in m_editButtonList.
        /// </summary>
        private Dictionary<Button, DataGridView> m_buttonDataPair = null;
        private List<Button> m_editButtonList = null;
        /// <summary>
        /// Column names of the DO grid in order: name, status, on/off. Index 1 is the status column
        /// shown while read-only, and index 2 is the button column shown while editable.
        /// </summary>
        private List<string> m_doColNameList = null;
        /// <summary>
        /// DI column names in the same order as the DO list; both lists end with the name "On/Off",
        /// and dgv_CellValueChanged compares against this list's last entry for both grids.
        /// </summary>
        private List<string> m_diColNameList = null;

        /// <summary>
        /// Set only after the grids are fully filled. While it is false, value changes do not mark
        /// data as changed.
        /// </summary>
        private bool m_isDataCompleted = false;
        /// <summary>
        /// Set when an on/off cell of the DI grid changes after loading; cleared by reloads and by
        /// Apply. editButton_Click reads it to decide whether Apply comes back enabled when the
        /// side turns editable again.
        /// </summary>
        private bool m_isDIDataChanged = false;
        /// <summary>
        /// DO counterpart of the DI changed flag, set and cleared at the same points.
        /// </summary>
        private bool m_isDODataChanged = false;

        /// <summary>
        /// Starts with the group boxes, edit buttons and Apply buttons hidden;
        /// resetDiDoExecutionPage shows the group boxes once data exists.
        /// </summary>
        public DigitalIOForm(IMainWindow parent)
            : base(parent, PageType.IO)
        {
            InitializeComponent();
            //使用者進去介面時，執行模式預設為直接執行
            editDIButton.Visible = false; editDOButton.Visible = false;
            // Setting index 0 raises cmbExecMode_SelectedIndexChanged, but because
            // m_isExecuteDirectly is already true from its initializer, neither branch runs and no
            // reload happens here.
            cmbExecMode.SelectedIndex = 0;
            m_isExecuteDirectly = true;
            diApplyButton.Visible = false; doApplyButton.Visible = false;
            diGroupBox.Visible = false; doGroupBox.Visible = false;

            // DI's edit button is listed first. Notify loops over this list, and m_buttonDataPair
            // maps each button to its grid.
            m_editButtonList = new List<Button>() { editDIButton , editDOButton };
            m_buttonDataPair = new Dictionary<Button, DataGridView>()
            {
                { editDIButton, dgvDI },
                { editDOButton, dgvDo }
            };
        }

        /// <summary>
        /// Called when the page is opened. It rereads the product name and clears the loaded and
        /// changed flags. Both tabs are loaded only when a drive is connected; with no connection
        /// the group boxes stay hidden.
        /// </summary>
        public override void SetInitializeInfo(object info)
        {
            // Read before loading, since resetDiDoExecutionPage decodes the setting words by this
            // name.
            m_productName = (string)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_PRODUCT_NAME);
            m_isDataCompleted = false; m_isDIDataChanged = false; m_isDODataChanged = false;

            if (PageManager.GetInst().IsConnected() == true)
            {
                // Both sides are put into write mode when the page opens. FormClosing turns write
                // mode off again.
                PageManager.GetInst().ChangeDigitalIOWriteMode(true, true);
                PageManager.GetInst().ChangeDigitalIOWriteMode(false, true);
                // The grid page fills m_DIOSettings, m_tmpDIOSettings and the grid name cells that
                // resetDiDoSettingsPage looks up, so this call must come first.
                resetDiDoExecutionPage();
                // true clears the settings-tab rows and creates their combo boxes again.
                resetDiDoSettingsPage(true);
            }
        }
        
        /// <summary>
        /// Settings last read from the drive, keyed "DI1".."DIn" and "DO1".."DOn". Reset restores
        /// from this map.
        /// </summary>
        private Dictionary<string, FunctionPair> m_DIOSettings = new Dictionary<string, FunctionPair>();    // 儲存此時DIO當前設定
        /// <summary>
        /// Working copy that the settings-tab combo boxes edit and Update writes. It is rebuilt
        /// from the drive on every refresh, so edits not yet written are lost.
        /// </summary>
        private Dictionary<string, FunctionPair> m_tmpDIOSettings = new Dictionary<string, FunctionPair>(); // 暫存DIO當前設定
        /// <summary>
        /// One pin's settings as decoded from the drive word. Entries with IsFunctionTypeValid use
        /// FunctionType, the others use IsContactA; FunctionCode is the low byte in both cases.
        /// </summary>
        private class FunctionPair
        {
            /// <summary>
            /// Contact flag; true means contact A, which is packed as bit 8 (0x100) of the word.
            /// </summary>
            public bool IsContactA;
            /// <summary>
            /// Low byte of the setting word, written back unchanged as the low byte by Update.
            /// </summary>
            public byte FunctionCode;

            // 適用於非751
            public bool IsFunctionTypeValid = false;
            /// <summary>
            /// Bits 8 to 11 of the setting word, so 0 to 15; only read when IsFunctionTypeValid is
            /// true.
            /// </summary>
            public byte FunctionType = 0;
            public FunctionPair() { }
        }
        /// <summary>
        /// Reloads the grid page from the drive. For each grid it rebuilds the columns and shows
        /// the status or the button column according to that side's write mode. It then adds one
        /// row per table row, decodes each row's setting word into both maps, and sizes the grids,
        /// group boxes, tab and form. m_isDataCompleted is set true only at the end.
        /// </summary>
        public void resetDiDoExecutionPage()
        {
            // Data_Table holds DI rows and Data_Table2 DO rows; in each, column 0 is the pin name,
            // column 1 its on/off text and column 2 its setting word. DIO_W_lStatus holds the
            // write-mode flag per side.
            ParameterTable data = PageManager.GetInst().GetDigitalIOParameter();
            // With no data, the grids and both maps keep their old contents and only the changed
            // flags are cleared.
            if (data == null || data.Data_Table.Rows.Count == 0
                || data.Data_Table2.Rows.Count == 0)
            {
                m_isDIDataChanged = false;
                m_isDODataChanged = false;
                return;
            }

            // Both maps are cleared before refilling because Dictionary.Add throws on a key that
            // already exists.
            m_DIOSettings.Clear(); m_tmpDIOSettings.Clear();
            m_lDiOnOff.Clear(); m_lDoOnOff.Clear();

            // The group boxes first become visible here, once tables with rows have arrived.
            diGroupBox.Visible = true; doGroupBox.Visible = true;

            // Fixed widths: 280 px for the name column and 60 px for the status and on/off
            // columns. The grid's client width is 280 + 60 + 5 = 345 px, since only one of the two
            // 60 px columns is shown at a time.
            int grpBoxDGV_fixWidth = 280, grpBoxDGV_fixWidth2 = 60;
            // The DO grid reuses this same column name for its button column.
            String colonDiColName = "On/Off";
            //DI DATA GRIDVIEW
            dgvDI.DataSource = null; dgvDI.Rows.Clear(); dgvDI.Columns.Clear();
            m_diButtonColumn = new DataGridViewButtonColumn()
            {
                UseColumnTextForButtonValue = false,
                Name = colonDiColName,
                HeaderText = PageManager.GetInst().GetMultiLanguageString("STRING_ON_OFF"),
                Width = grpBoxDGV_fixWidth2
            };
            m_diButtonColumn.DefaultCellStyle.Font = new Font(Font.FontFamily, 9, FontStyle.Regular);
            m_diButtonColumn.FlatStyle = FlatStyle.Popup;
            dgvDI.Columns.Add(data.Data_Table.Columns[0].ColumnName, PageManager.GetInst().GetMultiLanguageString("STRING_DIGITAL_INPUT"));
            dgvDI.Columns.Add(data.Data_Table.Columns[1].ColumnName, PageManager.GetInst().GetMultiLanguageString("STRING_STATUS"));
            dgvDI.Columns.Add(m_diButtonColumn);
            // Columns 0 and 1 take their names from the table columns, and the button column is
            // named "On/Off".
            m_diColNameList = new List<string>() { dgvDI.Columns[0].Name, dgvDI.Columns[1].Name, colonDiColName };
            // The first write-mode flag is DI and the second is DO. Editable shows the on/off
            // buttons, and read-only shows the status column instead.
            if (data.DIO_W_lStatus[0] == true)
            {
                editDIButton.BackColor = Color.Yellow;
                editDIButton.Text = "DI (" + PageManager.GetInst().GetMultiLanguageString("STRING_EDITABLE") + ")";
                dgvDI.Columns[m_diColNameList[1]].Visible = false;
                dgvDI.Columns[m_diColNameList[2]].Visible = true;
            }
            else
            {
                editDIButton.BackColor = Color.Transparent;
                editDIButton.Text = "DI (" + PageManager.GetInst().GetMultiLanguageString("STRING_READONLY") + ")";
                diApplyButton.Enabled = false;
                dgvDI.Columns[m_diColNameList[1]].Visible = true;
                dgvDI.Columns[m_diColNameList[2]].Visible = false;
            }
            editDIButton.Location = new Point(6, 15);
            // Right-aligns the Apply button with the grid: x = 6 + grid width - button width - 2,
            // at the same top as the edit button.
            diApplyButton.Location = new Point(6 + dgvDI.Size.Width - diApplyButton.Size.Width - 2, 15);
            dgvDI.Font = new Font(Font.FontFamily, 9, FontStyle.Regular);
            dgvDI.Columns[0].Width = grpBoxDGV_fixWidth;
            dgvDI.Columns[1].Width = grpBoxDGV_fixWidth2;
            dgvDI.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvDI.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvDI.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;

            // The height starts from the header and adds each row, so the grid fits all rows
            // without scrolling.
            int numOfRows = dgvDI.Columns[0].HeaderCell.Size.Height;
            for (int i = 0; i < data.Data_Table.Rows.Count; i++)
            {
                DataRow aPulse = data.Data_Table.Rows[i];
                String orgKey = "DI" + (i + 1);

                // Convert.ToInt16 throws OverflowException when the stored value is outside -32768
                // to 32767.
                short tmpVal = System.Convert.ToInt16(aPulse[2]);
                // Products whose name contains "7" pack a DI word as bit 8 = contact A (1) or B
                // (0) and the low byte = function code; e.g. 0x0123 gives contact A with function
                // 0x23. That product check is a plain substring test on the product name.
                if (m_productName.Contains("7")) // 751
                {
                    m_DIOSettings.Add(orgKey, new FunctionPair() { IsContactA = (tmpVal & 0x100) == 0x100 ? true : false, FunctionCode = (byte)(tmpVal & 0xFF) });
                    // The working copy gets a new FunctionPair, so edits in the settings tab leave
                    // the values read from the drive unchanged.
                    m_tmpDIOSettings.Add(orgKey, new FunctionPair() { IsContactA = m_DIOSettings[orgKey].IsContactA, FunctionCode = m_DIOSettings[orgKey].FunctionCode });
                }
                else // Not 751
                {
                    // Other products keep a function type in bits 8 to 11 and the function code in
                    // the low byte; e.g. 0x0312 gives type 3 and code 0x12. IsFunctionTypeValid
                    // marks these entries so later code picks this layout.
                    byte functionType = (byte)((tmpVal & 0xF00) >> 8);
                    byte functionCode = (byte)(tmpVal & 0xFF);
                    m_DIOSettings.Add(orgKey, new FunctionPair() { IsFunctionTypeValid = true, FunctionType = functionType, FunctionCode = functionCode });
                    m_tmpDIOSettings.Add(orgKey, new FunctionPair() { IsFunctionTypeValid = true, FunctionType = functionType, FunctionCode = functionCode });
                }

                // Kept in row order so dgv_CellClick can replace entries by row index.
                m_lDiOnOff.Add(aPulse[1].ToString());
                // The status column and the button column both start with the same on/off text;
                // the write mode decides which one is visible.
                int RowId = dgvDI.Rows.Add(new object[] { aPulse[0], aPulse[1], aPulse[1] });

                // Only the exact text "On" colours the button yellow; "Off", "-" or any other text
                // gets the system control colour.
                if (aPulse[1].ToString().Equals("On"))
                    (dgvDI.Rows[RowId].Cells[2] as DataGridViewButtonCell).Style.BackColor = Color.Yellow;
                else (dgvDI.Rows[RowId].Cells[2] as DataGridViewButtonCell).Style.BackColor = SystemColors.Control;
                
                // Running total in pixels of the header height plus each row height.
                numOfRows += dgvDI.Rows[i].Height;
            }
            // With a 24 px header and eight DI rows of 24 px, the client size becomes 345 by 24 +
            // 192 + 2 = 218 px.
            dgvDI.ClientSize = new Size(grpBoxDGV_fixWidth + grpBoxDGV_fixWidth2 + 5, numOfRows + 2);
            // The grid sits 2 px below the edit button.
            dgvDI.Location = new Point(editDIButton.Location.X, editDIButton.Location.Y + editDIButton.Size.Height + 2);
            diGroupBox.Location = new Point(6, 40);
            // The group box is 15 px wider than the grid and tall enough for the edit button, the
            // grid and 25 px of frame.
            diGroupBox.Size = new Size(dgvDI.Size.Width + 15, dgvDI.Size.Height + editDIButton.Size.Height + 25);

            //DO DATA GRIDVIEW
            dgvDo.DataSource = null; dgvDo.Rows.Clear(); dgvDo.Columns.Clear();
            // Built the same way as the DI button column, with the same name "On/Off".
            m_doButtonColumn = new DataGridViewButtonColumn()
            {
                UseColumnTextForButtonValue = false,
                Name = colonDiColName,
                HeaderText = PageManager.GetInst().GetMultiLanguageString("STRING_ON_OFF"),
                Width = grpBoxDGV_fixWidth2,
            };
            m_doButtonColumn.DefaultCellStyle.Font = new Font(Font.FontFamily, 9, FontStyle.Regular);
            m_doButtonColumn.FlatStyle = FlatStyle.Popup;
            dgvDo.Columns.Add(data.Data_Table2.Columns[0].ColumnName, PageManager.GetInst().GetMultiLanguageString("STRING_DIGITAL_OUTPUT"));
            dgvDo.Columns.Add(data.Data_Table2.Columns[1].ColumnName, PageManager.GetInst().GetMultiLanguageString("STRING_STATUS"));
            dgvDo.Columns.Add(m_doButtonColumn);
            m_doColNameList = new List<string>() { dgvDo.Columns[0].Name, dgvDo.Columns[1].Name, colonDiColName };
            // Index 1 of the write-mode flags is the DO side.
            if (data.DIO_W_lStatus[1] == true)
            {
                editDOButton.BackColor = Color.Yellow;
                editDOButton.Text = "DO (" + PageManager.GetInst().GetMultiLanguageString("STRING_EDITABLE") + ")";
                dgvDo.Columns[m_doColNameList[1]].Visible = false;
                dgvDo.Columns[m_doColNameList[2]].Visible = true;
            }
            else
            {
                editDOButton.BackColor = Color.Transparent;
                editDOButton.Text = "DO (" + PageManager.GetInst().GetMultiLanguageString("STRING_READONLY") + ")";
                doApplyButton.Enabled = false;
                dgvDo.Columns[m_doColNameList[1]].Visible = true;
                dgvDo.Columns[m_doColNameList[2]].Visible = false;
            }
            editDOButton.Location = new Point(6, 15);
            doApplyButton.Location = new Point(6 + dgvDo.Size.Width - doApplyButton.Size.Width - 2, 15);

            dgvDo.Font = new Font(Font.FontFamily, 9, FontStyle.Regular);
            dgvDo.Columns[m_doColNameList[0]].Width = grpBoxDGV_fixWidth; dgvDo.Columns[m_doColNameList[0]].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvDo.Columns[m_doColNameList[1]].Width = grpBoxDGV_fixWidth2; dgvDo.Columns[m_doColNameList[1]].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter; dgvDo.Columns[m_doColNameList[1]].SortMode = DataGridViewColumnSortMode.NotSortable;
            // The height total restarts from the DO header.
            numOfRows = dgvDo.Columns[0].HeaderCell.Size.Height;
            for (int i = 0; i < data.Data_Table2.Rows.Count; i++)
            {
                DataRow aPulse = data.Data_Table2.Rows[i];
                String orgKey = "DO" + (i + 1);

                short tmpVal = System.Convert.ToInt16(aPulse[2]);
                // DO words always use the contact-A/function-code layout, whatever the product.
                m_DIOSettings.Add(orgKey, new FunctionPair() { IsContactA = (tmpVal & 0x100) == 0x100 ? true : false, FunctionCode = (byte)(tmpVal & 0xFF) });
                m_tmpDIOSettings.Add(orgKey, new FunctionPair() { IsContactA = m_DIOSettings[orgKey].IsContactA, FunctionCode = m_DIOSettings[orgKey].FunctionCode });

                // DO on/off text in row order, used by direct-mode writes.
                m_lDoOnOff.Add(aPulse[1].ToString());
                int RowId = dgvDo.Rows.Add(new object[] { aPulse[0], aPulse[1], aPulse[1] });

                if (aPulse[1].ToString().Equals("On"))
                    (dgvDo.Rows[RowId].Cells[2] as DataGridViewButtonCell).Style.BackColor = Color.Yellow;
                else (dgvDo.Rows[RowId].Cells[2] as DataGridViewButtonCell).Style.BackColor = SystemColors.Control;
                
                numOfRows += dgvDo.Rows[i].Height;
            }
            dgvDo.ClientSize = new Size(grpBoxDGV_fixWidth + grpBoxDGV_fixWidth2 + 5, numOfRows + 2);
            dgvDo.Location = new Point(dgvDI.Location.X, editDOButton.Location.Y + editDOButton.Size.Height + 2);
            // The DO box sits 2 px below the DI box, so the DI box has to be laid out first.
            doGroupBox.Location = new Point(diGroupBox.Location.X, diGroupBox.Bottom + 2);
            doGroupBox.Size = new Size(dgvDo.Size.Width + 15, dgvDo.Size.Height + editDOButton.Size.Height + 25);

            //Final
            tabPage1.ClientSize = new Size(doGroupBox.Size.Width + 15, doGroupBox.Bottom + 10);
            // The form height is the tab control's height plus 10 px; DigitalIOForm_Resize then
            // stretches the tab control to the new client area.
            this.ClientSize = new Size(tabControl1.Size.Width, tabControl1.Size.Height + 10);
            MaximizeBox = false;

            // Set only now, so the CellValueChanged events raised while rows were added above are
            // ignored and only later edits count as changes.
            m_isDataCompleted = true;
            m_isDIDataChanged = false;
            m_isDODataChanged = false;
        }
        
        /// <summary>
        /// Switch (ON↔OFF) 按鈕控制.
        /// </summary>
        private void dgv_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Both grids share this handler; the sender tells which grid was clicked.
            DataGridView dgv = sender as DataGridView;

            // Only button cells respond; clicks on name or status cells do nothing. CurrentCell is
            // taken as the clicked cell.
            if (dgv.CurrentCell is DataGridViewButtonCell)
            {
                //按鈕功能
                if (dgv.CurrentCell.Value != null && (dgv.CurrentCell.Value.Equals("Off") || dgv.CurrentCell.Value.Equals("-")))
                {
                    // Assigning Value raises dgv_CellValueChanged, which marks the side as changed
                    // and enables its Apply button.
                    dgv.CurrentCell.Value = "On";
                    (dgv.CurrentCell as DataGridViewButtonCell).Style.BackColor = Color.Yellow;
                }
                else
                {
                    dgv.CurrentCell.Value = "Off";
                    (dgv.CurrentCell as DataGridViewButtonCell).Style.BackColor = SystemColors.Control;
                }
                // Removes the selection highlight from the clicked cell.
                dgv.ClearSelection();

                // In direct mode every click sends the whole on/off list for that side at once. In
                // confirm mode the change waits for Apply.
                if (m_isExecuteDirectly == true)
                {
                    // DI or DO is told apart by the grid name, "dgvDI" or "dgvDo"; this test is
                    // case-sensitive.
                    if (dgv.Name.Contains("DI"))
                    {
                        // The list index equals the grid row index because rows are never sorted
                        // or reordered.
                        m_lDiOnOff[e.RowIndex] = dgv.CurrentCell.Value.ToString();
                        // true selects the DI side, as in ChangeDigitalIOWriteMode.
                        PageManager.GetInst().WriteDigitalIOParameter(true, m_lDiOnOff);
                    }
                    else
                    {
                        m_lDoOnOff[e.RowIndex] = dgv.CurrentCell.Value.ToString();
                        // false selects the DO side; the whole DO list is sent.
                        PageManager.GetInst().WriteDigitalIOParameter(false, m_lDoOnOff);
                    }
                }
            }
        }

        /// <summary>
        /// Turns drive write mode off when the form closes, undoing what SetInitializeInfo switched
        /// on. The wait indicator is placed from the form's left edge at half its height.
        /// </summary>
        private void DigitalIOForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The wait indicator is shown while write mode is turned off on the drive.
            PageManager.GetInst().StartWaitInProgress(PointToScreen(new System.Drawing.Point(Left, (Top + Bottom) / 2)));
            PageManager.GetInst().DisableDIOWriteMode();
            PageManager.GetInst().StopWaitInProgress();
        }

        /// <summary>
        /// Handles three notification types; for the connection and mode types info.Data is cast to
        /// bool.
        /// </summary>
        public override void Notify(object sender, NotifyInfo info)
        {
            if (info.Type == NotificationInfoType.TYPE_CONNECTION)
            {
                // Reset and Update follow the connection state.
                this.btnReset.Enabled = (bool)info.Data;
                this.btnUpdate.Enabled = (bool)info.Data;

                // On disconnect both sides are made read-only on screen only; nothing is written
                // to the drive.
                if ((bool)info.Data == false)
                {
                    // Set per button in the loop below.
                    List<string> tmpStrList = null; Button aButton = null;
                    foreach (Button editButton in m_editButtonList)
                    {
                        // The side is found from the button text, which always starts with "DI ("
                        // or "DO (".
                        if (editButton.Text.Contains("DI")) { tmpStrList = m_diColNameList; aButton = diApplyButton; }
                        else { tmpStrList = m_doColNameList; aButton = doApplyButton; }

                        // Only the side that was editable falls back to read-only display. Its
                        // button values are copied into the status column so that the last state
                        // stays visible.
                        if (editButton.Text.Contains(PageManager.GetInst().GetMultiLanguageString("STRING_EDITABLE")))
                        {
                            editButton.BackColor = Color.Transparent;
                            m_buttonDataPair[editButton].Columns[tmpStrList[1]].Visible = true;
                            m_buttonDataPair[editButton].Columns[tmpStrList[2]].Visible = false;
                            foreach (DataGridViewRow row in m_buttonDataPair[editButton].Rows)
                            {
                                row.Cells[tmpStrList[1]].Value = row.Cells[tmpStrList[2]].Value;
                            }
                        }

                        // Both Apply buttons and both edit buttons are disabled on disconnect,
                        // whichever side was editable.
                        aButton.Enabled = false;
                        editButton.Enabled = false;
                    }
                }
                else
                {
                    // On reconnect the edit buttons are enabled and both tabs are reloaded, the
                    // grid page first so the maps exist for the settings page.
                    foreach (Button editButton in m_editButtonList) editButton.Enabled = true;
                    this.resetDiDoExecutionPage();
                    this.resetDiDoSettingsPage(true);

                }
            }
            else if (info.Type == NotificationInfoType.TYPE_HSC_MODE)
            {
                // The whole page is disabled while the mode in the notification is active.
                this.Enabled = !(bool)info.Data;
            }
            else if (info.Type == NotificationInfoType.TYPE_PRODUCT_CHANGED)
            {
                // Only the name is updated; the loaded maps keep their current decoding until the
                // next reload.
                m_productName = (string)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_PRODUCT_NAME);
            }
        }

        #region UI Events
        /// <summary>
        /// Switches one side between read-only and editable by asking the drive to change write
        /// mode. The screen changes only when the drive call returns true; otherwise a message is
        /// shown and nothing else changes.
        /// </summary>
        private void editButton_Click(object sender, EventArgs e)
        {
            Button editButton = sender as Button;

            Button tmpApplyButton = null; DataGridView tmpDataGrideView = null; DataGridViewButtonColumn tmpButtonColumn = null;
            List<string> tmpStrList = null;
            bool isDI = true;
            // The side is taken from the button text, e.g. "DI (...)".
            if (editButton.Text.Contains("DI"))
            {
                isDI = true; tmpDataGrideView = this.dgvDI;
                tmpButtonColumn = this.m_diButtonColumn; tmpStrList = this.m_diColNameList;
                tmpApplyButton = this.diApplyButton;
            }
            else
            {
                isDI = false; tmpDataGrideView = this.dgvDo;
                tmpButtonColumn = this.m_doButtonColumn; tmpStrList = this.m_doColNameList;
                tmpApplyButton = this.doApplyButton;
            }

            // The current state is read from the localized word in the button text, so that text
            // must match the current language strings.
            if (editButton.Text.Contains(PageManager.GetInst().GetMultiLanguageString("STRING_READONLY")))
            {
                //切換成EDITABLE
                if (PageManager.GetInst().ChangeDigitalIOWriteMode(isDI, true) == true)
                {
                    editButton.BackColor = Color.Yellow;
                    // Replace swaps only the localized word and keeps the "DI (" or "DO (" prefix.
                    editButton.Text = editButton.Text.Replace(PageManager.GetInst().GetMultiLanguageString("STRING_READONLY"), PageManager.GetInst().GetMultiLanguageString("STRING_EDITABLE"));
                    tmpDataGrideView.Columns[tmpStrList[1]].Visible = false;
                    tmpDataGrideView.Columns[tmpStrList[2]].Visible = true;
                    // Apply is enabled here only when changes are pending for this side.
                    if ((isDI == true && m_isDIDataChanged == true) ||
                        (isDI == false && m_isDODataChanged == true)) tmpApplyButton.Enabled = true;

                    //切換成EDITABLE時。先填入暫存record資料(包含COL and ROW, 因後續可能會對COL and ROW做調整, 避免Value變成null, 導致MouseClick時, 會顯示同行的第一個按鈕. 造成此一錯覺).
                    foreach (DataGridViewRow row in tmpDataGrideView.Rows)
                    {
                        row.Cells[tmpStrList[2]].Value = row.Cells[tmpStrList[1]].Value;
                    }
                }
                else
                {
                    MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_CANNOT_SET_EDITABLE_MODE"));
                }
            }
            else
            {
                // The servo is switched off before DI leaves edit mode; the result of that call is
                // not checked.
                if (isDI) //DI模式時需先將servo關閉，避免改到一半時，有D-I被改掉
                { bool isTurnOff = PageManager.GetInst().TurnServoOnOff(false);}

                //切換成READONLY
                if (PageManager.GetInst().ChangeDigitalIOWriteMode(isDI, false) == true)
                {
                    // Cleared so the reload's own cell changes do not mark data as changed; the
                    // reload also reads the new write-mode flags and relabels the button.
                    m_isDataCompleted = false;
                    resetDiDoExecutionPage();
                }
                else
                {
                    MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_CANNOT_SET_READONLY_MODE"));
                }
            }
        }
        /// <summary>
        /// Writes one side's on/off values from its button column and clears that side's change
        /// marks. Both Apply buttons share this handler.
        /// </summary>
        private void applyButton_Click(object sender, EventArgs e)
        {
            Button applyButton = sender as Button;

            // Reads every on/off cell on one side, and its value must not be null. The list is
            // written even when nothing has changed.
            List<string> lDiOnOff = new List<string>();
            // The side is chosen from the button name: "diApplyButton" contains "di", and
            // "doApplyButton" does not.
            if (applyButton.Name.Contains("di"))
            {
                foreach (DataGridViewRow eachRow in dgvDI.Rows)
                {
                    // Clears the DarkSeaGreen mark that dgv_CellValueChanged sets in confirm mode.
                    eachRow.Cells[m_diColNameList[0]].Style.BackColor = Color.White;
                    lDiOnOff.Add(eachRow.Cells[m_diColNameList[2]].Value.ToString());
                }
                PageManager.GetInst().WriteDigitalIOParameter(true, lDiOnOff);
                // The flag is cleared after the write call without looking at any result.
                m_isDIDataChanged = false;
            }
            else
            {
                foreach (DataGridViewRow eachRow in dgvDo.Rows)
                {
                    eachRow.Cells[m_doColNameList[0]].Style.BackColor = Color.White;
                    lDiOnOff.Add(eachRow.Cells[m_doColNameList[2]].Value.ToString());
                }
                PageManager.GetInst().WriteDigitalIOParameter(false, lDiOnOff);
                m_isDODataChanged = false;
            }
            // Apply stays disabled until the next change on this side enables it again.
            applyButton.Enabled = false;
        }
        /// <summary>
        /// Reloads the grid page only; the settings tab keeps its combo boxes. Clearing
        /// m_isDataCompleted first keeps the reload's own changes out of the changed flags.
        /// </summary>
        private void refreshButton_Click(object sender, EventArgs e)
        {
            m_isDataCompleted = false;
            resetDiDoExecutionPage();
        }
        /// <summary>
        /// Shared by both grids; tracks user changes in the on/off columns once loading has
        /// finished.
        /// </summary>
        private void dgv_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Guard against the value changes made while the grids are filled, so that loading
            // does not mark data as changed.
            if (m_isDataCompleted == true)
            {
                DataGridView dgv = sender as DataGridView;
                // Only changes in the on/off column count. That column name is the same in both
                // grids, so the DI list is used for both.
                if (dgv.Columns[e.ColumnIndex].Name.Equals(m_diColNameList[2]))
                {
                    if (dgv.Name.Contains("DI"))
                    {
                        m_isDIDataChanged = true;
                        // In confirm mode the changed row's name cell turns DarkSeaGreen until
                        // Apply sets it back to white.
                        if (m_isExecuteDirectly == false) dgv.Rows[e.RowIndex].Cells[m_diColNameList[0]].Style.BackColor = Color.DarkSeaGreen;
                        // Apply is enabled in direct mode too, where it is hidden.
                        if (diApplyButton.Enabled == false) diApplyButton.Enabled = true;
                    }
                    else
                    {
                        m_isDODataChanged = true;
                        if (m_isExecuteDirectly == false) dgv.Rows[e.RowIndex].Cells[m_doColNameList[0]].Style.BackColor = Color.DarkSeaGreen;
                        if (doApplyButton.Enabled == false) doApplyButton.Enabled = true;
                    }
                }
            }
        }
        #endregion
        #region General
        /// <summary>
        /// Reapplies localized text to the listed controls through the base class, then sets the
        /// exec-mode items and the refresh tooltip from m_comResMgr.
        /// </summary>
        public override void RefreshLanguage()
        {
            List<object> objList = new List<object>() { this, this.diApplyButton, this.doApplyButton, this.editDIButton, this.editDOButton, this.toolStripLabel1, this.tabPage2, this.btnReset, this.btnUpdate };
            List<System.Windows.Forms.Control> ctrlList = new List<System.Windows.Forms.Control>() { this, this.tabPage2 };
            this.RefreshLanguage(objList, ctrlList);
            // Items are replaced by index; index 0 is direct mode and index 1 confirm mode,
            // matching cmbExecMode_SelectedIndexChanged.
            this.cmbExecMode.Items[0] = this.m_comResMgr.GetString("cmbExecMode.Items");
            this.cmbExecMode.Items[1] = this.m_comResMgr.GetString("cmbExecMode.Items1");
            this.toolStripBtnRefresh.ToolTipText = this.m_comResMgr.GetString("toolStripBtnRefresh.ToolTipText");

            // Both pages are rebuilt so their text follows the new language; the settings list
            // keeps its rows.
            this.refreshButton_Click(null, null);
            this.resetDiDoSettingsPage(false);
        }

        /// <summary>
        /// Wired to the MouseDown of both grids and both group boxes; it only forwards to the base
        /// class.
        /// </summary>
        public override void ControlMouseClick(object sender, MouseEventArgs e)
        {
            base.ControlMouseClick(sender, e);
        }
        #endregion

        /// <summary>
        /// Keeps the tab control filling the form and the settings list views 20 px narrower than
        /// it.
        /// </summary>
        private void DigitalIOForm_Resize(object sender, EventArgs e)
        {
            this.tabControl1.Size = this.ClientSize;
            // The three list views have three columns each. The last column takes the rest of the
            // width, 5 px short of the edge.
            lvDI.Size = new Size(this.tabControl1.ClientRectangle.Width - 20, lvDI.Height);
            lvDO.Size = new Size(this.tabControl1.ClientRectangle.Width - 20, lvDO.Height);
            // e.g. a 400 px list view with first columns of 80 and 100 px gives a last column of
            // 400 - 80 - 100 - 5 = 215 px.
            lvDI.Columns[2].Width = lvDI.Width - lvDI.Columns[0].Width - lvDI.Columns[1].Width - 5;
            lvDO.Columns[2].Width = lvDO.Width - lvDO.Columns[0].Width - lvDO.Columns[1].Width - 5;
            // Repaints the form after the size changes.
            this.Refresh();
        }
        /// <summary>
        /// 切換至TAB SETTINGS顯示內容時使用
        /// 會依據產品Dri_7(751)或其他決定DI Contact中的選項
        /// </summary>
        public void resetDiDoSettingsPage(bool bRefreshItemsCount)
        {
            // Chooses which DI and DO function lists are fetched below.
            bool bIsMCS = (bool)InfoCenter.GetInst().GetSettingsValue(SystemSettingsType.TYPE_MSC_SUPPORTED);               //是否multi-axis products
            int numOfDI = 0, numOfDO = 0;
            // Pin counts from the drive; they set how many settings rows are built.
            ServiceAPI.GetInst().GetNumberOfDIOPin(out numOfDI, out numOfDO);

            // Same sizing as in DigitalIOForm_Resize, so the function column fills the width on
            // the first build.
            lvDI.Columns[2].Width =  lvDI.Width - lvDI.Columns[0].Width - lvDI.Columns[1].Width - 5;
            lvDO.Columns[2].Width = lvDO.Width - lvDO.Columns[0].Width - lvDO.Columns[1].Width - 5;

            // With false, existing items and embedded controls stay, and only fonts and function
            // lists are refreshed; this is used when the language changes.
            if (bRefreshItemsCount)
            {
                lvDI.Items.Clear(); lvDI.RemoveAllEmbeddedControls();
            }
            // Rows come from the drive's pin count, while the maps come from the execution-page
            // tables. The two counts must agree, or the key lookups fail.
            for (int index = 0; index < numOfDI; index++)
            {
                if (bRefreshItemsCount) lvDI.Items.Add(string.Format("DI{0}", index + 1));
                // With bRefreshItemsCount false the existing items are reused, so there must
                // already be at least numOfDI of them.
                lvDI.Items[index].Font = PageManager.GetInst().GetCurrentFont();

                ComboBox cmbBox = null;

                //Contact
                if ((cmbBox = (ComboBox)lvDI.GetEmbeddedControl(1, index)) == null)
                {
                    cmbBox = new ComboBox();
                    cmbBox.Font = new Font("Calibri", 9, FontStyle.Regular); ;
                    cmbBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    cmbBox.FlatStyle = FlatStyle.Popup;

                    //驅動器751特別定義的結尾A B 
                    cmbBox.Tag = lvDI.Items[index].SubItems[0].Text;
                    if (m_productName.Contains("7"))
                    {
                        cmbBox.Items.Add("NO A"); cmbBox.Items.Add("NC B");
                    }
                    else
                    {
                        // Five type choices; the selected index 0 to 4 is stored directly as
                        // FunctionType, so a stored type above 4 has no item to select.
                        cmbBox.Items.Add("NO"); cmbBox.Items.Add("NC");
                        cmbBox.Items.Add("RET"); cmbBox.Items.Add("FET"); cmbBox.Items.Add("RET/FET");                        
                    }
                    lvDI.AddEmbeddedControl(cmbBox, 1, index);
                    cmbBox.SelectedIndexChanged += delegate (object sender, EventArgs e)
                    {
                        ComboBox a = sender as ComboBox;
                        // The product type is read from the working entry itself rather than from
                        // the product name, so this stays in step with how the word was decoded.
                        if (m_tmpDIOSettings[a.Tag.ToString()].IsFunctionTypeValid) // not 751
                        {
                            // The index is stored as the type; Update shifts it into bits 8 to 11.
                            m_tmpDIOSettings[a.Tag.ToString()].FunctionType = (byte)a.SelectedIndex;
                        }
                        else                                                        // 751
                        {
                            // Index 0 means contact A and index 1 contact B.
                            m_tmpDIOSettings[a.Tag.ToString()].IsContactA = a.SelectedIndex == 0 ? true : false;
                        }
                    };

                    // Setting SelectedIndex here, after the handler is attached, fires the handler
                    // once. That writes the same value back into the working copy.
                    if (m_tmpDIOSettings[lvDI.Items[index].SubItems[0].Text].IsFunctionTypeValid) cmbBox.SelectedIndex = (int)m_tmpDIOSettings[lvDI.Items[index].SubItems[0].Text].FunctionType;
                    else cmbBox.SelectedIndex = (m_tmpDIOSettings[lvDI.Items[index].SubItems[0].Text].IsContactA == true) ? 0 : 1;
                }
                //Function
                ComboBox functionComboBox = null;
                // Fetched for each pin; when the result is null the combo gets the single item
                // "Invalid".
                String[] DIParameters = PageManager.GetInst().GetAllDIParameters(bIsMCS);

                // Created once per row; its item list is refilled below on every call.
                if ((functionComboBox = (ComboBox)lvDI.GetEmbeddedControl(2, index)) == null)
                {
                    functionComboBox = new ComboBox();
                    functionComboBox.Font = PageManager.GetInst().GetCurrentFont();
                    functionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    functionComboBox.FlatStyle = FlatStyle.Popup;
                    functionComboBox.Tag = lvDI.Items[index].SubItems[0].Text;
                    lvDI.AddEmbeddedControl(functionComboBox, 2, index);
                    functionComboBox.SelectedIndexChanged += delegate (object sender, EventArgs e)
                    {
                        ComboBox a = sender as ComboBox;
                        // Assumes each function item starts with "0x" followed by two hex digits;
                        // chars 2 and 3 become the code, e.g. "0x1A ..." gives 0x1A. Any other
                        // format makes Byte.Parse throw.
                        m_tmpDIOSettings[a.Tag.ToString()].FunctionCode = Byte.Parse(a.SelectedItem.ToString().Substring(2, 2), NumberStyles.HexNumber);
                    };
                }

                // Refilling the items on every call lets a language change update the texts.
                functionComboBox.Items.Clear();
                if (DIParameters != null) functionComboBox.Items.AddRange(DIParameters); else functionComboBox.Items.Add("Invalid");

                // Chars 4 to 7 of the grid's name cell are taken as the key to find the matching
                // function item. The name text must be at least 8 characters long.
                String valueStr = dgvDI.Rows[index].Cells[0].Value.ToString().Substring(4, 4);
                foreach (Object item in functionComboBox.Items)
                {
                    if (item.ToString().Contains(valueStr))
                    {
                        // Selecting the item raises the handler, which writes its code into the
                        // working copy.
                        functionComboBox.SelectedItem = item;
                        break;
                    }
                }

                // Every item is measured in the combo box font to size the drop-down.
                if (DIParameters != null)
                {
                    int width = 0;
                    // Graphics from CreateGraphics, used only to measure strings.
                    Graphics g = this.CreateGraphics();
                    for (int i = 0; i < DIParameters.Length; i++)
                    {
                        SizeF fSize = g.MeasureString(DIParameters[i], functionComboBox.Font);
                        // Keeps the widest measured width.
                        width = width < (int)fSize.Width ? (int)fSize.Width : width;
                    }
                    // Widen the drop-down only when the longest item is wider than the box, with
                    // 40 px of room added.
                    functionComboBox.DropDownWidth = functionComboBox.Width < width ? width + 40 : functionComboBox.Width;
                }
            }

            // The DO list view is rebuilt the same way as the DI one.
            if (bRefreshItemsCount) { lvDO.Items.Clear(); lvDO.RemoveAllEmbeddedControls(); }
            for (int index = 0; index < numOfDO; index++)
            {
                if (bRefreshItemsCount) lvDO.Items.Add(string.Format("DO{0}", index + 1));
                lvDO.Items[index].Font = PageManager.GetInst().GetCurrentFont();

                ComboBox cmbBox = null;

                //Contact
                if ((cmbBox = (ComboBox)lvDO.GetEmbeddedControl(1, index)) == null)
                {
                    cmbBox = new ComboBox();
                    cmbBox.Font = new Font("Calibri", 9, FontStyle.Regular); ;
                    cmbBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    cmbBox.FlatStyle = FlatStyle.Popup;
                    cmbBox.Tag = lvDO.Items[index].SubItems[0].Text;
                    // DO contact combos always offer the two contact items, with no type choice.
                    cmbBox.Items.Add("NO A"); cmbBox.Items.Add("NC B");
                    lvDO.AddEmbeddedControl(cmbBox, 1, index);
                    cmbBox.SelectedIndexChanged += delegate (object sender, EventArgs e)
                    {
                        ComboBox a = sender as ComboBox;
                        // Index 0 means contact A and index 1 contact B.
                        m_tmpDIOSettings[a.Tag.ToString()].IsContactA = a.SelectedIndex == 0 ? true : false;
                    };

                    // Raises the handler once with the same value read from the working copy.
                    cmbBox.SelectedIndex = (m_tmpDIOSettings[lvDO.Items[index].SubItems[0].Text].IsContactA == true) ? 0 : 1;
                }
                //Function
                ComboBox functionComboBox = null;
                // Fetched for each pin, like the DI list.
                String[] DOParameters = PageManager.GetInst().GetAllDOParameters(bIsMCS);

                if ((functionComboBox = (ComboBox)lvDO.GetEmbeddedControl(2, index)) == null)
                {
                    functionComboBox = new ComboBox();
                    functionComboBox.Font = PageManager.GetInst().GetCurrentFont();
                    functionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    functionComboBox.FlatStyle = FlatStyle.Popup;
                    functionComboBox.Tag = lvDO.Items[index].SubItems[0].Text;
                    lvDO.AddEmbeddedControl(functionComboBox, 2, index);
                    functionComboBox.SelectedIndexChanged += delegate (object sender, EventArgs e)
                    {
                        ComboBox a = sender as ComboBox;
                        // Same parse as the DI function handler: two hex digits after "0x".
                        m_tmpDIOSettings[a.Tag.ToString()].FunctionCode = Byte.Parse(a.SelectedItem.ToString().Substring(2, 2), NumberStyles.HexNumber);
                    };
                }

                functionComboBox.Items.Clear();
                if (DOParameters != null) functionComboBox.Items.AddRange(DOParameters); else functionComboBox.Items.Add("Invalid");

                // Same four-character key taken from the DO grid's name cell.
                String valueStr = dgvDo.Rows[index].Cells[0].Value.ToString().Substring(4, 4);
                foreach (Object item in functionComboBox.Items)
                {
                    if (item.ToString().Contains(valueStr))
                    {
                        functionComboBox.SelectedItem = item;
                        break;
                    }
                }

                if (DOParameters != null)
                {
                    int width = 0;
                    Graphics g = this.CreateGraphics();
                    for (int i = 0; i < DOParameters.Length; i++)
                    {
                        SizeF fSize = g.MeasureString(DOParameters[i], functionComboBox.Font);
                        width = width < (int)fSize.Width ? (int)fSize.Width : width;
                    }
                    // Same drop-down widening as for DI.
                    functionComboBox.DropDownWidth = functionComboBox.Width < width ? width + 40 : functionComboBox.Width;
                }
            }
        }
        /// <summary> 按下UPDATE按鈕更新Digital IO SETTINGS </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Encodes the working copy into setting words, writes them, then reloads both tabs.
            this.Cursor = Cursors.WaitCursor;
            
            if (m_productName.Contains("7"))
            {
                // A single list holds the words of all pins.
                List<int> arrVal = new List<int>();
                foreach (String orgKey in m_tmpDIOSettings.Keys)
                {
                    // Rebuild each word as 0x100 for contact A plus the function code, e.g.
                    // contact A with code 0x23 gives 0x123. The values are sent in dictionary
                    // order, DI keys first and then DO keys, all under a single parameter group.
                    arrVal.Add(((m_tmpDIOSettings[orgKey].IsContactA == true) ? 0x100 : 0) + m_tmpDIOSettings[orgKey].FunctionCode);
                }
                
                // Written under "PC-01"; on failure the error text from the command manager is
                // shown.
                if (PageManager.GetInst().WriteParameters("PC-01", arrVal.ToArray()) != ParameterWriteResult.Success)
                {
                    int index = 0; string strError = string.Empty;
                    CommandManager.CmdInst.CommandAll.GetErrorMessage(ref index, ref strError);
                    MessageBox.Show(strError);
                }
            }
            else
            {
                // One list for DI words and one for DO words.
                List<int> arrVal_1 = new List<int>();
                List<int> arrVal_2 = new List<int>();
                List<int> arrVal_tmp = null;
                foreach (String orgKey in m_tmpDIOSettings.Keys)
                {
                    // DI and DO words are split by key name and written to two separate parameter
                    // groups.
                    arrVal_tmp = orgKey.Contains("DI") ? arrVal_1 : arrVal_2;

                    if (m_tmpDIOSettings[orgKey].IsFunctionTypeValid)   //not 751
                        arrVal_tmp.Add((m_tmpDIOSettings[orgKey].FunctionType << 8) + m_tmpDIOSettings[orgKey].FunctionCode);
                    else                                                //751
                        arrVal_tmp.Add(((m_tmpDIOSettings[orgKey].IsContactA == true) ? 0x100 : 0) + m_tmpDIOSettings[orgKey].FunctionCode);
                }

                // DI words go under "PC.000" and DO words under "PC.100"; each failure shows its
                // own message, and the DO write is tried even if the DI write failed.
                if (PageManager.GetInst().WriteParameters("PC.000", arrVal_1.ToArray()) != ParameterWriteResult.Success) 
                {
                    MessageBox.Show("Write DI parameters: Fail!");
                }
                if (PageManager.GetInst().WriteParameters("PC.100", arrVal_2.ToArray()) != ParameterWriteResult.Success)
                {
                    MessageBox.Show("Write DO parameters: Fail!");
                }
            }

            // Reread from the drive so both tabs show what was really written, including after a
            // failed write.
            this.refreshButton_Click(null, null);
            // true rebuilds the settings rows so their combos show the reloaded values.
            this.resetDiDoSettingsPage(true);

            // The cursor is restored after the reload.
            this.Cursor = Cursors.Default;
        }
        /// <summary> 按下RESET按鈕恢復至上次的DIO設定 </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            // The refresh clears and reloads both maps from the drive, so Reset restores the
            // settings the drive holds now. That can differ from the values this page first
            // loaded.
            this.refreshButton_Click(null, null);

            int numOfDI = 0, numOfDO = 0;
            // Pin counts set how many list-view rows are reset.
            ServiceAPI.GetInst().GetNumberOfDIOPin(out numOfDI, out numOfDO);
            // Pairs each list view with its row count so both are handled by one loop.
            Dictionary<ListViewEx, int> tmpDict = new Dictionary<ListViewEx, int>()
            {
                { this.lvDI, numOfDI },
                { this.lvDO, numOfDO }
            };

            foreach (ListViewEx eachLvx in tmpDict.Keys)
            {
                for (int idx = 0; idx < tmpDict[eachLvx]; idx++)
                {
                    // Key like "DO2", taken from the item text.
                    String key = eachLvx.Items[idx].SubItems[0].Text;
                    // Function items are found by the text "0x" followed by the two-digit
                    // uppercase hex code; e.g. code 10 matches "0x0A".
                    String valueStr = "0x" + m_DIOSettings[key].FunctionCode.ToString("X2");

                    ComboBox cmbBox = null;
                    //Reset back to old settings
                    if ((cmbBox = (ComboBox)eachLvx.GetEmbeddedControl(1, idx)) != null)
                    {
                        // Selecting the index raises the combo's handler, which writes the same
                        // value into m_tmpDIOSettings, already reloaded by the refresh.
                        if (m_DIOSettings[key].IsFunctionTypeValid) cmbBox.SelectedIndex = (int)m_DIOSettings[key].FunctionType;
                        else cmbBox.SelectedIndex = m_DIOSettings[key].IsContactA == true ? 0 : 1;
                    }

                    //Function
                    if ((cmbBox = (ComboBox)eachLvx.GetEmbeddedControl(2, idx)) != null)
                    {
                        // The first item containing the text is selected.
                        foreach (System.Object item in cmbBox.Items)
                        {
                            if (item.ToString().Contains(valueStr))
                            {
                                cmbBox.SelectedItem = item;
                                break;
                            }
                        }
                    }
                }
            }
            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Switches between direct mode (index 0) and confirm mode (index 1). The Apply buttons are
        /// shown only in confirm mode, and the grid page is reloaded on each real switch.
        /// </summary>
        private void cmbExecMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The sender is the toolbar combo box.
                ToolStripComboBox a = sender as ToolStripComboBox;
                // Each branch runs only on a real change of mode, so choosing the same index again
                // does nothing. Any exception here is ignored.
                if (a.SelectedIndex == 0 && m_isExecuteDirectly == false)
                {
                    m_isExecuteDirectly = true;
                    diApplyButton.Visible = false; doApplyButton.Visible = false;
                    // The reload drops pending marks and changed flags.
                    refreshButton_Click(null, null);
                }
                else if (a.SelectedIndex == 1 && m_isExecuteDirectly == true)
                {
                    m_isExecuteDirectly = false;
                    diApplyButton.Visible = true; doApplyButton.Visible = true;
                    refreshButton_Click(null, null);
                }
            }
            catch (System.Exception) {}
        }
#region Designer
        /// <summary>
        /// Designer container released by Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// With disposing true, frees the designer components before calling the base.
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
        /// Designer setup: creates the controls, applies layout and texts from resources, and wires
        /// the click, value-change, mouse, closing and resize handlers. The grids are read-only
        /// with no user-added rows, so their row count follows the data tables; the list views
        /// start with designer items that resetDiDoSettingsPage(true) clears.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DigitalIOForm));
            this.diApplyButton = new System.Windows.Forms.Button();
            this.doApplyButton = new System.Windows.Forms.Button();
            this.editDIButton = new System.Windows.Forms.Button();
            this.editDOButton = new System.Windows.Forms.Button();
            this.dgvDo = new System.Windows.Forms.DataGridView();
            this.dgvDI = new System.Windows.Forms.DataGridView();
            this.diGroupBox = new System.Windows.Forms.GroupBox();
            this.doGroupBox = new System.Windows.Forms.GroupBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.cmbExecMode = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripBtnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.lblDO = new System.Windows.Forms.Label();
            this.lblDI = new System.Windows.Forms.Label();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.lvDO = new ServoUI.Custom.ListViewEx();
            this.chDoName = new System.Windows.Forms.ColumnHeader();
            this.chDoContact = new System.Windows.Forms.ColumnHeader();
            this.chDoFunction = new System.Windows.Forms.ColumnHeader();
            this.lvDI = new ServoUI.Custom.ListViewEx();
            this.chDiName = new System.Windows.Forms.ColumnHeader();
            this.chDiContact = new System.Windows.Forms.ColumnHeader();
            this.chDiFunction = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDI)).BeginInit();
            this.diGroupBox.SuspendLayout();
            this.doGroupBox.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // diApplyButton
            // 
            resources.ApplyResources(this.diApplyButton, "diApplyButton");
            this.diApplyButton.Name = "diApplyButton";
            this.diApplyButton.UseVisualStyleBackColor = true;
            this.diApplyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // doApplyButton
            // 
            resources.ApplyResources(this.doApplyButton, "doApplyButton");
            this.doApplyButton.Name = "doApplyButton";
            this.doApplyButton.UseVisualStyleBackColor = true;
            this.doApplyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // editDIButton
            // 
            resources.ApplyResources(this.editDIButton, "editDIButton");
            this.editDIButton.Name = "editDIButton";
            this.editDIButton.UseVisualStyleBackColor = true;
            this.editDIButton.Click += new System.EventHandler(this.editButton_Click);
            // 
            // editDOButton
            // 
            resources.ApplyResources(this.editDOButton, "editDOButton");
            this.editDOButton.Name = "editDOButton";
            this.editDOButton.UseVisualStyleBackColor = true;
            this.editDOButton.Click += new System.EventHandler(this.editButton_Click);
            // 
            // dgvDo
            // 
            this.dgvDo.AllowDrop = true;
            this.dgvDo.AllowUserToAddRows = false;
            this.dgvDo.AllowUserToResizeRows = false;
            this.dgvDo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgvDo, "dgvDo");
            this.dgvDo.MultiSelect = false;
            this.dgvDo.Name = "dgvDo";
            this.dgvDo.ReadOnly = true;
            this.dgvDo.RowHeadersVisible = false;
            this.dgvDo.RowTemplate.Height = 24;
            this.dgvDo.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvDo.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellClick);
            this.dgvDo.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellValueChanged);
            this.dgvDo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
            // 
            // dgvDI
            // 
            this.dgvDI.AllowUserToAddRows = false;
            this.dgvDI.AllowUserToResizeRows = false;
            this.dgvDI.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgvDI, "dgvDI");
            this.dgvDI.MultiSelect = false;
            this.dgvDI.Name = "dgvDI";
            this.dgvDI.ReadOnly = true;
            this.dgvDI.RowHeadersVisible = false;
            this.dgvDI.RowTemplate.Height = 24;
            this.dgvDI.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvDI.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellClick);
            this.dgvDI.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellValueChanged);
            this.dgvDI.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
            // 
            // diGroupBox
            // 
            this.diGroupBox.Controls.Add(this.diApplyButton);
            this.diGroupBox.Controls.Add(this.editDIButton);
            this.diGroupBox.Controls.Add(this.dgvDI);
            resources.ApplyResources(this.diGroupBox, "diGroupBox");
            this.diGroupBox.Name = "diGroupBox";
            this.diGroupBox.TabStop = false;
            this.diGroupBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
            // 
            // doGroupBox
            // 
            this.doGroupBox.Controls.Add(this.dgvDo);
            this.doGroupBox.Controls.Add(this.editDOButton);
            this.doGroupBox.Controls.Add(this.doApplyButton);
            resources.ApplyResources(this.doGroupBox, "doGroupBox");
            this.doGroupBox.Name = "doGroupBox";
            this.doGroupBox.TabStop = false;
            this.doGroupBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.diGroupBox);
            this.tabPage1.Controls.Add(this.doGroupBox);
            this.tabPage1.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmbExecMode,
            this.toolStripSeparator2,
            this.toolStripBtnRefresh,
            this.toolStripSeparator1,
            this.toolStripLabel1});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // cmbExecMode
            // 
            this.cmbExecMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbExecMode, "cmbExecMode");
            this.cmbExecMode.Items.AddRange(new object[] {
            resources.GetString("cmbExecMode.Items"),
            resources.GetString("cmbExecMode.Items1")});
            this.cmbExecMode.Name = "cmbExecMode";
            this.cmbExecMode.SelectedIndexChanged += new System.EventHandler(this.cmbExecMode_SelectedIndexChanged);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripBtnRefresh
            // 
            this.toolStripBtnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnRefresh.Image = global::ServoUI.Properties.Resources.Settings_Refresh;
            resources.ApplyResources(this.toolStripBtnRefresh, "toolStripBtnRefresh");
            this.toolStripBtnRefresh.Name = "toolStripBtnRefresh";
            this.toolStripBtnRefresh.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            this.toolStripLabel1.Name = "toolStripLabel1";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.lblDO);
            this.tabPage2.Controls.Add(this.lblDI);
            this.tabPage2.Controls.Add(this.btnReset);
            this.tabPage2.Controls.Add(this.btnUpdate);
            this.tabPage2.Controls.Add(this.lvDO);
            this.tabPage2.Controls.Add(this.lvDI);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // lblDO
            // 
            resources.ApplyResources(this.lblDO, "lblDO");
            this.lblDO.BackColor = System.Drawing.SystemColors.Highlight;
            this.lblDO.Name = "lblDO";
            // 
            // lblDI
            // 
            resources.ApplyResources(this.lblDI, "lblDI");
            this.lblDI.BackColor = System.Drawing.SystemColors.Highlight;
            this.lblDI.Name = "lblDI";
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnUpdate
            // 
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // lvDO
            // 
            this.lvDO.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chDoName,
            this.chDoContact,
            this.chDoFunction});
            resources.ApplyResources(this.lvDO, "lvDO");
            this.lvDO.GridLines = true;
            this.lvDO.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvDO.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvDO.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvDO.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvDO.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvDO.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvDO.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvDO.Items5")))});
            this.lvDO.Name = "lvDO";
            this.lvDO.UseCompatibleStateImageBehavior = false;
            this.lvDO.View = System.Windows.Forms.View.Details;
            // 
            // chDoName
            // 
            resources.ApplyResources(this.chDoName, "chDoName");
            // 
            // chDoContact
            // 
            resources.ApplyResources(this.chDoContact, "chDoContact");
            // 
            // chDoFunction
            // 
            resources.ApplyResources(this.chDoFunction, "chDoFunction");
            // 
            // lvDI
            // 
            this.lvDI.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chDiName,
            this.chDiContact,
            this.chDiFunction});
            resources.ApplyResources(this.lvDI, "lvDI");
            this.lvDI.GridLines = true;
            this.lvDI.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvDI.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvDI.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvDI.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvDI.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvDI.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvDI.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvDI.Items5"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvDI.Items6"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvDI.Items7"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvDI.Items8")))});
            this.lvDI.Name = "lvDI";
            this.lvDI.UseCompatibleStateImageBehavior = false;
            this.lvDI.View = System.Windows.Forms.View.Details;
            // 
            // chDiName
            // 
            resources.ApplyResources(this.chDiName, "chDiName");
            // 
            // chDiContact
            // 
            resources.ApplyResources(this.chDiContact, "chDiContact");
            // 
            // chDiFunction
            // 
            resources.ApplyResources(this.chDiFunction, "chDiFunction");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "DigitalIOForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DigitalIOForm_FormClosing);
            this.Resize += new System.EventHandler(this.DigitalIOForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.dgvDo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDI)).EndInit();
            this.diGroupBox.ResumeLayout(false);
            this.doGroupBox.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Controls created by InitializeComponent; dgvDI and dgvDo make up the grid page, and lvDI
        /// and lvDO the settings page.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvDo;
        private System.Windows.Forms.DataGridView dgvDI;
        private System.Windows.Forms.Button editDOButton;
        private System.Windows.Forms.Button editDIButton;
        private System.Windows.Forms.Button diApplyButton;
        private System.Windows.Forms.Button doApplyButton;
        private System.Windows.Forms.GroupBox diGroupBox;
        private System.Windows.Forms.GroupBox doGroupBox;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private ServoUI.Custom.ListViewEx lvDI;
        private System.Windows.Forms.ColumnHeader chDiName;
        private System.Windows.Forms.ColumnHeader chDiFunction;
        private ServoUI.Custom.ListViewEx lvDO;
        private System.Windows.Forms.ColumnHeader chDoName;
        private System.Windows.Forms.ColumnHeader chDoContact;
        private System.Windows.Forms.ColumnHeader chDoFunction;
        private System.Windows.Forms.ColumnHeader chDiContact;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Label lblDO;
        private System.Windows.Forms.Label lblDI;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripBtnRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripComboBox cmbExecMode;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
#endregion
    }
}
