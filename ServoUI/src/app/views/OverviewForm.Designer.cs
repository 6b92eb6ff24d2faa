using ServoUI.Properties;
namespace ServoUI.app.views
{
    partial class OverviewForm
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer 產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(OverviewForm));
            this.bwFetchParameter = new System.ComponentModel.BackgroundWorker();
            this.paramTabControl = new System.Windows.Forms.TabControl();
            this.overviewToolStrip = new System.Windows.Forms.ToolStrip();
            this.openFileToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.writeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.overviewToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // bwFetchParameter
            // 
            this.bwFetchParameter.WorkerSupportsCancellation = true;
            this.bwFetchParameter.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwFetchParameter_DoWork);
            this.bwFetchParameter.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwFetchParameter_RunWorkerCompleted);
            // 
            // paramTabControl
            // 
            resources.ApplyResources(this.paramTabControl, "paramTabControl");
            this.paramTabControl.Name = "paramTabControl";
            this.paramTabControl.SelectedIndex = 0;
            this.paramTabControl.MouseDown += ControlMouseClick;
            // 
            // overviewToolStrip
            // 
            this.overviewToolStrip.BackColor =
                System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.overviewToolStrip, "overviewToolStrip");
            this.overviewToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openFileToolStripButton,
            this.saveToolStripButton,
            this.toolStripSeparator1,
            this.refreshToolStripButton,
            this.writeToolStripButton,
            this.toolStripSeparator2});
            this.overviewToolStrip.Name = "overviewToolStrip";
            this.overviewToolStrip.MouseDown += ControlMouseClick;
            // 
            // openFileToolStripButton
            // 
            resources.ApplyResources(this.openFileToolStripButton, "openFileToolStripButton");
            this.openFileToolStripButton.Image = global::ServoUI.Properties.Resources.Parameters_Load;
            this.openFileToolStripButton.Name = "openFileToolStripButton";
            this.openFileToolStripButton.Click += new System.EventHandler(this.openFileToolStripButton_Click);
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.Image = global::ServoUI.Properties.Resources.Parameters_Save;
            resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // refreshToolStripButton
            // 
            this.refreshToolStripButton.Image = global::ServoUI.Properties.Resources.Parameters_Refresh;
            resources.ApplyResources(this.refreshToolStripButton, "refreshToolStripButton");
            this.refreshToolStripButton.Name = "refreshToolStripButton";
            this.refreshToolStripButton.Click += new System.EventHandler(this.refreshToolStripButton_Click);
            // 
            // writeToolStripButton
            // 
            this.writeToolStripButton.Image = global::ServoUI.Properties.Resources.Parameters_Write;
            resources.ApplyResources(this.writeToolStripButton, "writeToolStripButton");
            this.writeToolStripButton.Name = "writeToolStripButton";
            this.writeToolStripButton.Click += new System.EventHandler(this.writeToolStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // OverviewForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.overviewToolStrip);
            this.Controls.Add(this.paramTabControl);
            this.Name = "OverviewForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OverviewForm_FormClosing);
            this.Resize += new System.EventHandler(this.OverviewForm_Resize);
            this.overviewToolStrip.ResumeLayout(false);
            this.overviewToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.ComponentModel.BackgroundWorker bwFetchParameter;
        private System.Windows.Forms.TabControl paramTabControl;
        private System.Windows.Forms.ToolStrip overviewToolStrip;
        private System.Windows.Forms.ToolStripButton openFileToolStripButton;
        private System.Windows.Forms.ToolStripButton saveToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton refreshToolStripButton;
        private System.Windows.Forms.ToolStripButton writeToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    }
}
