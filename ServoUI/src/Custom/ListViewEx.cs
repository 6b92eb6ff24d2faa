using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace ServoUI.Custom
{
    /// <summary>
    /// Details-view ListView that hosts one editing control per cell (column, row). Each control
    /// is laid over its cell and moved with it when the list scrolls, resizes or a column width
    /// changes; a control whose cell is scrolled out of sight (or under the header) is hidden.
    /// </summary>
    public class ListViewEx : ListView
    {
        private const int WM_PAINT = 0x000F;
        private const int WM_HSCROLL = 0x0114;
        private const int WM_VSCROLL = 0x0115;
        private const int WM_MOUSEWHEEL = 0x020A;

        private class EmbeddedControl
        {
            public Control Control;
            public int Column;
            public int Row;
        }

        private readonly List<EmbeddedControl> _embeddedControls = new List<EmbeddedControl>();
        private bool _isHeaderColorSet = false;
        private Color _headerBackColor;
        private Color _headerForeColor;
        private bool _isScrollHooked = false;
        private bool _isPositioning = false;

        public ListViewEx()
        {
            this.View = View.Details;
        }

        /// <summary>
        /// Places the control over the cell. A cell holds one control: adding another one to the
        /// same cell replaces the first (which is removed from the list, not disposed).
        /// </summary>
        public void AddEmbeddedControl(Control control, int col, int row)
        {
            if (control == null)
                throw new ArgumentNullException("control");
            if (col < 0 || row < 0)
                throw new ArgumentOutOfRangeException(col < 0 ? "col" : "row");

            EmbeddedControl old = _embeddedControls.FirstOrDefault(ec => ec.Column == col && ec.Row == row);
            if (old != null)
            {
                _embeddedControls.Remove(old);
                this.Controls.Remove(old.Control);
            }

            _embeddedControls.Add(new EmbeddedControl() { Control = control, Column = col, Row = row });
            // A click on the control selects its row, as a click on the cell would.
            control.Click += embeddedControl_Click;
            this.Controls.Add(control);
            positionEmbeddedControl(_embeddedControls[_embeddedControls.Count - 1]);
            control.BringToFront();
        }

        /// <summary>
        /// The control in the cell, or null when the cell has none.
        /// </summary>
        public Control GetEmbeddedControl(int col, int row)
        {
            EmbeddedControl ec = _embeddedControls.FirstOrDefault(e => e.Column == col && e.Row == row);
            return ec == null ? null : ec.Control;
        }

        /// <summary>
        /// Removes and disposes every embedded control (the callers clear the rows with it and
        /// build new controls).
        /// </summary>
        public void RemoveAllEmbeddedControls()
        {
            foreach (EmbeddedControl ec in _embeddedControls)
            {
                ec.Control.Click -= embeddedControl_Click;
                this.Controls.Remove(ec.Control);
                ec.Control.Dispose();
            }
            _embeddedControls.Clear();
        }

        /// <summary>
        /// Draws the column headers in these colours from now on (the items keep the default look).
        /// </summary>
        public void SetColumnHeaderColor(Color backColor, Color foreColor)
        {
            _headerBackColor = backColor;
            _headerForeColor = foreColor;
            _isHeaderColorSet = true;
            this.OwnerDraw = true;
            this.Invalidate();
        }

        #region Owner drawing

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            if (!_isHeaderColorSet)
            {
                e.DrawDefault = true;
                base.OnDrawColumnHeader(e);
                return;
            }

            using (SolidBrush back = new SolidBrush(_headerBackColor))
            {
                e.Graphics.FillRectangle(back, e.Bounds);
            }
            using (Pen border = new Pen(ControlPaint.Light(_headerBackColor)))
            {
                e.Graphics.DrawLine(border, e.Bounds.Right - 1, e.Bounds.Top, e.Bounds.Right - 1, e.Bounds.Bottom - 1);
            }

            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
            if (e.Header.TextAlign == HorizontalAlignment.Center)
                flags |= TextFormatFlags.HorizontalCenter;
            else if (e.Header.TextAlign == HorizontalAlignment.Right)
                flags |= TextFormatFlags.Right;
            Rectangle textBounds = Rectangle.Inflate(e.Bounds, -3, 0);
            TextRenderer.DrawText(e.Graphics, e.Header.Text, e.Font ?? this.Font, textBounds, _headerForeColor, flags);
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawSubItem(e);
        }

        #endregion

        #region Keeping the controls on their cells

        protected override void WndProc(ref Message m)
        {
            // Windows scrolls the list natively and repaints it; the controls are moved before
            // each paint and after each scroll.
            if (m.Msg == WM_PAINT)
                positionEmbeddedControls();

            base.WndProc(ref m);

            if (m.Msg == WM_HSCROLL || m.Msg == WM_VSCROLL || m.Msg == WM_MOUSEWHEEL)
                positionEmbeddedControls();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            hookScrollBars();
            positionEmbeddedControls();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            positionEmbeddedControls();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            positionEmbeddedControls();
        }

        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            positionEmbeddedControls();
        }

        protected override void OnColumnReordered(ColumnReorderedEventArgs e)
        {
            base.OnColumnReordered(e);
            // The new order is in place only after the event; move the controls then.
            if (this.IsHandleCreated)
                BeginInvoke((MethodInvoker)positionEmbeddedControls);
        }

        /// <summary>
        /// Mono draws the list inside the managed control with scroll bars of its own, and no
        /// scroll message reaches WndProc; its scroll bars are followed instead. On Windows the
        /// fields do not exist and nothing is hooked.
        /// </summary>
        private void hookScrollBars()
        {
            if (_isScrollHooked)
                return;
            _isScrollHooked = true;

            foreach (string name in new[] { "h_scroll", "v_scroll" })
            {
                FieldInfo field = typeof(ListView).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
                ScrollBar bar = field == null ? null : field.GetValue(this) as ScrollBar;
                if (bar != null)
                    bar.ValueChanged += (sender, e) => positionEmbeddedControls();
            }
        }

        private void embeddedControl_Click(object sender, EventArgs e)
        {
            EmbeddedControl ec = _embeddedControls.FirstOrDefault(c => c.Control == sender);
            if (ec != null && ec.Row < this.Items.Count)
                this.Items[ec.Row].Selected = true;
        }

        private void positionEmbeddedControls()
        {
            // Moving a child lays the list out again, which calls back here.
            if (_isPositioning)
                return;
            _isPositioning = true;
            try
            {
                foreach (EmbeddedControl ec in _embeddedControls)
                    positionEmbeddedControl(ec);
            }
            finally
            {
                _isPositioning = false;
            }
        }

        private void positionEmbeddedControl(EmbeddedControl ec)
        {
            Rectangle cell = getCellBounds(ec.Column, ec.Row);
            // The first visible row starts below the header; a cell above that or outside the
            // client area is out of sight.
            int top = (this.TopItem != null) ? this.TopItem.Bounds.Top : 0;
            if (cell.IsEmpty || cell.Bottom <= top || cell.Top >= this.ClientSize.Height || cell.Top < top
                || cell.Right <= 0 || cell.Left >= this.ClientSize.Width)
            {
                ec.Control.Visible = false;
                return;
            }

            if (ec.Control.Bounds != cell)
                ec.Control.Bounds = cell;
            ec.Control.Visible = true;
        }

        /// <summary>
        /// Bounds of a cell in client coordinates: the row's bounds, shifted by the widths of the
        /// columns shown before this one. Empty when the row or column does not exist.
        /// </summary>
        private Rectangle getCellBounds(int col, int row)
        {
            if (this.View != View.Details || row >= this.Items.Count || col >= this.Columns.Count)
                return Rectangle.Empty;

            Rectangle rowBounds = this.Items[row].GetBounds(ItemBoundsPortion.Entire);
            int left = rowBounds.Left;
            int displayIndex = this.Columns[col].DisplayIndex;
            foreach (ColumnHeader column in this.Columns)
            {
                if (column.DisplayIndex < displayIndex)
                    left += column.Width;
            }
            return new Rectangle(left, rowBounds.Top, this.Columns[col].Width, rowBounds.Height);
        }

        #endregion
    }
}
