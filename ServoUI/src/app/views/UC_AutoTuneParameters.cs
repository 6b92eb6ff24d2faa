/*
 * Shows auto-tuning results as a three-column ListView of parameter name, current value and
 * estimate, and lets the user edit estimates in place and write them to the servo.
 * initializeListViewItem fills the rows from a name list, sizes the list and button, and creates
 * the floating EditTextControl, which the mouse handlers, ChangeMode and the write button rely on.
 * MouseUp on an estimate cell lays the edit box over it; MouseDown elsewhere, ChangeMode or moving
 * with the arrow and Enter keys copies the box text back into the cell. btnWrite_Click sends
 * name/estimate pairs to PageManager.SaveParameter, then moves estimates into the current column
 * and resets them to "-".
 */
using System.Windows.Forms;
using System.Collections.Generic;
using Timer = System.Threading.Timer;
using static ServoAPI.app.models.DataStructure;
using System.Threading;
using System;
using ServoUI.Custom;
using System.Drawing;
using ServoAPI.app.models;




namespace ServoUI.app.views
{
    public class UC_AutoTuneParameters : UserControlBase
    {

        public enum ButtonType
        {
            WRITE_BUTTON,
            NEXT_BUTTON
        }

        /// <summary>
        /// Marks that no row is being edited; moveEditTextControl ignores key moves while
        /// CurrentRowIndex holds it.
        /// </summary>
        private const int INVALID_ROW_INDEX = 255;

        EditTextControl m_editTextControl;

        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.ToolTip toolTipRange;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Wraps a TextBoxEx that always fills the control and reports navigation keys through
        /// TextDownUp.
        /// </summary>
        class EditTextControl : UserControl
        {
            /// <summary>
            /// Called with true for Enter or Down (next row) and false for Up (previous row).
            /// </summary>
            public Action<bool> TextDownUp;
            public ToolTip RangeToolTip
            {
                get { return m_rangeToolTip; }
                // Assigning a tooltip also installs the custom draw and sizing handlers on it.
                set
                {
                    m_rangeToolTip = value;
                    initializeToolTip(value);
                }
            }
            public String RangeText
            {
                get { return m_rangeText; }
                // Attaches the range text to the text box through the tooltip, if one has been
                // set.
                set
                {
                    m_rangeText = value;
                    if(RangeToolTip != null)
                        RangeToolTip.SetToolTip(m_txtEdit, value);
                }
            }

            private ToolTip m_rangeToolTip = null;
            private String m_rangeText = String.Empty;

            public ListViewItem.ListViewSubItem CurListViewSubItem { get; set; }
            /// <summary>
            /// Index of the row being edited, or INVALID_ROW_INDEX when the box is closed.
            /// </summary>
            public int CurrentRowIndex = INVALID_ROW_INDEX;
            TextBoxEx m_txtEdit;

