using System.Drawing;

namespace AlsaTec.ShouYin.userControl
{
    public partial class DishInnerControl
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
        /// 
        private void InitializeComponent()
        {
            this.panelKouWei = new AlsaTec.ShouYin.customerControl.MyPanel();
            this.panelPeiCai = new AlsaTec.ShouYin.customerControl.MyPanel();
            this.panelZuoFa = new AlsaTec.ShouYin.customerControl.MyPanel();
            this.SuspendLayout();
            // 
            // panelKouWei
            // 
            this.panelKouWei.Location = new System.Drawing.Point(0, 56);
            this.panelKouWei.Name = "panelKouWei";
            this.panelKouWei.Size = new System.Drawing.Size(200, 54);
            this.panelKouWei.TabIndex = 0;
            // 
            // panelPeiCai
            // 
            this.panelPeiCai.Location = new System.Drawing.Point(0, 191);
            this.panelPeiCai.Name = "panelPeiCai";
            this.panelPeiCai.Size = new System.Drawing.Size(200, 72);
            this.panelPeiCai.TabIndex = 2;
            // 
            // panelZuoFa
            // 
            this.panelZuoFa.Location = new System.Drawing.Point(0, 116);
            this.panelZuoFa.Name = "panelZuoFa";
            this.panelZuoFa.Size = new System.Drawing.Size(198, 69);
            this.panelZuoFa.TabIndex = 3;
            // 
            // DishInnerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(243, 244, 248);
            this.Controls.Add(this.panelZuoFa);
            this.Controls.Add(this.panelPeiCai);
            this.Controls.Add(this.panelKouWei);
            this.DoubleBuffered = true;
            
            this.Name = "DishInnerControl";
            this.Size = new System.Drawing.Size(917, 288);
            this.Load += new System.EventHandler(this.DishInnerControl_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DishInnerControl_Paint);
            this.ResumeLayout(false);

        }


        #endregion

        private customerControl.MyPanel panelKouWei;
        private customerControl.MyPanel panelPeiCai;
        private customerControl.MyPanel panelZuoFa;

    }



}
