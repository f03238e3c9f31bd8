using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AlsaTec.ShouYin.customerControl;

namespace AlsaTec.ShouYin.userControl
{
    /// <summary>
    /// Paged grid of the menu (DishTables). A click on a dish opens the fast-food order when there
    /// is none, saves the new line and reports it through onDianCaiProgress.
    /// </summary>
    public class DishesControl : UserControl
    {
        /// <summary>
        /// dishes is the new order line, baseDish the menu row; orderZhuoDishID names an existing
        /// line the click adds one to instead (DianCaiMergeSame), else it is empty.
        /// </summary>
        public delegate void DianCaiProgress(Dictionary<string, object> dishes, Dictionary<string, object> baseDish, string orderZhuoDishID);
        public event DianCaiProgress onDianCaiProgress;

        public DataTable DishTables { get; set; }
        public int pageIndex { get; set; }
        public bool IsKuaiCan { get; set; }
        public bool isTuiCaiState { get; set; }
        public Dictionary<string, object> orderInfo { get; set; }
        public Dictionary<string, object> curOrderZhuoTai { get; set; }

        int cellWidth = 130;
        int cellHeight = 90;
        int span = 8;

        public DishesControl()
        {
            this.DoubleBuffered = true;
            this.SizeChanged += (s, e) => InitDishes();
        }

        int columnCnt { get { return Math.Max(1, (Width - span) / (cellWidth + span)); } }
        int rowCnt { get { return Math.Max(1, (Height - span) / (cellHeight + span)); } }

        /// <summary>
        /// Fills the page pageIndex. When the dishes need more than one page, the last two cells
        /// hold 上一页 and 下一页.
        /// </summary>
        public void InitDishes()
        {
            this.Controls.Clear();
            if (object.Equals(null, DishTables))
                return;
            int cells = columnCnt * rowCnt;
            int count = DishTables.Rows.Count;
            int perPage = count > cells && cells > 2 ? cells - 2 : cells;
            int totalPage = Math.Max(1, (int)Math.Ceiling((double)count / perPage));
            if (pageIndex >= totalPage) pageIndex = totalPage - 1;
            for (int i = pageIndex * perPage; i < count && i < (pageIndex + 1) * perPage; i++)
            {
                DishButton btn = new DishButton();
                btn.DishRow = DishTables.Rows[i];
                btn.DishGuid = DishTables.Rows[i]["UID"].ToString();
                btn.Click += Dish_Clicked;
                this.Controls.Add(btn);
            }
            if (totalPage > 1)
            {
                foreach (bool isNext in new bool[] { false, true })
                {
                    DishButton page = new DishButton();
                    page.Title = isNext ? "下一页" : "上一页";
                    page.Enabled = isNext ? pageIndex < totalPage - 1 : pageIndex > 0;
                    page.Tag = isNext ? 1 : -1;
                    page.Click += Page_Clicked;
                    this.Controls.Add(page);
                }
            }
            LayoutCells();
        }

        /// <summary>
        /// Fills the page again for the current size, which decides how many cells it has.
        /// </summary>
        public void RefreshDishes()
        {
            InitDishes();
        }

        /// <summary>The paging cells take the last two places of the page.</summary>
        private void LayoutCells()
        {
            int cols = columnCnt;
            int w = (Width - span) / cols - span;
            int h = (Height - span) / rowCnt - span;
            int cells = cols * rowCnt;
            for (int i = 0; i < Controls.Count; i++)
            {
                int slot = Controls[i].Tag == null ? i : cells - (Controls.Count - i);
                Controls[i].Left = span + slot % cols * (w + span);
                Controls[i].Top = span + slot / cols * (h + span);
                Controls[i].Width = w;
                Controls[i].Height = h;
            }
        }

        private void Page_Clicked(object sender, EventArgs e)
        {
            DishButton btn = sender as DishButton;
            if (!btn.Enabled) return;
            pageIndex += (int)btn.Tag;
            InitDishes();
        }

        private void Dish_Clicked(object sender, EventArgs e)
        {
            try
            {
                DianCai(((DishButton)sender).DishRow);
            }
            catch (Exception ex)
            {
                Log.WriteLog("DishesControl DianCai():\r\n" + ex.ToString());
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// One unit of the dish: sold-out and special-price limits first, then the order is opened
        /// if needed, and the line is saved (or an equal line grows by one). A side dish is not
        /// saved while the order already has lines, because the screen hangs it under the selected
        /// line instead.
        /// </summary>
        public void DianCai(DataRow dish)
        {
            string ztID = object.Equals(null, curOrderZhuoTai) ? "" : curOrderZhuoTai["UID"].ToString();
            string reason;
            if (!isTuiCaiState && QianTai.hasGuQingDish(dish["UID"].ToString(), (float)(ShouYinManages.GetDishSum(ztID, dish["UID"].ToString(), IsKuaiCan) + 1), out reason))
            {
                MessageBox.Show(reason, "提示", MessageBoxButtons.OK);
                return;
            }
            if (object.Equals(null, orderInfo) || object.Equals(null, curOrderZhuoTai))
            {
                Dictionary<string, object> order;
                Dictionary<string, object> zhuoTai = ShouYinManages.kaiTai(out order);
                if (object.Equals(null, zhuoTai))
                    return;
                orderInfo = order;
                curOrderZhuoTai = zhuoTai;
                ztID = zhuoTai["UID"].ToString();
            }
            if (Convert.ToInt32(dish["IsTeJia"]) == 1 && !ShouYinManages.canApplyShiTeJia(orderInfo["UID"].ToString(), dish["cuxiaoUID"].ToString(), "", 1))
                return;
            Dictionary<string, object> baseDish = Common.ToDictionary(dish);
            if (!isTuiCaiState && Common.getSystemConfig("DianCaiMergeSame", "0") == "1")
            {
                Dictionary<string, object> same = QianTai.getOrderDishSpecifyDish(ztID, dish["UID"].ToString(), 0).FirstOrDefault(x =>
                    !QianTai.IsPeiCai(x) && string.IsNullOrWhiteSpace(x["ZuoFaIDs"].ToString()) && string.IsNullOrWhiteSpace(x["KouWeiIDS"].ToString())
                    && Convert.ToDecimal(x["DishZengSongNum"]) == 0 && Convert.ToDecimal(x["ZheKouParam"]) >= 100);
                if (!object.Equals(null, same))
                {
                    if (!object.Equals(null, onDianCaiProgress))
                        onDianCaiProgress(same, baseDish, same["UID"].ToString());
                    return;
                }
            }
            bool isSave = Convert.ToInt32(dish["IsPeiCai"]) != 1 || ShouYinManages.refreshOrderDishesList(ztID).Count == 0;
            Dictionary<string, object> line = ShouYinManages.addDianCai(curOrderZhuoTai, dish, isTuiCaiState, isSave);
            if (object.Equals(null, line))
            {
                MessageBox.Show("点菜失败！", "提示", MessageBoxButtons.OK);
                return;
            }
            if (!object.Equals(null, onDianCaiProgress))
                onDianCaiProgress(line, baseDish, "");
        }
    }
}