            public EditTextControl()
            {
                initialize();
            }
            private void initialize()
            {
                m_txtEdit = new TextBoxEx();
                m_txtEdit.UserInputType = TextBoxEx.TextBoxType.TYPE_UINT32;
                m_txtEdit.InvalidString = "-";
                m_txtEdit.BackColor = System.Drawing.Color.LightGreen;
                m_txtEdit.Location = new Point(0, 0);
                m_txtEdit.TextAlign = HorizontalAlignment.Center;
                // Matches the control's size; the Resize handler below keeps it matched.
                m_txtEdit.Size = Size;

                m_txtEdit.KeyDown += (sender, e) =>
                {
                    if (e.KeyCode == Keys.Return)
                    {
                        if (TextDownUp != null)
                            TextDownUp(true);
                    }
                    else if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
                    {
                        if (TextDownUp != null)
                            TextDownUp(e.KeyCode == Keys.Down ? true : false);
                    }
                };

                Resize += (sender, e) =>
                    {
                        m_txtEdit.Size = Size;
                    };
                Controls.Add(m_txtEdit);
            }
            /// <summary>
            /// Switches the tooltip to owner drawing: Draw paints title plus text centred in
            /// Calibri 9, and Popup sizes the tip from the same font.
            /// </summary>
            private void initializeToolTip(ToolTip toolTip)
            {
                if (toolTip == null) return;

                toolTip.OwnerDraw = true;
                toolTip.Draw += (sender, e) =>
                    {
                        Rectangle bc = e.Bounds;

                        // Set up the ToolTip text.
                        DrawToolTipEventArgs v = new DrawToolTipEventArgs(e.Graphics,
                            e.AssociatedWindow, e.AssociatedControl, bc,
                            toolTip.ToolTipTitle + e.ToolTipText, toolTip.BackColor, toolTip.ForeColor,
                            new System.Drawing.Font("Calibri", 9f, FontStyle.Regular));
                        // Draw the standard background.
                        v.DrawBackground();

                        // Draw the standard border.  If you
                        // do not draw the border, you won't
                        // see it.
                        v.DrawBorder();

                        // Draw the custom text.
                        // The text is drawn in the center of the ToolTip.
                        v.DrawText(TextFormatFlags.HorizontalCenter | TextFormatFlags.NoFullWidthCharacterBreak |
                        TextFormatFlags.VerticalCenter);
                    };

                toolTip.Popup += (sender, e) =>
                    {
                        // The size is measured from the title and m_rangeText, then padded by 5
                        // pixels each way.
                        e.ToolTipSize = TextRenderer.MeasureText(toolTip.ToolTipTitle + m_rangeText,
                                new System.Drawing.Font("Calibri", 9f, FontStyle.Regular));
                        e.ToolTipSize = new Size(e.ToolTipSize.Width + 5, e.ToolTipSize.Height + 5);
                    };
            }

            /// <summary>
            /// Selecting all the text lets the user's first keystroke replace it.
            /// </summary>
            public void SetText(String txt)
            {
                m_txtEdit.Text = txt;
                m_txtEdit.Select();
                m_txtEdit.SelectAll();
            }

            public String GetText()
            {
                return m_txtEdit.Text;
            }
        }

        #region constructor
        public UC_AutoTuneParameters()
        {
            InitializeComponent();
        }
        #endregion

        #region member methods
        /// <summary>
        /// Only WRITE_BUTTON has an effect, and it changes Enabled rather than Visible; NEXT_BUTTON
        /// is ignored.
        /// </summary>
        public void SetButtonVisible(ButtonType type, bool isVisible)
        {
            switch (type)
            {
                case ButtonType.WRITE_BUTTON:
                    btnWrite.Enabled = isVisible;
                    break;
                case ButtonType.NEXT_BUTTON:
                    break;
                default:
                    break;
            }
        }

