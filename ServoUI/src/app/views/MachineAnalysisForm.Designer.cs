namespace ServoUI.app.views
{
    partial class MachineAnalysisForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MachineAnalysisForm));
            this.lblStartFreq = new System.Windows.Forms.Label();
            this.nudStartFreq = new System.Windows.Forms.NumericUpDown();
            this.lblEndFreq = new System.Windows.Forms.Label();
            this.nudEndFreq = new System.Windows.Forms.NumericUpDown();
            this.lblCurrent = new System.Windows.Forms.Label();
            this.nudCurrent = new System.Windows.Forms.NumericUpDown();
            this.lblDuration = new System.Windows.Forms.Label();
            this.nudDuration = new System.Windows.Forms.NumericUpDown();
            this.chkClosedLoop = new System.Windows.Forms.CheckBox();
            this.chkServoOn = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblSamplingRate = new System.Windows.Forms.Label();
            this.tbSamplingRate = new System.Windows.Forms.TextBox();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lblProgress = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnSetToDefault = new System.Windows.Forms.ToolStripButton();
            this.btnClear = new System.Windows.Forms.ToolStripButton();
            this.synchronizedPanesControl1 = new ServoUI.app.views.Scope.SynchronizedPanesControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartFreq)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEndFreq)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurrent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDuration)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel1.Controls.Add(this.lblSamplingRate);
            this.splitContainer1.Panel1.Controls.Add(this.tbSamplingRate);
            this.splitContainer1.Panel1.Controls.Add(this.btnStart);
            this.splitContainer1.Panel1.Controls.Add(this.btnStop);
            this.splitContainer1.Panel1.Controls.Add(this.progressBar1);
            this.splitContainer1.Panel1.Controls.Add(this.lblProgress);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.synchronizedPanesControl1);
            this.splitContainer1.Panel2.Controls.Add(this.toolStrip1);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.lblStartFreq);
            this.groupBox1.Controls.Add(this.nudStartFreq);
            this.groupBox1.Controls.Add(this.lblEndFreq);
            this.groupBox1.Controls.Add(this.nudEndFreq);
            this.groupBox1.Controls.Add(this.lblCurrent);
            this.groupBox1.Controls.Add(this.nudCurrent);
            this.groupBox1.Controls.Add(this.lblDuration);
            this.groupBox1.Controls.Add(this.nudDuration);
            this.groupBox1.Controls.Add(this.chkClosedLoop);
            this.groupBox1.Controls.Add(this.chkServoOn);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblStartFreq
            // 
            resources.ApplyResources(this.lblStartFreq, "lblStartFreq");
            this.lblStartFreq.Name = "lblStartFreq";
            // 
            // nudStartFreq
            // 
            resources.ApplyResources(this.nudStartFreq, "nudStartFreq");
            this.nudStartFreq.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nudStartFreq.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudStartFreq.Name = "nudStartFreq";
            this.nudStartFreq.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // lblEndFreq
            // 
            resources.ApplyResources(this.lblEndFreq, "lblEndFreq");
            this.lblEndFreq.Name = "lblEndFreq";
            // 
            // nudEndFreq
            // 
            resources.ApplyResources(this.nudEndFreq, "nudEndFreq");
            this.nudEndFreq.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nudEndFreq.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudEndFreq.Name = "nudEndFreq";
            this.nudEndFreq.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // lblCurrent
            // 
            resources.ApplyResources(this.lblCurrent, "lblCurrent");
            this.lblCurrent.Name = "lblCurrent";
            // 
            // nudCurrent
            // 
            resources.ApplyResources(this.nudCurrent, "nudCurrent");
            this.nudCurrent.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudCurrent.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCurrent.Name = "nudCurrent";
            this.nudCurrent.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // lblDuration
            // 
            resources.ApplyResources(this.lblDuration, "lblDuration");
            this.lblDuration.Name = "lblDuration";
            // 
            // nudDuration
            // 
            resources.ApplyResources(this.nudDuration, "nudDuration");
            this.nudDuration.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudDuration.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudDuration.Name = "nudDuration";
            this.nudDuration.Value = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            // 
            // chkClosedLoop
            // 
            resources.ApplyResources(this.chkClosedLoop, "chkClosedLoop");
            this.chkClosedLoop.Name = "chkClosedLoop";
            this.chkClosedLoop.UseVisualStyleBackColor = true;
            // 
            // chkServoOn
            // 
            resources.ApplyResources(this.chkServoOn, "chkServoOn");
            this.chkServoOn.Name = "chkServoOn";
            this.chkServoOn.UseVisualStyleBackColor = true;
            // 
            // lblSamplingRate
            // 
            resources.ApplyResources(this.lblSamplingRate, "lblSamplingRate");
            this.lblSamplingRate.Name = "lblSamplingRate";
            // 
            // tbSamplingRate
            // 
            resources.ApplyResources(this.tbSamplingRate, "tbSamplingRate");
            this.tbSamplingRate.Name = "tbSamplingRate";
            this.tbSamplingRate.ReadOnly = true;
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Name = "btnStart";
            this.btnStart.UseVisualStyleBackColor = false;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.UseVisualStyleBackColor = false;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // lblProgress
            // 
            resources.ApplyResources(this.lblProgress, "lblProgress");
            this.lblProgress.Name = "lblProgress";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSetToDefault,
            this.btnClear});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
            // 
            // btnSetToDefault
            // 
            resources.ApplyResources(this.btnSetToDefault, "btnSetToDefault");
            this.btnSetToDefault.Image = global::ServoUI.Properties.Resources.Osc_Restore;
            this.btnSetToDefault.Name = "btnSetToDefault";
            this.btnSetToDefault.Click += new System.EventHandler(this.btnSetToDefault_Click);
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // synchronizedPanesControl1
            // 
            resources.ApplyResources(this.synchronizedPanesControl1, "synchronizedPanesControl1");
            this.synchronizedPanesControl1.Name = "synchronizedPanesControl1";
            // 
            // MachineAnalysisForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "MachineAnalysisForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MachineAnalysisForm_FormClosing);
            this.Resize += new System.EventHandler(this.MachineAnalysisForm_Resize);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartFreq)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEndFreq)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCurrent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDuration)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label lblStartFreq;
        private System.Windows.Forms.NumericUpDown nudStartFreq;
        private System.Windows.Forms.Label lblEndFreq;
        private System.Windows.Forms.NumericUpDown nudEndFreq;
        private System.Windows.Forms.Label lblCurrent;
        private System.Windows.Forms.NumericUpDown nudCurrent;
        private System.Windows.Forms.Label lblDuration;
        private System.Windows.Forms.NumericUpDown nudDuration;
        private System.Windows.Forms.CheckBox chkClosedLoop;
        private System.Windows.Forms.CheckBox chkServoOn;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblSamplingRate;
        private System.Windows.Forms.TextBox tbSamplingRate;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnSetToDefault;
        private System.Windows.Forms.ToolStripButton btnClear;
        private ServoUI.app.views.Scope.SynchronizedPanesControl synchronizedPanesControl1;
    }
}
