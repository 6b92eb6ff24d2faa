namespace ServoUI.app.views
{
    partial class AutoTuneForm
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

        #region Windows Form 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoTuneForm));
            this.uC_RatioLoadInertia1 = new ServoUI.app.views.UC_RatioLoadInertia();
            this.uC_AutoTuneParameters1 = new ServoUI.app.views.UC_AutoTuneParameters();
            this.uC_PositionControl1 = new ServoUI.app.views.UC_PositionControl();
            this.btnOneTouch = new System.Windows.Forms.Button();
            this.btnFineTune = new System.Windows.Forms.Button();
            this.labelPositionStep = new System.Windows.Forms.Label();
            this.labelRatioStep = new System.Windows.Forms.Label();
            this.labelParameterStep = new System.Windows.Forms.Label();
            this.estimationProgressBar = new System.Windows.Forms.ProgressBar();
            this.emptyPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // uC_RatioLoadInertia1
            // 
            resources.ApplyResources(this.uC_RatioLoadInertia1, "uC_RatioLoadInertia1");
            this.uC_RatioLoadInertia1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.uC_RatioLoadInertia1.Name = "uC_RatioLoadInertia1";
            this.uC_RatioLoadInertia1.NatchFilterDepth = 4294967295D;
            this.uC_RatioLoadInertia1.NatchFilterDepth2 = 4294967295D;
            this.uC_RatioLoadInertia1.NatchFilterWidth = 4294967295D;
            this.uC_RatioLoadInertia1.NatchFilterWidth2 = 4294967295D;
            this.uC_RatioLoadInertia1.RatioOfLoadInertia = 4294967295D;
            this.uC_RatioLoadInertia1.ResonanceFrequency = 4294967295D;
            this.uC_RatioLoadInertia1.ResonanceFrequency2 = 4294967295D;
            this.uC_RatioLoadInertia1.ResponseLevel = 1;
            this.uC_RatioLoadInertia1.VibrationFrequency = 4294967295D;
            this.uC_RatioLoadInertia1.VibrationSuppressionGain = 4294967295D;
            // 
            // uC_AutoTuneParameters1
            // 
            resources.ApplyResources(this.uC_AutoTuneParameters1, "uC_AutoTuneParameters1");
            this.uC_AutoTuneParameters1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.uC_AutoTuneParameters1.Name = "uC_AutoTuneParameters1";
            // 
            // uC_PositionControl1
            // 
            resources.ApplyResources(this.uC_PositionControl1, "uC_PositionControl1");
            this.uC_PositionControl1.AutoTuningParameters = null;
            this.uC_PositionControl1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.uC_PositionControl1.Name = "uC_PositionControl1";
            // 
            // btnOneTouch
            // 
            resources.ApplyResources(this.btnOneTouch, "btnOneTouch");
            this.btnOneTouch.Name = "btnOneTouch";
            this.btnOneTouch.UseVisualStyleBackColor = true;
            this.btnOneTouch.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // btnFineTune
            // 
            resources.ApplyResources(this.btnFineTune, "btnFineTune");
            this.btnFineTune.Name = "btnFineTune";
            this.btnFineTune.UseVisualStyleBackColor = true;
            this.btnFineTune.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // labelPositionStep
            // 
            resources.ApplyResources(this.labelPositionStep, "labelPositionStep");
            this.labelPositionStep.Name = "labelPositionStep";
            // 
            // labelRatioStep
            // 
            resources.ApplyResources(this.labelRatioStep, "labelRatioStep");
            this.labelRatioStep.Name = "labelRatioStep";
            // 
            // labelParameterStep
            // 
            resources.ApplyResources(this.labelParameterStep, "labelParameterStep");
            this.labelParameterStep.Name = "labelParameterStep";
            // 
            // estimationProgressBar
            // 
            resources.ApplyResources(this.estimationProgressBar, "estimationProgressBar");
            this.estimationProgressBar.Name = "estimationProgressBar";
            // 
            // emptyPanel
            // 
            resources.ApplyResources(this.emptyPanel, "emptyPanel");
            this.emptyPanel.Name = "emptyPanel";
            // 
            // AutoTuneForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.estimationProgressBar);
            this.Controls.Add(this.labelParameterStep);
            this.Controls.Add(this.labelRatioStep);
            this.Controls.Add(this.labelPositionStep);
            this.Controls.Add(this.btnFineTune);
            this.Controls.Add(this.btnOneTouch);
            this.Controls.Add(this.uC_RatioLoadInertia1);
            this.Controls.Add(this.uC_AutoTuneParameters1);
            this.Controls.Add(this.uC_PositionControl1);
            this.Controls.Add(this.emptyPanel);
            this.Name = "AutoTuneForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AutoTuneForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private UC_PositionControl uC_PositionControl1;
        private UC_AutoTuneParameters uC_AutoTuneParameters1;
        private UC_RatioLoadInertia uC_RatioLoadInertia1;
        private System.Windows.Forms.Button btnOneTouch;
        private System.Windows.Forms.Button btnFineTune;
        private System.Windows.Forms.Label labelPositionStep;
        private System.Windows.Forms.Label labelRatioStep;
        private System.Windows.Forms.Label labelParameterStep;
        private System.Windows.Forms.ProgressBar estimationProgressBar;
        private System.Windows.Forms.Panel emptyPanel;
    }
}
