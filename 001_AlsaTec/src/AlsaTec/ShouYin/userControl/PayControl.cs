/*
 * Turns presses on a payment keypad into two events: keys wired to KeyBoardButton_Click send their
 * KeyName text through onGetPayKeyBoardProgress, and each payment button sends a PayType through
 * pay to onPayProgress. On resize, every child button is placed in a grid of four columns and five
 * rows.
 */
using System;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.userControl
{
    public partial class PayControl : UserControl
    {
        public delegate void GetPayKeyBoardProgress(string keyword);
        public event GetPayKeyBoardProgress onGetPayKeyBoardProgress;

        public delegate void PayProgress(PayType payType);
        public event PayProgress onPayProgress;

        public PayControl()
        {
            InitializeComponent();
        }

        private void KeyBoardButton_Click(object sender, EventArgs e)
        {
            if (!object.Equals(null, onGetPayKeyBoardProgress))
            {
                // KeyName is the label set in the designer, such as "7", ".", "50" or "删除".
                onGetPayKeyBoardProgress((sender as AlsaTec.ShouYin.customerControl.KeyBoardButton).KeyName);
            }
        }

        private void btnXianJin_Click(object sender, EventArgs e)
        {
            pay(PayType.现金);
        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        private void pay(PayType type) { 
            if (onPayProgress != null) this.onPayProgress(type);
        }

        private void PayControl_SizeChanged(object sender, EventArgs e)
        {
            // Children are placed in Controls order, so the Add order fixes each button's cell,
            // and each child is cast to KeyBoardButton. At 270x320: width (270-40)/4 = 57, height
            // (320-48)/5 = 54.
            int margin =8;   
            int width  = (this.Width - margin * (4 + 1))/4;
            int height = (this.Height - margin*(5+1))/5;
            int i = 0;
            foreach (AlsaTec.ShouYin.customerControl.KeyBoardButton control in this.Controls)
            {
                
                control.Top = margin + (i / 4) * (margin + height);
                control.Left = margin + (i % 4) * (margin + width);
                control.Width = width;
                control.Height = height;
                i++;
            }
        }

        private void btnWeiXin_Click(object sender, EventArgs e)
        {
            pay(PayType.微支付);
        }

        private void btnZhifuBao_Click(object sender, EventArgs e)
        {
            pay(PayType.支付宝);
        }

        private void btnMore_Click(object sender, EventArgs e)
        {
            pay(PayType.更多);
        }

        private void PayControl_Load(object sender, EventArgs e)
        {

        }

        private void btnHuiYuan_Click(object sender, EventArgs e)
        {
            pay(PayType.会员卡);
        }
    }
}
