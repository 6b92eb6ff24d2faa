/*
 * Custom painting and colours for WinForms progress bars and menus. CustProgressBar takes over its
 * own painting: it draws the native bar frame, then fills an inset rectangle whose width follows
 * Value/Maximum in the BkColor brush. ModifyProgressBarColor adds an extension method that sends a
 * raw window message carrying the given state to a progress bar's native handle.
 * CustToolStripRender hands CustColorTable to the professional renderer, which reads its
 * overridden colours for menu strip, item and drop-down painting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServoUI.Custom
{
    class CustProgressBar : ProgressBar
    {
        public Brush BkColor { set; get; } 

        public CustProgressBar()
        {
            // Without UserPaint the control paints natively and OnPaint is never called.
            this.SetStyle(ControlStyles.UserPaint, true);
            BkColor = Brushes.Green;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rec = e.ClipRectangle;

            // The fill width scales with progress, less 4 for the border; for example, width 204
            // with Value 50 and Maximum 100 gives 102 - 4 = 98.
            rec.Width = (int)(rec.Width * ((double)Value / Maximum)) - 4;
            if (ProgressBarRenderer.IsSupported)
                ProgressBarRenderer.DrawHorizontalBar(e.Graphics, e.ClipRectangle);
            rec.Height = rec.Height - 4;
            // The fill is drawn after the frame so it sits on top, inset 2 pixels from the
            // top-left.
            e.Graphics.FillRectangle(BkColor, 2, 2, rec.Width, rec.Height);
        }
    }

    public static class ModifyProgressBarColor
    {
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr w, IntPtr l);

        public static void SetState(this ProgressBar pBar, int state)
        {
            // The state goes in as wParam and lParam is zero; reading Handle creates the native
            // window if it does not exist yet.
            SendMessage(pBar.Handle, 1040, (IntPtr)state, IntPtr.Zero);
        }
    }

    public class CustToolStripRender : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// All menu colours come from the table passed here.
        /// </summary>
        public CustToolStripRender() : base(new CustColorTable())
        {
        }
    }

    public class CustColorTable : ProfessionalColorTable
    {
        public override Color MenuStripGradientBegin
        {
            get { return SystemColors.ControlDarkDark; }
        }

        public override Color MenuStripGradientEnd
        {
            get { return SystemColors.ControlDark; }
        }

        public override Color MenuItemSelectedGradientBegin
        {
            get { return Color.FromArgb(200, Color.Yellow); }
        }

        public override Color MenuItemSelectedGradientEnd
        {
            get { return Color.FromArgb(100, Color.Orange); }
        }

        public override Color MenuItemBorder
        {
            get { return Color.Transparent; }
        }

        public override Color MenuItemPressedGradientBegin
        {
            get { return Color.LightGray; }
        }

        public override Color MenuItemPressedGradientEnd
        {
            get { return SystemColors.ControlDark; }
        }

        public override Color ToolStripDropDownBackground 
        { 
            get { return Color.FromArgb(15, Color.Blue); } 
        }

        public override Color MenuItemSelected
        {
            get { return Color.FromArgb(111, Color.Blue); }
        }
    }
}