        /**
         * 파라미터 체크리스트를 통해 리스트 뷰에 파라미터를 표시하기 위한 초기화 작업을 실행합니다.
         */
        public void initializeListViewItem(List<String> paramList)
        {
            // A null or empty list returns early and leaves the current rows in place.
            if (paramList == null || paramList.Count == 0) return;
            IsFixedLocation = true;
            listView1.Items.Clear();

            foreach (string paramName in paramList)
            {
                ListViewItem lvi = new ListViewItem(paramName);
                lvi.SubItems.AddRange(new string[] { "-", "-" });
                // The description array supplies the tooltip at index 1, the range text at index
                // 2, and the parts at 0 and 3 used in the range tag.
                string[] paramKor = PageManager.GetInst().GetParameterDescription(paramName);
                lvi.ToolTipText = paramKor[1];

                // The range is the text before the first ":" with quotes removed; it must contain
                // ":" and "..." or Substring throws.
                string range = paramKor[2].Substring(0, paramKor[2].IndexOf(":")).Replace("\"", string.Empty);

                int tildaIdx = range.IndexOf("...");
                string from = range.Substring(0, tildaIdx);
                string to = range.Substring(tildaIdx + 3);

                // For range "0...100" with parts X and Y this tag is "[X] 0~100Y ", shown later as
                // the edit box tooltip.
                lvi.SubItems[2].Tag = String.Format("[{0}] {1}~{2}{3} ", paramKor[0], from, to, paramKor[3]);
                listView1.Items.Add(lvi);
            }

            // List height is the first row's top plus one row height per item, so top 25, rows 17
            // and 10 items give 25 + 170 + 4 = 199.
            int height = listView1.TopItem.Bounds.Top;
            height += listView1.TopItem.Bounds.Height * listView1.Items.Count;

            height += 4; //남은 splitter 보정값

            listView1.Height = height;
            // The button sits right-aligned 5 pixels below the list, and the control grows to fit
            // both plus 10 pixels.
            btnWrite.Location = new Point(listView1.Right - btnWrite.Width, listView1.Bottom + 5);
            this.Size = new Size(this.Width, listView1.Top + listView1.Height + btnWrite.Height + 10);

            // The edit control is created after layout so its size matches the laid-out estimate
            // cell.
            initializeEditControl();
        }
        
        /// <summary>
        /// Builds a fresh hidden edit box on each call; it appears only when an estimate cell is
        /// clicked.
        /// </summary>
        private void initializeEditControl()
        {
            m_editTextControl = new EditTextControl();
            m_editTextControl.Size = listView1.Items[0].SubItems[2].Bounds.Size;

            m_editTextControl.TextDownUp += (isDown) => { moveEditTextControl(isDown); };

            Controls.Add(m_editTextControl);
            m_editTextControl.Visible = false;

            m_editTextControl.RangeToolTip = toolTipRange;
        }

        private void setEditText(String txtString)
        {
            m_editTextControl.Controls[0].Text = txtString;
            (m_editTextControl.Controls[0] as TextBoxEx).Select();
            (m_editTextControl.Controls[0] as TextBoxEx).SelectAll();
        }

        private String getEditText()
        {
            return m_editTextControl.Controls[0].Text;
        }

        /// <summary>
        /// Each row name must be a key in the dictionary, or the indexer throws; a null dictionary
        /// changes nothing.
        /// </summary>
        public void SetCurrentValue(Dictionary<String, double> dictCurrentValue)
        {
            if (dictCurrentValue != null)
            {
                foreach (ListViewItem lvi in listView1.Items)
                {
                    lvi.SubItems[1].Text = dictCurrentValue[lvi.SubItems[0].Text].ToString();
                }
            }
        }

        /**
         * 전달된 값을 각 파라미터의 추정치란에 표시합니다.
         */
        public void SetEstimationValue(Dictionary<String, double> dictEstimation)
        {
            // Rows with no estimate copy their current value into the estimate column; writing is
            // then enabled.
            foreach (ListViewItem lvi in listView1.Items)
            {
                if (dictEstimation.ContainsKey(lvi.SubItems[0].Text))
                    lvi.SubItems[2].Text = dictEstimation[lvi.SubItems[0].Text].ToString();
                else
                    lvi.SubItems[2].Text = lvi.SubItems[1].Text;
            }
            btnWrite.Enabled = true;
        }
        #endregion

