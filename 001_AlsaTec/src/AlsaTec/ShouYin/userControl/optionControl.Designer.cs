namespace AlsaTec.ShouYin.userControl
{
    partial class OptionControl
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
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(244, 245, 249);
            this.DoubleBuffered = true;
            this.Name = "OptionControl";
            this.Size = new System.Drawing.Size(30, 412);
            this.Load += new System.EventHandler(this.OptionControl_Load);
            this.SizeChanged += new System.EventHandler(this.OptionControl_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OptionControl_Paint);
            this.ResumeLayout(false);
        }
    }
}
