using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServoUI.custom
{
    /// <summary>
    /// A custom Label that rotates the text by any arbitrary angle.
    /// </summary>
    class RotatingLabel : Label
    {
        /// <summary>
        /// Angle in degrees. Any integer is accepted, including negatives and values over 360.
        /// Setting it repaints the label.
        /// </summary>
        private int m_RotateAngle = 0;
        public int RotateAngle
        {
            get { return m_RotateAngle; }
            set
            {
                m_RotateAngle = value;
                this.Invalidate();
            }
        }

        private string m_NewText = String.Empty;
        /// <summary>
        /// This text is drawn rotated, separately from the Text property. Setting it repaints the
        /// label.
        /// </summary>
        public string NewText
        {
            get { return m_NewText; }
            set
            {
                m_NewText = value;
                this.Invalidate();
            }
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // Convert an angle degree to a radian.
            Func<double, double> Radian = angle =>
            {
                return Math.PI * angle / 180;
            };

            // Create the brush.
            Brush brush = new SolidBrush(ForeColor);

            // Measure the string.
            var size = e.Graphics.MeasureString(NewText, Font, Parent.Width);

            // Convert the rotate angle to a value between 0 and 360.
            int angle = (RotateAngle % 360 + 360) % 360;

            // Calculate the radian angle.
            double angleRads = Radian(angle);

            // Calculate the size of the displayed text.
            int height1 = (int)Math.Ceiling(size.Height * Math.Sin(angleRads));
            // Each side of the rotated text's bounding box is the sum of the projections of its
            // width and height. At 90° the box is the text's height wide and its width high. At
            // 45° each side is about 0.71 × (width + height).
            int width1 = (int)Math.Ceiling(size.Width * Math.Cos(angleRads));
            int width2 = (int)Math.Ceiling(size.Width * Math.Sin(angleRads));
            int height2 = (int)Math.Ceiling(size.Height * Math.Cos(angleRads));
            int width = Math.Abs(height1) + Math.Abs(width1);
            int height = Math.Abs(width2) + Math.Abs(height2);
            // The label is resized to fit the rotated box on every paint.
            this.Width = width;
            this.Height = height;

            // Calculate the quadrant of the angle 
            int quadrant = (angle >= 0 && angle < 90) ? 1 :
                        (angle >= 90 && angle < 180) ? 2 :
                        (angle >= 180 && angle < 270) ? 3 :
                        (angle >= 270 && angle < 360) ? 4 : 0;

            // Find the top-left corner for the rotation.
            int x = 0;
            int y = 0;

            // The origin is moved to the corner where the text's start lands after rotation, so
            // the rotated text stays inside the box. In quadrant 1 the text leans down and right,
            // so the origin shifts right by the height projection.
            if (quadrant == 1)
            {
                x = Math.Abs(height1);
            }
            else if (quadrant == 2)
            {
                x = width;
                y = Math.Abs(height2);
            }
            else if (quadrant == 3)
            {
                x = Math.Abs(width1);
                y = height;
            }
            else if (quadrant == 4)
            {
                y = Math.Abs(width2);
            }

            // Translate transform (x,y) and Rotate it.
            e.Graphics.TranslateTransform(x, y);
            // The raw angle is used here. A rotation by RotateAngle matches one by its 0–359 form,
            // e.g. -30 and 330.
            e.Graphics.RotateTransform(RotateAngle);

            // Draw the text at new position
            e.Graphics.DrawString(NewText, Font, brush, (float)0, (float)0);

            base.OnPaint(e);
        }
    }
}
