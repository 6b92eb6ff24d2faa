namespace ServoUI.app.views.Scope
{
    partial class AxisRangeUserControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AxisRangeUserControl));
            this.pbMaxError = new System.Windows.Forms.PictureBox();
            this.pbMinError = new System.Windows.Forms.PictureBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbMaxValue = new ServoUI.Custom.TextBoxEx();
            this.tbMinValue = new ServoUI.Custom.TextBoxEx();
            ((System.ComponentModel.ISupportInitialize)(this.pbMaxError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMinError)).BeginInit();
            this.SuspendLayout();
            // 
            // pbMaxError
            // 
            this.pbMaxError.BackgroundImage = ServoUI.Properties.Resources.Exclamation;
            resources.ApplyResources(this.pbMaxError, "pbMaxError");
            this.pbMaxError.Name = "pbMaxError";
            this.pbMaxError.TabStop = false;
            // 
            // pbMinError
            // 
            this.pbMinError.BackgroundImage = ServoUI.Properties.Resources.Exclamation;
            resources.ApplyResources(this.pbMinError, "pbMinError");
            this.pbMinError.Name = "pbMinError";
            this.pbMinError.TabStop = false;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.DarkSeaGreen;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbMaxValue
            // 
            this.tbMaxValue.HideSelection = false;
            this.tbMaxValue.InvalidString = "---";
            resources.ApplyResources(this.tbMaxValue, "tbMaxValue");
            this.tbMaxValue.Name = "tbMaxValue";
            this.tbMaxValue.UserInputType = ServoUI.Custom.TextBoxEx.TextBoxType.TYPE_DOUBLE;
            this.tbMaxValue.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbMinMaxValue_KeyUp);
            // 
            // tbMinValue
            // 
            this.tbMinValue.HideSelection = false;
            this.tbMinValue.InvalidString = "---";
            resources.ApplyResources(this.tbMinValue, "tbMinValue");
            this.tbMinValue.Name = "tbMinValue";
            this.tbMinValue.UserInputType = ServoUI.Custom.TextBoxEx.TextBoxType.TYPE_DOUBLE;
            this.tbMinValue.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbMinMaxValue_KeyUp);
            // 
            // AxisRangeUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Orange;
            this.Controls.Add(this.pbMaxError);
            this.Controls.Add(this.pbMinError);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tbMaxValue);
            this.Controls.Add(this.tbMinValue);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            resources.ApplyResources(this, "$this");
            this.Name = "AxisRangeUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.pbMaxError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMinError)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pbMaxError;
        private System.Windows.Forms.PictureBox pbMinError;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private ServoUI.Custom.TextBoxEx tbMaxValue;
        private ServoUI.Custom.TextBoxEx tbMinValue;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
    }
}
