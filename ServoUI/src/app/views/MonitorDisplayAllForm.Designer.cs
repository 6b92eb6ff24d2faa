namespace ServoUI.app.views
{
    partial class MonitorDisplayAllForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonitorDisplayAllForm));
            this.monitorListView = new System.Windows.Forms.ListView();
            this.columnDisplayName = new System.Windows.Forms.ColumnHeader();
            this.columnDescription = new System.Windows.Forms.ColumnHeader();
            this.columnValue = new System.Windows.Forms.ColumnHeader();
            this.columnUnit = new System.Windows.Forms.ColumnHeader();
            this.columnAddress = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // monitorListView
            // 
            resources.ApplyResources(this.monitorListView, "monitorListView");
            this.monitorListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnDisplayName,
            this.columnDescription,
            this.columnValue,
            this.columnUnit,
            this.columnAddress});
            this.monitorListView.FullRowSelect = true;
            this.monitorListView.GridLines = true;
            this.monitorListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.monitorListView.Name = "monitorListView";
            this.monitorListView.UseCompatibleStateImageBehavior = false;
            this.monitorListView.View = System.Windows.Forms.View.Details;
            this.monitorListView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
            // 
            // columnDisplayName
            // 
            this.columnDisplayName.Name = "columnDisplayName";
            resources.ApplyResources(this.columnDisplayName, "columnDisplayName");
            // 
            // columnDescription
            // 
            this.columnDescription.Name = "columnDescription";
            resources.ApplyResources(this.columnDescription, "columnDescription");
            // 
            // columnValue
            // 
            this.columnValue.Name = "columnValue";
            resources.ApplyResources(this.columnValue, "columnValue");
            // 
            // columnUnit
            // 
            this.columnUnit.Name = "columnUnit";
            resources.ApplyResources(this.columnUnit, "columnUnit");
            // 
            // columnAddress
            // 
            this.columnAddress.Name = "columnAddress";
            resources.ApplyResources(this.columnAddress, "columnAddress");
            // 
            // MonitorDisplayAllForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightGray;
            this.Controls.Add(this.monitorListView);
            this.Name = "MonitorDisplayAllForm";
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.ListView monitorListView;
        private System.Windows.Forms.ColumnHeader columnDisplayName;
        private System.Windows.Forms.ColumnHeader columnDescription;
        private System.Windows.Forms.ColumnHeader columnValue;
        private System.Windows.Forms.ColumnHeader columnUnit;
        private System.Windows.Forms.ColumnHeader columnAddress;
    }
}
