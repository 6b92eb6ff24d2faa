namespace ServoUI.app.views.Scope
{
    partial class SynchronizedPanesControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.GraphControl = new ServoUI.app.views.LitGraph.LitGraphControl();
            this.SuspendLayout();
            // 
            // GraphControl
            // 
            this.GraphControl.Location = new System.Drawing.Point(0, 0);
            this.GraphControl.Name = "GraphControl";
            this.GraphControl.ScrollGrace = 0D;
            this.GraphControl.ScrollMaxX = 0D;
            this.GraphControl.ScrollMaxY = 0D;
            this.GraphControl.ScrollMaxY2 = 0D;
            this.GraphControl.ScrollMinX = 0D;
            this.GraphControl.ScrollMinY = 0D;
            this.GraphControl.ScrollMinY2 = 0D;
            this.GraphControl.Size = new System.Drawing.Size(208, 135);
            this.GraphControl.TabIndex = 0;
            this.GraphControl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.GraphControl_MouseClick);
            // 
            // SynchronizedPanesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GraphControl);
            this.Name = "SynchronizedPanesControl";
            this.Size = new System.Drawing.Size(211, 135);
            this.Resize += new System.EventHandler(this.SynchronizedPanesControl_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private ServoUI.app.views.LitGraph.LitGraphControl GraphControl;
    }
}
