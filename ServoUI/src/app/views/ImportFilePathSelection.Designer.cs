namespace ServoUI.app.views
{
    partial class ImportFilePathSelection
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

        private void InitializeComponent()
        {
            this.m_tbParameters = new System.Windows.Forms.TextBox();
            this.m_tbGroups = new System.Windows.Forms.TextBox();
            this.m_tbAlarm = new System.Windows.Forms.TextBox();
            this.m_tbMonitor = new System.Windows.Forms.TextBox();
            this.m_tbDI = new System.Windows.Forms.TextBox();
            this.m_tbDO = new System.Windows.Forms.TextBox();
            this.m_btnParameters = new System.Windows.Forms.Button();
            this.m_btnGroups = new System.Windows.Forms.Button();
            this.m_btnAlarm = new System.Windows.Forms.Button();
            this.m_btnMonitor = new System.Windows.Forms.Button();
            this.m_btnDI = new System.Windows.Forms.Button();
            this.m_btnDO = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.m_tbParamMask = new System.Windows.Forms.TextBox();
            this.m_btnParamMask = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_tbParameters
            // 
            this.m_tbParameters.Location = new System.Drawing.Point(12, 45);
            this.m_tbParameters.Name = "m_tbParameters";
            this.m_tbParameters.Size = new System.Drawing.Size(361, 22);
            this.m_tbParameters.TabIndex = 0;
            // 
            // m_tbGroups
            // 
            this.m_tbGroups.Location = new System.Drawing.Point(12, 17);
            this.m_tbGroups.Name = "m_tbGroups";
            this.m_tbGroups.Size = new System.Drawing.Size(361, 22);
            this.m_tbGroups.TabIndex = 1;
            // 
            // m_tbAlarm
            // 
            this.m_tbAlarm.Location = new System.Drawing.Point(12, 82);
            this.m_tbAlarm.Name = "m_tbAlarm";
            this.m_tbAlarm.Size = new System.Drawing.Size(361, 22);
            this.m_tbAlarm.TabIndex = 2;
            // 
            // m_tbMonitor
            // 
            this.m_tbMonitor.Location = new System.Drawing.Point(12, 114);
            this.m_tbMonitor.Name = "m_tbMonitor";
            this.m_tbMonitor.Size = new System.Drawing.Size(361, 22);
            this.m_tbMonitor.TabIndex = 3;
            // 
            // m_tbDI
            // 
            this.m_tbDI.Location = new System.Drawing.Point(12, 146);
            this.m_tbDI.Name = "m_tbDI";
            this.m_tbDI.Size = new System.Drawing.Size(361, 22);
            this.m_tbDI.TabIndex = 4;
            // 
            // m_tbDO
            // 
            this.m_tbDO.Location = new System.Drawing.Point(12, 178);
            this.m_tbDO.Name = "m_tbDO";
            this.m_tbDO.Size = new System.Drawing.Size(361, 22);
            this.m_tbDO.TabIndex = 5;
            // 
            // m_btnParameters
            // 
            this.m_btnParameters.Location = new System.Drawing.Point(379, 45);
            this.m_btnParameters.Name = "m_btnParameters";
            this.m_btnParameters.Size = new System.Drawing.Size(84, 27);
            this.m_btnParameters.TabIndex = 6;
            this.m_btnParameters.Text = "Parameters";
            this.m_btnParameters.UseVisualStyleBackColor = true;
            this.m_btnParameters.Click += new System.EventHandler(this.FileOpenButton_Click);
            // 
            // m_btnGroups
            // 
            this.m_btnGroups.Location = new System.Drawing.Point(379, 17);
            this.m_btnGroups.Name = "m_btnGroups";
            this.m_btnGroups.Size = new System.Drawing.Size(84, 27);
            this.m_btnGroups.TabIndex = 7;
            this.m_btnGroups.Text = "Groups";
            this.m_btnGroups.UseVisualStyleBackColor = true;
            this.m_btnGroups.Click += new System.EventHandler(this.FileOpenButton_Click);
            // 
            // m_btnAlarm
            // 
            this.m_btnAlarm.Location = new System.Drawing.Point(379, 83);
            this.m_btnAlarm.Name = "m_btnAlarm";
            this.m_btnAlarm.Size = new System.Drawing.Size(84, 27);
            this.m_btnAlarm.TabIndex = 8;
            this.m_btnAlarm.Text = "Alarm";
            this.m_btnAlarm.UseVisualStyleBackColor = true;
            this.m_btnAlarm.Click += new System.EventHandler(this.FileOpenButton_Click);
            // 
            // m_btnMonitor
            // 
            this.m_btnMonitor.Location = new System.Drawing.Point(379, 113);
            this.m_btnMonitor.Name = "m_btnMonitor";
            this.m_btnMonitor.Size = new System.Drawing.Size(84, 27);
            this.m_btnMonitor.TabIndex = 9;
            this.m_btnMonitor.Text = "Monitor";
            this.m_btnMonitor.UseVisualStyleBackColor = true;
            this.m_btnMonitor.Click += new System.EventHandler(this.FileOpenButton_Click);
            // 
            // m_btnDI
            // 
            this.m_btnDI.Location = new System.Drawing.Point(379, 146);
            this.m_btnDI.Name = "m_btnDI";
            this.m_btnDI.Size = new System.Drawing.Size(84, 27);
            this.m_btnDI.TabIndex = 10;
            this.m_btnDI.Text = "DI";
            this.m_btnDI.UseVisualStyleBackColor = true;
            this.m_btnDI.Click += new System.EventHandler(this.FileOpenButton_Click);
            // 
            // m_btnDO
            // 
            this.m_btnDO.Location = new System.Drawing.Point(379, 180);
            this.m_btnDO.Name = "m_btnDO";
            this.m_btnDO.Size = new System.Drawing.Size(84, 27);
            this.m_btnDO.TabIndex = 11;
            this.m_btnDO.Text = "DO";
            this.m_btnDO.UseVisualStyleBackColor = true;
            this.m_btnDO.Click += new System.EventHandler(this.FileOpenButton_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(12, 319);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 27);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // m_tbParamMask
            // 
            this.m_tbParamMask.Location = new System.Drawing.Point(12, 223);
            this.m_tbParamMask.Name = "m_tbParamMask";
            this.m_tbParamMask.Size = new System.Drawing.Size(361, 22);
            this.m_tbParamMask.TabIndex = 5;
            // 
            // m_btnParamMask
            // 
            this.m_btnParamMask.Location = new System.Drawing.Point(379, 225);
            this.m_btnParamMask.Name = "m_btnParamMask";
            this.m_btnParamMask.Size = new System.Drawing.Size(84, 27);
            this.m_btnParamMask.TabIndex = 11;
            this.m_btnParamMask.Text = "Param Mask";
            this.m_btnParamMask.UseVisualStyleBackColor = true;
            this.m_btnParamMask.Click += new System.EventHandler(this.FileOpenButton_Click);
            // 
            // ImportFilePathSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.m_btnParamMask);
            this.Controls.Add(this.m_btnDO);
            this.Controls.Add(this.m_btnDI);
            this.Controls.Add(this.m_btnMonitor);
            this.Controls.Add(this.m_btnAlarm);
            this.Controls.Add(this.m_btnGroups);
            this.Controls.Add(this.m_btnParameters);
            this.Controls.Add(this.m_tbParamMask);
            this.Controls.Add(this.m_tbDO);
            this.Controls.Add(this.m_tbDI);
            this.Controls.Add(this.m_tbMonitor);
            this.Controls.Add(this.m_tbAlarm);
            this.Controls.Add(this.m_tbGroups);
            this.Controls.Add(this.m_tbParameters);
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ImportFilePathSelection";
            this.Size = new System.Drawing.Size(541, 364);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox m_tbParameters;
        private System.Windows.Forms.TextBox m_tbGroups;
        private System.Windows.Forms.TextBox m_tbAlarm;
        private System.Windows.Forms.TextBox m_tbMonitor;
        private System.Windows.Forms.TextBox m_tbDI;
        private System.Windows.Forms.TextBox m_tbDO;
        private System.Windows.Forms.Button m_btnParameters;
        private System.Windows.Forms.Button m_btnGroups;
        private System.Windows.Forms.Button m_btnAlarm;
        private System.Windows.Forms.Button m_btnMonitor;
        private System.Windows.Forms.Button m_btnDI;
        private System.Windows.Forms.Button m_btnDO;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox m_tbParamMask;
        private System.Windows.Forms.Button m_btnParamMask;
    }
}
