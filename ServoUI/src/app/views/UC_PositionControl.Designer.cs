namespace ServoUI.app.views
{
    partial class UC_PositionControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_PositionControl));
            this.autoTuneTimer = new System.Windows.Forms.Timer(this.components);
            this.positionTimer = new System.Windows.Forms.Timer(this.components);
            this.cbSystemType = new System.Windows.Forms.ComboBox();
            this.chkServoOn = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.repeatTextBox = new System.Windows.Forms.TextBox();
            this.labelRepeat = new System.Windows.Forms.Label();
            this.btnStop = new System.Windows.Forms.Button();
            this.chkMotorDirectionDown = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.labelDwellTime = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.labelDistance = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.distanceTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.labelAccDecTime = new System.Windows.Forms.Label();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.dwellTimeTextBox = new System.Windows.Forms.TextBox();
            this.accDecTimeTextBox = new System.Windows.Forms.TextBox();
            this.motorSpeedTextBox = new System.Windows.Forms.TextBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblSettlingTime = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblSTValue = new System.Windows.Forms.ToolStripStatusLabel();
            this.chkGearInvalid = new System.Windows.Forms.CheckBox();
            this.chkOneWayRepeat = new System.Windows.Forms.CheckBox();
            this.lblSystemType = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnStop2 = new System.Windows.Forms.Button();
            this.btnRotateDown = new System.Windows.Forms.Button();
            this.btnRotateUp = new System.Windows.Forms.Button();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // autoTuneTimer
            // 
            this.autoTuneTimer.Interval = 1000;
            this.autoTuneTimer.Tick += new System.EventHandler(this.autoTuneTimer_Tick);
            // 
            // positionTimer
            // 
            this.positionTimer.Interval = 1000;
            this.positionTimer.Tick += new System.EventHandler(this.positionTimer_Tick);
            // 
            // cbSystemType
            // 
            resources.ApplyResources(this.cbSystemType, "cbSystemType");
            this.cbSystemType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSystemType.FormattingEnabled = true;
            this.cbSystemType.Items.AddRange(new object[] {
            resources.GetString("cbSystemType.Items"),
            resources.GetString("cbSystemType.Items1")});
            this.cbSystemType.Name = "cbSystemType";
            // 
            // chkServoOn
            // 
            resources.ApplyResources(this.chkServoOn, "chkServoOn");
            this.chkServoOn.Name = "chkServoOn";
            this.chkServoOn.UseVisualStyleBackColor = true;
            this.chkServoOn.CheckedChanged += new System.EventHandler(this.chkServoOn_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // repeatTextBox
            // 
            resources.ApplyResources(this.repeatTextBox, "repeatTextBox");
            this.repeatTextBox.Name = "repeatTextBox";
            // 
            // labelRepeat
            // 
            resources.ApplyResources(this.labelRepeat, "labelRepeat");
            this.labelRepeat.Name = "labelRepeat";
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // chkMotorDirectionDown
            // 
            resources.ApplyResources(this.chkMotorDirectionDown, "chkMotorDirectionDown");
            this.chkMotorDirectionDown.Name = "chkMotorDirectionDown";
            this.chkMotorDirectionDown.UseVisualStyleBackColor = true;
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
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // labelDistance
            // 
            resources.ApplyResources(this.labelDistance, "labelDistance");
            this.labelDistance.Name = "labelDistance";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // distanceTextBox
            // 
            resources.ApplyResources(this.distanceTextBox, "distanceTextBox");
            this.distanceTextBox.Name = "distanceTextBox";
            this.distanceTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labelAccDecTime
            // 
            resources.ApplyResources(this.labelAccDecTime, "labelAccDecTime");
            this.labelAccDecTime.Name = "labelAccDecTime";
            // 
            // labelSpeed
            // 
            resources.ApplyResources(this.labelSpeed, "labelSpeed");
            this.labelSpeed.Name = "labelSpeed";
            // 
            // dwellTimeTextBox
            // 
            resources.ApplyResources(this.dwellTimeTextBox, "dwellTimeTextBox");
            this.dwellTimeTextBox.Name = "dwellTimeTextBox";
            this.dwellTimeTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // accDecTimeTextBox
            // 
            resources.ApplyResources(this.accDecTimeTextBox, "accDecTimeTextBox");
            this.accDecTimeTextBox.Name = "accDecTimeTextBox";
            this.accDecTimeTextBox.TextChanged += new System.EventHandler(this.Content_TextChanged);
            this.accDecTimeTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // motorSpeedTextBox
            // 
            resources.ApplyResources(this.motorSpeedTextBox, "motorSpeedTextBox");
            this.motorSpeedTextBox.Name = "motorSpeedTextBox";
            this.motorSpeedTextBox.TextChanged += new System.EventHandler(this.Content_TextChanged);
            this.motorSpeedTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // statusStrip1
            // 
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblSettlingTime,
            this.lblSTValue});
            this.statusStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.statusStrip1.Name = "statusStrip1";
            // 
            // lblSettlingTime
            // 
            resources.ApplyResources(this.lblSettlingTime, "lblSettlingTime");
            this.lblSettlingTime.Name = "lblSettlingTime";
            // 
            // lblSTValue
            // 
            resources.ApplyResources(this.lblSTValue, "lblSTValue");
            this.lblSTValue.Name = "lblSTValue";
            // 
            // chkGearInvalid
            // 
            resources.ApplyResources(this.chkGearInvalid, "chkGearInvalid");
            this.chkGearInvalid.Name = "chkGearInvalid";
            this.chkGearInvalid.UseVisualStyleBackColor = true;
            this.chkGearInvalid.CheckedChanged += new System.EventHandler(this.chkGearInvalid_CheckedChanged);
            // 
            // chkOneWayRepeat
            // 
            resources.ApplyResources(this.chkOneWayRepeat, "chkOneWayRepeat");
            this.chkOneWayRepeat.Name = "chkOneWayRepeat";
            this.chkOneWayRepeat.UseVisualStyleBackColor = true;
            // 
            // lblSystemType
            // 
            resources.ApplyResources(this.lblSystemType, "lblSystemType");
            this.lblSystemType.Name = "lblSystemType";
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Name = "btnStart";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnStop2
            // 
            resources.ApplyResources(this.btnStop2, "btnStop2");
            this.btnStop2.Image = global::ServoUI.Properties.Resources.Rotate_Stop;
            this.btnStop2.Name = "btnStop2";
            this.btnStop2.UseVisualStyleBackColor = true;
            this.btnStop2.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnRotateDown
            // 
            resources.ApplyResources(this.btnRotateDown, "btnRotateDown");
            this.btnRotateDown.Image = global::ServoUI.Properties.Resources.Rotate_Down;
            this.btnRotateDown.Name = "btnRotateDown";
            this.btnRotateDown.UseVisualStyleBackColor = true;
            this.btnRotateDown.Click += new System.EventHandler(this.btnRotateUpDown_Click);
            // 
            // btnRotateUp
            // 
            resources.ApplyResources(this.btnRotateUp, "btnRotateUp");
            this.btnRotateUp.Image = global::ServoUI.Properties.Resources.Rotate_UP;
            this.btnRotateUp.Name = "btnRotateUp";
            this.btnRotateUp.UseVisualStyleBackColor = true;
            this.btnRotateUp.Click += new System.EventHandler(this.btnRotateUpDown_Click);
            // 
            // UC_PositionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkServoOn);
            this.Controls.Add(this.cbSystemType);
            this.Controls.Add(this.lblSystemType);
            this.Controls.Add(this.chkOneWayRepeat);
            this.Controls.Add(this.chkGearInvalid);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.btnStop2);
            this.Controls.Add(this.btnRotateDown);
            this.Controls.Add(this.btnRotateUp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.repeatTextBox);
            this.Controls.Add(this.labelRepeat);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.chkMotorDirectionDown);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.labelDwellTime);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.labelDistance);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.distanceTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelAccDecTime);
            this.Controls.Add(this.labelSpeed);
            this.Controls.Add(this.dwellTimeTextBox);
            this.Controls.Add(this.accDecTimeTextBox);
            this.Controls.Add(this.motorSpeedTextBox);
            this.Name = "UC_PositionControl";
            this.EnabledChanged += new System.EventHandler(this.PositionModeEnabledChanged);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelDistance;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox distanceTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelAccDecTime;
        private System.Windows.Forms.Label labelSpeed;
        private System.Windows.Forms.TextBox accDecTimeTextBox;
        private System.Windows.Forms.TextBox motorSpeedTextBox;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelDwellTime;
        private System.Windows.Forms.CheckBox chkMotorDirectionDown;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Label labelRepeat;
        private System.Windows.Forms.TextBox repeatTextBox;
        private System.Windows.Forms.TextBox dwellTimeTextBox;
        private System.Windows.Forms.Timer autoTuneTimer;
        private System.Windows.Forms.Timer positionTimer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnRotateUp;
        private System.Windows.Forms.Button btnRotateDown;
        private System.Windows.Forms.Button btnStop2;
        private System.Windows.Forms.CheckBox chkServoOn;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lblSettlingTime;
        private System.Windows.Forms.ToolStripStatusLabel lblSTValue;
        private System.Windows.Forms.CheckBox chkGearInvalid;
        private System.Windows.Forms.CheckBox chkOneWayRepeat;
        private System.Windows.Forms.Label lblSystemType;
        private System.Windows.Forms.ComboBox cbSystemType;
    }
}
