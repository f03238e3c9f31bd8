/*
 * A split-payment dialog. The constructor builds one button per enabled front-desk account from
 * BaseCaiWuKeMu. Each refresh re-reads the order to show the amount due, the remaining balance and
 * the settlements recorded so far. Clicking an account checks the typed amount, caps it at the
 * remaining balance, and then either opens the member-card or mobile-pay dialog or records the
 * settlement directly, before refreshing. A refresh that finds nothing left to collect and at
 * least one settlement row closes the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AlsaTec.ShouYin.customerControl;

namespace AlsaTec.ShouYin
{
    /// <summary>
    /// Settles with several payments: every front-desk account is a button, the amount box starts
    /// at what is still due. Member card and mobile accounts open their own dialogs. OK once the
    /// order is paid in full. In refund mode the amounts are paid out (negative).
    /// </summary>
    public class FormMorePay : Form
    {
        /// <summary>
        /// Replaced by a fresh copy on every Remain call, so later reads see the latest saved
        /// order.
        /// </summary>
        Dictionary<string, object> orderInfo;
        bool isTuiCaiState;
        Label labelMoney;
        TextBox txtMoney;
        DataGridView dataGrid;

        public FormMorePay(Dictionary<string, object> orderInfo, bool isTuiCaiState, Dictionary<string, object> orderZhuoTai)
        {
            this.orderInfo = orderInfo;
            this.isTuiCaiState = isTuiCaiState;
            this.Text = "结账";
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(720, 500);
            this.BackColor = Color.FromArgb(244, 245, 249);
            labelMoney = new Label { Name = "labelMoney", AutoSize = true, Location = new Point(10, 12), Font = new Font("微软雅黑", 12F) };
            txtMoney = new TextBox { Name = "txtMoney", Location = new Point(10, 50), Width = 200, Font = new Font("微软雅黑", 14F) };
            dataGrid = new DataGridView { Name = "dataGrid", Location = new Point(10, 300), Size = new Size(700, 130), ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
            dataGrid.Columns.Add("CWKMName", "结算方式");
            dataGrid.Columns.Add("ShouDaoMoney", "收到");
            dataGrid.Columns.Add("ShiShouMoney", "实收");
            KeyBoardButton btnClose = new KeyBoardButton { Name = "btnClose", KeyName = "取消", Size = new Size(110, 45), Location = new Point(600, 445), Defalutbrush = Color.FromArgb(187, 188, 191) };
            btnClose.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            this.Controls.Add(labelMoney);
            this.Controls.Add(txtMoney);
            this.Controls.Add(dataGrid);
            this.Controls.Add(btnClose);
            // Selects only enabled accounts marked for the front desk, in display order. A null
            // table leaves just the cancel button.
            DataTable accounts = DataManager.Instance.executeQueryReturnTable("SELECT * FROM BaseCaiWuKeMu WHERE IsEnable = 1 AND IfQianTai = 1 ORDER BY DisplayOrder", null);
            int i = 0;
            if (!object.Equals(null, accounts))
            {
                foreach (DataRow row in accounts.Rows)
                {
                    // Buttons fill a five-column grid spaced 140 px across and 60 px down. For
                    // example, the seventh account (i = 6) sits at column 1, row 1, at point (150,
                    // 155).
                    KeyBoardButton btn = new KeyBoardButton { KeyName = row["CWKMName"].ToString(), KeyUID = row["UID"].ToString(), Size = new Size(130, 50), Location = new Point(10 + i % 5 * 140, 95 + i / 5 * 60), Defalutbrush = Color.FromArgb(83, 79, 79) };
                    // The account row travels in Tag so that it can be passed to the member-card
                    // dialog.
                    btn.Tag = Common.ToDictionary(row);
                    btn.Click += Pay_Click;
                    this.Controls.Add(btn);
                    i++;
                }
            }
            this.Load += (s, e) => RefreshMoney();
        }

        private decimal Remain()
        {
            orderInfo = QianTai.getOrderInfo(orderInfo["UID"].ToString());
            // Remaining is the order's actual amount minus what is already collected. For example,
            // 120 due with 50 collected leaves 70.
            return Common.parseFormattedFloatNum(Convert.ToDecimal(orderInfo["OrderShiJiMoney"]) - ShouYinManages.GetOrderYiShouMoney(orderInfo["UID"].ToString()));
        }

        private void RefreshMoney()
        {
            decimal remain = Remain();
            labelMoney.Text = "应收：" + Common.parseFormattedFloatNum(Convert.ToDecimal(orderInfo["OrderShiJiMoney"])) + "    待收：" + remain;
            // The box is prefilled with the absolute remainder because Pay_Click applies the
            // refund sign itself.
            txtMoney.Text = Math.Abs(remain).ToString();
            dataGrid.Rows.Clear();
            foreach (Dictionary<string, object> js in ShouYinManages.getOrderJieSuans(orderInfo["UID"].ToString()))
                dataGrid.Rows.Add(js["CWKMName"].ToString(), js["ShouDaoMoney"].ToString(), js["ShiShouMoney"].ToString());
            // The grid-row check stops an order that owes nothing from the start from closing the
            // dialog on load. The 0.001 tolerance absorbs rounding.
            if (Math.Abs(remain) < 0.001m && dataGrid.Rows.Count > 0)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void Pay_Click(object sender, EventArgs e)
        {
            KeyBoardButton btn = sender as KeyBoardButton;
            Dictionary<string, object> cwkm = btn.Tag as Dictionary<string, object>;
            decimal money;
            // Zero, negative and non-numeric input are refused. The sign comes from the mode, not
            // from the user.
            if (!decimal.TryParse(txtMoney.Text, out money) || money <= 0)
            {
                MessageBox.Show("请输入正确的金额", "提示", MessageBoxButtons.OK);
                return;
            }
            // A non-empty message means the discount rules forbid this account for the order.
            string error = ShouYinManages.checkJsfsForZheKou(orderInfo["UID"].ToString(), btn.KeyUID);
            if (!string.IsNullOrWhiteSpace(error))
            {
                MessageBox.Show(error + ",无法再添加结算方式【" + btn.KeyName + "】", "提示", MessageBoxButtons.OK);
                return;
            }
            decimal remain = Remain();
            if (isTuiCaiState) money = -money;
            bool isCash = ShouYinManages.isSpecialPayManner(btn.KeyUID, "现金");
            // The settlement is capped at what is left. For example, 100 typed against 70
            // remaining records 70.
            decimal shiShou = Math.Abs(money) > Math.Abs(remain) ? remain : money;
            if (ShouYinManages.isSpecialPayManner(btn.KeyUID, "会员卡"))
                new FormCardPay(orderInfo, shiShou, cwkm, 2).ShowDialog(this);
            else if (ShouYinManages.isSpecialPayManner(btn.KeyUID, "支付宝") || ShouYinManages.isSpecialPayManner(btn.KeyUID, "微支付"))
                new FormMobilePay(shiShou, ShouYinManages.isSpecialPayManner(btn.KeyUID, "支付宝") ? 0 : 1, orderInfo, btn.KeyUID).ShowDialog(this);
            else
                ShouYinManages.addJieSuan(orderInfo, btn.KeyUID, btn.KeyName, isCash ? money : shiShou, shiShou, "", "", "", "");
            // Refreshing after either dialog picks up what it saved. The refresh may close this
            // form if the order is now fully paid.
            RefreshMoney();
        }
    }
}
