namespace ServoUI.app.views
{
    partial class UC_TestMode
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_TestMode));
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbMotorSpeed = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbAccDecTime = new System.Windows.Forms.TextBox();
            this.PositionRadioButton = new System.Windows.Forms.RadioButton();
            this.JogRadioButton = new System.Windows.Forms.RadioButton();
            this.PositionGroupBox = new System.Windows.Forms.GroupBox();
            this.chkOneWayRepeat = new System.Windows.Forms.CheckBox();
            this.chkGearInvalid = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbRepeat = new System.Windows.Forms.TextBox();
            this.labelRepeat = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.labelDwellTime = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.labelDistance = new System.Windows.Forms.Label();
            this.tbDistance = new System.Windows.Forms.TextBox();
            this.tbDwellTime = new System.Windows.Forms.TextBox();
            this.btnServoOn = new System.Windows.Forms.Button();
            this.btnJogRotateDown = new System.Windows.Forms.Button();
            this.btnJogRotateUp = new System.Windows.Forms.Button();
            this.btnPositionStop = new System.Windows.Forms.Button();
            this.btnPositionRotateDown = new System.Windows.Forms.Button();
            this.btnPositionRotateUp = new System.Windows.Forms.Button();
            this.PositionGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbMotorSpeed
            // 
            resources.ApplyResources(this.tbMotorSpeed, "tbMotorSpeed");
            this.tbMotorSpeed.Name = "tbMotorSpeed";
            this.tbMotorSpeed.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbParameters_KeyPress);
            this.tbMotorSpeed.Validated += new System.EventHandler(this.tbParameters_Validated);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbAccDecTime
            // 
            resources.ApplyResources(this.tbAccDecTime, "tbAccDecTime");
            this.tbAccDecTime.Name = "tbAccDecTime";
            this.tbAccDecTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbParameters_KeyPress);
            this.tbAccDecTime.Validated += new System.EventHandler(this.tbParameters_Validated);
            // 
            // PositionRadioButton
            // 
            resources.ApplyResources(this.PositionRadioButton, "PositionRadioButton");
            this.PositionRadioButton.Name = "PositionRadioButton";
            this.PositionRadioButton.UseVisualStyleBackColor = true;
            this.PositionRadioButton.CheckedChanged += new System.EventHandler(this.PositionRadioButton_CheckedChanged);
            // 
            // JogRadioButton
            // 
            resources.ApplyResources(this.JogRadioButton, "JogRadioButton");
            this.JogRadioButton.Checked = true;
            this.JogRadioButton.Name = "JogRadioButton";
            this.JogRadioButton.TabStop = true;
            this.JogRadioButton.UseVisualStyleBackColor = true;
            // 
            // PositionGroupBox
            // 
            this.PositionGroupBox.Controls.Add(this.chkOneWayRepeat);
            this.PositionGroupBox.Controls.Add(this.chkGearInvalid);
            this.PositionGroupBox.Controls.Add(this.label7);
            this.PositionGroupBox.Controls.Add(this.tbRepeat);
            this.PositionGroupBox.Controls.Add(this.labelRepeat);
            this.PositionGroupBox.Controls.Add(this.label9);
            this.PositionGroupBox.Controls.Add(this.labelDwellTime);
            this.PositionGroupBox.Controls.Add(this.label8);
            this.PositionGroupBox.Controls.Add(this.labelDistance);
            this.PositionGroupBox.Controls.Add(this.tbDistance);
            this.PositionGroupBox.Controls.Add(this.tbDwellTime);
            resources.ApplyResources(this.PositionGroupBox, "PositionGroupBox");
            this.PositionGroupBox.Name = "PositionGroupBox";
            this.PositionGroupBox.TabStop = false;
            // 
            // chkOneWayRepeat
            // 
            resources.ApplyResources(this.chkOneWayRepeat, "chkOneWayRepeat");
            this.chkOneWayRepeat.Name = "chkOneWayRepeat";
            this.chkOneWayRepeat.UseVisualStyleBackColor = true;
            // 
            // chkGearInvalid
            // 
            resources.ApplyResources(this.chkGearInvalid, "chkGearInvalid");
            this.chkGearInvalid.Name = "chkGearInvalid";
            this.chkGearInvalid.UseVisualStyleBackColor = true;
            this.chkGearInvalid.CheckedChanged += new System.EventHandler(this.chkGearInvalid_CheckedChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbRepeat
            // 
            resources.ApplyResources(this.tbRepeat, "tbRepeat");
            this.tbRepeat.Name = "tbRepeat";
            this.tbRepeat.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbParameters_KeyPress);
            // 
            // labelRepeat
            // 
            resources.ApplyResources(this.labelRepeat, "labelRepeat");
            this.labelRepeat.Name = "labelRepeat";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // labelDwellTime
            // 
            resources.ApplyResources(this.labelDwellTime, "labelDwellTime");
            this.labelDwellTime.Name = "labelDwellTime";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // labelDistance
            // 
            resources.ApplyResources(this.labelDistance, "labelDistance");
            this.labelDistance.Name = "labelDistance";
            // 
            // tbDistance
            // 
            resources.ApplyResources(this.tbDistance, "tbDistance");
            this.tbDistance.Name = "tbDistance";
            this.tbDistance.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbParameters_KeyPress);
            // 
            // tbDwellTime
            // 
            resources.ApplyResources(this.tbDwellTime, "tbDwellTime");
            this.tbDwellTime.Name = "tbDwellTime";
            this.tbDwellTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbParameters_KeyPress);
            // 
            // btnServoOn
            // 
            resources.ApplyResources(this.btnServoOn, "btnServoOn");
            this.btnServoOn.Image = global::ServoUI.Properties.Resources.Settings_NotConnect_48;
            this.btnServoOn.Name = "btnServoOn";
            this.btnServoOn.UseVisualStyleBackColor = true;
            this.btnServoOn.Click += new System.EventHandler(this.btnServoOn_Click);
            // 
            // btnJogRotateDown
            // 
            this.btnJogRotateDown.Image = global::ServoUI.Properties.Resources.JOG_Down_32;
            resources.ApplyResources(this.btnJogRotateDown, "btnJogRotateDown");
            this.btnJogRotateDown.Name = "btnJogRotateDown";
            this.btnJogRotateDown.UseVisualStyleBackColor = true;
            this.btnJogRotateDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnJogRotateUpDown_MouseDown);
            this.btnJogRotateDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnJogRotateUpDown_MouseUp);
            // 
            // btnJogRotateUp
            // 
            this.btnJogRotateUp.Image = global::ServoUI.Properties.Resources.JOG_Up_32;
            resources.ApplyResources(this.btnJogRotateUp, "btnJogRotateUp");
            this.btnJogRotateUp.Name = "btnJogRotateUp";
            this.btnJogRotateUp.UseVisualStyleBackColor = true;
            this.btnJogRotateUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnJogRotateUpDown_MouseDown);
            this.btnJogRotateUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnJogRotateUpDown_MouseUp);
            // 
            // btnPositionStop
            // 
            this.btnPositionStop.Image = global::ServoUI.Properties.Resources.Rotate_Stop;
            resources.ApplyResources(this.btnPositionStop, "btnPositionStop");
            this.btnPositionStop.Name = "btnPositionStop";
            this.btnPositionStop.UseVisualStyleBackColor = true;
            this.btnPositionStop.Click += new System.EventHandler(this.btnPositionStop_Click);
            // 
            // btnPositionRotateDown
            // 
            this.btnPositionRotateDown.Image = global::ServoUI.Properties.Resources.Rotate_Down;
            resources.ApplyResources(this.btnPositionRotateDown, "btnPositionRotateDown");
            this.btnPositionRotateDown.Name = "btnPositionRotateDown";
            this.btnPositionRotateDown.UseVisualStyleBackColor = true;
            this.btnPositionRotateDown.Click += new System.EventHandler(this.btnPositionRotateUpDown_Click);
            // 
            // btnPositionRotateUp
            // 
            this.btnPositionRotateUp.Image = global::ServoUI.Properties.Resources.Rotate_UP;
            resources.ApplyResources(this.btnPositionRotateUp, "btnPositionRotateUp");
            this.btnPositionRotateUp.Name = "btnPositionRotateUp";
            this.btnPositionRotateUp.UseVisualStyleBackColor = true;
            this.btnPositionRotateUp.Click += new System.EventHandler(this.btnPositionRotateUpDown_Click);
            // 
            // UC_TestMode
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.Controls.Add(this.btnServoOn);
            this.Controls.Add(this.btnJogRotateDown);
            this.Controls.Add(this.btnJogRotateUp);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnPositionStop);
            this.Controls.Add(this.tbMotorSpeed);
            this.Controls.Add(this.btnPositionRotateDown);
            this.Controls.Add(this.btnPositionRotateUp);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbAccDecTime);
            this.Controls.Add(this.PositionRadioButton);
            this.Controls.Add(this.JogRadioButton);
            this.Controls.Add(this.PositionGroupBox);
            this.Name = "UC_TestMode";
            this.EnabledChanged += new System.EventHandler(this.UC_TestMode_EnabledChanged);
            this.PositionGroupBox.ResumeLayout(false);
            this.PositionGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbMotorSpeed;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbAccDecTime;
        private System.Windows.Forms.RadioButton PositionRadioButton;
        private System.Windows.Forms.RadioButton JogRadioButton;
        private System.Windows.Forms.Button btnJogRotateDown;
        private System.Windows.Forms.Button btnJogRotateUp;
        private System.Windows.Forms.GroupBox PositionGroupBox;
        private System.Windows.Forms.CheckBox chkOneWayRepeat;
        private System.Windows.Forms.CheckBox chkGearInvalid;
        private System.Windows.Forms.Button btnPositionStop;
        private System.Windows.Forms.Button btnPositionRotateDown;
        private System.Windows.Forms.Button btnPositionRotateUp;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbRepeat;
        private System.Windows.Forms.Label labelRepeat;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelDwellTime;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label labelDistance;
        private System.Windows.Forms.TextBox tbDistance;
        private System.Windows.Forms.TextBox tbDwellTime;
        private System.Windows.Forms.Button btnServoOn;
    }
}
