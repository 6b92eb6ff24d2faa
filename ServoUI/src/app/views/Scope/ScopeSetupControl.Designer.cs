namespace ServoUI.app.views.Scope
{
    partial class ScopeSetupControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScopeSetupControl));
            this.SetupTabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.SignalSelectionPageControl1 = new SignalSelectionPageControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.triggerUserControl1 = new TriggerUserControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.cursorUserControl1 = new CursorUserControl();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.zoomUserControl1 = new ZoomUserControl();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.dataUserControl1 = new DataUserControl();
            this.SetupTabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.SuspendLayout();
            // 
            // SetupTabControl
            // 
            this.SetupTabControl.Controls.Add(this.tabPage1);
            this.SetupTabControl.Controls.Add(this.tabPage2);
            this.SetupTabControl.Controls.Add(this.tabPage3);
            this.SetupTabControl.Controls.Add(this.tabPage4);
            this.SetupTabControl.Controls.Add(this.tabPage5);
            resources.ApplyResources(this.SetupTabControl, "SetupTabControl");
            this.SetupTabControl.Multiline = true;
            this.SetupTabControl.Name = "SetupTabControl";
            this.SetupTabControl.SelectedIndex = 0;
            this.SetupTabControl.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.SetupTabControl_DrawItem);
            this.SetupTabControl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.LightGray;
            this.tabPage1.Controls.Add(this.SignalSelectionPageControl1);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Paint += new System.Windows.Forms.PaintEventHandler(this.tabPage1_Paint);
            this.tabPage1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
            // 
            // SignalSelectionPageControl1
            // 
            this.SignalSelectionPageControl1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.SignalSelectionPageControl1, "SignalSelectionPageControl1");
            this.SignalSelectionPageControl1.Name = "SignalSelectionPageControl1";
            this.SignalSelectionPageControl1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.LightGray;
            this.tabPage2.Controls.Add(this.triggerUserControl1);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            // 
            // triggerUserControl1
            // 
            resources.ApplyResources(this.triggerUserControl1, "triggerUserControl1");
            this.triggerUserControl1.BackColor = System.Drawing.Color.LightGray;
            this.triggerUserControl1.Name = "triggerUserControl1";
            this.triggerUserControl1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.Color.LightGray;
            this.tabPage3.Controls.Add(this.cursorUserControl1);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            // 
            // cursorUserControl1
            // 
            this.cursorUserControl1.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.cursorUserControl1, "cursorUserControl1");
            this.cursorUserControl1.Name = "cursorUserControl1";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.zoomUserControl1);
            resources.ApplyResources(this.tabPage4, "tabPage4");
            this.tabPage4.Name = "tabPage4";
            // 
            // zoomUserControl1
            // 
            this.zoomUserControl1.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.zoomUserControl1, "zoomUserControl1");
            this.zoomUserControl1.Name = "zoomUserControl1";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.dataUserControl1);
            resources.ApplyResources(this.tabPage5, "tabPage5");
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // dataUserControl1
            // 
            this.dataUserControl1.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.dataUserControl1, "dataUserControl1");
            this.dataUserControl1.Name = "dataUserControl1";
            // 
            // ScopeSetupControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.SetupTabControl);
            resources.ApplyResources(this, "$this");
            this.Name = "ScopeSetupControl";
            this.Resize += new System.EventHandler(this.ScopeSetupControl_Resize);
            this.SetupTabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion

        private System.Windows.Forms.TabControl SetupTabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private TriggerUserControl triggerUserControl1;
        private System.Windows.Forms.TabPage tabPage3;
        private CursorUserControl cursorUserControl1;
        private System.Windows.Forms.TabPage tabPage4;
        private ZoomUserControl zoomUserControl1;
        private System.Windows.Forms.TabPage tabPage5;
        private DataUserControl dataUserControl1;
        private SignalSelectionPageControl SignalSelectionPageControl1;

    }
}