        #region event handler
        /**
         * Write 버튼 클릭시 자동튜닝결과 화면에 나타난 추정치들로 서보 시스템에 파라미터를 설정합니다.
         */
        private void btnWrite_Click(object sender, EventArgs e)
        {
            // "-" in the first row's estimate means no estimates have been set.
            if (listView1.Items[0].SubItems[2].Text.Equals("-"))
            {
                MessageBox.Show("No data can be written");
                return;
            }

            // Commits any open edit box so the typed value is included in the write.
            ChangeMode();

            this.Cursor = Cursors.WaitCursor;
            List<ParameterCell> paramList = new List<ParameterCell>();
            foreach (ListViewItem lvi in listView1.Items)
            {
                // Values are sent as the text shown in the estimate column.
                paramList.Add(new ParameterCell(lvi.SubItems[0].Text, lvi.SubItems[2].Text));
            }
            ParameterWriteResult result = PageManager.GetInst().SaveParameter(paramList);
            if (result == ParameterWriteResult.Success)
            {
                MessageBox.Show(PageManager.GetInst().GetMultiLanguageString("STRING_SUCCESS"));
            }
            else
            {
                String errorString = PageManager.GetInst().GetMultiLanguageString("STRING_FAIL_TO_WRITE");
                if (result == ParameterWriteResult.Error_OverRange)
                {
                    errorString += PageManager.GetInst().GetMultiLanguageString("STRING_OVER_RANGE");
                }
                else
                {
                    errorString += PageManager.GetInst().GetMultiLanguageString("STRING_UNKNOWN_ERROR");
                }
                MessageBox.Show(errorString);
            }
            // Whether or not the write succeeded, the button is disabled, estimates move into the
            // current column and the estimate column resets to "-".
            btnWrite.Enabled = false;

            foreach (ListViewItem lvi in listView1.Items)
            {
                lvi.SubItems[1].Text = lvi.SubItems[2].Text;
                lvi.SubItems[2].Text = "-";
            }
            this.Cursor = Cursors.Default;

         

        }

        /**
         * 컨트롤의 크기가 변할 경우 호출됩니다.
         * 리스트뷰와 Write 버튼늘 중앙에 오게 배치합니다.
         */
        private void UC_AutoTuneParameters_SizeChanged(object sender, EventArgs e)
        {
            // Centres the list horizontally without changing its Top, then realigns the button
            // under it.
            listView1.Location = new Point((this.Width - listView1.Width) / 2, listView1.Top);
            btnWrite.Location = new Point(listView1.Right - btnWrite.Width, listView1.Bottom + 5);
        }

        /**
         * 리스트 뷰에 표시된 추정치 부분을 클릭했을 경우 호출됩니다.
         * 클릭한 부분에 사용자가 수정할 수 있는 텍스트박스를 표시합니다.
         */
        private void listView1_MouseUp(object sender, MouseEventArgs e)
        {
            // Opens the edit box over the clicked cell, but only for the estimate column.
            ListViewHitTestInfo info = listView1.HitTest(e.X, e.Y);

            ListViewItem.ListViewSubItem sub = info.SubItem;
            // VMATE-973 : 클릭한 하위아이템의 값이 2가 아닌 경우에는 동작을 막음
            if (sub == null || sub != info.Item.SubItems[2]) return;

            // The list border shifts its cells right, by 1 pixel for FixedSingle and 2 for
            // Fixed3D; other styles add none.
            int borderWidth = 0;
            switch (listView1.BorderStyle)
            {
                case BorderStyle.FixedSingle:
                    borderWidth = 1;
                    break;
                case BorderStyle.Fixed3D:
                    borderWidth = 2;
                    break;
            }

            int w = sub.Bounds.Width;
            int h = sub.Bounds.Height;

            // Subitem bounds are relative to the list, so the list's position is added to place
            // the box in this control's coordinates.
            int l = borderWidth + listView1.Left + sub.Bounds.Left;
            int t = listView1.Top + sub.Bounds.Top;

            m_editTextControl.CurListViewSubItem = sub;
            m_editTextControl.CurrentRowIndex = info.Item.Index;
            m_editTextControl.Location = new Point(l, t);
            m_editTextControl.Size = new Size(w, h);
            m_editTextControl.BringToFront();
            m_editTextControl.Show();
            // The cell's Tag, set in initializeListViewItem, must be non-null here; the tooltip
            // title is the parameter name.
            m_editTextControl.SetText(sub.Text);
            m_editTextControl.RangeText = sub.Tag.ToString();
            m_editTextControl.RangeToolTip.ToolTipTitle = info.Item.SubItems[0].Text;
        }

