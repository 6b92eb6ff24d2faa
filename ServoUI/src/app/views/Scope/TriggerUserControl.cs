/*
 * Builds a trigger setup panel for the scope view: a list view with one row per on-screen signal
 * and Start, Stop and Duration columns, where clicking a cell floats an editor over it.
 * initialize() must run after construction: it fills the enabled-condition map, then builds
 * columns, header check boxes, rows and radio buttons, then the two hidden editors, which take
 * their height from an existing row. Every edit is committed by m_listViewEx1_MouseClick, which
 * focus, key and check box events also call with null arguments to write the open editor's value
 * back into its cell text. GetTriggerInfo reads those cell texts for the checked signal row and
 * parses them into a TriggerInfo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServoUI.Custom;

namespace ServoUI.app.views.Scope
{
    public partial class TriggerUserControl : UserControl
    {
        // Conditions that control related function enabling 
        private const int START_CONDITOIN_ID = 1;
        /// <summary>
        /// These ids equal the ConditionExpression values, and so also the list view column indices
        /// and the m_dictConditionEnabled keys: Start is 1, Stop 2 and Duration 3.
        /// </summary>
        private const int STOP_CONDITION_ID = 2;
        private const int DURATION_CONDITION_ID = 3;

        /// <summary>
        /// Floating editor for Start and Stop cells, made of an operator combo box plus a double
        /// text box; its Tag holds the ListViewSubItem being edited, so the commit step knows where
        /// to write.
        /// </summary>
        private UserControl m_condition1Control = null;
        /// <summary>
        /// Floating editor for Duration cells, holding a single unsigned integer text box; its Tag
        /// likewise holds the target sub item.
        /// </summary>
        private UserControl m_condition2Control = null;
        private ComboBox m_conditionComboBox = null;
        private TextBoxEx m_condition1TextBox = null;
        private TextBoxEx m_condition2TextBox = null;

        /// <summary>
        /// Keyed by column index (0 Signal, 1 Start, 2 Stop, 3 Duration); a false entry blocks
        /// opening an editor in that column and makes GetTriggerInfo ignore that column.
        /// </summary>
        private Dictionary<int, bool> m_dictConditionEnabled = null;
        /// <summary>
        /// Header caption drawn over the first column, since every column header itself holds only
        /// a space.
        /// </summary>
        private Label _signalLabel = new Label();
        /// <summary>
        /// Sum of the item heights plus the header height, used to size the list view so all rows
        /// show without scrolling.
        /// </summary>
        private int m_listViewHeight = 0;
        /// <summary>
        /// Start, Stop and Duration header check boxes, in that order; conditionCheckBoxChanged
        /// relies on index 1 being Stop and index 2 being Duration.
        /// </summary>
        private List<CheckBox> m_chkConditionList = null;

        /// <summary>
        /// One radio per row, in row order; the checked one selects the signal row that
        /// GetTriggerInfo reads, and its Tag is the row index.
        /// </summary>
        private List<RadioButton> m_signalRadioButtonList = null;

        private Color _headerBackColor = Color.FromArgb(70, 112, 130);
        private Color _headerForeColor = Color.White;
        private Color _headerEnabledColor = Color.Yellow;
        /// <summary>
        /// Set just before a radio is checked from code, so that radio's CheckedChanged handler
        /// skips the commit that would hide the editor just opened; the handler clears the flag
        /// again.
        /// </summary>
        private bool m_bCheckedByAssign = false;

        /// <summary>
        /// The values double as list view column indices.
        /// </summary>
        public enum ConditionExpression
        {
            Signal,
            Start,
            Stop,
            Duration
        }

        /// <summary>
        /// Rise is produced from a "&gt;=" cell and Fall from a "&lt;=" cell; None means there is
        /// no usable condition.
        /// </summary>
        public enum ConditionExpressionType
        {
            None,
            Rise,
            Fall
        }

        public class ConditionInfo
        {
            public ConditionExpressionType Type;
            public double Value;
        }

        /// <summary>
        /// Result of GetTriggerInfo. The condition objects stay null unless the trigger is enabled
        /// and a signal row is checked, and Duration is the number before " sec" in the Duration
        /// cell, or 0.
        /// </summary>
        public struct TriggerInfo
        {
            public bool Enabled;
            public int SignalIndex;
            public ConditionInfo StartConditionInfo;
            public ConditionInfo StopConditionInfo;
            public int Duration;
        }

        public TriggerUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called once after construction. The map is filled first because
        /// InitializeListView reads it for the header check box states, and the editors are built
        /// last because they take their height from the first row.
        /// </summary>
        public void initialize()
        {
            m_dictConditionEnabled = new Dictionary<int, bool>()
            {
                {(int)ConditionExpression.Signal, true},
                {START_CONDITOIN_ID ,   true},      //default only START is enabled
                {STOP_CONDITION_ID,     false},     //STOP and DURATION exclude each other
                {DURATION_CONDITION_ID, false},
            };

            InitializeListView();

            initConditionDialog();
        }

        /// <summary>
        /// Builds the four columns, overlays the header check boxes and the Signal label on the
        /// header row, adds one row with a radio per on-screen channel, then sizes the list view to
        /// show every row and column.
        /// </summary>
        private void InitializeListView()
        {
            m_signalRadioButtonList = new List<RadioButton>();

            //add columns : SignalRadioButtonControl/StartControl/StopControl/DurationControl
            m_listViewEx1.Columns.Add(" ", 400);    //Empty header
            m_listViewEx1.Columns.Add(" ", 150);
            m_listViewEx1.Columns.Add(" ", 150);
            m_listViewEx1.Columns.Add(" ", 100);

            m_chkConditionList = new List<CheckBox>();

            //initialize header checkboxes
            for (int cond = (int)ConditionExpression.Start; cond <= (int)ConditionExpression.Duration; cond++)
            {
                // Checked is set in the initializer before CheckedChanged is hooked, so the
                // initial state raises no handler; with the default map only Start begins checked
                // and yellow.
                var chkBox = new CheckBox
                {
                    Name = "chk" + Enum.GetName(typeof(ConditionExpression), cond),
                    Text = Enum.GetName(typeof(ConditionExpression), cond),
                    BackColor = _headerBackColor,
                    ForeColor = m_dictConditionEnabled[cond] ? _headerEnabledColor : _headerForeColor,
                    AutoSize = true,
                    Checked = m_dictConditionEnabled[cond],
                    Font = PageManager.GetInst().GetCurrentFont()
                };

                m_chkConditionList.Add(chkBox);

                chkBox.CheckedChanged += new EventHandler(conditionCheckBoxChanged);
            }

            //add header controls
            this.Controls.AddRange(m_chkConditionList.ToArray());
            this.Controls.Add(_signalLabel);

            //initialize columns
            int accWidth = 0;
            int chkColumnIdx = 0;

            _signalLabel.Text = PageManager.GetInst().GetMultiLanguageString("STRING_SIGNAL");
            _signalLabel.Location = new Point(m_listViewEx1.Location.X + 150, m_listViewEx1.Location.Y + 3);
            _signalLabel.ForeColor = _headerForeColor;
            _signalLabel.BackColor = _headerBackColor;
            _signalLabel.TextAlign = ContentAlignment.MiddleCenter;
            _signalLabel.BringToFront();


            // Places a check box at the left of every column except the first, using the running
            // width: with widths 400, 150, 150 and 100, the Start, Stop and Duration boxes land at
            // offsets 405, 555 and 705.
            foreach (ColumnHeader column in m_listViewEx1.Columns)
            {
                if (accWidth != 0)
                {
                    m_chkConditionList[chkColumnIdx].Location = new Point(m_listViewEx1.Location.X + accWidth + 5, m_listViewEx1.Location.Y + 4);
                    m_chkConditionList[chkColumnIdx].BringToFront();
                    chkColumnIdx++;
                }

                accWidth += column.Width;
            }

            // The four widths sum to 800, so the list view becomes 805 wide.
            m_listViewEx1.Width = accWidth + 5; //set list view width for each column length + 5
            m_listViewEx1.SetColumnHeaderColor(_headerBackColor, _headerForeColor); //set header background color

            m_listViewHeight = 0;


            // Each row starts with the placeholder "---" in its Start, Stop and Duration sub
            // items, which is the text the editors and GetTriggerInfo treat as no condition.
            for (int i = 0; i < UIConfiguration.MaxChannelNumberOnScreen; i++)
            {
                ListViewItem item = new ListViewItem()
                {
                    Font = PageManager.GetInst().GetCurrentFont(),
                    ForeColor = System.Drawing.Color.Black,
                    Text = "123"
                };
                item.SubItems.Add("---");
                item.SubItems.Add("---");
                item.SubItems.Add("---");

                m_listViewEx1.Items.Add(item);

                m_listViewHeight += m_listViewEx1.Items[i].Bounds.Height;

                //create radio button
                var radio = new RadioButton
                {
                    Name = i.ToString(),
                    Font = PageManager.GetInst().GetCurrentFont(),
                    Text = "Signal " + (i + 1).ToString(),
                    Tag = i
                };

                // Highlights the row of a checked radio and clears the highlight when it is
                // unchecked. When the user checks a radio, any open editor is committed; when
                // m_bCheckedByAssign is set, the commit is skipped and the flag is reset.
                radio.CheckedChanged += (object sender, EventArgs e) =>
                {
                    // The row index is read from the first character of the radio's Name, which
                    // was set to the row number above.
                    int idx = Convert.ToInt32(radio.Name.Substring(0,1));

                    if (radio.Checked)
                    {
                        m_listViewEx1.Items[idx].BackColor = Color.SkyBlue;
                        radio.BackColor = Color.SkyBlue;
                        if (!m_bCheckedByAssign)
                            conditionDlgLostFocus(sender, e);
                        else
                            m_bCheckedByAssign = false;
                    }
                    else
                    {
                        m_listViewEx1.Items[idx].BackColor = m_listViewEx1.BackColor;
                        radio.BackColor = m_listViewEx1.BackColor;
                    }
                };

                m_signalRadioButtonList.Add(radio);
                m_listViewEx1.AddEmbeddedControl(radio, 0, i);
            }

            // TopItem.Bounds.Top is the header height above the first row; adding it plus 5 pixels
            // lets every row show, since Scrollable is off.
            m_listViewHeight += m_listViewEx1.TopItem.Bounds.Top + 5;

            m_listViewEx1.Height = m_listViewHeight;

            //Column width dragging is prohibited
            m_listViewEx1.ColumnWidthChanging += (object sender, ColumnWidthChangingEventArgs e) =>
            {
                // Cancelling the change and restoring the old width keeps the header check boxes
                // and editor positions aligned, since they are computed from fixed column widths.
                e.Cancel = true;
                e.NewWidth = m_listViewEx1.Columns[e.ColumnIndex].Width;
            };

            //help text
            rtbHelp.Location = new Point(m_listViewEx1.Location.X + m_listViewEx1.Width + 10, m_listViewEx1.Location.Y);
        }

        /// <summary>
        /// Builds the two hidden floating editors once as children of this control;
        /// m_listViewEx1_MouseClick later sizes, positions, fills and shows them over a clicked
        /// cell.
        /// </summary>
        private void initConditionDialog()
        {
            // rowHeight comes from the first row, so when there are no rows no editors are
            // created.
            if (m_listViewEx1.Items.Count == 0)
                return;

            #region 判斷控制項
            int rowHeight = m_listViewEx1.GetItemRect(0).Height;
            /*********************************模板1**********************************/
            //1.Compare Cndition
            m_condition1Control = new UserControl();
            m_conditionComboBox = new ComboBox();
            m_condition1TextBox = new TextBoxEx();
            m_condition1TextBox.UserInputType = TextBoxEx.TextBoxType.TYPE_DOUBLE;

            //初始化Combox選項
            m_conditionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_conditionComboBox.Font = PageManager.GetInst().GetCurrentFont();
            m_conditionComboBox.Items.Add("---");
            m_conditionComboBox.Items.Add(">=");
            m_conditionComboBox.Items.Add("<=");
            int maxWidth = 0;
            int iTemp = 0;
            //取適當寬度
            foreach (var it in m_conditionComboBox.Items)
            {
                // Measures each operator string in the combo box's font so the combo box is only
                // as wide as its longest entry plus one row height.
                iTemp = TextRenderer.MeasureText(it.ToString(), m_conditionComboBox.Font).Width;
                if (iTemp > maxWidth) maxWidth = iTemp;
            }

            maxWidth += rowHeight;  //rowHeight當作下拉選單的buffer寬度
            #endregion

            m_conditionComboBox.Size = new Size(maxWidth, rowHeight);
            m_conditionComboBox.Location = new Point(0, 0);
            // Index 0 is "---", so a fresh editor starts with no operator and a disabled value
            // box.
            m_conditionComboBox.SelectedIndex = 0;

            m_condition1Control.Controls.Add(m_conditionComboBox);

            //條件判斷更換動作
            m_conditionComboBox.SelectedIndexChanged += (object sender, EventArgs e) =>
            {
                // A value can be typed only once an operator other than "---" is chosen.
                if(m_conditionComboBox.SelectedItem.Equals("---"))
                    m_condition1TextBox.Enabled = false;
                else 
                    m_condition1TextBox.Enabled = true;
            };

            // Leaving the combo box moves focus to the value box when it can take input; otherwise
            // the edit is committed and the editor is hidden.
            m_conditionComboBox.LostFocus += (object sender, EventArgs e) =>
            {
                if (m_condition1TextBox.Enabled)
                    m_condition1TextBox.Focus();
                else
                    m_listViewEx1_MouseClick(null, null);
            };

            // Escape first restores the cell's previous operator and value, then commits, so the
            // cell text ends unchanged.
            m_conditionComboBox.KeyDown += (object sender, KeyEventArgs e) =>
            {
                if (e.KeyCode == Keys.Escape)
                {
                    condition1ControlRollback();
                    m_listViewEx1_MouseClick(null, null);
                }
            };

            m_condition1TextBox.Height = rowHeight;
            m_condition1TextBox.Location = new Point(maxWidth, 0);
            m_condition1TextBox.Font = PageManager.GetInst().GetCurrentFont();  //主要的用來判斷數值的TextBoxEx
            m_condition1TextBox.Enabled = false;
            // Losing focus commits the edit, so clicking anywhere else finishes editing.
            m_condition1TextBox.LostFocus += (object sender, EventArgs e) =>
            {
                m_listViewEx1_MouseClick(null, null);
            };
            m_condition1TextBox.KeyDown += (object sender, KeyEventArgs e) =>
            {
                // Return commits the typed value; Escape first rolls back to the cell's text and
                // then commits.
                if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
                {
                    if (e.KeyCode == Keys.Escape)
                        condition1ControlRollback();
                    m_listViewEx1_MouseClick(null, null);
                }
            };

            m_condition1Control.Controls.Add(m_condition1TextBox);
            m_condition1Control.Size = new Size(100, rowHeight);
            // Keeps the value box filling the width to the right of the combo box whenever the
            // editor is resized to a column width.
            m_condition1Control.SizeChanged += (object sender, EventArgs e) =>
            {
                m_condition1TextBox.Width = m_condition1Control.Width - m_conditionComboBox.Width;
            };
            
            /*********************************模板2**********************************/
            //2.Duration
            m_condition2Control = new UserControl();
            m_condition2TextBox = new TextBoxEx();
            // Duration accepts only unsigned integers, and its text box spans the Duration column.
            m_condition2TextBox.UserInputType = TextBoxEx.TextBoxType.TYPE_UINT32;
            m_condition2TextBox.Width = m_listViewEx1.Columns[3].Width;

            m_condition2TextBox.Height = rowHeight;
            m_condition2TextBox.Location = new Point(0, 0);
            // Return and Escape both commit here; there is no rollback for Duration, so Escape
            // keeps the typed value.
            m_condition2TextBox.KeyDown += (object sender, KeyEventArgs e) =>
            {
                if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
                {
                    m_listViewEx1_MouseClick(null, null);
                }
            };
            m_condition2TextBox.LostFocus += (object sender, EventArgs e) =>
            {
                m_listViewEx1_MouseClick(null, null);
            };

            m_condition2Control.Controls.Add(m_condition2TextBox);

            // Both editors start hidden and are shown only over a clicked cell in an enabled
            // column.
            this.Controls.Add(m_condition1Control);
            this.Controls.Add(m_condition2Control);
            m_condition1Control.Hide();
            m_condition2Control.Hide();
        }

        /// <summary>
        /// Resets the Start/Stop editor from the text of the cell in its Tag. Text containing "---"
        /// clears it; otherwise the part before the first space becomes the operator and the rest
        /// the value, so "&gt;= 2.5" gives "&gt;=" and "2.5".
        /// </summary>
        private void condition1ControlRollback()
        {
            if (m_condition1Control.Tag != null &&
                m_condition1Control.Tag is ListViewItem.ListViewSubItem)
            {
                string itemText = (m_condition1Control.Tag as ListViewItem.ListViewSubItem).Text;
                //=="---"     or         "> 123"
                if (itemText.Contains("---"))
                {
                    m_conditionComboBox.SelectedItem = "---";
                    m_condition1TextBox.Text = string.Empty;
                }
                else
                {
                    m_conditionComboBox.SelectedItem = itemText.Substring(0, itemText.IndexOf(" "));
                    m_condition1TextBox.Text = itemText.Substring(itemText.IndexOf(" ") + 1);
                }
            }
        }

        /// <summary>
        /// Serves both as the list view's click handler and as the commit routine: called with null
        /// arguments, it only hides any visible editor and writes its value into the tagged cell.
        /// The designer wires it to both MouseDown and MouseClick, so one click runs it twice, and
        /// the second pass commits and then reopens the same cell.
        /// </summary>
        private void m_listViewEx1_MouseClick(object sender, MouseEventArgs e)
        {
            if (m_condition1Control.Visible)
            {
                m_condition1Control.Hide();
                if (m_condition1Control.Tag != null)
                {
                    if (m_condition1Control.Tag is ListViewItem.ListViewSubItem)
                    {
                        ListViewItem.ListViewSubItem tagItem = (m_condition1Control.Tag as ListViewItem.ListViewSubItem);
                        double samp = 0;
                        // Writes back "---" when no operator is chosen, "--- (Invalid)" when the
                        // value is not a double, and otherwise the operator, a space and the
                        // value, so ">=" with "2.5" gives ">= 2.5".
                        if (m_conditionComboBox.SelectedItem.Equals("---"))
                            tagItem.Text = "---";
                        else if (!double.TryParse(m_condition1TextBox.Text, out samp))
                            tagItem.Text = "--- (Invalid)";
                        else
                            tagItem.Text = m_conditionComboBox.SelectedItem.ToString() + " " +
                                            (m_condition1TextBox.Text == string.Empty ? "0" : m_condition1TextBox.Text);
                    }
                }

            }
            if (m_condition2Control.Visible)
            {
                m_condition2Control.Hide();
                //Excute
                if (m_condition2Control.Tag != null)
                {
                    if (m_condition2Control.Tag is ListViewItem.ListViewSubItem)
                    {
                        ListViewItem.ListViewSubItem tagItem = (m_condition2Control.Tag as ListViewItem.ListViewSubItem);
                        // An empty box gives "---"; otherwise the text gets a " sec" suffix, so
                        // "10" becomes "10 sec", which GetTriggerInfo later cuts at the space.
                        if (m_condition2TextBox.Text == string.Empty || m_condition2TextBox.Text.Contains("---"))
                            tagItem.Text = "---";
                        else
                            tagItem.Text = m_condition2TextBox.Text + " sec";
                    }
                }
            }

            // Only a real mouse event opens an editor; a call with null arguments stops after
            // committing.
            if (e != null)
            {
                ListViewHitTestInfo info = m_listViewEx1.HitTest(e.X, e.Y);
                if (info.Item != null)
                {
                    int rowIdx = info.Item.Index;
                    // colIdx is the clicked column: 0 Signal, 1 Start, 2 Stop, 3 Duration.
                    int colIdx = info.Item.SubItems.IndexOf(info.SubItem);
                    // Rows whose radio was disabled by UpdateSignalInfo cannot be edited.
                    if (!m_signalRadioButtonList[rowIdx].Enabled)
                        return;

                    for (var cond = (int)ConditionExpression.Start; cond <= (int)ConditionExpression.Duration; cond++)
                    {
                        // Opens an editor only when the clicked column is a condition column whose
                        // header check box is on; column 0 matches no condition and opens nothing.
                        if (colIdx == cond && m_dictConditionEnabled[cond])
                        {
                            UserControl activeControl = colIdx == (int)ConditionExpression.Duration ? m_condition2Control : m_condition1Control;

                            #region Set Location
                            int xPos = 0;
                            // The x offset is the sum of the preceding column widths, so a Stop
                            // cell (column 2) starts at 400 + 150 = 550, plus a 2-pixel inset.
                            for (int i = 0; i < colIdx; i++)
                            {
                                xPos += m_listViewEx1.Columns[i].Width;
                            }

                            // Both editors take their height from m_condition1Control, which was
                            // given the row height in initConditionDialog.
                            activeControl.Size = new Size(m_listViewEx1.Columns[colIdx].Width, m_condition1Control.Height);
                            activeControl.Location = new Point(m_listViewEx1.Location.X + xPos + 2,
                                m_listViewEx1.Location.Y + m_listViewEx1.GetItemRect(rowIdx).Y + 2);
                            #endregion

                            // The sub item becomes the write-back target for the next commit and
                            // for rollback.
                            activeControl.Tag = info.Item.SubItems[colIdx];

                            #region Update Control according to info.Text
                            string subItemText = info.Item.SubItems[colIdx].Text;

                            if (colIdx != (int)ConditionExpression.Duration)
                            {
                                if (subItemText.Equals("---"))
                                {
                                    m_conditionComboBox.SelectedIndex = 0;
                                    m_condition1TextBox.Text = string.Empty;
                                }
                                else
                                {
                                    // Selects the operator whose text equals the first two
                                    // characters of the cell: index 1 for ">=" and index 2 for
                                    // "<=".
                                    for (int i = 1; i <= 2; i++)
                                    {
                                        if (subItemText.Substring(0, 2).Equals(m_conditionComboBox.Items[i].ToString()))
                                            m_conditionComboBox.SelectedIndex = i;
                                    }
                                }
                                m_conditionComboBox.Focus();

                                // The value starts after the operator and its space, so "<= -3"
                                // gives "-3". For "---" the result is empty, and for "---
                                // (Invalid)" it is " (Invalid)", which is cleared below.
                                m_condition1TextBox.Text = subItemText.Substring(3);
                                if (m_condition1TextBox.Text.Contains("Invalid"))
                                    m_condition1TextBox.Text = string.Empty;
                            }
                            else
                            {
                                // A Duration cell reads like "10 sec", so the number before the
                                // first space is loaded.
                                if (subItemText.Equals("---"))
                                    m_condition2TextBox.Text = string.Empty;
                                else
                                    m_condition2TextBox.Text = subItemText.Substring(0, subItemText.IndexOf(" "));
                                m_condition2TextBox.Focus();
                            }
                            #endregion

                            //Open and bring control to front (ex start.. textbox)    
                            activeControl.BringToFront();
                            activeControl.Show();

                            //save and change controllers' index
                            if (!m_signalRadioButtonList[rowIdx].Checked && m_signalRadioButtonList[rowIdx].Enabled) 
                            {
                                // The flag tells the radio handler not to commit, since a commit
                                // would hide the editor just shown; checking the radio also
                                // selects this row as the trigger signal.
                                m_bCheckedByAssign = true;
                                m_signalRadioButtonList[rowIdx].Checked = true;
                            }

                            break;
                        }
                    }
                }

            }
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Used by the enable-trigger check box, this control's Click and the radio handler to
        /// commit and hide any open editor without opening another.
        /// </summary>
        private void conditionDlgLostFocus(object sender, EventArgs e)
        {
            m_listViewEx1_MouseClick(null, null);
        }

        /// <summary>
        /// Commits any open edit first, then recolours the header box and updates
        /// m_dictConditionEnabled. Stop and Duration exclude each other, so checking one unchecks
        /// the other's box, which raises this handler again to clear that entry. Start is
        /// independent. Cell texts in a disabled column are kept.
        /// </summary>
        private void conditionCheckBoxChanged(object sender, EventArgs e)
        {
            m_listViewEx1_MouseClick(null, null);

            var updChk = sender as CheckBox;

            updChk.ForeColor = updChk.Checked ? _headerEnabledColor : _headerForeColor;

            if (updChk.Name.Contains("Stop"))
            {
                m_dictConditionEnabled[STOP_CONDITION_ID] = updChk.Checked;

                if (updChk.Checked) //when STOP is enabled, DURATION is disabled
                {
                    m_dictConditionEnabled[DURATION_CONDITION_ID] = false;
                    m_chkConditionList[2].Checked = false;
                }
            }
            else if (updChk.Name.Contains("Duration"))
            {
                m_dictConditionEnabled[DURATION_CONDITION_ID] = updChk.Checked;

                if (updChk.Checked)
                {
                    m_dictConditionEnabled[STOP_CONDITION_ID] = false;
                    m_chkConditionList[1].Checked = false;
                }
            }
            else if (updChk.Name.Contains("Start"))
            {
                m_dictConditionEnabled[START_CONDITOIN_ID] = updChk.Checked;
            }
        }

        /// <summary>
        /// All controller triggers interfaces using this function
        /// </summary>
        public TriggerInfo GetTriggerInfo()
        {
            // Commits an open editor first, so a value still being typed is included in the
            // result.
            m_listViewEx1_MouseClick(null, null);

            //有一個function啟動就將該function以及選中的index回傳
            var triggerInfo = new TriggerInfo();
            triggerInfo.Enabled = TriggerCheckBox.Checked;

            if (triggerInfo.Enabled)
            {
                // The first checked radio picks the row; with none checked, the trigger is
                // reported as disabled.
                var signalRadioButton = m_signalRadioButtonList.Find(x => x.Checked == true);
                if (signalRadioButton != null)
                {
                    triggerInfo.StartConditionInfo = new ConditionInfo();
                    triggerInfo.StopConditionInfo = new ConditionInfo();
                    triggerInfo.SignalIndex = (int)signalRadioButton.Tag;


                    ConditionInfo condition = null;

                    //save into parameters by it's name
                    for (int cond = START_CONDITOIN_ID; cond <= STOP_CONDITION_ID; cond++)
                    {
                        // The loop covers columns 1 and 2 only: Start fills StartConditionInfo,
                        // Stop fills StopConditionInfo, and a disabled column gives None.
                        condition = (cond == START_CONDITOIN_ID) ? triggerInfo.StartConditionInfo : triggerInfo.StopConditionInfo;
                        
                        if (m_dictConditionEnabled[cond])
                        {
                            string excuteInfo = m_listViewEx1.Items[triggerInfo.SignalIndex].SubItems[cond].Text;
                            if (excuteInfo.Equals("---"))
                            {
                                condition.Type = ConditionExpressionType.None;
                            }
                            else
                            {
                                // The value is the text after the first space and the operator is
                                // its first two characters, so "<= -3" gives Fall with Value -3
                                // and ">= 2.5" gives Rise with 2.5; "--- (Invalid)" fails the
                                // parse.
                                double value = 0;
                                // If parsing fails, value stays 0 and the condition is reported
                                // as None.
                                if (!double.TryParse(excuteInfo.Split(' ')[1], out value))
                                {
                                    Console.WriteLine("Not valid");
                                    condition.Type = ConditionExpressionType.None;
                                }
                                else if (excuteInfo.Substring(0, 2).Equals(">="))
                                {
                                    condition.Type = ConditionExpressionType.Rise;
                                    condition.Value = value;
                                }
                                else
                                {
                                    condition.Type = ConditionExpressionType.Fall;
                                    condition.Value = value;
                                }
                            }
                        }
                        else
                        {
                            condition.Type = ConditionExpressionType.None;
                        }
                    }

                    //durantion controller
                    if (m_dictConditionEnabled[DURATION_CONDITION_ID])
                    {
                        // Stays 0 for "---" or for text that does not parse; when Duration is
                        // disabled, Duration keeps the struct default of 0.
                        int duration = 0;
                        string duraInfo = m_listViewEx1.Items[triggerInfo.SignalIndex].SubItems[3].Text;

                        //if text is not none
                        if (!duraInfo.Equals("---"))
                        {
                            // Takes the number before the first space of text like "10 sec"; if
                            // that number does not fit in an int, TryParse leaves duration at 0.
                            int.TryParse(duraInfo.Substring(0, duraInfo.IndexOf(' ')), out duration);
                        }

                        triggerInfo.Duration = duration;
                    }

                }
                else
                {
                    triggerInfo.Enabled = false;
                }

            }

            return triggerInfo;
        }

        /// <summary>
        /// This method will be called when OK button in SelectSigDlg pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> signal names and which signal is checked </param>
        public void UpdateSignalInfo(object sender, SignalInfoChangedEventArgs e)
        {
            // Walks the supplied lists by index, so they must not be longer than the radio list. A
            // checked entry with a real name labels and enables its row; any other entry restores
            // the default label, disables the radio and unchecks it, which clears the row
            // highlight and blocks editing.
            for (int iSigNo = 0; iSigNo < e.lSignalChecked.Count; iSigNo++)
            {
                if (e.lSignalChecked[iSigNo] && !e.lSignalName[iSigNo].Equals("No Signal Selected"))
                {
                    m_signalRadioButtonList[iSigNo].Text = e.lSignalName[iSigNo];
                    m_signalRadioButtonList[iSigNo].Enabled = true;
                }
                else
                {
                    m_signalRadioButtonList[iSigNo].Text = string.Format("Signal {0}", iSigNo + 1);  //return to default value
                    m_signalRadioButtonList[iSigNo].Enabled = false;
                    m_signalRadioButtonList[iSigNo].Checked = false;
                }
            }
        }

        /// <summary>
        /// Adjust Localization
        /// </summary>
        public void RefreshLanguage()
        {
            // Texts come from PageManager's language strings, and fonts switch to the current font
            // family at size 10; the check boxes' Name values, not their texts, identify each
            // condition.
            TriggerCheckBox.Text = PageManager.GetInst().GetMultiLanguageString("STRING_ENABLE_TRIGGER");
            TriggerCheckBox.Font = new Font(PageManager.GetInst().GetCurrentFont().Name, 10);

            _signalLabel.Text = PageManager.GetInst().GetMultiLanguageString("STRING_SIGNAL");
            _signalLabel.Font = new Font(PageManager.GetInst().GetCurrentFont().Name, 10);

            foreach (CheckBox chk in m_chkConditionList)
            {
                if (chk.Name.Contains("Start"))
                    chk.Text = PageManager.GetInst().GetMultiLanguageString("STRING_START");
                else if (chk.Name.Contains("Stop"))
                    chk.Text = PageManager.GetInst().GetMultiLanguageString("STRING_STOP");
                else if (chk.Name.Contains("Duration"))
                    chk.Text = PageManager.GetInst().GetMultiLanguageString("STRING_DURATION");
                chk.Font = new Font(PageManager.GetInst().GetCurrentFont().Name, 10);
            }

            this.Refresh();
        }

    }
}
