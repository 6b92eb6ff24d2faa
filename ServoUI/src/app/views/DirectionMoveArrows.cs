/*
 * A user control with two arrow buttons, showing left and right images when built horizontal and
 * up and down images otherwise. It re-raises a click on either button through the single
 * ButtonClick event, with the clicked button as sender. On each resize it sizes both buttons to
 * the control's height and spaces them across its width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServoUI.app.views
{
    public class DirectionMoveArrows : UserControl
    {
        public event EventHandler ButtonClick;
        private bool m_isHorizontal = false;
        private Button btnLeft;
        private Button btnRight;
        private IContainer components = null;

        public bool Horizontal
        {
            get { return m_isHorizontal; }
        }

        public Button Button1
        {
            get { return btnLeft; }
        }

        public Button Button2
        {
            get { return btnRight; }
        }

        public DirectionMoveArrows(bool isHorizontal = false)
        {
            // Must run first, because the buttons are only created there and the image assignments
            // below would otherwise hit null fields.
            InitializeComponent();
            m_isHorizontal = isHorizontal;
            if(isHorizontal)
            {
                btnLeft.BackgroundImage = Properties.Resources.Osc_ArrowLeft;
                btnRight.BackgroundImage = Properties.Resources.Osc_ArrowRight;
            }
            else
            {
                btnLeft.BackgroundImage = Properties.Resources.Osc_ArrowUp;
                btnRight.BackgroundImage = Properties.Resources.Osc_ArrowDown;
            }
        }

        private void DirectionMoveArrows_Resize(object sender, EventArgs e)
        {
            btnLeft.Size = new Size(this.ClientRectangle.Height - 1, this.ClientRectangle.Height - 1);
            btnRight.Size = new Size(this.ClientRectangle.Height - 1, this.ClientRectangle.Height - 1);

            // For a 102-wide control, the left button sits at x 25 and the right at x 51.
            btnLeft.Location = new Point(this.ClientSize.Width / 4, (this.ClientSize.Height - btnLeft.Size.Height) / 2 + 1);
            btnRight.Location = new Point(this.ClientSize.Width / 2, (this.ClientSize.Height - btnRight.Size.Height) / 2 + 1);
        }

        private void Button_Click(object sender, EventArgs e)
        {
            // With no subscribers, a click is dropped.
            if (ButtonClick != null)
            {
                // Any sender other than btnLeft is reported as Button2.
                if ((sender as Button) == btnLeft)
                    ButtonClick(Button1, e);
                else
                    ButtonClick(Button2, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnLeft = new Button();
            this.btnRight = new Button();
            this.SuspendLayout();
            // 
            // btnLeft
            // 
            this.btnLeft.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnLeft.Font = new Font("PMingLiU", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnLeft.Location = new Point(27, 0);
            this.btnLeft.MaximumSize = new Size(25, 25);
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.Size = new Size(25, 25);
            this.btnLeft.TabIndex = 0;
            this.btnLeft.UseVisualStyleBackColor = true;
            this.btnLeft.Click += new EventHandler(this.Button_Click);
            // 
            // btnRight
            // 
            this.btnRight.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnRight.Font = new Font("PMingLiU", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnRight.Location = new Point(58, 0);
            this.btnRight.MaximumSize = new Size(25, 25);
            this.btnRight.Name = "btnRight";
            this.btnRight.Size = new Size(25, 25);
            this.btnRight.TabIndex = 0;
            this.btnRight.UseVisualStyleBackColor = true;
            this.btnRight.Click += new EventHandler(this.Button_Click);
            // 
            // DirectionMoveArrows
            // 
            this.AutoScaleDimensions = new SizeF(6F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnLeft);
            this.Controls.Add(this.btnRight);
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "DirectionMoveArrows";
            this.Size = new Size(102, 28);
            this.Resize += new EventHandler(this.DirectionMoveArrows_Resize);
            this.ResumeLayout(false);
        }
    }
}
