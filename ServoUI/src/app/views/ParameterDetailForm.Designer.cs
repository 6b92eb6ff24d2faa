using System.Collections.Generic;
using System.Windows.Forms;
using static ServoAPI.app.models.DataStructure;

namespace ServoUI.app.views
{
    partial class ParameterDetailForm
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterDetailForm));
            this.writeButton = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.Parameter = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.Unit = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.MinToMax = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.Default = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.valueLabel = new System.Windows.Forms.Label();
            this.valueTextBox = new System.Windows.Forms.TextBox();
            this.hexLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // writeButton
            // 
            resources.ApplyResources(this.writeButton, "writeButton");
            this.writeButton.Name = "writeButton";
            this.writeButton.UseVisualStyleBackColor = true;
            this.writeButton.Click += new System.EventHandler(this.writeButton_Click);
            this.writeButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ParameterDetailForm_KeyDown);
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Parameter,
            this.Unit,
            this.MinToMax,
            this.Default});
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.GridLines = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView1.Name = "listView1";
            this.listView1.Scrollable = false;
            this.listView1.TabStop = false;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ParameterDetailForm_KeyDown);
            // 
            // Parameter
            // 
            resources.ApplyResources(this.Parameter, "Parameter");
            // 
            // Unit
            // 
            resources.ApplyResources(this.Unit, "Unit");
            // 
            // MinToMax
            // 
            resources.ApplyResources(this.MinToMax, "MinToMax");
            // 
            // Default
            // 
            resources.ApplyResources(this.Default, "Default");
            // 
            // valueLabel
            // 
            resources.ApplyResources(this.valueLabel, "valueLabel");
            this.valueLabel.Name = "valueLabel";
            // 
            // valueTextBox
            // 
            this.valueTextBox.AcceptsTab = true;
            resources.ApplyResources(this.valueTextBox, "valueTextBox");
            this.valueTextBox.Name = "valueTextBox";
            this.valueTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.valueTextBox_KeyDown);
            this.valueTextBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.valueTextBox_MouseDown);
            this.valueTextBox.Validated += new System.EventHandler(this.valueTextBox_Validated);
            // 
            // hexLabel
            // 
            resources.ApplyResources(this.hexLabel, "hexLabel");
            this.hexLabel.Name = "hexLabel";
            // 
            // ParameterDetailForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.hexLabel);
            this.Controls.Add(this.valueTextBox);
            this.Controls.Add(this.valueLabel);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.writeButton);
            this.Name = "ParameterDetailForm";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ParameterDetailForm_KeyDown);
            this.Resize += new System.EventHandler(this.ParameterDetailForm_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Button writeButton;
        private ListView listView1;
        private ColumnHeader Parameter;
        private ColumnHeader Unit;
        private ColumnHeader MinToMax;
        private ColumnHeader Default;
        private Label valueLabel;
        private TextBox valueTextBox;
        private Label hexLabel;
    }
}
