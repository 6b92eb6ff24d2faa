namespace ServoUI.app.views
{
    partial class AnalyzerForm
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 구성 요소 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalyzerForm));
          this.splitContainer1 = new System.Windows.Forms.SplitContainer();
          this.tbSamplingRate = new System.Windows.Forms.TextBox();
          this.label8 = new System.Windows.Forms.Label();
          this.lblWaiting = new System.Windows.Forms.Label();
          this.progressBar1 = new System.Windows.Forms.ProgressBar();
          this.groupBox1 = new System.Windows.Forms.GroupBox();
          this.chkImage = new System.Windows.Forms.CheckBox();
          this.tbFolderPath = new System.Windows.Forms.TextBox();
          this.label7 = new System.Windows.Forms.Label();
          this.btnOpenAFolder = new System.Windows.Forms.Button();
          this.chkSaveData = new System.Windows.Forms.CheckBox();
          this.lblProgress = new System.Windows.Forms.Label();
          this.btnStop = new System.Windows.Forms.Button();
          this.btnStart = new System.Windows.Forms.Button();
          this.btnRun = new System.Windows.Forms.Button();
          this.groupBox2 = new System.Windows.Forms.GroupBox();
          this.label1 = new System.Windows.Forms.Label();
          this.label2 = new System.Windows.Forms.Label();
          this.label3 = new System.Windows.Forms.Label();
          this.label4 = new System.Windows.Forms.Label();
          this.nudStartFreq = new System.Windows.Forms.NumericUpDown();
          this.label6 = new System.Windows.Forms.Label();
          this.nudEndFreq = new System.Windows.Forms.NumericUpDown();
          this.tbSpeedAmplitude = new System.Windows.Forms.TextBox();
          this.nudTotalSteps = new System.Windows.Forms.NumericUpDown();
          this.label5 = new System.Windows.Forms.Label();
          this.tbSpeedOffset = new System.Windows.Forms.TextBox();
          this.toolStrip1 = new System.Windows.Forms.ToolStrip();
          this.btnSetToDefault = new System.Windows.Forms.ToolStripButton();
          this.btnClear = new System.Windows.Forms.ToolStripButton();
          this.synchronizedPanesControl1 = new ServoUI.app.views.Scope.SynchronizedPanesControl();
          ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
          this.splitContainer1.Panel1.SuspendLayout();
          this.splitContainer1.Panel2.SuspendLayout();
          this.splitContainer1.SuspendLayout();
          this.groupBox1.SuspendLayout();
          this.groupBox2.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.nudStartFreq)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.nudEndFreq)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.nudTotalSteps)).BeginInit();
          this.toolStrip1.SuspendLayout();
          this.SuspendLayout();
          // 
          // splitContainer1
          // 
          resources.ApplyResources(this.splitContainer1, "splitContainer1");
          this.splitContainer1.Name = "splitContainer1";
          // 
          // splitContainer1.Panel1
          // 
          this.splitContainer1.Panel1.Controls.Add(this.tbSamplingRate);
          this.splitContainer1.Panel1.Controls.Add(this.label8);
          this.splitContainer1.Panel1.Controls.Add(this.lblWaiting);
          this.splitContainer1.Panel1.Controls.Add(this.progressBar1);
          this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
          this.splitContainer1.Panel1.Controls.Add(this.lblProgress);
          this.splitContainer1.Panel1.Controls.Add(this.btnStop);
          this.splitContainer1.Panel1.Controls.Add(this.btnStart);
          this.splitContainer1.Panel1.Controls.Add(this.btnRun);
          this.splitContainer1.Panel1.Controls.Add(this.groupBox2);
          resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
          this.splitContainer1.Panel1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
          // 
          // splitContainer1.Panel2
          // 
          this.splitContainer1.Panel2.Controls.Add(this.toolStrip1);
          this.splitContainer1.Panel2.Controls.Add(this.synchronizedPanesControl1);
          this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
          this.splitContainer1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
          // 
          // tbSamplingRate
          // 
          resources.ApplyResources(this.tbSamplingRate, "tbSamplingRate");
          this.tbSamplingRate.Name = "tbSamplingRate";
          // 
          // label8
          // 
          resources.ApplyResources(this.label8, "label8");
          this.label8.Name = "label8";
          // 
          // lblWaiting
          // 
          resources.ApplyResources(this.lblWaiting, "lblWaiting");
          this.lblWaiting.ForeColor = System.Drawing.Color.DeepPink;
          this.lblWaiting.Name = "lblWaiting";
          // 
          // progressBar1
          // 
          resources.ApplyResources(this.progressBar1, "progressBar1");
          this.progressBar1.Name = "progressBar1";
          // 
          // groupBox1
          // 
          this.groupBox1.Controls.Add(this.chkImage);
          this.groupBox1.Controls.Add(this.tbFolderPath);
          this.groupBox1.Controls.Add(this.label7);
          this.groupBox1.Controls.Add(this.btnOpenAFolder);
          this.groupBox1.Controls.Add(this.chkSaveData);
          resources.ApplyResources(this.groupBox1, "groupBox1");
          this.groupBox1.Name = "groupBox1";
          this.groupBox1.TabStop = false;
          this.groupBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
          // 
          // chkImage
          // 
          resources.ApplyResources(this.chkImage, "chkImage");
          this.chkImage.Name = "chkImage";
          this.chkImage.UseVisualStyleBackColor = true;
          // 
          // tbFolderPath
          // 
          resources.ApplyResources(this.tbFolderPath, "tbFolderPath");
          this.tbFolderPath.Name = "tbFolderPath";
          this.tbFolderPath.ReadOnly = true;
          // 
          // label7
          // 
          resources.ApplyResources(this.label7, "label7");
          this.label7.Name = "label7";
          // 
          // btnOpenAFolder
          // 
          resources.ApplyResources(this.btnOpenAFolder, "btnOpenAFolder");
          this.btnOpenAFolder.Name = "btnOpenAFolder";
          this.btnOpenAFolder.UseVisualStyleBackColor = true;
          this.btnOpenAFolder.Click += new System.EventHandler(this.btnOpenAFolder_Click);
          // 
          // chkSaveData
          // 
          resources.ApplyResources(this.chkSaveData, "chkSaveData");
          this.chkSaveData.Name = "chkSaveData";
          this.chkSaveData.UseVisualStyleBackColor = true;
          this.chkSaveData.CheckedChanged += new System.EventHandler(this.chkSaveData_CheckedChanged);
          // 
          // lblProgress
          // 
          resources.ApplyResources(this.lblProgress, "lblProgress");
          this.lblProgress.Name = "lblProgress";
          // 
          // btnStop
          // 
          resources.ApplyResources(this.btnStop, "btnStop");
          this.btnStop.Name = "btnStop";
          this.btnStop.UseVisualStyleBackColor = false;
          this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
          // 
          // btnStart
          // 
          resources.ApplyResources(this.btnStart, "btnStart");
          this.btnStart.Name = "btnStart";
          this.btnStart.UseVisualStyleBackColor = true;
          this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
          // 
          // btnRun
          // 
          resources.ApplyResources(this.btnRun, "btnRun");
          this.btnRun.Name = "btnRun";
          this.btnRun.UseVisualStyleBackColor = true;
          this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
          // 
          // groupBox2
          // 
          this.groupBox2.Controls.Add(this.label1);
          this.groupBox2.Controls.Add(this.label2);
          this.groupBox2.Controls.Add(this.label3);
          this.groupBox2.Controls.Add(this.label4);
          this.groupBox2.Controls.Add(this.nudStartFreq);
          this.groupBox2.Controls.Add(this.label6);
          this.groupBox2.Controls.Add(this.nudEndFreq);
          this.groupBox2.Controls.Add(this.tbSpeedAmplitude);
          this.groupBox2.Controls.Add(this.nudTotalSteps);
          this.groupBox2.Controls.Add(this.label5);
          this.groupBox2.Controls.Add(this.tbSpeedOffset);
          resources.ApplyResources(this.groupBox2, "groupBox2");
          this.groupBox2.Name = "groupBox2";
          this.groupBox2.TabStop = false;
          this.groupBox2.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
          // 
          // label1
          // 
          resources.ApplyResources(this.label1, "label1");
          this.label1.Name = "label1";
          // 
          // label2
          // 
          resources.ApplyResources(this.label2, "label2");
          this.label2.Name = "label2";
          // 
          // label3
          // 
          resources.ApplyResources(this.label3, "label3");
          this.label3.Name = "label3";
          // 
          // label4
          // 
          resources.ApplyResources(this.label4, "label4");
          this.label4.Name = "label4";
          // 
          // nudStartFreq
          // 
          this.nudStartFreq.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
          resources.ApplyResources(this.nudStartFreq, "nudStartFreq");
          this.nudStartFreq.Maximum = new decimal(new int[] {
            2000,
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
          // label6
          // 
          resources.ApplyResources(this.label6, "label6");
          this.label6.Name = "label6";
          // 
          // nudEndFreq
          // 
          this.nudEndFreq.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
          resources.ApplyResources(this.nudEndFreq, "nudEndFreq");
          this.nudEndFreq.Maximum = new decimal(new int[] {
            2000,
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
          // tbSpeedAmplitude
          // 
          resources.ApplyResources(this.tbSpeedAmplitude, "tbSpeedAmplitude");
          this.tbSpeedAmplitude.Name = "tbSpeedAmplitude";
          // 
          // nudTotalSteps
          // 
          resources.ApplyResources(this.nudTotalSteps, "nudTotalSteps");
          this.nudTotalSteps.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
          this.nudTotalSteps.Name = "nudTotalSteps";
          this.nudTotalSteps.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
          // 
          // label5
          // 
          resources.ApplyResources(this.label5, "label5");
          this.label5.Name = "label5";
          // 
          // tbSpeedOffset
          // 
          resources.ApplyResources(this.tbSpeedOffset, "tbSpeedOffset");
          this.tbSpeedOffset.Name = "tbSpeedOffset";
          // 
          // toolStrip1
          // 
          this.toolStrip1.BackColor = System.Drawing.SystemColors.ControlLight;
          this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSetToDefault,
            this.btnClear});
          resources.ApplyResources(this.toolStrip1, "toolStrip1");
          this.toolStrip1.Name = "toolStrip1";
          this.toolStrip1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
          // 
          // btnSetToDefault
          // 
          this.btnSetToDefault.Image = global::ServoUI.Properties.Resources.Osc_Restore;
          resources.ApplyResources(this.btnSetToDefault, "btnSetToDefault");
          this.btnSetToDefault.Name = "btnSetToDefault";
          this.btnSetToDefault.Click += new System.EventHandler(this.btnSetToDefault_Click);
          // 
          // btnClear
          // 
          this.btnClear.Image = global::ServoUI.Properties.Resources.Osc_ClearScreen;
          resources.ApplyResources(this.btnClear, "btnClear");
          this.btnClear.Name = "btnClear";
          this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
          // 
          // synchronizedPanesControl1
          // 
          resources.ApplyResources(this.synchronizedPanesControl1, "synchronizedPanesControl1");
          this.synchronizedPanesControl1.Name = "synchronizedPanesControl1";
          this.synchronizedPanesControl1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
          // 
          // AnalyzerForm
          // 
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
          resources.ApplyResources(this, "$this");
          this.Controls.Add(this.splitContainer1);
          this.Name = "AnalyzerForm";
          this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AnalyzerForm_FormClosing);
          this.Resize += new System.EventHandler(this.AnalyzerForm_Resize);
          this.splitContainer1.Panel1.ResumeLayout(false);
          this.splitContainer1.Panel1.PerformLayout();
          this.splitContainer1.Panel2.ResumeLayout(false);
          this.splitContainer1.Panel2.PerformLayout();
          ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
          this.splitContainer1.ResumeLayout(false);
          this.groupBox1.ResumeLayout(false);
          this.groupBox1.PerformLayout();
          this.groupBox2.ResumeLayout(false);
          this.groupBox2.PerformLayout();
          ((System.ComponentModel.ISupportInitialize)(this.nudStartFreq)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.nudEndFreq)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.nudTotalSteps)).EndInit();
          this.toolStrip1.ResumeLayout(false);
          this.toolStrip1.PerformLayout();
          this.ResumeLayout(false);

        }

        #endregion

        private ServoUI.app.views.Scope.SynchronizedPanesControl synchronizedPanesControl1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbSpeedAmplitude;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbSpeedOffset;
        private System.Windows.Forms.NumericUpDown nudTotalSteps;
        private System.Windows.Forms.NumericUpDown nudEndFreq;
        private System.Windows.Forms.NumericUpDown nudStartFreq;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnOpenAFolder;
        private System.Windows.Forms.CheckBox chkSaveData;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lblWaiting;
        private System.Windows.Forms.TextBox tbFolderPath;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnSetToDefault;
        private System.Windows.Forms.ToolStripButton btnClear;
        private System.Windows.Forms.CheckBox chkImage;
        private System.Windows.Forms.TextBox tbSamplingRate;
        private System.Windows.Forms.Label label8;
    }
}