        /// <summary>
        /// Commits and hides the box when the press is off the cell being edited, or when the edit
        /// control itself is the sender, as in ChangeMode and key moves.
        /// </summary>
        private void listView1_MouseDown(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo info = listView1.HitTest(e.X, e.Y);
            ListViewItem.ListViewSubItem sub = info.SubItem;

            if (m_editTextControl.Visible)
            {
                if (m_editTextControl.CurListViewSubItem != sub || sender is EditTextControl)
                {
                    m_editTextControl.Hide();
                    m_editTextControl.CurListViewSubItem.Text = m_editTextControl.GetText();
                    m_editTextControl.CurrentRowIndex = INVALID_ROW_INDEX;
                }
            }
        }

        /// <summary>
        /// Sends a synthetic MouseDown from the edit control, which always commits an open box.
        /// </summary>
        public void ChangeMode()
        {
            if(m_editTextControl.Visible)
                listView1_MouseDown(m_editTextControl,
                    new MouseEventArgs(System.Windows.Forms.MouseButtons.None, 1, 0, 0, 0));
        }
        /// <summary>
        /// Moves editing to the next or previous row, wrapping around: with 10 rows, Down on row 9
        /// gives index 10, which wraps to 0, and Up on row 0 goes to row 9.
        /// </summary>
        private void moveEditTextControl(bool isDown)
        {
            if( m_editTextControl.CurrentRowIndex != INVALID_ROW_INDEX)
            {
                int idx = isDown ? m_editTextControl.CurrentRowIndex + 1 : m_editTextControl.CurrentRowIndex - 1;
                if(idx < 0) idx = listView1.Items.Count - 1;
                if(!(idx < listView1.Items.Count)) idx = 0;

                // The current cell is committed first, then the box reopens by hit-testing the
                // target cell's own bounds position.
                listView1_MouseDown(m_editTextControl,
                    new MouseEventArgs(System.Windows.Forms.MouseButtons.None, 
                        1, listView1.Items[idx].SubItems[2].Bounds.X, listView1.Items[idx].SubItems[2].Bounds.Y, 0));

                listView1_MouseUp(m_editTextControl,
                    new MouseEventArgs(System.Windows.Forms.MouseButtons.None, 
                        1, listView1.Items[idx].SubItems[2].Bounds.X, listView1.Items[idx].SubItems[2].Bounds.Y, 0));
            }
        }
        /// <summary>
        /// Reloads each row's tooltip in the current language.
        /// </summary>
        public override void RefreshLanguage()
        {
            base.RefreshLanguage();

            foreach (ListViewItem s in listView1.Items)
            {
                s.ToolTipText = PageManager.GetInst().GetParameterDescription(s.SubItems[0].Text)[1];
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Disposes the designer container, which owns the range tooltip.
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
        /// The ten items loaded from resources are placeholders; initializeListViewItem clears
        /// them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_AutoTuneParameters));
            this.btnWrite = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.toolTipRange = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // btnWrite
            // 
            resources.ApplyResources(this.btnWrite, "btnWrite");
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.GridLines = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView1.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView1.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView1.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView1.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView1.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView1.Items5"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView1.Items6"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView1.Items7"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView1.Items8"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView1.Items9")))});
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.ShowItemToolTips = true;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDown);
            this.listView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseUp);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Name = "columnHeader1";
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            this.columnHeader2.Name = "columnHeader2";
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            this.columnHeader3.Name = "columnHeader3";
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // toolTipRange
            // 
            this.toolTipRange.ShowAlways = true;
            // 
            // UC_AutoTuneParameters
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnWrite);
            this.Controls.Add(this.listView1);
            this.Name = "UC_AutoTuneParameters";
            this.SizeChanged += new System.EventHandler(this.UC_AutoTuneParameters_SizeChanged);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
