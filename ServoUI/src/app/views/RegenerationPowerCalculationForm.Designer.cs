namespace ServoUI.app.views
{
    partial class RegenerationPowerCalculationForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegenerationPowerCalculationForm));
            this.groupBoxInput = new System.Windows.Forms.GroupBox();
            this.lblMotorInertia = new System.Windows.Forms.Label();
            this.tbMotorInertia = new System.Windows.Forms.TextBox();
            this.lblLoadInertia = new System.Windows.Forms.Label();
            this.tbLoadInertia = new System.Windows.Forms.TextBox();
            this.lblSpeed = new System.Windows.Forms.Label();
            this.tbSpeed = new System.Windows.Forms.TextBox();
            this.lblDecelerationTime = new System.Windows.Forms.Label();
            this.tbDecelerationTime = new System.Windows.Forms.TextBox();
            this.lblCycleTime = new System.Windows.Forms.Label();
            this.tbCycleTime = new System.Windows.Forms.TextBox();
            this.btnCalculate = new System.Windows.Forms.Button();
            this.groupBoxResult = new System.Windows.Forms.GroupBox();
            this.lblEnergy = new System.Windows.Forms.Label();
            this.lblEnergyValue = new System.Windows.Forms.Label();
            this.lblDecelerationPower = new System.Windows.Forms.Label();
            this.lblDecelerationPowerValue = new System.Windows.Forms.Label();
            this.lblAveragePower = new System.Windows.Forms.Label();
            this.lblAveragePowerValue = new System.Windows.Forms.Label();
            this.groupBoxInput.SuspendLayout();
            this.groupBoxResult.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxInput
            // 
            resources.ApplyResources(this.groupBoxInput, "groupBoxInput");
            this.groupBoxInput.Controls.Add(this.lblMotorInertia);
            this.groupBoxInput.Controls.Add(this.tbMotorInertia);
            this.groupBoxInput.Controls.Add(this.lblLoadInertia);
            this.groupBoxInput.Controls.Add(this.tbLoadInertia);
            this.groupBoxInput.Controls.Add(this.lblSpeed);
            this.groupBoxInput.Controls.Add(this.tbSpeed);
            this.groupBoxInput.Controls.Add(this.lblDecelerationTime);
            this.groupBoxInput.Controls.Add(this.tbDecelerationTime);
            this.groupBoxInput.Controls.Add(this.lblCycleTime);
            this.groupBoxInput.Controls.Add(this.tbCycleTime);
            this.groupBoxInput.Name = "groupBoxInput";
            this.groupBoxInput.TabStop = false;
            // 
            // lblMotorInertia
            // 
            resources.ApplyResources(this.lblMotorInertia, "lblMotorInertia");
            this.lblMotorInertia.Name = "lblMotorInertia";
            // 
            // tbMotorInertia
            // 
            resources.ApplyResources(this.tbMotorInertia, "tbMotorInertia");
            this.tbMotorInertia.Name = "tbMotorInertia";
            // 
            // lblLoadInertia
            // 
            resources.ApplyResources(this.lblLoadInertia, "lblLoadInertia");
            this.lblLoadInertia.Name = "lblLoadInertia";
            // 
            // tbLoadInertia
            // 
            resources.ApplyResources(this.tbLoadInertia, "tbLoadInertia");
            this.tbLoadInertia.Name = "tbLoadInertia";
            // 
            // lblSpeed
            // 
            resources.ApplyResources(this.lblSpeed, "lblSpeed");
            this.lblSpeed.Name = "lblSpeed";
            // 
            // tbSpeed
            // 
            resources.ApplyResources(this.tbSpeed, "tbSpeed");
            this.tbSpeed.Name = "tbSpeed";
            // 
            // lblDecelerationTime
            // 
            resources.ApplyResources(this.lblDecelerationTime, "lblDecelerationTime");
            this.lblDecelerationTime.Name = "lblDecelerationTime";
            // 
            // tbDecelerationTime
            // 
            resources.ApplyResources(this.tbDecelerationTime, "tbDecelerationTime");
            this.tbDecelerationTime.Name = "tbDecelerationTime";
            // 
            // lblCycleTime
            // 
            resources.ApplyResources(this.lblCycleTime, "lblCycleTime");
            this.lblCycleTime.Name = "lblCycleTime";
            // 
            // tbCycleTime
            // 
            resources.ApplyResources(this.tbCycleTime, "tbCycleTime");
            this.tbCycleTime.Name = "tbCycleTime";
            // 
            // btnCalculate
            // 
            resources.ApplyResources(this.btnCalculate, "btnCalculate");
            this.btnCalculate.Name = "btnCalculate";
            this.btnCalculate.UseVisualStyleBackColor = true;
            this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
            // 
            // groupBoxResult
            // 
            resources.ApplyResources(this.groupBoxResult, "groupBoxResult");
            this.groupBoxResult.Controls.Add(this.lblEnergy);
            this.groupBoxResult.Controls.Add(this.lblEnergyValue);
            this.groupBoxResult.Controls.Add(this.lblDecelerationPower);
            this.groupBoxResult.Controls.Add(this.lblDecelerationPowerValue);
            this.groupBoxResult.Controls.Add(this.lblAveragePower);
            this.groupBoxResult.Controls.Add(this.lblAveragePowerValue);
            this.groupBoxResult.Name = "groupBoxResult";
            this.groupBoxResult.TabStop = false;
            // 
            // lblEnergy
            // 
            resources.ApplyResources(this.lblEnergy, "lblEnergy");
            this.lblEnergy.Name = "lblEnergy";
            // 
            // lblEnergyValue
            // 
            resources.ApplyResources(this.lblEnergyValue, "lblEnergyValue");
            this.lblEnergyValue.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblEnergyValue.Name = "lblEnergyValue";
            // 
            // lblDecelerationPower
            // 
            resources.ApplyResources(this.lblDecelerationPower, "lblDecelerationPower");
            this.lblDecelerationPower.Name = "lblDecelerationPower";
            // 
            // lblDecelerationPowerValue
            // 
            resources.ApplyResources(this.lblDecelerationPowerValue, "lblDecelerationPowerValue");
            this.lblDecelerationPowerValue.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblDecelerationPowerValue.Name = "lblDecelerationPowerValue";
            // 
            // lblAveragePower
            // 
            resources.ApplyResources(this.lblAveragePower, "lblAveragePower");
            this.lblAveragePower.Name = "lblAveragePower";
            // 
            // lblAveragePowerValue
            // 
            resources.ApplyResources(this.lblAveragePowerValue, "lblAveragePowerValue");
            this.lblAveragePowerValue.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblAveragePowerValue.Name = "lblAveragePowerValue";
            // 
            // RegenerationPowerCalculationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightGray;
            this.Controls.Add(this.groupBoxResult);
            this.Controls.Add(this.btnCalculate);
            this.Controls.Add(this.groupBoxInput);
            this.MaximizeBox = false;
            this.Name = "RegenerationPowerCalculationForm";
            this.groupBoxInput.ResumeLayout(false);
            this.groupBoxInput.PerformLayout();
            this.groupBoxResult.ResumeLayout(false);
            this.groupBoxResult.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.GroupBox groupBoxInput;
        private System.Windows.Forms.Label lblMotorInertia;
        private System.Windows.Forms.TextBox tbMotorInertia;
        private System.Windows.Forms.Label lblLoadInertia;
        private System.Windows.Forms.TextBox tbLoadInertia;
        private System.Windows.Forms.Label lblSpeed;
        private System.Windows.Forms.TextBox tbSpeed;
        private System.Windows.Forms.Label lblDecelerationTime;
        private System.Windows.Forms.TextBox tbDecelerationTime;
        private System.Windows.Forms.Label lblCycleTime;
        private System.Windows.Forms.TextBox tbCycleTime;
        private System.Windows.Forms.Button btnCalculate;
        private System.Windows.Forms.GroupBox groupBoxResult;
        private System.Windows.Forms.Label lblEnergy;
        private System.Windows.Forms.Label lblEnergyValue;
        private System.Windows.Forms.Label lblDecelerationPower;
        private System.Windows.Forms.Label lblDecelerationPowerValue;
        private System.Windows.Forms.Label lblAveragePower;
        private System.Windows.Forms.Label lblAveragePowerValue;
    }
}
