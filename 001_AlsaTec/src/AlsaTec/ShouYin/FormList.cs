/*
 * Shows a borderless dialog that lists either coupons (验券 mode) or held orders (提单 mode), built
 * from the list of dictionaries passed to the constructor. On load it clears the designer's
 * columns, adds columns for the chosen mode and adds one row per dictionary in list order. Grid
 * row numbers therefore line up with positions in coupons. A qualifying click stores the row
 * number in index and closes the form, so callers read index afterwards. It stays -1 if the ╳
 * button closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using AlsaTec.ShouYin.customerControl;


namespace AlsaTec.ShouYin
{
    public partial class FormList : Form
    {
        /// <summary>
        /// Set once in the constructor; chooses both the Init method run on load and the branch
        /// taken in dataGrid_CellClick.
        /// </summary>
        private FormListType formType;
        private string orderZhuoTaiID;
        private string orderInfoID;
        /// <summary>
        /// Reset to -1 on load; holds the clicked grid row, which is also the position of that
        /// entry in coupons.
        /// </summary>
        public int index { set; get; }
        public FormList(object data,FormListType type,string zhuotaiID="",string orderID="")
        {
            InitializeComponent();
            // data must be a List<Dictionary<string, object>>; any other type makes the as-cast
            // yield null, and the Init methods then iterate a null list.
            coupons = data as List<Dictionary<string, object>>;
            formType = type;
            orderZhuoTaiID = zhuotaiID;
            orderInfoID = orderID;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Cancel separates a dismissal from a row pick, which closes the form without setting
            // DialogResult.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Paints the frame: a 136-grey rectangle over the whole form, then a light rectangle inset
        /// by strokeWidth on every side. With the designer's 1009-wide client area, the inner
        /// rectangle is 999 wide. A line at y=60 separates the title from the grid.
        /// </summary>
        private void FormMobilePayList_Paint(object sender, PaintEventArgs e)
        {
            int strokeWidth = 5;
            Pen pn = new Pen(Color.FromArgb(136, 136, 136), strokeWidth);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(136, 136, 136), 0, 0, Width + 1, Height + 1, 8);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(244, 245, 249), strokeWidth, strokeWidth, Width - 2 * strokeWidth, Height - 2 * strokeWidth, 8);
            pn = new Pen(Color.FromArgb(200, 201, 202), 1);
            pn.Color = Color.FromArgb(218, 219, 219);
            e.Graphics.DrawLine(pn, strokeWidth + 1, 60, this.Width - strokeWidth - 1, 60);
            pn.Dispose();
        }

        private void FormMobilePayList_Load(object sender, EventArgs e)
        {
            // Overrides the designer's 30-pixel header and row heights.
            this.dataGrid.ColumnHeadersHeight =40;
            this.dataGrid.RowTemplate.Height = 40;
            index = -1;
            // The designer already added the coupon columns; without clearing them, each Init
            // method would add a second set.
            dataGrid.Columns.Clear();
            dataGrid.DataSource = null;
            if (formType == FormListType.验券) InitYanQuan();
            else if (formType == FormListType.提单) InitTiDan();
        }

        List<Dictionary<string, object>> coupons =null;
        private void InitYanQuan()
        {
            lableTitle.Text = "券列表";
            dataGrid.Columns.Add("DishDisplayOrder", "顺序");
            dataGrid.Columns.Add("coubatname", "名称");
            dataGrid.Columns.Add("couponcode", "券号");
            dataGrid.Columns.Add("coupontypeid", "类型");
            dataGrid.Columns.Add("couponstarttime", "起始");
            dataGrid.Columns.Add("couponendtime", "结束");
            dataGrid.Columns.Add("minhis", "最低");
            dataGrid.Columns.Add("couponcount", "张数");
            dataGrid.Columns.Add("content", "详情");
            dataGrid.Columns[0].Width = 50;
            dataGrid.Columns[1].Width = 150;
            dataGrid.Columns[2].Width = 150;
            dataGrid.Columns[3].Width = 50;
            dataGrid.Columns[4].Width = 200;
            dataGrid.Columns[5].Width = 200;
            dataGrid.Columns[6].Width = 50;
            dataGrid.Columns[7].Width = 50;
            dataGrid.Columns[8].Width = 50;
     

            // Every dictionary must hold all nine keys. Blank minhis shows "无", otherwise its
            // integer value plus "元". Content gets "元" only when coupontypeid is "1". Removing "T"
            // from the times leaves date and time with no separator.
            foreach (var cou in coupons)
            {
                this.dataGrid.Rows.Add(new string[]
            {
                Convert.ToInt32(cou["DishDisplayOrder"]).ToString(),
                cou["coubatname"].ToString(),
                cou["couponcode"].ToString(),
                quanTypeFormatter(Convert.ToInt32(cou["coupontypeid"])),
                cou["couponstarttime"].ToString().Replace("T",""),
                cou["couponendtime"].ToString().Replace("T", ""),
                string.IsNullOrWhiteSpace(cou["minhis"].ToString())?"无" :Convert.ToInt32(cou["minhis"]).ToString()+"元",
                Convert.ToInt32(cou["couponcount"]).ToString(),
                cou["coupontypeid"].ToString()=="1"?(cou["content"].ToString()+"元"):cou["content"].ToString()
            });
            }
            // Counts dictionaries, not the sum of couponcount.
            lblcount.Text = "查询到" + coupons.Count.ToString() + "类优惠券";
        }

        private void InitTiDan()
        {
            lableTitle.Text = "提单列表";
            dataGrid.Columns.Add("DishDisplayOrder", "顺序");
            dataGrid.Columns.Add("OrderCode", "订单编号");
            dataGrid.Columns.Add("TotalMoney", "金额");
            dataGrid.Columns.Add("AddTime", "挂单时间");
            // This link column must stay at index 4, because CellClick tests ColumnIndex 4.
            // The link colours are set once the column is in the grid (Mono's setters need the grid).
            DataGridViewLinkColumn column = new DataGridViewLinkColumn { HeaderText = "提单" };
            dataGrid.Columns.Add(column);
            column.LinkColor = Color.Red;
            column.VisitedLinkColor = Color.Red;
            dataGrid.Columns.Add("UID","UID");
            dataGrid.Columns.Add("StoreID", "门店号");
            dataGrid.Columns[0].Width = 100;
            dataGrid.Columns[1].Width = 250;
            dataGrid.Columns[2].Width = 200;
            dataGrid.Columns[3].Width = 200;
            dataGrid.Columns[4].Width = 180;
            // The hidden UID and StoreID columns keep their values in each row without showing
            // them.
            dataGrid.Columns[5].Visible=false;
            dataGrid.Columns[6].Visible = false;
            // This local shadows the index property, so numbering rows from 1 leaves the property
            // untouched.
            int index = 0;
            foreach (var cou in coupons)
            {
                index++;
                this.dataGrid.Rows.Add(new string[]
            {
                index.ToString(),
                cou["OrderCode"].ToString(),
                Common.parseFormattedFloatNum(Convert.ToDecimal(cou["TotalMoney"])).ToString(),
                cou["AddTime"].ToString().Replace("T",""),
                "提单",
                cou["UID"].ToString(),
                cou["StoreID"].ToString()
            });
            }
            lblcount.Text = "查询到" + coupons.Count.ToString() + "提单记录";
        }

        /// <summary>
        /// Maps 1, 2 and 3 to 现金, 菜品 and 折扣; any other value, such as 0 or 4, gives 其它.
        /// </summary>
        private string quanTypeFormatter(int value)
        {
            string result = "其它";
            switch (value)
            {
                case 1: result = "现金";break;
                case 2: result = "菜品"; break;
                case 3: result = "折扣"; break;
            }
            return result;
        }

        private void dataGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is a click on the column header, which selects nothing.
            if (e.RowIndex == -1) return;
            if (formType == FormListType.验券)
            {
                index = e.RowIndex;
                Close();
            }else if (formType == FormListType.提单)
            {
                if (e.ColumnIndex == 4)
                {
                    // Looks up held orders (Memo 'G') with the clicked row's UID, oldest first;
                    // single quotes are doubled so the UID stays inside the SQL string literal.
                    var dt = ShouYinManages.getEntityList("OrderInfo", "Memo='G' and uid='" + coupons[e.RowIndex]["UID"].ToString().Replace("'", "''") + "'", "AddTime  asc");
                    if (object.Equals(null, dt) || dt.Count < 1)
                    {
                        JavaScriptInterop.Instance.showMsg("您没有可以提取的订单订单！");
                        return;

                    }
                    // When this returns true the dialog stays open and nothing is chosen.
                    if (ShouYinManages.existUnhandledOrder(orderInfoID, orderZhuoTaiID))
                    {
                        return;
                    }
                    // The current order's related data is deleted only when both IDs were
                    // supplied; if deletion fails, no row is chosen.
                    if (!string.IsNullOrWhiteSpace(orderInfoID) && !string.IsNullOrWhiteSpace(orderZhuoTaiID))
                    {
                        if (!ShouYinManages.deleteOrderRelated(orderInfoID))
                        {
                            return;
                        }
                    }
                    index = e.RowIndex;
                    Close();
                }
            }
        }
    }
}
