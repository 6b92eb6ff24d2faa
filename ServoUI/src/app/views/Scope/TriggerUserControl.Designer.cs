namespace ServoUI.app.views.Scope
{
    partial class TriggerUserControl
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
            this.TriggerCheckBox = new System.Windows.Forms.CheckBox();
            this.rtbHelp = new System.Windows.Forms.RichTextBox();
            this.m_listViewEx1 = new ServoUI.Custom.ListViewEx();
            this.SuspendLayout();
            // 
            // TriggerCheckBox
            // 
            this.TriggerCheckBox.AutoSize = true;
            this.TriggerCheckBox.Location = new System.Drawing.Point(4, 5);
            this.TriggerCheckBox.Name = "TriggerCheckBox";
            this.TriggerCheckBox.Size = new System.Drawing.Size(103, 18);
            this.TriggerCheckBox.TabIndex = 1;
            this.TriggerCheckBox.Text = "Enable Trigger";
            this.TriggerCheckBox.UseVisualStyleBackColor = true;
            this.TriggerCheckBox.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            this.TriggerCheckBox.Click += new System.EventHandler(this.conditionDlgLostFocus);
            // 
            // rtbHelp
            // 
            this.rtbHelp.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbHelp.Location = new System.Drawing.Point(436, 29);
            this.rtbHelp.Name = "rtbHelp";
            this.rtbHelp.ReadOnly = true;
            this.rtbHelp.Size = new System.Drawing.Size(188, 138);
            this.rtbHelp.TabIndex = 2;
            this.rtbHelp.Text = "You can select one of the following conditions and set the values to enable the trigger function\n1. Start\n2. Stop\n3. Duration\n4. Start & Stop\n5. Start & Duration";
            this.rtbHelp.Visible = false;
            // 
            // m_listViewEx1
            // 
            this.m_listViewEx1.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_listViewEx1.GridLines = true;
            this.m_listViewEx1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_listViewEx1.Location = new System.Drawing.Point(4, 29);
            this.m_listViewEx1.MultiSelect = false;
            this.m_listViewEx1.Name = "m_listViewEx1";
            this.m_listViewEx1.Scrollable = false;
            this.m_listViewEx1.ShowItemToolTips = true;
            this.m_listViewEx1.Size = new System.Drawing.Size(393, 138);
            this.m_listViewEx1.TabIndex = 0;
            this.m_listViewEx1.UseCompatibleStateImageBehavior = false;
            this.m_listViewEx1.View = System.Windows.Forms.View.Details;
            this.m_listViewEx1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.m_listViewEx1_MouseClick);
            this.m_listViewEx1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_listViewEx1_MouseClick);
            // 
            // TriggerUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rtbHelp);
            this.Controls.Add(this.TriggerCheckBox);
            this.Controls.Add(this.m_listViewEx1);
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "TriggerUserControl";
            this.Size = new System.Drawing.Size(634, 192);
            this.Click += new System.EventHandler(this.conditionDlgLostFocus);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ServoUI.Custom.ListViewEx m_listViewEx1;
        private System.Windows.Forms.CheckBox TriggerCheckBox;
        private System.Windows.Forms.RichTextBox rtbHelp;
    }
}
