/*
 * Shows scope cursor readouts as a signal list beside a fixed four-row, three-column value table
 * with two cursor columns and a difference column. The host fills the signal list through
 * UpdateSignalInfo, pushes cursor positions through UpdateCursorInfo_New, and flags range warnings
 * through DisplayCursorwarning. Style, link and signal-check changes all go through ConfigChanged,
 * which raises CursorInfoChanged with the current choices. The color button raises
 * CursorColorChanged. Item index i in m_signallist, flag i in m_lchkSignal and row i in m_datalist
 * all refer to the same signal.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using ServoUI.Custom;
using LitGraph;

namespace ServoUI.app.views.Scope
{
    public partial class CursorUserControl : UserControl
    {
        /// <summary>
        /// Entries 0 and 1 become the first two column headers of the value table in setupListView,
        /// indexed through enumCursorStyle.
        /// </summary>
        private List<string> cursor_text = new List<string>() { "(X1, Y1)", "(X2, Y2)", "Δ" };
        private List<string> cursor2_text = new List<string>() { "(X3, Y3)", "(X4, Y4)", "Δ" };
        /// <summary>
        /// The order sets m_style.SelectedIndex: 0 is vertical, 1 horizontal and 2 both;
        /// updateListViewSize and initListFormat branch on these numbers.
        /// </summary>
        private List<string> cursor_style_text = new List<string>() { "Vertical", "Horizontal","All" };
        /// <summary>
        /// Index 0 means OFF and 1 means ON, and that index is sent as MoveAction.
        /// </summary>
        private List<string> cursor_move_text = new List<string>() { "OFF", "ON" };
        /// <summary>
        /// Height of the value table with all four rows, measured once in setupListView;
        /// initListFormat restores the table to this height.
        /// </summary>
        private int m_listViewHeight = 0;
        /// <summary>
        /// Null when no zoom is active; Setupcurveindex sets it, and an index of 0xff clears it.
        /// </summary>
        private int? zoomIndex = null;
        /// <summary>
        /// Checked flags from the last zoom, which limit which signals can be re-checked while
        /// zoomIndex has a value.
        /// </summary>
        private List<bool> zoomList;
        /// <summary>
        /// One visibility flag per item in m_signallist, sent to listeners as CursorList.
        /// </summary>
        private List<bool> m_lchkSignal = new List<bool>();

        public enum Cursorpoint
        {
            X1, Y1, X2, Y2
        }

        public CursorUserControl()
        {
            // InitializeListView must run after the designer code because it configures the
            // controls created there.
            InitializeComponent();

            // init layout
            InitializeListView();
        }

        /// <summary>
        /// Raised only by ConfigChanged, and only when a handler is attached.
        /// </summary>
        public event EventHandler<CursorInfoChangedEventArgs> CursorInfoChanged;
        public event EventHandler<CursorColorChangedEventArgs> CursorColorChanged;

        /// <summary>
        /// Resets the headers for the current style and clears every value and stored Tag.
        /// </summary>
        public void ResetCursors()
        {
            initListFormat();
        }

        /// <summary>
        /// Used only as indexes 0 and 1 into cursor_text.
        /// </summary>
        private enum enumCursorStyle
        {
            STRING_CURSOR_VERTICAL,
            STRING_CURSOR_HORIZONTAL
        }

        private enum enumColumnName
        {
            STRING_CURSOR_CURSOR,
            STRING_CURSOR_TIME,
            STRING_CURSOR_VALUE
        }

        /// <summary>
        /// Builds the columns and rows, fills both combo boxes, then lines the group boxes and
        /// lists up from the sizes just set.
        /// </summary>
        private void InitializeListView()
        {
            m_signallist.SetColumnHeaderColor(Color.FromArgb(70, 112, 130), Color.White);
            m_signallist.Columns.Add("Signal", 100, HorizontalAlignment.Center);
            // The extra 2 pixels leave room for the border, so the single column fits without
            // scrolling.
            m_signallist.Width = m_signallist.Columns[0].Width + 2;
            m_signallist.Scrollable = false;
            // This must come before the SelectedIndex assignment below, because that assignment
            // raises SelectedIndexChanged, and its handler reads columns 0 to 2 and rows 0 to 3 of
            // m_datalist.
            setupListView(m_datalist);

            // setup toolbar part
            if (m_style.Items.Count > 0)
                m_style.Items.Clear();
            for (int i = 0; i < cursor_style_text.Count; i++)
            {
                m_style.Items.Add(cursor_style_text[i]);
            }
            m_style.SelectedIndex = 0;

            for (int i = 0; i < cursor_move_text.Count; i++)
            {
                m_move.Items.Add(cursor_move_text[i]);
            }
            m_move.SelectedIndex = 0;

            // The color group is as wide as the signal list, and each later group starts 10 pixels
            // to the right of the one before it.
            g_color.Width = m_signallist.Width;
            g_style.Location = new Point(g_color.Right + 10, g_color.Location.Y);
            g_move.Location = new Point(g_style.Right + 10, g_color.Location.Y);

            // The value table starts at the right edge of the signal list, on the same top line.
            m_datalist.Location = new Point(m_signallist.Right, m_signallist.Location.Y);

            Point p = g_color.DisplayRectangle.Location;
            // Centres the button across the inner area of the group box and aligns it vertically
            // with the style combo.
            p.X += (g_color.DisplayRectangle.Width - btn_color.Width) / 2;
            p.Y = m_style.Location.Y;
            btn_color.Location = p;
        }

        /// <summary>
        /// Adds three 130-pixel columns, so the width is 390 + 5 = 395, then adds four blank rows
        /// with two sub-items each so that every row has three cells.
        /// </summary>
        private void setupListView(ListViewEx listview)
        {
            int width = 0;
            m_listViewHeight = 0;
            listview.SetColumnHeaderColor(Color.FromArgb(70, 112, 130), Color.White);
            listview.Columns.Add(cursor_text[(int)enumCursorStyle.STRING_CURSOR_VERTICAL], 130, HorizontalAlignment.Center);
            listview.Columns.Add(cursor_text[(int)enumCursorStyle.STRING_CURSOR_HORIZONTAL], 130, HorizontalAlignment.Center);
            listview.Columns.Add("(ΔX, ΔY)", 130, HorizontalAlignment.Center);
            foreach (ColumnHeader column in listview.Columns)
            {
                width += column.Width;
            }
            listview.Width = width + 5;
            // The table always has four rows; initListFormat and the update methods write into
            // rows by signal index.
            for (int i = 0; i < 4; i++)
            {
                ListViewItem item = new ListViewItem("");
                item.SubItems.Add("");
                item.SubItems.Add("");
                listview.Items.Add(item);
                m_listViewHeight += m_datalist.Items[i].Bounds.Height;
            }
            // TopItem.Bounds.Top is the offset of the first row below the header, so this adds the
            // header height plus a 5-pixel margin.
            m_listViewHeight += listview.TopItem.Bounds.Top + 5;
            listview.Height = m_listViewHeight;
        }

        /// <summary>
        /// Recomputes the width from the current column widths, and the height from three rows for
        /// styles 0 and 1 or four rows for style 2, plus the header and 5 pixels.
        /// </summary>
        private void updateListViewSize(ListViewEx m_list)
        {
            int width = 0;
            int height = 0;
            foreach (ColumnHeader column in m_list.Columns)
            {
                width += column.Width;
            }
            m_list.Width = width + 5;

            if (m_style.SelectedIndex < 2)
            {
                for (int i = 0; i < 3; i++)
                    height += m_list.Items[i].Bounds.Height;
            }
            else
            {
                for (int i = 0; i < 4; i++)
                    height += m_list.Items[i].Bounds.Height;
            }
            height += m_list.TopItem.Bounds.Top + 5;
            m_list.Height = height;
        }

        /// <summary>
        /// Applies the current font and translated header, sizes the signal column to the color
        /// group, then grows whichever list is shorter so both match.
        /// </summary>
        public void RefreshLanguage()
        {
            //change Font
            Font = PageManager.GetInst().GetCurrentFont();

            //change Signal-column name
            m_signallist.Columns[0].Text = PageManager.GetInst().GetMultiLanguageString("STRING_SIGNAL");
            m_signallist.Columns[0].Width = g_color.Width;
            m_signallist.Width = g_color.Width + 5;

            updateListViewSize(m_datalist);

            if (m_datalist.Height > m_signallist.Height)
                m_signallist.Height = m_datalist.Height;
            else
                m_datalist.Height = m_signallist.Height;
        }

        /// <summary>
        /// Rebuilds the signal list from the checked signals, leaving out the "No Signal Selected"
        /// placeholder, and marks each added signal visible.
        /// </summary>
        private void setupSignalView(SignalInfoChangedEventArgs e)
        {
            m_signallist.Items.Clear();
            m_lchkSignal.Clear();
            int width = 0;
            for (int i = 0; i < e.lSignalChecked.Count; i++)
            {
                // lSignalName must have at least as many entries as lSignalChecked.
                if (e.lSignalChecked[i] && !e.lSignalName[i].Equals("No Signal Selected"))
                {
                    ListViewItem item = new ListViewItem(e.lSignalName[i]);
                    m_signallist.Items.Add(item);
                    m_lchkSignal.Add(true);
                    // A screen Graphics is used only to measure each name in the control's font.
                    using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                    {
                        Size s = Size.Round(g.MeasureString(e.lSignalName[i], this.Font));
                        // The column fits the widest name plus 50 pixels; for example, a name
                        // measured at 60 pixels gives a column of 110 and a list of 112.
                        if (width < s.Width + 50)
                            width = s.Width + 50;
                    }
                }
            }
            m_signallist.Columns[0].Width = width;
            m_signallist.Width = width + 2;

            // Moves the value table so it keeps following the new right edge of the signal list.
            m_datalist.Location = new Point(m_signallist.Right, m_signallist.Top);
        }

        public void UpdateSignalInfo(object sender, SignalInfoChangedEventArgs e)
        {
            int cnt = 0;
            for (int i = 0; i < e.lSignalChecked.Count; i++)
            {
                if (e.lSignalChecked[i] && !e.lSignalName[i].Equals("No Signal Selected"))
                {
                    cnt++;
                }
            }
            // With no usable signal, the previous signal list and flags stay as they were, but the
            // table is still cleared below.
            if (cnt > 0)
            {
                setupSignalView(e);
                ConfigChanged(sender, false, false);
            }

            initListFormat();
        }

        public void UpdateCursorInfo(object sender, CursorPositionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Writes cursor values into the table row by row, with e.SignalCount rows, skipping
        /// signals whose flag is off. e.SignalCount must not exceed m_lchkSignal.Count or the four
        /// table rows.
        /// </summary>
        public void UpdateCursorInfo_New(CursorDetailInfoChangedEventArgs e)
        {
            switch (e.Style)
            {
                case CursorDetailInfoChangedEventArgs.CursorStyle.Vertical:
                    // The first cursor writes column 0 and the second writes column 1. For
                    // example, the second cursor at X = 2.5 sets its header to "Y2 (X2 = 2.5ms)".
                    int col = e.IsData1 ? 0 : 1;
                    string text;

                    for (int i = 0; i < e.SignalCount; i++)
                    {
                        if (!m_lchkSignal[i])
                            continue;
                        m_datalist.Columns[col].Text = String.Format("Y{0} (X{0} = {1}ms)", col + 1, e.PointList[i].X);
                        // If this row already holds a point with the same X, the whole method
                        // returns, so the remaining rows and the Refresh at the end are skipped
                        // for this update.
                        if (m_datalist.Items[i].SubItems[col].Tag != null)
                        {
                            if (e.PointList[i].X == ((PointPair)(m_datalist.Items[i].SubItems[col].Tag)).X)
                                return;
                        }
                        text = string.Format("{0}", e.PointList[i].Y);
                        m_datalist.Items[i].SubItems[col].Text = text;
                        // The PointPair is kept in the Tag so the same-X check and the difference
                        // can read it back.
                        m_datalist.Items[i].SubItems[col].Tag = e.PointList[i];
                        // difference part
                        if (e.IsShowDiff)
                        {
                            // Both cursor Tags must already hold PointPair values here;
                            // initListFormat sets them to null.
                            decimal v1 = Convert.ToDecimal(((PointPair)(m_datalist.Items[i].SubItems[0].Tag)).X);
                            decimal v2 = Convert.ToDecimal(((PointPair)(m_datalist.Items[i].SubItems[1].Tag)).X);

                            // The larger value minus the smaller gives the absolute gap; for
                            // example, X values 3.0 and 1.5 show ΔX = 1.5ms.
                            m_datalist.Columns[2].Text = string.Format("ΔY (ΔX = {0}ms)", (v1 > v2) ? v1 - v2 : v2 - v1);
                            decimal v3 = Convert.ToDecimal(((PointPair)(m_datalist.Items[i].SubItems[0].Tag)).Y);
                            decimal v4 = Convert.ToDecimal(((PointPair)(m_datalist.Items[i].SubItems[1].Tag)).Y);
                            m_datalist.Items[i].SubItems[2].Text = string.Format("{0}", (v3 > v4) ? v3 - v4 : v4 - v3);
                        }
                    }

                    break;
                case CursorDetailInfoChangedEventArgs.CursorStyle.Horizontal:
                    // Chosen the same way as the vertical column: column 0 for the first cursor
                    // and column 1 for the second.
                    int row = e.IsData1 ? 0 : 1;
                    m_datalist.Columns[row].Text = String.Format("Y{0}", row + 1);

                    m_datalist.Columns[2].Text = string.Format("ΔY");

                    for (int i = 0; i < e.SignalCount; i++)
                    {
                        if (m_lchkSignal[i])
                        {
                            m_datalist.Items[i].SubItems[row].Text = string.Format("{0}", e.PointList[i].Y);
                            m_datalist.Items[i].SubItems[row].Tag = e.PointList[i];
                            // difference part
                            if (e.IsShowDiff)
                            {
                                decimal v3 = Convert.ToDecimal(((PointPair)(m_datalist.Items[i].SubItems[0].Tag)).Y);
                                decimal v4 = Convert.ToDecimal(((PointPair)(m_datalist.Items[i].SubItems[1].Tag)).Y);
                                m_datalist.Items[i].SubItems[2].Text = string.Format("{0}", (v3 > v4) ? v3 - v4 : v4 - v3);
                            }
                        }
                    }

                    break;
                // Column 0 holds "X1, X2", column 1 holds "Y1, Y2" and column 2 holds "ΔX, ΔY",
                // and each cell keeps its text in its Tag. Starting from a null Tag, the first
                // cursor at X = 2 gives "2, ---", the second at 5 gives "2, 5", and the first
                // moving to 3 gives "3, 5".
                case CursorDetailInfoChangedEventArgs.CursorStyle.VerticalAndHorizontal:
                    for (int i = 0; i < e.SignalCount; i++)
                    {
                        if (!m_lchkSignal[i])
                            continue;

                        if (e.IsVertical) // X
                        {
                            // The second-cursor path reads the existing Tag, so the first cursor
                            // must have reported for this row before the second.
                            text = e.IsData1 ? e.PointList[i].X.ToString() + ","
                                    + ((m_datalist.Items[i].SubItems[0].Tag == null) ? " ---" : m_datalist.Items[i].SubItems[0].Tag.ToString().Split(',')[1])
                                : m_datalist.Items[i].SubItems[0].Tag.ToString().Split(',')[0] + ", " + e.PointList[i].X.ToString();
                            m_datalist.Items[i].SubItems[0].Text = text;
                            m_datalist.Items[i].SubItems[0].Tag = text;

                            // difference part
                            if (e.IsShowDiff)
                            {
                                string[] strs = m_datalist.Items[i].SubItems[0].Tag.ToString().Split(',');
                                decimal v1 = Convert.ToDecimal(strs[0]);
                                // The second part always starts with a space because of the ", "
                                // separator, and Remove(0, 1) strips it before parsing; both parts
                                // must be numbers.
                                decimal v2 = Convert.ToDecimal(strs[1].Remove(0, 1));
                                decimal vD = (v1 > v2) ? v1 - v2 : v2 - v1;

                                // Keeps any ΔY already in column 2, or " ---" if there is none, so
                                // a ΔX of 3 with no ΔY yet gives "3, ---".
                                string[] strs1 = m_datalist.Items[i].SubItems[2].Tag == null ? null : m_datalist.Items[i].SubItems[2].Tag.ToString().Split(',');
                                m_datalist.Items[i].SubItems[2].Text = vD.ToString() + "," + (strs1 == null ? " ---" : strs1[1]);
                                m_datalist.Items[i].SubItems[2].Tag = m_datalist.Items[i].SubItems[2].Text;
                            }
                        }
                        else // Y
                        {
                            // Reads the existing "Y1, Y2" pair so the part this cursor did not
                            // move is kept.
                            string[] strs1 = null;
                            if (m_datalist.Items[i].SubItems[1].Tag != null)
                                strs1 = m_datalist.Items[i].SubItems[1].Tag.ToString().Split(',');

                            text = e.IsData1 ? e.PointList[i].Y.ToString() + "," + (strs1 == null ? " ---" : strs1[1])
                                : strs1[0] + ", " + e.PointList[i].Y.ToString();
                            m_datalist.Items[i].SubItems[1].Text = text;
                            m_datalist.Items[i].SubItems[1].Tag = text;

                            // difference part
                            if (e.IsShowDiff)
                            {
                                string[] strs = text.Split(',');
                                decimal v1 = Convert.ToDecimal(strs[0]);
                                decimal v2 = Convert.ToDecimal(strs[1].Remove(0, 1));
                                decimal vD = (v1 > v2) ? v1 - v2 : v2 - v1;

                                // The ΔX part of column 2 must already be set, so the X difference
                                // has to be written before a Y difference.
                                string[] strs2 = m_datalist.Items[i].SubItems[2].Tag.ToString().Split(',');
                                m_datalist.Items[i].SubItems[2].Text = strs2[0] + ", " + vD.ToString();
                                m_datalist.Items[i].SubItems[2].Tag = m_datalist.Items[i].SubItems[2].Text;
                            }
                        }
                    }

                    break;

                default:
                    break;
            }
            // Repaints so the changed sub-item text appears at once.
            m_datalist.Refresh();
        }

        /// <summary>
        /// Packs the current style index, link index and visibility flags into event arguments;
        /// every call in this class passes false for both reset and remove.
        /// </summary>
        private void ConfigChanged(object sender, bool reset, bool remove)
        {
            CursorInfoChangedEventArgs evt = new CursorInfoChangedEventArgs();
            evt.CursorStyle = m_style.SelectedIndex;
            evt.MoveAction = m_move.SelectedIndex;
            evt.SetCurve = reset;
            evt.removeCurve = remove;
            evt.CursorList = new List<bool>();
            // With no signals listed, CursorList is sent empty.
            if (m_signallist.Items.Count > 0)
            {
                for (int i = 0; i < m_lchkSignal.Count; i++)
                    evt.CursorList.Add(m_lchkSignal[i]);
            }
            
            if (CursorInfoChanged != null)
                CursorInfoChanged(this, evt);
        }

        private void m_style_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The table is reset before listeners are notified, so old values never show under the
            // new headers.
            initListFormat();
            ConfigChanged(sender, false, false);
        }

        /// <summary>
        /// Styles 0 and 1 share the Y1, Y2 and ΔY headers; style 2 uses the combined pairs.
        /// </summary>
        private void initListFormat()
        {
            if (m_style.SelectedIndex == 0)
            {
                m_datalist.Columns[0].Text = "Y1";
                m_datalist.Columns[1].Text = "Y2";
                m_datalist.Columns[2].Text = "ΔY";
            }
            else if (m_style.SelectedIndex == 1)
            {
                m_datalist.Columns[0].Text = "Y1";
                m_datalist.Columns[1].Text = "Y2";
                m_datalist.Columns[2].Text = "ΔY";
            }
            else
            {
                m_datalist.Columns[0].Text = "X1, X2";
                m_datalist.Columns[1].Text = "Y1, Y2";
                m_datalist.Columns[2].Text = "ΔX, ΔY";
            }
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // Rows that have a signal show "---" and the rest stay blank, and clearing the
                    // Tags resets both the same-X check and the difference inputs.
                    if (i < m_signallist.Items.Count)
                        m_datalist.Items[i].SubItems[j].Text = "---";
                    else
                        m_datalist.Items[i].SubItems[j].Text = string.Empty;
                    m_datalist.Items[i].SubItems[j].Tag = null;
                }
            }
            // Starts again from the full four-row height, then makes both lists as tall as the
            // taller one.
            m_datalist.Height = m_listViewHeight;
            if (m_signallist.Height > m_datalist.Height)
                m_datalist.Height = m_signallist.Height;
            else
                m_signallist.Height = m_datalist.Height;
        }

        /// <summary>
        /// Cursor 1 marks row 0, cursor 2 marks row 1, and any other number marks both rows, each
        /// in columns 1 and 2.
        /// </summary>
        public void DisplayCursorwarning(object sender, CursorMovedEventArgs e)
        {
            // Collect warning of X-range
            switch (e.CursorNo)
            {
                case 1:
                    m_datalist.Items[0].SubItems[1].BackColor = Color.Pink;
                    m_datalist.Items[0].SubItems[2].BackColor = Color.Pink;
                    break;
                case 2:
                    m_datalist.Items[1].SubItems[1].BackColor = Color.Pink;
                    m_datalist.Items[1].SubItems[2].BackColor = Color.Pink;
                    break;
                default:
                    m_datalist.Items[0].SubItems[1].BackColor = Color.Pink;
                    m_datalist.Items[0].SubItems[2].BackColor = Color.Pink;
                    m_datalist.Items[1].SubItems[1].BackColor = Color.Pink;
                    m_datalist.Items[1].SubItems[2].BackColor = Color.Pink;
                    break;
            }
        }

        private void m_move_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A link change only notifies listeners; the table values are kept.
            ConfigChanged(sender, false, false);
        }

        public void Setupcurveindex(int? index, SlidingZoomDataEventArgs e)
        {
            // 0xff clears the zoom, but zoomList keeps its old value; that stale list has no
            // effect because m_signallist_ItemChecked reads it only while zoomIndex has a value.
            if (index == 0xff)
            {
                zoomIndex = null;
            }
            else
            {
                zoomIndex = index;
                zoomList = e.CursorCheckedList;
                // Greys out each unchecked signal and copies its flag, so CursorCheckedList must
                // not have more entries than the signal list.
                for (int i = 0; i < e.CursorCheckedList.Count; i++)
                {

                    if (e.CursorCheckedList[i])
                        m_signallist.Items[i].ForeColor = Color.Black;
                    else
                        m_signallist.Items[i].ForeColor = Color.LightGray;

                    m_lchkSignal[i] = e.CursorCheckedList[i];
                }
                ConfigChanged(this, false, false);
            }


        }

        /// <summary>
        /// While zoomed, only signals flagged in zoomList may be checked and any others are forced
        /// off; with no zoom, any signal may change.
        /// </summary>
        private void m_signallist_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            bool hascheck = false;
            if (zoomList != null)
            {
                for (int i = 0; i < zoomList.Count; i++)
                {
                    if (zoomList[i] && e.Item.Index == i)
                        hascheck = true;
                }
            }

            // Because both sides are plain bools, this is the same as: no zoom, or this signal is
            // allowed by the zoom.
            if (((zoomIndex.HasValue) & (hascheck)) || (!zoomIndex.HasValue))
            {
                m_lchkSignal[e.Item.Index] = e.Item.Checked; // update signal visible status
                // Unchecking the last visible signal re-checks it, which raises this handler again
                // with the item checked, sets its flag back to true and notifies listeners.
                if (!m_lchkSignal.Contains(true))
                {
                 ((ListViewEx)sender).Items[e.Item.Index].Checked = true;
                }
                else
                {
                    // update cursor value
                    ConfigChanged(sender, false, false);
                }
            }
            else
            {
                // Setting Checked to false raises this handler once more, but the item is already
                // unchecked, so the calls stop there.
                m_lchkSignal[e.Item.Index]= false;
                m_signallist.Items[e.Item.Index].Checked = false;
            }
        }

        private void btn_color_Click(object sender, EventArgs e)
        {
            // The dialog opens on the button's current color; on Cancel nothing changes and no
            // event is raised.
            m_color.Color = (sender as Button).BackColor; // get original color
            if (m_color.ShowDialog() == DialogResult.OK)
            {
                (sender as Button).BackColor = m_color.Color;
                CursorColorChangedEventArgs evt = new CursorColorChangedEventArgs();
                evt.CursorColor = m_color.Color;
                if (CursorColorChanged != null)
                {
                    CursorColorChanged(this, evt);
                }
            }
        }

        private void m_signallist_LocationChanged(object sender, EventArgs e)
        {
            Console.WriteLine("Location changed??");
        }

        public void SetCursorsLinkedStatus(bool isLinked)
        {
            // Only enables or disables the link combo; its selection stays the same and no event
            // is raised.
            m_move.Enabled = isLinked;
        }
    }
}
