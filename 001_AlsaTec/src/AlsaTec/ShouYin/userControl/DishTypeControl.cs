/*
 * Builds a strip of dish-type buttons from the enabled rows of basedishtype, led by a 全部 button,
 * and reports the chosen type through onGetDishProgress. Load rebuilds the buttons and clicks the
 * first one, so a selection exists from the start. When there are more types than fit in one row,
 * one button shows 更多 and raises onGetHeightProgress with the height needed to show every row.
 */
using AlsaTec.ShouYin.customerControl;
using System;
using System.Data;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.userControl
{
    public partial class DishTypeControl : UserControl
    {
        private int columnCnt = 9;//类型控件每行个数 默认9
        private int top = 10;//控件偏移距离
        /// <summary>
        /// The only call here passes null for the table, so the receiver gets just the type ID.
        /// </summary>
        public delegate void GetDishProgress(DataTable dishes, string currDishID);//菜品类型更新回调
        public event GetDishProgress onGetDishProgress;
        public delegate void GetHeightProgress(int height, int controlIndex);//高度回调事件
        public event GetHeightProgress onGetHeightProgress;
        public DishTypeControl()
        {
            InitializeComponent();
        }

        private void DishTypeControl_Load(object sender, EventArgs e)
        {
            #region 清空已加载控件
            this.Controls.Clear();
            #endregion
            GetAllDishType();

            #region 默认是全部 列事件
            // Clicks 全部, the first control, so the receiver loads its list once at start.
            if (this.Controls.Count > 0)
                Btn_Clicked(this.Controls[0], null);
            #endregion
        }

        /// <summary>
        /// 获取得所有菜品类型
        /// </summary>
        private void GetAllDishType()
        {
            string sql = "select * from basedishtype where isEnable=1";
            DataTable table = DataManager.Instance.executeQueryReturnTable(sql, null);
            if (object.Equals(null, table))
                return;

            // Each cell gets an even share of the width; at the designer size this is 814 / 9 = 90
            // wide and 50 - 10 = 40 high.
            int w = this.Width / columnCnt;
            int h = (this.Height - top);
            int l = 0;
            DishTypeButton btn = new DishTypeButton
            {
                Top = top,
                Left = l,
                DishTypeName = "全部",
                Width = w,
                Height = h,
                buttonType = 1
            };

            btn.Click += new EventHandler(Btn_Clicked);
            this.Controls.Add(btn);
            l += w;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                btn = new DishTypeButton();
                btn.DishTypeID = table.Rows[i]["UID"].ToString();
                btn.DishTypeName = table.Rows[i]["typeName"].ToString();
                btn.DishTypeCode = table.Rows[i]["TypeCode"].ToString();
                btn.Text = table.Rows[i]["typeName"].ToString();
                btn.Click += new EventHandler(Btn_Clicked);

                // The eighth type (i = 7) is the ninth control after 全部, the last cell of the
                // first row. With more than 9 types it shows 更多 and keeps its real name in
                // RepDishName. It has both handlers, and Btn_Clicked ignores it while IsMore is
                // set.
                if (i == columnCnt - 2 && table.Rows.Count > columnCnt)
                {
                    btn.RepDishName = table.Rows[i]["typeName"].ToString();
                    btn.DishTypeName = "更多";
                    btn.Text = "更多";
                    btn.IsMore = true;
                    btn.Click += new EventHandler(BtnAll_Clicked);
                }


                // After each columnCnt types, the next button starts a new row: l resets and the
                // field top grows by ((i + 1) / columnCnt) * Height, e.g. i = 8 adds 50.
                if ((i + 1) % columnCnt == 0)//一行填充完毕
                {
                    this.top += ((i + 1) / columnCnt) * this.Height;
                    l = 0;
                }
                btn.Top = top;
                btn.Left = l;
                btn.Width = w;
                btn.Height = h;
                l = l + w;
                btn.IsFillDish = false;
                this.Controls.Add(btn);
            }
        }

        /// <summary>
        /// 选择全部类别
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAll_Clicked(object sender, EventArgs e)
        {
            DishTypeButton btn = (DishTypeButton)sender;
            if (btn.IsFillDish)
                return;
            if (btn.IsSelSelf)//如果是在全部中选择不更新选择不还原
            {

                btn.IsMore = false;
                btn.DishTypeName = btn.RepDishName;
                btn.IsSelSelf = false;
            }
            if (!object.Equals(null, onGetHeightProgress))
            {
                // The height is the number of rows the controls need times the strip height, e.g.
                // 20 controls give ceil(20 / 9) = 3 rows, or 150; the second argument is the index
                // of the 更多 cell.
                onGetHeightProgress((int)(Math.Ceiling((double)this.Controls.Count / (double)columnCnt) * this.Height), columnCnt - 1);
            }
        }
        /// <summary>
        /// 点击菜品类型标题栏更新类型所属菜品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Clicked(object sender, EventArgs e)
        {
            DishTypeButton btn = (DishTypeButton)sender;
            if (btn.IsMore)
                return;
            // When the strip overflows, Controls[columnCnt - 1] is the 更多 button.
            if (this.Controls.Count > columnCnt)
                ((DishTypeButton)this.Controls[columnCnt - 1]).IsSelSelf = false;

            // Deselects every other highlighted button; the clicked button's own state is not
            // changed here.
            foreach (DishTypeButton tempBtn in this.Controls)
            {
                if (tempBtn.DishTypeID != btn.DishTypeID && tempBtn.buttonType == 1)
                {
                    tempBtn.buttonType = 0;
                    tempBtn.Invalidate();
                }

            }
            if (!object.Equals(null, onGetDishProgress))
                onGetDishProgress(null, btn.DishTypeID);//调用回调函数
        }
    }
}
