namespace ServoUI.app.views.LitGraph
{
    partial class SelectRangeControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_leftPanel = new System.Windows.Forms.Panel();
            this.m_rightPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_leftPanel
            // 
            this.m_leftPanel.Location = new System.Drawing.Point(16, 0);
            this.m_leftPanel.Name = "m_leftPanel";
            this.m_leftPanel.Size = new System.Drawing.Size(17, 138);
            this.m_leftPanel.TabIndex = 0;
            this.m_leftPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.LeftRightPanel_Paint);
            this.m_leftPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LeftRightPanel_MouseDown);
            this.m_leftPanel.MouseHover += new System.EventHandler(this.LeftRightPanel_MouseHOver);
            this.m_leftPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LeftRightPanel_MouseMove);
            this.m_leftPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LeftRightPanel_MouseUp);
            // 
            // m_rightPanel
            // 
            this.m_rightPanel.Location = new System.Drawing.Point(67, 0);
            this.m_rightPanel.Name = "m_rightPanel";
            this.m_rightPanel.Size = new System.Drawing.Size(15, 138);
            this.m_rightPanel.TabIndex = 1;
            this.m_rightPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.LeftRightPanel_Paint);
            this.m_rightPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LeftRightPanel_MouseDown);
            this.m_rightPanel.MouseHover += new System.EventHandler(this.LeftRightPanel_MouseHOver);
            this.m_rightPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LeftRightPanel_MouseMove);
            this.m_rightPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LeftRightPanel_MouseUp);
            // 
            // SelectRangeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_rightPanel);
            this.Controls.Add(this.m_leftPanel);
            this.DoubleBuffered = true;
            this.Name = "SelectRangeControl";
            this.Resize += new System.EventHandler(this.SelectRangeControl_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel m_leftPanel;
        private System.Windows.Forms.Panel m_rightPanel;
    }
}
