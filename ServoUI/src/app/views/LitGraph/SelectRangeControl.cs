/*
 * A transparent overlay that marks a horizontal range with two thin vertical edge panels the user
 * can drag. Setting the range through a constructor, RangeRect or SetSelectionRange moves the
 * panels to the rectangle's left and right x. Dragging a panel moves it and rebuilds the rectangle
 * from both panel positions. The mouse handlers share m_isRangeChanging and m_isLefttEdge, so
 * movement only takes effect between a mouse-down and the next mouse-up.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServoUI.app.views.LitGraph
{
    public partial class SelectRangeControl : UserControl
    {
        public EventHandler<MouseEventArgs> RangeMoveEventHandler;

        public SelectRangeControl()
        {
            InitializeComponent();

            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.UpdateStyles();

            BackColor = Color.Transparent;
            m_leftPanel.BackColor = Color.Transparent;
            m_rightPanel.BackColor = Color.Transparent;
        }

        public SelectRangeControl(Rectangle rangeRec)
        {
            InitializeComponent();

            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.UpdateStyles();

            BackColor = Color.Transparent;
            m_leftPanel.BackColor = Color.Transparent;
            m_rightPanel.BackColor = Color.Transparent;

            SetSelectionRange(rangeRec);
        }

        private Rectangle m_rangeRect;

        public Rectangle RangeRect
        {
            get
            {
                return m_rangeRect;
            }
            set                
            {
                m_rangeRect = value;
                // Setting the property also repositions both edge panels, not just the stored
                // rectangle.
                SetSelectionRange(value);
            }
        }

        public void SetSelectionRange(Rectangle rect)
        {
            m_rangeRect = rect;
            
            // Only x is taken from the rectangle and both panels sit at y = 2, so its Top is
            // ignored here; for (10, 0, 50, 100) the left panel goes to x = 10 and the right to x
            // = 60.
            m_leftPanel.Location = new Point(m_rangeRect.Left, 2);
            m_rightPanel.Location = new Point(m_rangeRect.Right, 2);
        }

        private void LeftRightPanel_MouseHOver(object sender, EventArgs e)
        {
                Cursor.Current = Cursors.VSplit;            
        }

        private void SelectRangeControl_Resize(object sender, EventArgs e)
        {
            // Replaces the designer sizes with 5-pixel-wide edges as tall as the client area
            // whenever the control is resized.
            m_leftPanel.Size = new Size(5, ClientSize.Height);
            m_rightPanel.Size = new Size(5, ClientSize.Height);
        }

        private bool m_isRangeChanging = false;
        private bool m_isLefttEdge = false;
        
        private void LeftRightPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (sender is Panel)
            {
                Cursor.Current = Cursors.VSplit;

                // The edge is told apart by the designer-assigned Name, so any panel with another
                // name is treated as the right edge.
                if ((sender as Panel).Name.Equals("m_leftPanel"))
                    m_isLefttEdge = true;
                else
                    m_isLefttEdge = false;

                m_isRangeChanging = true;    
            }            
        }

        private void LeftRightPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_isRangeChanging)
            {
                m_isRangeChanging = false;
            }
        }

        private void LeftRightPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_isRangeChanging && sender is Panel)
            {
                Panel tmpPanel = (sender as Panel);

                // e.X is relative to the dragged panel, so adding its Left gives control
                // coordinates; a panel at 40 with the mouse at 3 yields 43.
                int moveX = e.X + tmpPanel.Location.X; 
                
                if (m_isLefttEdge)
                {
                    // The left edge is clamped only at the control's left side and the right edge
                    // only at Right - 3; in a 200-pixel-wide control the right panel stops at x =
                    // 197.
                    if (moveX <= ClientRectangle.X)
                    {
                        moveX = ClientRectangle.X;
                    }
                }
                else
                {
                    if (moveX >= ClientRectangle.Right - 3)
                    {
                        moveX = ClientRectangle.Right - 3;
                    }
                }

                tmpPanel.Left = moveX;

                // Width is the gap between the panels' x positions, so left at 10 and right at 60
                // gives width 50, matching how SetSelectionRange places the right panel at Right.
                m_rangeRect = new Rectangle(m_leftPanel.Location, new Size(m_rightPanel.Location.X - m_leftPanel.Location.X, m_rightPanel.Size.Height));
            }
        }

        /// <summary>
        /// Panel的外观
        /// </summary>
        private void LeftRightPanel_Paint(object sender, PaintEventArgs e)
        {
            // Both panels are 5 pixels wide, so the left edge's lines at x 3–4 and the right
            // edge's at x 1–2 lie on the sides facing into the range.
            if ((sender as Panel) == m_leftPanel)
            {
                e.Graphics.DrawLine(new Pen(Brushes.Black, 2), 3, 0, 3, m_leftPanel.Height);
                e.Graphics.DrawLine(new Pen(Brushes.DarkGray, 1), 4, 0, 4, m_leftPanel.Height);
            }
            else
            {
                e.Graphics.DrawLine(new Pen(Brushes.Black, 2), 1, 0, 1, m_rightPanel.Height);
                e.Graphics.DrawLine(new Pen(Brushes.DarkGray, 1), 2, 0, 2, m_rightPanel.Height);
            }
        }
    }
}
