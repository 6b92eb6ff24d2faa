namespace ServoUI.app.views.Scope
{
    partial class ZoomUserControl
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.m_signallist = new ServoUI.Custom.ListViewEx();
            this.ZoomGraphControl = new ServoUI.app.views.LitGraph.LitGraphControl();
            this.SuspendLayout();
            // 
            // m_signallist
            // 
            this.m_signallist.CheckBoxes = true;
            this.m_signallist.Location = new System.Drawing.Point(0, 1);
            this.m_signallist.Name = "m_signallist";
            this.m_signallist.Scrollable = false;
            this.m_signallist.ShowItemToolTips = true;
            this.m_signallist.Size = new System.Drawing.Size(105, 145);
            this.m_signallist.TabIndex = 3;
            this.m_signallist.UseCompatibleStateImageBehavior = false;
            this.m_signallist.View = System.Windows.Forms.View.Details;
            this.m_signallist.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.m_signallist_ItemChecked);
            // 
            // ZoomGraphControl
            // 
            this.ZoomGraphControl.IsShowCursorList = false;
            this.ZoomGraphControl.Location = new System.Drawing.Point(105, 3);
            this.ZoomGraphControl.Name = "ZoomGraphControl";
            this.ZoomGraphControl.ScrollGrace = 0D;
            this.ZoomGraphControl.ScrollMaxX = 0D;
            this.ZoomGraphControl.ScrollMaxY = 0D;
            this.ZoomGraphControl.ScrollMaxY2 = 0D;
            this.ZoomGraphControl.ScrollMinX = 0D;
            this.ZoomGraphControl.ScrollMinY = 0D;
            this.ZoomGraphControl.ScrollMinY2 = 0D;
            this.ZoomGraphControl.Size = new System.Drawing.Size(688, 145);
            this.ZoomGraphControl.TabIndex = 2;
            // 
            // ZoomUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Silver;
            this.Controls.Add(this.m_signallist);
            this.Controls.Add(this.ZoomGraphControl);
            this.Name = "ZoomUserControl";
            this.Size = new System.Drawing.Size(813, 152);
            this.Resize += new System.EventHandler(this.ZoomUserControl_Resize);
            this.ResumeLayout(false);
        }

        private ServoUI.app.views.LitGraph.LitGraphControl ZoomGraphControl;
        private ServoUI.Custom.ListViewEx m_signallist;
    }
}
