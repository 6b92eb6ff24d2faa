namespace ServoUI.app.views
{
    partial class ECamForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ECamForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnRead = new System.Windows.Forms.ToolStripButton();
            this.btnWrite = new System.Windows.Forms.ToolStripButton();
            this.lblPointCount = new System.Windows.Forms.Label();
            this.nudPointCount = new System.Windows.Forms.NumericUpDown();
            this.ecamDataGridView = new System.Windows.Forms.DataGridView();
            this.columnNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPointCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecamDataGridView)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnRead,
            this.btnWrite});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
            // 
            // btnRead
            // 
            resources.ApplyResources(this.btnRead, "btnRead");
            this.btnRead.Image = global::ServoUI.Properties.Resources.ECAM_Load;
            this.btnRead.Name = "btnRead";
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // btnWrite
            // 
            resources.ApplyResources(this.btnWrite, "btnWrite");
            this.btnWrite.Image = global::ServoUI.Properties.Resources.ECAM_WriteData;
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // lblPointCount
            // 
            resources.ApplyResources(this.lblPointCount, "lblPointCount");
            this.lblPointCount.Name = "lblPointCount";
            // 
            // nudPointCount
            // 
            resources.ApplyResources(this.nudPointCount, "nudPointCount");
            this.nudPointCount.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.nudPointCount.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudPointCount.Name = "nudPointCount";
            this.nudPointCount.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudPointCount.ValueChanged += new System.EventHandler(this.nudPointCount_ValueChanged);
            // 
            // ecamDataGridView
            // 
            resources.ApplyResources(this.ecamDataGridView, "ecamDataGridView");
            this.ecamDataGridView.AllowUserToAddRows = false;
            this.ecamDataGridView.AllowUserToDeleteRows = false;
            this.ecamDataGridView.AllowUserToResizeRows = false;
            this.ecamDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ecamDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnNo,
            this.columnX,
            this.columnY});
            this.ecamDataGridView.Name = "ecamDataGridView";
            this.ecamDataGridView.RowHeadersVisible = false;
            this.ecamDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.ecamDataGridView_CellEndEdit);
            this.ecamDataGridView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlMouseClick);
            // 
            // columnNo
            // 
            resources.ApplyResources(this.columnNo, "columnNo");
            this.columnNo.Name = "columnNo";
            this.columnNo.ReadOnly = true;
            this.columnNo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // columnX
            // 
            resources.ApplyResources(this.columnX, "columnX");
            this.columnX.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnX.Name = "columnX";
            this.columnX.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // columnY
            // 
            resources.ApplyResources(this.columnY, "columnY");
            this.columnY.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnY.Name = "columnY";
            this.columnY.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // statusStrip1
            // 
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            resources.ApplyResources(this.statusLabel, "statusLabel");
            // 
            // ECamForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightGray;
            this.Controls.Add(this.ecamDataGridView);
            this.Controls.Add(this.nudPointCount);
            this.Controls.Add(this.lblPointCount);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ECamForm";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPointCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecamDataGridView)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnRead;
        private System.Windows.Forms.ToolStripButton btnWrite;
        private System.Windows.Forms.Label lblPointCount;
        private System.Windows.Forms.NumericUpDown nudPointCount;
        private System.Windows.Forms.DataGridView ecamDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnX;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnY;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
    }
}
