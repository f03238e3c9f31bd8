namespace AlsaTec.ShouYin
{
    partial class FormShouYinByWide
    {
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.Panel panel1;
        private AlsaTec.ShouYin.userControl.DishInnerControl dishInnerC;
        private AlsaTec.ShouYin.userControl.DishTypeControl dishTypeC;
        private AlsaTec.ShouYin.userControl.DishesControl dishesC;
        private AlsaTec.ShouYin.userControl.KeyBoardControl keyBoardC;
        private AlsaTec.ShouYin.userControl.PayControl payC;
        private AlsaTec.ShouYin.userControl.JieSuanControl jieSuanC;
        private AlsaTec.ShouYin.userControl.SelectDishesControl orderListC;
        private AlsaTec.ShouYin.userControl.BottomControl bottomC;
        private AlsaTec.ShouYin.userControl.StateControl stateC;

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
            this.panelLeft = new System.Windows.Forms.Panel();
            this.orderListC = new AlsaTec.ShouYin.userControl.SelectDishesControl();
            this.stateC = new AlsaTec.ShouYin.userControl.StateControl();
            this.panelRight = new System.Windows.Forms.Panel();
            this.jieSuanC = new AlsaTec.ShouYin.userControl.JieSuanControl();
            this.payC = new AlsaTec.ShouYin.userControl.PayControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dishesC = new AlsaTec.ShouYin.userControl.DishesControl();
            this.keyBoardC = new AlsaTec.ShouYin.userControl.KeyBoardControl();
            this.dishInnerC = new AlsaTec.ShouYin.userControl.DishInnerControl();
            this.bottomC = new AlsaTec.ShouYin.userControl.BottomControl();
            this.dishTypeC = new AlsaTec.ShouYin.userControl.DishTypeControl();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.BackColor = System.Drawing.Color.Transparent;
            this.panelLeft.Controls.Add(this.orderListC);
            this.panelLeft.Controls.Add(this.stateC);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(350, 600);
            this.panelLeft.TabIndex = 0;
            // 
            // orderListC
            // 
            this.orderListC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(87)))), ((int)(((byte)(87)))));
            this.orderListC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.orderListC.isTuiCaiState = false;
            this.orderListC.Location = new System.Drawing.Point(0, 0);
            this.orderListC.Name = "orderListC";
            this.orderListC.OrderZhuoTaiID = null;
            this.orderListC.Size = new System.Drawing.Size(350, 545);
            this.orderListC.TabIndex = 2;
            // 
            // stateC
            // 
            this.stateC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.stateC.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.stateC.Location = new System.Drawing.Point(0, 545);
            this.stateC.Name = "stateC";
            this.stateC.Size = new System.Drawing.Size(350, 55);
            this.stateC.TabIndex = 0;
            // 
            // panelRight
            // 
            this.panelRight.BackColor = System.Drawing.Color.Transparent;
            this.panelRight.Controls.Add(this.jieSuanC);
            this.panelRight.Controls.Add(this.payC);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Location = new System.Drawing.Point(1096, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(270, 600);
            this.panelRight.TabIndex = 2;
            // 
            // jieSuanC
            // 
            this.jieSuanC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.jieSuanC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jieSuanC.Location = new System.Drawing.Point(0, 0);
            this.jieSuanC.Name = "jieSuanC";
            this.jieSuanC.ShengYu = new decimal(new int[] { 0, 0, 0, 0 });
            this.jieSuanC.ShiShou = new decimal(new int[] { 0, 0, 0, 0 });
            this.jieSuanC.ShouDao = new decimal(new int[] { 0, 0, 0, 131072 });
            this.jieSuanC.Size = new System.Drawing.Size(270, 280);
            this.jieSuanC.TabIndex = 1;
            this.jieSuanC.YingShou = new decimal(new int[] { 0, 0, 0, 0 });
            this.jieSuanC.YouHui = new decimal(new int[] { 0, 0, 0, 0 });
            this.jieSuanC.YouMian = new decimal(new int[] { 0, 0, 0, 0 });
            this.jieSuanC.ZhaoLing = new decimal(new int[] { 0, 0, 0, 0 });
            this.jieSuanC.ZheKou = new decimal(new int[] { 0, 0, 0, 0 });
            this.jieSuanC.ZheKouName = null;
            // 
            // payC
            // 
            this.payC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(50)))), ((int)(((byte)(49)))));
            this.payC.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.payC.Location = new System.Drawing.Point(0, 280);
            this.payC.Name = "payC";
            this.payC.Size = new System.Drawing.Size(270, 320);
            this.payC.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dishesC);
            this.panel1.Controls.Add(this.keyBoardC);
            this.panel1.Controls.Add(this.dishInnerC);
            this.panel1.Controls.Add(this.bottomC);
            this.panel1.Controls.Add(this.dishTypeC);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(350, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(746, 600);
            this.panel1.TabIndex = 3;
            // 
            // dishesC
            // 
            this.dishesC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(244)))), ((int)(((byte)(248)))));
            this.dishesC.DishTables = null;
            this.dishesC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dishesC.isTuiCaiState = false;
            this.dishesC.Location = new System.Drawing.Point(0, 50);
            this.dishesC.Name = "dishesC";
            this.dishesC.Size = new System.Drawing.Size(746, 115);
            this.dishesC.TabIndex = 6;
            // 
            // keyBoardC
            // 
            this.keyBoardC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.keyBoardC.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.keyBoardC.IsDisplayClose = true;
            this.keyBoardC.Location = new System.Drawing.Point(0, 165);
            this.keyBoardC.Name = "keyBoardC";
            this.keyBoardC.Size = new System.Drawing.Size(746, 200);
            this.keyBoardC.TabIndex = 2;
            this.keyBoardC.Visible = false;
            // 
            // dishInnerC
            // 
            this.dishInnerC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(244)))), ((int)(((byte)(248)))));
            this.dishInnerC.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dishInnerC.Location = new System.Drawing.Point(0, 365);
            this.dishInnerC.Name = "dishInnerC";
            this.dishInnerC.Size = new System.Drawing.Size(746, 180);
            this.dishInnerC.TabIndex = 1;
            // 
            // bottomC
            // 
            this.bottomC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.bottomC.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomC.Location = new System.Drawing.Point(0, 545);
            this.bottomC.Name = "bottomC";
            this.bottomC.Size = new System.Drawing.Size(746, 55);
            this.bottomC.TabIndex = 1;
            // 
            // dishTypeC
            // 
            this.dishTypeC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(87)))), ((int)(((byte)(87)))));
            this.dishTypeC.Dock = System.Windows.Forms.DockStyle.Top;
            this.dishTypeC.Location = new System.Drawing.Point(0, 0);
            this.dishTypeC.Name = "dishTypeC";
            this.dishTypeC.Size = new System.Drawing.Size(746, 50);
            this.dishTypeC.TabIndex = 0;
            // 
            // FormShouYinByWide
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.panelLeft);
            this.DoubleBuffered = true;
            this.Name = "FormShouYin";
            this.Size = new System.Drawing.Size(1366, 600);
            this.Load += new System.EventHandler(this.FormShouYin_Load);
            this.SizeChanged += new System.EventHandler(this.FormShouYin_SizeChanged);
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
