/*
 * Lists the current shift's settled orders from the history tables, newest first, and acts on the
 * selected one. LoadOrders fills the orders list and the grid rows together, so a grid row's index
 * is also its order's index. btnAction_Click relies on this to look up the UID. In mode 1 a
 * successful reopen returns OK with the order's ID. Any other mode prints the bill again and
 * leaves the form open.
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
    /// My shift: the orders settled in the current user's open shift, with their total. Mode 1
    /// reopens the chosen order (反结算) and hands its ID back in orderID; mode 2 reprints its bill.
    /// </summary>
    public class FormMyBanCi : Form
    {
        /// <summary>The order to show on the cashier screen after closing, or empty.</summary>
        public string orderID = "";
        int isModel;
        DataGridView dataGrid;
        Label labelSum;
        List<Dictionary<string, object>> orders = new List<Dictionary<string, object>>();

        public FormMyBanCi(int hostType, int isModel)
        {
            this.isModel = isModel;
            this.Name = "FormMyBanCi";
            this.Text = "我的班次";
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(720, 480);
            this.BackColor = Color.FromArgb(244, 245, 249);
            dataGrid = new DataGridView { Name = "dataGrid", Location = new Point(10, 10), Size = new Size(700, 380), ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false };
            dataGrid.Columns.Add("OrderCode", "订单编号");
            dataGrid.Columns.Add("TaiKaHao", "台卡号");
            dataGrid.Columns.Add("OrderShiJiMoney", "金额");
            dataGrid.Columns.Add("JieSuanTime", "结账时间");
            dataGrid.Columns.Add("JieSuanUserName", "收银员");
            dataGrid.Columns[0].Width = 200;
            dataGrid.Columns[3].Width = 180;
            labelSum = new Label { Name = "labelSum", AutoSize = true, Location = new Point(10, 410), Font = new Font("微软雅黑", 11F) };
            // The button label follows the mode: 反结算 for 1 and 补打 for every other value.
            KeyBoardButton btnAction = new KeyBoardButton { Name = "btnAction", KeyName = isModel == 1 ? "反结算" : "补打", Size = new Size(110, 45), Location = new Point(470, 400), Defalutbrush = Color.FromArgb(255, 102, 0) };
            KeyBoardButton btnClose = new KeyBoardButton { Name = "btnClose", KeyName = "关闭", Size = new Size(110, 45), Location = new Point(600, 400), Defalutbrush = Color.FromArgb(187, 188, 191) };
            btnAction.Click += btnAction_Click;
            btnClose.Click += (s, e) => Close();
            this.Controls.Add(dataGrid);
            this.Controls.Add(labelSum);
            this.Controls.Add(btnAction);
            this.Controls.Add(btnClose);
            this.Load += (s, e) => LoadOrders();
        }

        private void LoadOrders()
        {
            orders.Clear();
            dataGrid.Rows.Clear();
            Dictionary<string, object> banCi = QianTai.getCurrentBanCi();
            // With no current shift the list stays empty and the label reports zero orders.
            if (!object.Equals(null, banCi))
                orders = Common.ToDictionaryList(DataManager.Instance.executeQueryReturnTable("SELECT UID,OrderCode,OrderShiJiMoney,JieSuanTime,JieSuanUserName,(SELECT MAX(ZhuoTaiName) FROM HisOrderZhuoTai WHERE HisOrderZhuoTai.OrderID = HisOrderInfo.UID) AS TaiKaHao FROM HisOrderInfo WHERE BanCiHaoID = ? ORDER BY JieSuanTime DESC", new object[] { banCi["UID"] }));
            foreach (Dictionary<string, object> order in orders)
                dataGrid.Rows.Add(order["OrderCode"].ToString(), order["TaiKaHao"].ToString(), Common.parseFormattedFloatNum(Convert.ToDecimal(order["OrderShiJiMoney"])).ToString(), order["JieSuanTime"].ToString().Replace("T", " "), order["JieSuanUserName"].ToString());
            // The total is the sum of OrderShiJiMoney over the listed orders, formatted the same
            // way as the rows.
            labelSum.Text = "本班次共" + orders.Count + "单，合计" + Common.parseFormattedFloatNum(orders.Sum(x => Convert.ToDecimal(x["OrderShiJiMoney"]))) + "元";
        }

        private void btnAction_Click(object sender, EventArgs e)
        {
            // The index check covers a selected grid row with no matching entry in orders.
            if (dataGrid.CurrentRow == null || dataGrid.CurrentRow.Index >= orders.Count)
            {
                MessageBox.Show("请选择订单", "提示", MessageBoxButtons.OK);
                return;
            }
            string id = orders[dataGrid.CurrentRow.Index]["UID"].ToString();
            if (isModel == 1)
            {
                string errorMsg;
                // On failure the form stays open and orderID keeps its previous value.
                if (!QianTai.FanJieSuan(id, "", out errorMsg))
                {
                    MessageBox.Show("反结算失败：" + errorMsg, "提示", MessageBoxButtons.OK);
                    return;
                }
                orderID = id;
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                PrintMethod pm = new PrintMethod();
                // The bill is built here and sent to the printer by printIt. The dialog stays
                // open, so further reprints are possible.
                pm.generateJieZhangDan(id, false, false, false, true);
                pm.printIt();
            }
        }
    }
}
