namespace ServoUI.app.views.Scope
{
    partial class DataUserControl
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
            this.cbSignalNames = new System.Windows.Forms.ComboBox();
            this.g_signal = new System.Windows.Forms.GroupBox();
            this.btnRefreshData = new System.Windows.Forms.Button();
            this.DataListView = new ServoUI.Custom.ListViewEx();
            this.g_signal.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbSignalNames
            // 
            this.cbSignalNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSignalNames.FormattingEnabled = true;
            this.cbSignalNames.Location = new System.Drawing.Point(6, 15);
            this.cbSignalNames.Name = "cbSignalNames";
            this.cbSignalNames.Size = new System.Drawing.Size(455, 22);
            this.cbSignalNames.TabIndex = 4;
            this.cbSignalNames.SelectedIndexChanged += new System.EventHandler(this.cbSignalNames_SelectedIndexChanged);
            // 
            // g_signal
            // 
            this.g_signal.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.g_signal.Controls.Add(this.cbSignalNames);
            this.g_signal.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.g_signal.Location = new System.Drawing.Point(7, 3);
            this.g_signal.Name = "g_signal";
            this.g_signal.Size = new System.Drawing.Size(467, 43);
            this.g_signal.TabIndex = 6;
            this.g_signal.TabStop = false;
            this.g_signal.Text = "Signal";
            // 
            // btnRefreshData
            // 
            this.btnRefreshData.BackgroundImage = ServoUI.Properties.Resources.Settings_Refresh;
            this.btnRefreshData.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnRefreshData.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRefreshData.Location = new System.Drawing.Point(428, 56);
            this.btnRefreshData.Name = "btnRefreshData";
            this.btnRefreshData.Size = new System.Drawing.Size(20, 20);
            this.btnRefreshData.TabIndex = 7;
            this.btnRefreshData.UseVisualStyleBackColor = true;
            this.btnRefreshData.Click += new System.EventHandler(this.btnRefreshData_Click);
            // 
            // DataListView
            // 
            this.DataListView.AutoArrange = false;
            this.DataListView.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DataListView.GridLines = true;
            this.DataListView.Location = new System.Drawing.Point(10, 52);
            this.DataListView.Name = "DataListView";
            this.DataListView.Scrollable = false;
            this.DataListView.Size = new System.Drawing.Size(460, 155);
            this.DataListView.TabIndex = 2;
            this.DataListView.UseCompatibleStateImageBehavior = false;
            this.DataListView.View = System.Windows.Forms.View.Details;
            // 
            // DataUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Silver;
            this.Controls.Add(this.btnRefreshData);
            this.Controls.Add(this.g_signal);
            this.Controls.Add(this.DataListView);
            this.Name = "DataUserControl";
            this.Size = new System.Drawing.Size(716, 210);
            this.g_signal.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private ServoUI.Custom.ListViewEx DataListView;
        private System.Windows.Forms.ComboBox cbSignalNames;
        private System.Windows.Forms.GroupBox g_signal;
        private System.Windows.Forms.Button btnRefreshData;
    }
}
