using ServoUI.Properties;
namespace ServoUI.app.views
{
    partial class AxisRangeForm
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbMinValue;
        private System.Windows.Forms.TextBox tbMaxValue;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.PictureBox pbMinError;
        private System.Windows.Forms.PictureBox pbMaxError;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        public double Maximum
        {
            get
            {
                return double.Parse(tbMaxValue.Text);
            }
        }

        public double Minimum
        {
            get
            {
                return double.Parse(tbMinValue.Text);
            }
        }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AxisRangeForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbMinValue = new System.Windows.Forms.TextBox();
            this.tbMaxValue = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.pbMinError = new System.Windows.Forms.PictureBox();
            this.pbMaxError = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbMinError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMaxError)).BeginInit();
            this.SuspendLayout();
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
            // tbMinValue
            // 
            resources.ApplyResources(this.tbMinValue, "tbMinValue");
            this.tbMinValue.Name = "tbMinValue";
            this.tbMinValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbMinMaxValue_KeyPress);
            this.tbMinValue.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbMinMaxValue_KeyUp);
            this.tbMinValue.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbMinMaxValue_MouseDown);
            this.tbMinValue.Validated += new System.EventHandler(this.tbMinMaxValue_Validated);
            // 
            // tbMaxValue
            // 
            resources.ApplyResources(this.tbMaxValue, "tbMaxValue");
            this.tbMaxValue.Name = "tbMaxValue";
            this.tbMaxValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbMinMaxValue_KeyPress);
            this.tbMaxValue.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbMinMaxValue_KeyUp);
            this.tbMaxValue.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbMinMaxValue_MouseDown);
            this.tbMaxValue.Validated += new System.EventHandler(this.tbMinMaxValue_Validated);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.BackColor = System.Drawing.Color.DarkSeaGreen;
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = false;
            // 
            // pbMinError
            // 
            resources.ApplyResources(this.pbMinError, "pbMinError");
            this.pbMinError.BackgroundImage = global::ServoUI.Properties.Resources.Exclamation;
            this.pbMinError.Name = "pbMinError";
            this.pbMinError.TabStop = false;
            // 
            // pbMaxError
            // 
            resources.ApplyResources(this.pbMaxError, "pbMaxError");
            this.pbMaxError.BackgroundImage = global::ServoUI.Properties.Resources.Exclamation;
            this.pbMaxError.Name = "pbMaxError";
            this.pbMaxError.TabStop = false;
            // 
            // AxisRangeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Orange;
            this.Controls.Add(this.pbMaxError);
            this.Controls.Add(this.pbMinError);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tbMaxValue);
            this.Controls.Add(this.tbMinValue);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AxisRangeForm";
            this.ShowIcon = false;
            ((System.ComponentModel.ISupportInitialize)(this.pbMinError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMaxError)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
