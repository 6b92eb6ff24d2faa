namespace ServoUI.app.views
{
    partial class MonitorIOForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonitorIOForm));
            this.DIListView = new System.Windows.Forms.ListView();
            this.columnInput = new System.Windows.Forms.ColumnHeader();
            this.columnInputValue = new System.Windows.Forms.ColumnHeader();
            this.columnInputFunction = new System.Windows.Forms.ColumnHeader();
            this.columnInputStatus = new System.Windows.Forms.ColumnHeader();
            this.DOListView = new System.Windows.Forms.ListView();
            this.columnOutput = new System.Windows.Forms.ColumnHeader();
            this.columnOutputValue = new System.Windows.Forms.ColumnHeader();
            this.columnOutputFunction = new System.Windows.Forms.ColumnHeader();
            this.columnOutputStatus = new System.Windows.Forms.ColumnHeader();
            this.labelDIStatus = new System.Windows.Forms.Label();
            this.labelDOStatus = new System.Windows.Forms.Label();
            this.lblPD32 = new System.Windows.Forms.Label();
            this.lblPD31 = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnStart = new System.Windows.Forms.ToolStripButton();
            this.btnStop = new System.Windows.Forms.ToolStripButton();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // DIListView
            // 
            resources.ApplyResources(this.DIListView, "DIListView");
            this.DIListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnInput,
            this.columnInputValue,
            this.columnInputFunction,
            this.columnInputStatus});
            this.DIListView.FullRowSelect = true;
            this.DIListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.DIListView.Name = "DIListView";
            this.DIListView.UseCompatibleStateImageBehavior = false;
            this.DIListView.View = System.Windows.Forms.View.Details;
            this.DIListView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
            // 
            // columnInput
            // 
            this.columnInput.Name = "columnInput";
            resources.ApplyResources(this.columnInput, "columnInput");
            // 
            // columnInputValue
            // 
            this.columnInputValue.Name = "columnInputValue";
            resources.ApplyResources(this.columnInputValue, "columnInputValue");
            // 
            // columnInputFunction
            // 
            this.columnInputFunction.Name = "columnInputFunction";
            resources.ApplyResources(this.columnInputFunction, "columnInputFunction");
            // 
            // columnInputStatus
            // 
            this.columnInputStatus.Name = "columnInputStatus";
            resources.ApplyResources(this.columnInputStatus, "columnInputStatus");
            // 
            // DOListView
            // 
            resources.ApplyResources(this.DOListView, "DOListView");
            this.DOListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnOutput,
            this.columnOutputValue,
            this.columnOutputFunction,
            this.columnOutputStatus});
            this.DOListView.FullRowSelect = true;
            this.DOListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.DOListView.Name = "DOListView";
            this.DOListView.UseCompatibleStateImageBehavior = false;
            this.DOListView.View = System.Windows.Forms.View.Details;
            this.DOListView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
            // 
            // columnOutput
            // 
            this.columnOutput.Name = "columnOutput";
            resources.ApplyResources(this.columnOutput, "columnOutput");
            // 
            // columnOutputValue
            // 
            this.columnOutputValue.Name = "columnOutputValue";
            resources.ApplyResources(this.columnOutputValue, "columnOutputValue");
            // 
            // columnOutputFunction
            // 
            this.columnOutputFunction.Name = "columnOutputFunction";
            resources.ApplyResources(this.columnOutputFunction, "columnOutputFunction");
            // 
            // columnOutputStatus
            // 
            this.columnOutputStatus.Name = "columnOutputStatus";
            resources.ApplyResources(this.columnOutputStatus, "columnOutputStatus");
            // 
            // labelDIStatus
            // 
            resources.ApplyResources(this.labelDIStatus, "labelDIStatus");
            this.labelDIStatus.Name = "labelDIStatus";
            // 
            // labelDOStatus
            // 
            resources.ApplyResources(this.labelDOStatus, "labelDOStatus");
            this.labelDOStatus.Name = "labelDOStatus";
            // 
            // lblPD32
            // 
            resources.ApplyResources(this.lblPD32, "lblPD32");
            this.lblPD32.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblPD32.Name = "lblPD32";
            // 
            // lblPD31
            // 
            resources.ApplyResources(this.lblPD31, "lblPD31");
            this.lblPD31.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblPD31.Name = "lblPD31";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnStart,
            this.btnStop,
            this.btnRefresh});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Image = global::ServoUI.Properties.Resources.Osc_Run;
            this.btnStart.Name = "btnStart";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Image = global::ServoUI.Properties.Resources.Osc_Stop;
            this.btnStop.Name = "btnStop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Image = global::ServoUI.Properties.Resources.Osc_Restore;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // MonitorIOForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightGray;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.lblPD31);
            this.Controls.Add(this.lblPD32);
            this.Controls.Add(this.labelDOStatus);
            this.Controls.Add(this.labelDIStatus);
            this.Controls.Add(this.DOListView);
            this.Controls.Add(this.DIListView);
            this.MaximizeBox = false;
            this.Name = "MonitorIOForm";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.ListView DOListView;
        private System.Windows.Forms.ColumnHeader columnInputFunction;
        private System.Windows.Forms.ColumnHeader columnInputValue;
        private System.Windows.Forms.ColumnHeader columnInputStatus;
        private System.Windows.Forms.ColumnHeader columnOutput;
        private System.Windows.Forms.ColumnHeader columnOutputStatus;
        private System.Windows.Forms.ColumnHeader columnOutputValue;
        private System.Windows.Forms.ColumnHeader columnOutputFunction;
        private System.Windows.Forms.ListView DIListView;
        private System.Windows.Forms.Label labelDIStatus;
        private System.Windows.Forms.Label labelDOStatus;
        private System.Windows.Forms.Label lblPD32;
        private System.Windows.Forms.Label lblPD31;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnStart;
        private System.Windows.Forms.ToolStripButton btnStop;
        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.ColumnHeader columnInput;
    }
}
