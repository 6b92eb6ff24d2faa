namespace ServoUI.app.views.Scope
{
    partial class CursorUserControl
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
            this.m_style = new System.Windows.Forms.ComboBox();
            this.m_move = new System.Windows.Forms.ComboBox();
            this.btn_color = new System.Windows.Forms.Button();
            this.m_color = new System.Windows.Forms.ColorDialog();
            this.g_color = new System.Windows.Forms.GroupBox();
            this.g_style = new System.Windows.Forms.GroupBox();
            this.g_move = new System.Windows.Forms.GroupBox();
            this.m_signallist = new ServoUI.Custom.ListViewEx();
            this.m_datalist = new ServoUI.Custom.ListViewEx();
            this.g_color.SuspendLayout();
            this.g_style.SuspendLayout();
            this.g_move.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_style
            // 
            this.m_style.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_style.FormattingEnabled = true;
            this.m_style.Location = new System.Drawing.Point(6, 15);
            this.m_style.Name = "m_style";
            this.m_style.Size = new System.Drawing.Size(121, 22);
            this.m_style.TabIndex = 1;
            this.m_style.SelectedIndexChanged += new System.EventHandler(this.m_style_SelectedIndexChanged);
            // 
            // m_move
            // 
            this.m_move.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_move.FormattingEnabled = true;
            this.m_move.Location = new System.Drawing.Point(6, 15);
            this.m_move.Name = "m_move";
            this.m_move.Size = new System.Drawing.Size(121, 22);
            this.m_move.TabIndex = 8;
            this.m_move.SelectedIndexChanged += new System.EventHandler(this.m_move_SelectedIndexChanged);
            // 
            // btn_color
            // 
            this.btn_color.BackColor = System.Drawing.Color.White;
            this.btn_color.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btn_color.Location = new System.Drawing.Point(7, 16);
            this.btn_color.Name = "btn_color";
            this.btn_color.Size = new System.Drawing.Size(75, 23);
            this.btn_color.TabIndex = 10;
            this.btn_color.UseVisualStyleBackColor = false;
            this.btn_color.Click += new System.EventHandler(this.btn_color_Click);
            // 
            // g_color
            // 
            this.g_color.Controls.Add(this.btn_color);
            this.g_color.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.g_color.Location = new System.Drawing.Point(15, 0);
            this.g_color.Name = "g_color";
            this.g_color.Size = new System.Drawing.Size(87, 43);
            this.g_color.TabIndex = 12;
            this.g_color.TabStop = false;
            this.g_color.Text = "Cursor Color";
            // 
            // g_style
            // 
            this.g_style.Controls.Add(this.m_style);
            this.g_style.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.g_style.Location = new System.Drawing.Point(117, 0);
            this.g_style.Name = "g_style";
            this.g_style.Size = new System.Drawing.Size(134, 43);
            this.g_style.TabIndex = 13;
            this.g_style.TabStop = false;
            this.g_style.Text = "Cursor Style";
            // 
            // g_move
            // 
            this.g_move.Controls.Add(this.m_move);
            this.g_move.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.g_move.Location = new System.Drawing.Point(264, 0);
            this.g_move.Name = "g_move";
            this.g_move.Size = new System.Drawing.Size(132, 43);
            this.g_move.TabIndex = 14;
            this.g_move.TabStop = false;
            this.g_move.Text = "Cursors Linked";
            // 
            // m_signallist
            // 
            this.m_signallist.GridLines = true;
            this.m_signallist.Location = new System.Drawing.Point(14, 46);
            this.m_signallist.Name = "m_signallist";
            this.m_signallist.Size = new System.Drawing.Size(224, 97);
            this.m_signallist.TabIndex = 4;
            this.m_signallist.UseCompatibleStateImageBehavior = false;
            this.m_signallist.View = System.Windows.Forms.View.Details;
            this.m_signallist.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.m_signallist_ItemChecked);
            this.m_signallist.LocationChanged += new System.EventHandler(this.m_signallist_LocationChanged);
            // 
            // m_datalist
            // 
            this.m_datalist.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_datalist.GridLines = true;
            this.m_datalist.Location = new System.Drawing.Point(264, 46);
            this.m_datalist.Name = "m_datalist";
            this.m_datalist.Size = new System.Drawing.Size(337, 97);
            this.m_datalist.TabIndex = 4;
            this.m_datalist.UseCompatibleStateImageBehavior = false;
            this.m_datalist.View = System.Windows.Forms.View.Details;
            // 
            // CursorUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Silver;
            this.Controls.Add(this.g_move);
            this.Controls.Add(this.g_style);
            this.Controls.Add(this.g_color);
            this.Controls.Add(this.m_signallist);
            this.Controls.Add(this.m_datalist);
            this.Name = "CursorUserControl";
            this.Size = new System.Drawing.Size(716, 144);
            this.g_color.ResumeLayout(false);
            this.g_style.ResumeLayout(false);
            this.g_move.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ComboBox m_style;
        private ServoUI.Custom.ListViewEx m_datalist;
        private System.Windows.Forms.ComboBox m_move;
        private ServoUI.Custom.ListViewEx m_signallist;
        private System.Windows.Forms.Button btn_color;
        private System.Windows.Forms.ColorDialog m_color;
        private System.Windows.Forms.GroupBox g_color;
        private System.Windows.Forms.GroupBox g_style;
        private System.Windows.Forms.GroupBox g_move;
    }
}
