namespace ServoUI.app.views
{
    partial class ImportForm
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

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.importTabCtrl = new System.Windows.Forms.TabControl();
            this.btnParameters = new System.Windows.Forms.Button();
            this.btnMonitor = new System.Windows.Forms.Button();
            this.btnAlarm = new System.Windows.Forms.Button();
            this.btnDI = new System.Windows.Forms.Button();
            this.btnDO = new System.Windows.Forms.Button();
            this.btnAllParameters = new System.Windows.Forms.Button();
            this.btnParametersMask = new System.Windows.Forms.Button();
            this.ProductCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // importTabCtrl
            // 
            this.importTabCtrl.Location = new System.Drawing.Point(1, 36);
            this.importTabCtrl.Name = "importTabCtrl";
            this.importTabCtrl.SelectedIndex = 0;
            this.importTabCtrl.Size = new System.Drawing.Size(859, 447);
            this.importTabCtrl.TabIndex = 0;
            // 
            // btnParameters
            // 
            this.btnParameters.BackColor = System.Drawing.SystemColors.Control;
            this.btnParameters.Location = new System.Drawing.Point(131, 7);
            this.btnParameters.Name = "btnParameters";
            this.btnParameters.Size = new System.Drawing.Size(94, 23);
            this.btnParameters.TabIndex = 1;
            this.btnParameters.Text = "Parameters";
            this.btnParameters.UseVisualStyleBackColor = false;
            this.btnParameters.Click += new System.EventHandler(this.createParametersDBbutton_Click);
            // 
            // btnMonitor
            // 
            this.btnMonitor.Location = new System.Drawing.Point(231, 7);
            this.btnMonitor.Name = "btnMonitor";
            this.btnMonitor.Size = new System.Drawing.Size(64, 23);
            this.btnMonitor.TabIndex = 2;
            this.btnMonitor.Text = "Monitor";
            this.btnMonitor.UseVisualStyleBackColor = true;
            this.btnMonitor.Click += new System.EventHandler(this.btnMonitor_Click);
            // 
            // btnAlarm
            // 
            this.btnAlarm.Location = new System.Drawing.Point(301, 7);
            this.btnAlarm.Name = "btnAlarm";
            this.btnAlarm.Size = new System.Drawing.Size(75, 23);
            this.btnAlarm.TabIndex = 3;
            this.btnAlarm.Text = "Alarm";
            this.btnAlarm.UseVisualStyleBackColor = true;
            this.btnAlarm.Click += new System.EventHandler(this.btnAlarm_Click);
            // 
            // btnDI
            // 
            this.btnDI.Location = new System.Drawing.Point(382, 7);
            this.btnDI.Name = "btnDI";
            this.btnDI.Size = new System.Drawing.Size(39, 23);
            this.btnDI.TabIndex = 4;
            this.btnDI.Text = "DI";
            this.btnDI.UseVisualStyleBackColor = true;
            this.btnDI.Click += new System.EventHandler(this.btnDI_Click);
            // 
            // btnDO
            // 
            this.btnDO.Location = new System.Drawing.Point(427, 7);
            this.btnDO.Name = "btnDO";
            this.btnDO.Size = new System.Drawing.Size(40, 23);
            this.btnDO.TabIndex = 5;
            this.btnDO.Text = "DO";
            this.btnDO.UseVisualStyleBackColor = true;
            this.btnDO.Click += new System.EventHandler(this.btnDO_Click);
            // 
            // btnAllParameters
            // 
            this.btnAllParameters.BackColor = System.Drawing.Color.Orchid;
            this.btnAllParameters.Location = new System.Drawing.Point(13, 7);
            this.btnAllParameters.Name = "btnAllParameters";
            this.btnAllParameters.Size = new System.Drawing.Size(75, 23);
            this.btnAllParameters.TabIndex = 6;
            this.btnAllParameters.Text = "All";
            this.btnAllParameters.UseVisualStyleBackColor = false;
            this.btnAllParameters.Click += new System.EventHandler(this.btnAllParameters_Click);
            // 
            // btnParametersMask
            // 
            this.btnParametersMask.Location = new System.Drawing.Point(473, 7);
            this.btnParametersMask.Name = "btnParametersMask";
            this.btnParametersMask.Size = new System.Drawing.Size(91, 23);
            this.btnParametersMask.TabIndex = 5;
            this.btnParametersMask.Text = "Param Desc";
            this.btnParametersMask.UseVisualStyleBackColor = true;
            this.btnParametersMask.Click += new System.EventHandler(this.btnParametersMask_Click);
            // 
            // ProductCheckBox
            // 
            this.ProductCheckBox.AutoSize = true;
            this.ProductCheckBox.Location = new System.Drawing.Point(757, 13);
            this.ProductCheckBox.Name = "ProductCheckBox";
            this.ProductCheckBox.Size = new System.Drawing.Size(53, 18);
            this.ProductCheckBox.TabIndex = 7;
            this.ProductCheckBox.Text = "ISA-8";
            this.ProductCheckBox.UseVisualStyleBackColor = true;
            this.ProductCheckBox.CheckedChanged += new System.EventHandler(this.ProductCheckBox_CheckedChanged);
            // 
            // ImportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(864, 485);
            this.Controls.Add(this.ProductCheckBox);
            this.Controls.Add(this.btnAllParameters);
            this.Controls.Add(this.btnParametersMask);
            this.Controls.Add(this.btnDO);
            this.Controls.Add(this.btnDI);
            this.Controls.Add(this.btnAlarm);
            this.Controls.Add(this.btnMonitor);
            this.Controls.Add(this.btnParameters);
            this.Controls.Add(this.importTabCtrl);
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ImportForm";
            this.Text = "ImportForm";
            this.Resize += new System.EventHandler(this.ImportForm_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl importTabCtrl;
        private System.Windows.Forms.Button btnParameters;
        private System.Windows.Forms.Button btnMonitor;
        private System.Windows.Forms.Button btnAlarm;
        private System.Windows.Forms.Button btnDI;
        private System.Windows.Forms.Button btnDO;
        private System.Windows.Forms.Button btnAllParameters;
        private System.Windows.Forms.Button btnParametersMask;
        private System.Windows.Forms.CheckBox ProductCheckBox;
    }
}
