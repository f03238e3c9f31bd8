/*
 * Shows the current order's dishes as a paged column of DianCaiButton rows beside an OptionControl
 * of operation buttons, and applies each operation to the selected row. The dishes live in
 * orderList in display order. AddControls rebuilds the panel from that list for the current
 * pageIndex, using the row counts from CallCell, and adds a bottom bar of previous/next
 * PageButtons when more than one page is needed. Positions passed around as index, and kept in
 * selectDiahIndex, are child positions in panelDishes, so they only hold for the page currently
 * shown; DishIndex on each button is its 1-based place in orderList. Option clicks arrive in
 * dish_onGetOptionProgress, which changes quantities, prices and discounts through ShouYinManages
 * and QianTai, repaints the row and raises events so the host can refresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AlsaTec.ShouYin.customerControl;

namespace AlsaTec.ShouYin.userControl
{
    public partial class SelectDishesControl : UserControl
    {
        //操作按钮区域距离顶部的距离
        int top = 50;

        //收银区域距离右边距离
        int right = 8;

        //列表中每条菜品的高度
        int rowHeight = 70;
  
        //每一页可显示的菜品数量
        int rowCnt = 7;

        //总页数
        int totalPage = 1;

        //第几页，用来刷新
        int pageIndex = 0;

        //商品项中的行号是否已经改变了
        bool isChange = false;

        //选中的菜品列表
        public List<DianCaiButton> orderList = new List<DianCaiButton>();

        //当库位中指定菜品数量不足时确定对话框是否直接插入新的菜品
        bool isAllowInsertNewWhenDianCaiBySequence = false;

        //是否退菜功能
        public bool isTuiCaiState { get; set; }

        //是否快餐
        public bool IsKuaiCan { get; set; }
        /// <summary>
        /// 是否使用序号顺序点菜
        /// </summary>
        bool isDianCaiBySequence = false;

        /// <summary>
        /// Taken by dish_onGetOptionProgress so that only one option operation runs through its
        /// body at a time.
        /// </summary>
        private Object lockObj = new object();
        public SelectDishesControl()
        {
            InitializeComponent();
            // Quick-service mode is on until a caller sets IsKuaiCan; the value is passed to
            // ShouYinManages.GetDishSum when checking sold-out limits.
            IsKuaiCan = true;//默认为快餐
        }

        /// <summary>
        /// Paints the header band across the top (height top, stopping right pixels short of the
        /// edge) and a darker strip down the full right edge. Load lays out the child controls so
        /// that these two areas stay uncovered.
        /// </summary>
        private void SelectDishesControl_Paint(object sender, PaintEventArgs e)
        {
            SolidBrush backBrush = new SolidBrush(Color.FromArgb(89, 87, 87));
            e.Graphics.FillRectangle(backBrush, 0, 0, this.Width - right, top);
            backBrush = new SolidBrush(Color.FromArgb(62, 58, 57));
            e.Graphics.FillRectangle(backBrush, this.Width - right, 0, right, this.Height);
            backBrush.Dispose();
        }

        private void SelectDishesControl_Load(object sender, EventArgs e)
        {
            // Both switches count as off unless the stored value is exactly "1". They are read
            // only here, so a changed setting takes effect only when the control loads again.
            isAllowInsertNewWhenDianCaiBySequence = Common.getSystemConfig("IsAllowInsertNewWhenDianCaiBySequence", "0") == "1";
            isDianCaiBySequence = Common.getSystemConfig("IsDianCaiBySequence", "0") == "1";
            // With the designer size of 330x454, the dish panel is 330 - 8 - 25 = 297 by 454 - 50
            // = 404 pixels, and the option column sits directly to its right.
            panelDishes.Width = this.Width - right - option.Width;
            panelDishes.Height = this.Height - top;
            panelDishes.Top = top;
            panelDishes.Left = 0;

            option.Top = panelDishes.Top;
            option.Height = panelDishes.Height;
            option.Left = panelDishes.Width;

            // Right-aligns the item count inside the header, three strip widths from the edge, and
            // centres it vertically: (50 - 21) / 2 = 14.
            labelCount.Left = this.Width - 3 * right - labelCount.Width;
            labelCount.Top = (top - labelCount.Height) / 2;

            // The row count has to come from the final panel height before any dishes are added.
            CallCell();
            // The handler is attached here, so option clicks are only acted on after the control
            // has loaded.
            option.onGetOptionProgress += new OptionControl.GetOptionProgress(dish_onGetOptionProgress);
        }

        
        /// <summary>
        /// Empties the list and the panel and returns to page one with no selection.
        /// selectDiahIndex is set to -1, which InitOption treats as no row and
        /// dish_onGetOptionProgress clamps back to 0. It also leaves refund mode.
        /// </summary>
        public void InitContorl(int columnCnt = 10)
        {
            option.SetColumnCnt(columnCnt);
            //未加载第一页
            pageIndex = 0;
            totalPage =1;
            panelDishes.Controls.Clear();
            orderList.Clear();
            selectDiahIndex = -1;
            isTuiCaiState = false;
            RefreshTotalCnt();
        }

        //添加商品
        public void AddDish(int index, Dictionary<string, object> dish)
        {
            // Adds one dish picked from the menu and makes it the highlighted row. In sequence
            // mode the dish is appended, or inserted after row index when inserting is allowed and
            // index is not the end of the list; otherwise it goes to the top. The page holding the
            // new row is then rebuilt, the option buttons are refreshed and
            // onGetSelectDishProgress is raised.
            DianCaiButton dcb = new DianCaiButton();
            dcb.curOrderDish = dish;
            dcb.Height = rowHeight;
            dcb.Width = panelDishes.Width;
            dcb.Click += SelectBtn_Clicked;
            // buttonType 1 marks the highlighted row; 0 marks an ordinary row.
            dcb.buttonType = 1;
            dcb.Ids = "";
            //先刷新当前的菜品设置为未选中状态
            foreach (Object v in panelDishes.Controls)
            {
                if (!v.GetType().Name.Equals("DianCaiButton"))
                {
                    continue;
                }
                if (((DianCaiButton)v).curOrderDish["DishID"].ToString()=="")
                {
                    continue;
                }
                if (((DianCaiButton)v).buttonType > 0 && ((DianCaiButton)v).curOrderDish["UID"].ToString() != dcb.curOrderDish["UID"].ToString())
                {
                    ((DianCaiButton)v).buttonType = 0;
                    ((DianCaiButton)v).Invalidate();
                }
            }
            int selectIndex = index;
            if (isDianCaiBySequence)
            {
                // Inserting happens only with the setting on, a non-empty panel and an index that
                // is not the list end; any other case falls through to a plain append.
                if (isAllowInsertNewWhenDianCaiBySequence && panelDishes.Controls.Count > 0 && !object.Equals(index, orderList.Count))
                {
                    // The new dish takes the reference row's AddTime plus one second and is placed
                    // just after it in the list; for example, a reference at 12:00:00 gives
                    // 12:00:01.
                    dcb.curOrderDish["AddTime"] = Convert.ToDateTime(orderList[index].curOrderDish["AddTime"]).AddSeconds(1);
                    orderList.Insert(pageIndex * (rowCnt - 1) + index + 1, dcb);

                    // Moves every other dish of the same table order whose AddTime is at or after
                    // the reference time forward by two seconds. The batch then leaves the
                    // reference row at 12:00:00, the new dish at 12:00:01 and the later rows at
                    // 12:00:02 and beyond.
                    string sql1 = "UPDATE OrderZhuoTaiDish SET AddTime = strftime('%Y-%m-%dT%H:%M:%S',datetime(AddTime,'+2 seconds'))  WHERE OrderZhuoTaiID = '"
                        + EscapeSql(dish["OrderZhuoTaiID"].ToString()) + "' AND AddTime >= '" + Convert.ToDateTime(orderList[index].curOrderDish["AddTime"]).ToString("yyyy-MM-ddTHH:mm:ss")
                        + "' AND UID <> '" + EscapeSql(orderList[index].curOrderDish["UID"].ToString()) + "'";
                    // The same shift written with DATEADD for SQL Server; the default text uses
                    // SQLite's strftime and datetime functions.
                    if (DataManager.usingSqlServer)
                        sql1 = "UPDATE OrderZhuoTaiDish SET AddTime = DATEADD(s,2,AddTime) WHERE OrderZhuoTaiID = '"
                            + EscapeSql(dish["OrderZhuoTaiID"].ToString()) + "' AND AddTime >= '" + Convert.ToDateTime(orderList[index].curOrderDish["AddTime"]).ToString("yyyy-MM-ddTHH:mm:ss")
                            + "' AND UID <> '" + EscapeSql(orderList[index].curOrderDish["UID"].ToString()) + "'";
                    // sql2 runs after sql1, so it also replaces any shift that sql1 applied to the
                    // new dish's own row.
                    string sql2 = "UPDATE OrderZhuoTaiDish SET AddTime = '" + Convert.ToDateTime(dish["AddTime"]).ToString("yyyy-MM-ddTHH:mm:ss") + "' WHERE UID = '" + EscapeSql(dish["UID"].ToString()) + "'";

                    DataManager.Instance.executeBatch(new string[] { sql1, sql2 });
                }
                else
                {
                    orderList.Add(dcb);
                }
                // In sequence mode, the position used for selection is advanced one past index.
                index++;
            }
            else
            {
                // Without sequence mode, the newest dish is always the first row.
                orderList.Insert(0, dcb);
                index = 0;
            }
            selectIndex = index;
            // Refreshes rowCnt for the current panel height before the page arithmetic below.
            CallCell();
            if (orderList.Count > rowCnt)
            {
                // Example with rowCnt 5: 12 dishes give ceil(12/5) = 3 pages. Starting from page 0
                // with index 12, the page becomes floor(12/5) = 2 and the highlighted row becomes
                // 12 % 5 = 2.
                totalPage = (int)Math.Ceiling((double)orderList.Count / (double)rowCnt);
                pageIndex = (int)Math.Floor((double)(pageIndex * rowCnt + index) / (double)rowCnt);
                if (totalPage > 1 && index >= rowCnt)
                    selectIndex = index % rowCnt;
            }
            else
                totalPage = 1;
            // AddControls rebuilds the rows for pageIndex. InitPageButton must come after it
            // because it reads the paging bar that AddControls has just created.
            AddControls(selectIndex);
            InitPageButton();
            InitOption(selectIndex);


            // Raised with isRefresh false, unlike the click, merge and delete paths, which pass
            // true.
            if (!object.Equals(null, onGetSelectDishProgress ))
            {
                selectDiahIndex = selectIndex;
                onGetSelectDishProgress.Invoke(selectIndex, false);
            }
                
        }

        //SQL字符串中的单引号转义
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal; null
            // stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 增加已点菜品（一般用于读取 状态为 等待保存 或者 等待下单 时初始化加入菜品列表）
        /// </summary>
        /// <param name="obj"></param>
        public void AddDish( Dictionary<string, object> obj)
        {
            // Builds a row for a dish already stored on the order and only adds it to orderList.
            // The panel is not rebuilt here, so the row appears only after the next AddControls.
            DianCaiButton dcb = new DianCaiButton();
            dcb.curOrderDish = obj;
            dcb.Height = rowHeight;
            dcb.Width = panelDishes.Width;

            string key = "";
            string pcNames = "";
            decimal pcMoney = 0;
            //添加配菜
            ShouYinManages.getPeiCai(obj["UID"].ToString(), Convert.ToDecimal(obj["DishNum"]), out pcNames, out pcMoney, out key);
            dcb.PeiCaiNames = pcNames;
            dcb.PeiCaiMoney = pcMoney;

            //做法和口味
            if (!string.IsNullOrWhiteSpace(Convert.ToString(obj["KouWeiIDS"])))
            {
                dcb.Ids = Convert.ToString(obj["KouWeiIDS"]);
                dcb.Memo = Convert.ToString(obj["KouWeiNames"]);
            }
            if (!string.IsNullOrWhiteSpace(Convert.ToString(obj["ZuoFaIDs"])))
            {
                if (!string.IsNullOrWhiteSpace(dcb.Ids))
                {
                    dcb.Ids += ",";
                    dcb.Memo += ",";
                }
                dcb.Ids += Convert.ToString(obj["ZuoFaIDs"]);
                dcb.Memo += Convert.ToString(obj["ZuoFaNames"]);
            }
            if (!string.IsNullOrWhiteSpace(key))
            {
                if (!string.IsNullOrWhiteSpace(dcb.Ids)) dcb.Ids += ",";
                dcb.Ids += key;
            }

            // Uses the same placement rule as the menu path: appended in sequence mode, otherwise
            // put first.
            if (isDianCaiBySequence)
            {
                orderList.Add(dcb);
            }
            else
            {
                orderList.Insert(0, dcb);
            }
            dcb.Click += SelectBtn_Clicked;
        }

        /// <summary>
        /// Sets the option buttons for the row at panel position index, or for no row when index is
        /// -1. The first argument is true only when the dish carries a non-blank ZheKouParam below
        /// 100. The result of hasSongDan and the dish quantity are passed along.
        /// </summary>
        public void InitOption(int index)
        {
            if (index == -1) option.InitOpButton(null, false, 1);
            else
            {
                // index has to point at a dish row; the paging bar is a Panel, so the cast would
                // give null there.
                DianCaiButton dcb = panelDishes.Controls[index] as DianCaiButton;
                bool hasSongDan = ShouYinManages.hasSongDan(dcb.curOrderDish["Memo1"].ToString(), Convert.ToInt32(dcb.curOrderDish["DishStatusID"]));
                if (dcb.curOrderDish.ContainsKey("ZheKouParam") && !string.IsNullOrWhiteSpace(dcb.curOrderDish["ZheKouParam"].ToString()) && Convert.ToDecimal(dcb.curOrderDish["ZheKouParam"]) < 100)
                    option.InitOpButton(true, hasSongDan, Convert.ToDecimal(dcb.curOrderDish["DishNum"]));
                else
                    option.InitOpButton(false, hasSongDan, Convert.ToDecimal(dcb.curOrderDish["DishNum"]));
                
            }

        }

        /// <summary>
        /// 根据商品项添加显示控件
        /// </summary>
        /// <param name="index">新增商品的索引</param>
        public void AddControls(int index = 0)
        {
            //刷新序号
            InitDishIndex();

            // Rows are detached from the panel, but the DianCaiButton objects stay in orderList
            // and are re-added below.
            panelDishes.Controls.Clear();

            // CallCell resets rowCnt to the number of dish rows per page, undoing the +1 that a
            // previous multi-page rebuild added.
            CallCell();
            // For example, a panel height of 404 gives rowCnt 6 from CallCell, and 14 dishes then
            // need ceil(14/6) = 3 pages.
            totalPage = (int)Math.Ceiling((double)orderList.Count / (double)rowCnt);
            if (totalPage < 2)
            {
                // Single page: every dish is stacked top to bottom, and only the row at index is
                // highlighted.
                for (int i = 0; i < orderList.Count; i++)
                {
                    DianCaiButton temp = orderList[i];
                    temp.Top = i * rowHeight;
                    if (i == index)
                        temp.buttonType = 1;
                    else
                        temp.buttonType = 0;
                    panelDishes.Controls.Add(temp);
                }
            }
            else
            {
                // Multi-page: 35 pixels are kept for the paging bar and the dish rows share the
                // rest, e.g. (404 - 35) / 6 = 61 pixels each. rowCnt then grows by one to count
                // the bar as the last slot. Until CallCell runs again, rowCnt - 1 is the number of
                // dishes per page, here and in AddDish, MergeSame and delDish.
                rowHeight = (panelDishes.Height - 35) / (rowCnt);
                rowCnt = rowCnt + 1;
                for (int i = 0; i < rowCnt; i++)
                {
                    // The last slot is the paging bar. It is added after all dish rows, so it is
                    // the panel's last child, which InitPageButton relies on.
                    if (i == rowCnt - 1)
                    {
                        Panel pan = new Panel();
                        pan.Height = 35;
                        pan.Dock = DockStyle.Bottom;
                        for (int j = 0; j < 2; j++)
                        {
                            PageButton temp = new PageButton();
                            temp.FontSize = 10;
                            // The prev button is child 0 and the next button is child 1. Both show
                            // the 1-based page, so page index 1 of 3 reads 2/3. The prev button
                            // starts disabled, and InitPageButton sets both buttons correctly.
                            temp.OptionName = string.Format((j == 0 ? "上一页({0}/{1})" : "下一页{0}/{1}"), pageIndex + 1, totalPage);
                            temp.IsNext = (j == 0 ? false : true);
                            temp.Enabled = (j == 0 ? false : true);
                            temp.Top = 9;
                            temp.Height = 25;
                            // Two equal buttons with 12-pixel margins: for a 297-pixel panel each
                            // is (297 - 48) / 2 = 124 pixels wide, placed at left 12 and left 148.
                            temp.Width = (panelDishes.Width - 48 )/ 2;
                            temp.Left = 12 + (j % 2) * (temp.Width + 12);
                            temp.Click += new EventHandler(page_Click);
                            pan.Controls.Add(temp);
                        }
                        panelDishes.Controls.Add(pan);
                    }
                    else
                    {
                        // Page pageIndex shows list positions from pageIndex*(rowCnt-1) onward.
                        // With 6 per page, page 1 shows positions 6 to 11, and the last page may
                        // hold fewer rows. Slot i is also the row's child index in the panel.
                        if (pageIndex * (rowCnt - 1) + i < orderList.Count)
                        {
                            DianCaiButton temp = orderList[pageIndex * (rowCnt - 1) + i];
                            temp.Top = i * rowHeight;
                            if (i == index)
                                temp.buttonType = 1;
                            else
                                temp.buttonType = 0;
                            panelDishes.Controls.Add(temp);
                        }


                    }

                }
            }
            // Refreshes the header count after each rebuild.
            RefreshTotalCnt();
        }

        //刷新上一页下一页的状态
        public void InitPageButton()
        {
            // Single-page layouts have no paging bar, so there is nothing to set.
            if (!(totalPage > 1)) return;
            // The paging bar is the last child. Prev is off on the first page, next is off on the
            // last page, and both are on in between.
            int index = panelDishes.Controls.Count - 1;
            if (pageIndex == 0)
            {
                panelDishes.Controls[index].Controls[0].Enabled = false;
                panelDishes.Controls[index].Controls[1].Enabled = true;
            }
            else if (pageIndex >= totalPage - 1)
            {
                panelDishes.Controls[index].Controls[0].Enabled = true;
                panelDishes.Controls[index].Controls[1].Enabled = false;
            }
            else
            {
                panelDishes.Controls[index].Controls[0].Enabled = true;
                panelDishes.Controls[index].Controls[1].Enabled = true;
            }
            // Repaints so the enabled state shows at once.
            panelDishes.Controls[index].Controls[0].Invalidate();
            panelDishes.Controls[index].Controls[1].Invalidate();

        }

        //当配菜或者口味变化时刷新主菜数据，调用此方法
        //type 1、口味2、做法 3、配菜
        public void UpdateDish(int index, string zfids, string zfnames, string kwids, string kwnames, Dictionary<string, object> innerRow, DishInnerType type,string ids, string orderID, string zhuoTaiID, bool isChangeInner = true)
        {
            // Applies a flavour, method or side-dish change to the row at panel position index and
            // stores it through ShouYinManages. When isChangeInner is true, Memo and Ids are then
            // rebuilt from the arguments; otherwise the inner row's UID is appended to Ids.
            if (panelDishes.Controls.Count < index) return;
            DianCaiButton dcb = panelDishes.Controls[index] as DianCaiButton;
            switch (type)
            { 
                case DishInnerType.口味:
                    dcb.curOrderDish["KouWeiIDS"] = kwids;
                    dcb.curOrderDish["KouWeiNames"] = kwnames;
                    ShouYinManages.setKouWei(kwids, kwnames, dcb.curOrderDish["UID"].ToString());
                    break;
                case DishInnerType.做法:
                    dcb.curOrderDish["ZuoFaIDs"] = zfids;
                    dcb.curOrderDish["ZuoFaNames"] = zfnames;
                    // setZuofa recalculates the prices for the new methods. The four money fields
                    // are copied only when it returns a non-empty dictionary; otherwise the old
                    // amounts stay.
                    Dictionary<string, object> dz = ShouYinManages.setZuofa(dcb.curOrderDish, isTuiCaiState);
                    if (!object.Equals(null, dz) && dz.Count > 0)
                    {
                        dcb.curOrderDish["DishZuoFaMoney"] = dz["DishZuoFaMoney"];
                        dcb.curOrderDish["DishTotalMoney"] = dz["DishTotalMoney"];
                        dcb.curOrderDish["DishPaidMoney"] = dz["DishPaidMoney"];
                        dcb.curOrderDish["DishZheKouMoney"] = dz["DishZheKouMoney"];
                    }
                    break;
                case DishInnerType.配料:
                    //修改配菜数量，重新计算菜品折扣金额
                    if (ShouYinManages.setPeiCai(dcb.curOrderDish, innerRow,isTuiCaiState))
                    {
                        //重新计算时间折扣 优惠券折扣等
                        Dictionary<string, object> rs = ShouYinManages.updatePeiCai(dcb.curOrderDish);
                        // The side-dish money and names shown on the row, and the dish totals, are
                        // refreshed only when updatePeiCai returns values. A false result from
                        // setPeiCai leaves them as they were.
                        if (!object.Equals(null, rs) && rs.Count > 0)
                        {
                            dcb.PeiCaiMoney = Common.parseFormattedFloatNum(Convert.ToDecimal(rs["peiCaiMoney"]));
                            dcb.PeiCaiNames = rs["names"].ToString();
                            dcb.curOrderDish["DishTotalMoney"] = rs["DishTotalMoney"];
                            dcb.curOrderDish["DishPaidMoney"] = rs["DishPaidMoney"];
                            dcb.curOrderDish["DishZheKouMoney"] = rs["DishZheKouMoney"];
                        }
                        
                    }
                    break;
            }
            if (isChangeInner)
            {
                // Memo shows the flavours, the methods, or both joined as flavour,method; for
                // example, kwnames "A" and zfnames "B" give "A,B".
                dcb.Memo = kwnames;
                if (!string.IsNullOrWhiteSpace(zfnames))
                {
                    dcb.Memo = zfnames;
                    if (!string.IsNullOrWhiteSpace(kwnames))
                        dcb.Memo = kwnames + "," + zfnames;
                }

                dcb.Ids = ids;
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(dcb.Ids)) dcb.Ids += ",";
                // Without a full change, the side-dish UID is only added to the comma list, so Ids
                // "2,5" becomes "2,5,<UID>".
                dcb.Ids += innerRow["UID"].ToString();
            }
              
            dcb.Invalidate();
            // DishIndex is 1-based and set by InitDishIndex, so DishIndex - 1 is the row's place
            // in orderList.
            orderList[dcb.DishIndex - 1] = dcb;
        }

        /// <summary>
        /// Finds the dish by UID in the whole list, makes its page current if needed, highlights it
        /// and adds one to its quantity, then reports the selection with isRefresh true.
        /// </summary>
        public void MergeSame(string orderDishID)
        {
            int findIndex = orderList.FindIndex(x=>x.curOrderDish["UID"].ToString() == orderDishID);
            // With rowCnt - 1 = 6 dishes per page, list position 13 falls on page 13 / 6 = 2 at
            // slot 13 % 6 = 1. A page change rebuilds the panel with that slot highlighted.
            if (totalPage > 1 && pageIndex != findIndex / (rowCnt - 1))
            {
                pageIndex = findIndex / (rowCnt - 1);
                findIndex %= rowCnt - 1;
                AddControls(findIndex);
                InitPageButton();
            }
            else
            {
                // Already on the right page, so the list position is only converted to a slot and
                // the highlight is moved.
                if (totalPage > 1)
                {
                    findIndex %= rowCnt - 1;
                }
                // Highlights the rows whose UID matches and clears every other row, skipping the
                // paging bar and rows without a UID.
                foreach (Object v in panelDishes.Controls)
                {
                    if (!v.GetType().Name.Equals("DianCaiButton"))
                    {
                        continue;
                    }
                    if (((DianCaiButton)v).curOrderDish["UID"].ToString() == "")
                    {
                        continue;
                    }
                    if (((DianCaiButton)v).curOrderDish["UID"].ToString() != orderDishID)
                    {
                        ((DianCaiButton)v).buttonType = 0;
                        
                    }
                    else
                    {
                        ((DianCaiButton)v).buttonType = 1;
                       
                    }
                    ((DianCaiButton)v).Invalidate();
                }
            }


            //增加一道
            UpdateDish(findIndex, 1,false,false,"");
            // findIndex is now a panel slot, the same kind of index that SelectBtn_Clicked stores.
            selectDiahIndex = findIndex;
            if ( !object.Equals(null, onGetSelectDishProgress))
                onGetSelectDishProgress.Invoke(findIndex, true);
        }

        //根据panel大小计算每页显示控件个数以及rowheight(后期在计算后需要修改成每个商品的高度
        private void CallCell()
        {
            // Works out how many 70-pixel rows fit: a fractional part above 0.7 rounds up,
            // otherwise it rounds down, and the height is then shared evenly. For example, 404 /
            // 70 = 5.77 gives 6 rows of 67 pixels, while 395 / 70 = 5.64 gives 5 rows of 79.
            rowHeight = 70;
            double num = (double)panelDishes.Height / (double)rowHeight;
            if (num > Math.Floor(num) + 0.7)
                rowCnt = (int)Math.Ceiling(num);
            else
                rowCnt = (int)Math.Floor(num);
            rowHeight = panelDishes.Height / rowCnt;
        }

        /// <summary>
        /// 重新添加菜品的序号
        /// </summary>
        void  InitDishIndex()
        {
            // Numbers the rows 1..n in list order. UpdateDish, setHalfPriceShouQuan and
            // CancelDanPin use DishIndex - 1 to write back into orderList.
            for (int i = 0; i < orderList.Count; i++)
            {
                orderList[i].DishIndex = i + 1;
            }
        }

        /// <summary>
        /// 点选中的菜品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void SelectBtn_Clicked(object sender, EventArgs e)
        {
            // cur is the clicked row's child position in the panel, and it becomes
            // selectDiahIndex.
            DianCaiButton btn = sender as DianCaiButton;
            int cur = panelDishes.Controls.GetChildIndex(btn);
            //第一步将当前点中的菜设置为选中状态
            foreach (Object v in panelDishes.Controls)
            {
                if (!v.GetType().Name.Equals("DianCaiButton"))
                {
                    continue;
                }
                if (((DianCaiButton)v).curOrderDish["DishID"].ToString()=="")
                {
                    continue;
                }
                // Clears the highlight from any other selected row with a different UID.
                if (((DianCaiButton)v).buttonType > 0 && ((DianCaiButton)v).curOrderDish["UID"].ToString() != btn.curOrderDish["UID"].ToString())
                {
                    ((DianCaiButton)v).buttonType = 0;
                    ((DianCaiButton)v).Invalidate();
                }
                //2节 将预约菜设为预约状态
                if (cur > 0 && ((DianCaiButton)v).curOrderDish["UID"].ToString() == ((DianCaiButton)panelDishes.Controls[cur - 1]).curOrderDish["UID"].ToString())
                {
                    ((DianCaiButton)v).buttonType = 3;
                    ((DianCaiButton)v).Invalidate();
                }
            }

            // Refreshes the option buttons for this row and tells subscribers with isRefresh true.
            selectDiahIndex = cur;
            InitOption(selectDiahIndex);
            if ( !object.Equals(null, onGetSelectDishProgress))
                 onGetSelectDishProgress.Invoke(cur, true);
            
        }
        //上一页下一页的单击事件
        void page_Click(object sender, EventArgs e)
        {
            // Moves one page back or forward within 0..totalPage-1, rebuilds the rows with the
            // first row of the new page highlighted, and resets the paging buttons.
            PageButton btn = sender as PageButton;
            if (!btn.Enabled)
                return;
            if (!btn.IsNext)
            {
                if (pageIndex > 0)
                {
                    pageIndex--;    
                }
            }
            else if (btn.IsNext)
            {
                if (pageIndex < totalPage-1)
                {
                    pageIndex++;
                }
            }

            AddControls(0);

            InitPageButton();
        }
        
        /// <summary>
        /// 修改菜品数量
        /// </summary>
        /// <param name="index"></param>
        /// <param name="DishNum"></param>
        /// <param name="IsEidtNum"></param>
        private void UpdateDish(int index,decimal DishNum,bool IsEidtNum = false,bool isZengSong = false,string zengsongReson = "")
        {
            // Changes the quantity of the row at panel position index. DishNum is added to the
            // current quantity, replaces it when IsEidtNum is true, or is moved out as a gift when
            // isZengSong is true. The totals are then recomputed and saved with UpdateNumDish.
            if (panelDishes.Controls.Count < index) return;

            DianCaiButton btn = panelDishes.Controls[index] as DianCaiButton;
            // In refund mode quantities are kept negative (see the edit branch below). A step that
            // would bring the total to zero or above, such as -1 + 1 = 0, asks to delete the row
            // instead of applying the change, and either answer ends the call.
            if (isTuiCaiState && !IsEidtNum && Convert.ToDecimal(btn.curOrderDish["DishNum"]) + DishNum >= 0) {
                if (MessageBox.Show("需要删除菜品【" + btn.curOrderDish["DishName"].ToString() + "】吗？", "提示", MessageBoxButtons.OKCancel) == DialogResult.OK)
                    delDish(index);
                return;
            }
            //判断是否达到估清数量
            if (!isTuiCaiState)
            {
                // Sold-out check, skipped in refund mode. When editing, the tested quantity is the
                // new absolute amount; otherwise it is the order's current total for this DishID
                // plus the step, so 3 already ordered plus 1 tests 4. A hit shows the message from
                // hasGuQingDish and changes nothing.
                string notMakeShape ="";
                decimal num = 0;
                if (IsEidtNum) num = Math.Abs(DishNum);
                else num = ShouYinManages.GetDishSum(OrderZhuoTaiID, btn.curOrderDish["DishID"].ToString(),IsKuaiCan) + DishNum;

                if (QianTai.hasGuQingDish(btn.curOrderDish["DishID"].ToString(), (float)num, out notMakeShape))
                {
                    MessageBox.Show(notMakeShape, "提示", MessageBoxButtons.OK);
                    return;
                }
            }
            
            // Special-price dishes with a ShiTeJiaParam must pass canApplyShiTeJia for the new
            // quantity; otherwise nothing is changed.
            if (Convert.ToInt32(btn.curOrderDish["IsTeJia"]) == 1 && !string.IsNullOrWhiteSpace(btn.curOrderDish["ShiTeJiaParam"].ToString()))
            {
                if (!ShouYinManages.canApplyShiTeJia(btn.curOrderDish["OrderID"].ToString(), btn.curOrderDish["ShiTeJiaParam"].ToString(), btn.curOrderDish["UID"].ToString(), IsEidtNum?DishNum: Convert.ToDecimal(btn.curOrderDish["DishNum"]) + DishNum))
                {
                    return;
                }
            }
            

            if (IsEidtNum)
            {
                // A typed quantity is taken as its absolute value, and negated in refund mode.
                btn.curOrderDish["DishNum"] = isTuiCaiState ? -Math.Abs(DishNum) : Math.Abs(DishNum);
            }
            else if (isZengSong)
            {
                // A gift of n moves n out of the charged quantity and records n as
                // DishZengSongNum, replacing any earlier value. For example, 5 with 2 given away
                // becomes 3 charged and 2 given.
                btn.curOrderDish["DishNum"] = Convert.ToDecimal(btn.curOrderDish["DishNum"]) - DishNum;
                btn.curOrderDish["DishZengSongNum"] = DishNum;
                //添加赠送信息
                ShouYinManages.AddZengSong(btn.curOrderDish, DishNum, zengsongReson);
            }
            else
                btn.curOrderDish["DishNum"] = Convert.ToDecimal(btn.curOrderDish["DishNum"]) + DishNum;
            // Method money follows the sign of the quantity: negative in refund mode, positive
            // otherwise.
            decimal zuoFaMoney = 0;
            if (!string.IsNullOrWhiteSpace(btn.curOrderDish["ZuoFaIDs"].ToString()))
            {
                decimal zf = QianTai.calPriceBaseZuoFa(btn.curOrderDish, btn.curOrderDish["ZuoFaIDs"].ToString());
                zuoFaMoney = isTuiCaiState ? -Math.Abs(zf):Math.Abs(zf);
            }
            decimal peiCaiMoney = QianTai.getPeiCaiMoney(btn.curOrderDish);
            //根据计量单位和商品数量重算总价格
            decimal totalMoney = QianTai.getMoneyBaseUnit(Common.parseFormattedFloatNum(Convert.ToDecimal(btn.curOrderDish["DishPrice"]) * Convert.ToDecimal(btn.curOrderDish["DishNum"]) + zuoFaMoney + peiCaiMoney), btn.curOrderDish["UnitName"].ToString());
            // Paid money keeps the existing discount amount: total minus DishZheKouMoney.
            decimal paidMoney = Common.parseFormattedFloatNum(totalMoney - Convert.ToDecimal(btn.curOrderDish["DishZheKouMoney"]));
            decimal zheKouMoney = Common.parseFormattedFloatNum(Convert.ToDecimal(btn.curOrderDish["DishZheKouMoney"]));
            btn.curOrderDish["DishZuoFaMoney"] = zuoFaMoney;
            btn.curOrderDish["DishTotalMoney"] = totalMoney;
            btn.curOrderDish["DishPaidMoney"] = paidMoney;
            btn.curOrderDish["DishZheKouMoney"] = zheKouMoney;
            btn.PeiCaiMoney = peiCaiMoney;

            //修改折扣规则百分比数据
            Dictionary<string, decimal> rsZhekou = ShouYinManages.setDanPin(btn.curOrderDish);
            // When setDanPin returns values, its paid and discount amounts replace the ones just
            // computed before saving.
            if ( !object.Equals(null, rsZhekou) )
            {
                paidMoney = rsZhekou["DishPaidMoney"];
                zheKouMoney = rsZhekou["DishZheKouMoney"];
                btn.curOrderDish["DishPaidMoney"] = paidMoney;
                btn.curOrderDish["DishZheKouMoney"] = zheKouMoney;
            }
            // Saves the quantity, money amounts and gift count for this UID.
            ShouYinManages.UpdateNumDish(Convert.ToDecimal(btn.curOrderDish["DishNum"]), zuoFaMoney, totalMoney, paidMoney,zheKouMoney, Convert.ToString(btn.curOrderDish["UID"]),Convert.ToDecimal(btn.curOrderDish["DishZengSongNum"]));
            orderList[btn.DishIndex - 1] = btn;
            btn.Invalidate();
        }


        private void RefreshTotalCnt()
        {
            // The label is AutoSize, so after the text changes it is right-aligned again using its
            // new width.
            labelCount.Text = string.Format("共计{0}件商品", orderList.Count);
            labelCount.Left = this.Width - 3 * right - labelCount.Width;
        }

        /// <summary>
        /// Raised with the panel position of the selected row; isRefresh is false after AddDish and
        /// true after a click, merge or deletion.
        /// </summary>
        public delegate void GetSelectDishProgress(int index, bool isRefresh = false);
        public event GetSelectDishProgress onGetSelectDishProgress;


        //显示桌态信息
        public delegate void ShowZhuoTaiProgress();
        /// <summary>
        /// Raised when the table-state button in the header is clicked.
        /// </summary>
        public event ShowZhuoTaiProgress onShowZhuoTaiProgress;

        //操作完成后通知MainFrm
        public delegate void CompleteProgress(OptionType type);
        /// <summary>
        /// Raised with the operation type after an option operation in dish_onGetOptionProgress
        /// finishes, unless that operation returned early.
        /// </summary>
        public event CompleteProgress onCompleteProgress;

        private void btnZhuoTai_Click(object sender, EventArgs e)
        {
            if (!object.Equals(null, onShowZhuoTaiProgress))
                onShowZhuoTaiProgress.Invoke();
        }

        /// <summary>
        /// Table-order ID used when summing a dish's ordered quantity and when deleting every dish.
        /// </summary>
        public string OrderZhuoTaiID { get; set; }

        /// <summary>
        /// Keeps the dish panel and the option column filling the height below the header and holds
        /// the table-state button at 95x50; widths are set only in Load.
        /// </summary>
        private void SelectDishesControl_SizeChanged(object sender, EventArgs e)
        {
            panelDishes.Height = this.Height - top;
            option.Height = this.Height - top;
            btnZhuoTai.Width = 95;
            btnZhuoTai.Height = 50;
        }


        //当前选中的菜品序号
        int selectDiahIndex = 0;

        /// <summary>
        /// 删除菜品
        /// </summary>
        /// <param name="index"></param>
        /// <returns>是否删除成功</returns>
        private bool delDish(int index)
        {
            // Deletes the row at panel position index from storage, the panel and orderList, then
            // selects a neighbouring row. Rows with gifts need confirmation first, and a failed
            // delete leaves everything unchanged and returns false.
            DianCaiButton btn = panelDishes.Controls[index] as DianCaiButton;
            //如果是赠送的菜品，需要提示是否删除
            if (Convert.ToDecimal(btn.curOrderDish["DishZengSongNum"]) > 0)
                if (MessageBox.Show("该菜品有赠送，确定要删除吗？", "提示", MessageBoxButtons.YesNo) == DialogResult.No)
                    return false;
            if (!ShouYinManages.deleteDish(btn.curOrderDish["UID"].ToString()))
            {
                MessageBox.Show("删除失败！", "提示", MessageBoxButtons.OK);
                return false;
            }
            panelDishes.Controls.RemoveAt(index);
            orderList.Remove(btn);
            // The row above becomes the selection. When the first row of a page is deleted, index
            // falls to -1 and is repaired below.
            index--;
            if (index < 0)
            {
                // Row 0 is kept if dishes remain on the page or the only child left is a dish.
                // Otherwise the code steps back a page and selects slot rowCnt - 2, which is the
                // last dish slot once rowCnt counts the paging bar. For example, with 6 per page,
                // deleting the only dish on page 1 leads to page 0, slot 5. An empty list keeps
                // -1.
                if ((panelDishes.Controls.Count > 1 && orderList.Count != rowCnt)
                    || (panelDishes.Controls.Count == 1
                && panelDishes.Controls[0].GetType().Name == "DianCaiButton"))
                    index = 0;
                else
                {
                    if (pageIndex > 0)
                        pageIndex--;
                    if (pageIndex > 0 || orderList.Count > 0)
                        index = rowCnt - 2;
                }
            }
            // Rebuilds first so the new slot exists before the paging buttons are set and the
            // selection is reported with isRefresh true.
            AddControls(index);
            InitPageButton();
            selectDiahIndex = index;
            if (!object.Equals(null, onGetSelectDishProgress))
                onGetSelectDishProgress.Invoke(index, true);
            return true;
        }


        /// <summary>
        /// 设置折扣 type 1半价 2手动折扣
        /// </summary>
        /// <param name="index"></param>
        private bool setHalfPriceShouQuan(int index, OptionType type)
        {
            // Applies half price (50) or a typed discount percentage to the row at panel position
            // index and returns whether anything changed. Special-price dishes are refused, and a
            // user without the 单品折扣 right must pass the authorization dialog first.
            DianCaiButton dcb = panelDishes.Controls[index] as DianCaiButton;
            if (dcb.curOrderDish.ContainsKey("IsTeJia") && Convert.ToInt32(dcb.curOrderDish["IsTeJia"]) == 1)
            {
                MessageBox.Show("特价促销，不可再设置半价！", "提示", MessageBoxButtons.OK);
                return false;
            }
            if (!ShouYinManages.hasRightBaseUser(Common.getCurrentUser(), "单品折扣"))
            {
                FormZheKouRight frm = new FormZheKouRight("单品折扣", "", null, null);
                frm.ShowDialog(this);
                if (frm.DialogResult != DialogResult.OK)
                {
                    return false;
                }
            }
            Dictionary<string, object> dish = QianTai.getBaseDish(dcb.curOrderDish["DishID"].ToString());
            decimal zhekou = 50;
            //如果是折他，则需要弹出窗口输入折扣
            if (type == OptionType.单品折扣)
            {
                string note = string.Format("单品折扣【{0}】", dcb.curOrderDish["DishName"].ToString());
                // The dialog starts at the row's current ZheKouParam, or at 0 when none is set;
                // cancelling leaves the dish unchanged.
                decimal oldZk = string.IsNullOrWhiteSpace(dcb.curOrderDish["ZheKouParam"].ToString()) ? 0 : Convert.ToDecimal(dcb.curOrderDish["ZheKouParam"]);
                FormEditNum frm = new FormEditNum(oldZk, note, "比例值(%)", EditType.比例值);
                frm.ShowDialog(this);
                if (frm.DialogResult == DialogResult.OK)
                {
                    zhekou = frm.ResultNum;
                }
                else
                    return false;
            }
            // A rate below the dish's MinZheKou can either be raised to that minimum or abandoned.
            // For example, a minimum of 60 against a requested 50 asks the user, and OK applies
            // 60.
            if (Convert.ToDecimal(dish["MinZheKou"]) > zhekou)
            {
                if (MessageBox.Show("当前菜品【" + dish["DishName"].ToString() + "】最低折扣为【" + Convert.ToDecimal(dish["MinZheKou"]).ToString() + "】折,大于当前设置的【" + zhekou.ToString() + "】折,不能设置,是否使用最低折扣？", "提示", MessageBoxButtons.OKCancel) == DialogResult.OK) { zhekou = Convert.ToDecimal(dish["MinZheKou"]); }
                else
                {
                    return false;
                }
            }
            // setDanPinZheKou returns the updated dish data, which replaces the row's dictionary;
            // null means nothing was applied.
            object dic = ShouYinManages.setDanPinZheKou(dcb.curOrderDish, zhekou, isTuiCaiState);
            if (object.Equals(null, dic))
            {
                return false;
            }
            dcb.curOrderDish = dic as Dictionary<string, object>;
            orderList[dcb.DishIndex - 1] = dcb;
            dcb.Invalidate();
            return true;
        }

        /// <summary>
        /// 取消单品
        /// </summary>
        /// <param name="index"></param>
        /// <Returns>是否取消成功</Returns>
        private bool CancelDanPin(int index)
        {
            // Removes the row's discount through ShouYinManages.CancelDanPin and swaps in the
            // returned dish data; null means failure, and the row is left unchanged.
            DianCaiButton dcb = panelDishes.Controls[index] as DianCaiButton;
            object dic = ShouYinManages.CancelDanPin(dcb.curOrderDish, isTuiCaiState);
            if ( object.Equals(null,dic) )
            {
                return false;
            }
            dcb.curOrderDish = dic as Dictionary<string, object>;
            orderList[dcb.DishIndex - 1] = dcb;
            dcb.Invalidate();
            return true;
           
        }

        //操作区域点击事件
        void dish_onGetOptionProgress(OptionType type)
        {
            // Option clicks may arrive on another thread, so they are re-run on the UI thread with
            // Invoke before any control is touched.
            if (this.InvokeRequired)
            {
                this.Invoke(new OptionControl.GetOptionProgress(dish_onGetOptionProgress), new object[] { type});
            }
            else
            {
                lock (lockObj)
                {
                    try
                    {
                        // An empty panel means there is no dish to act on, so a message is shown
                        // and nothing runs.
                        if (panelDishes.Controls.Count < 1)//只有背景，没有菜品
                        {
                           JavaScriptInterop.Instance.showMsg("请先选择您所点的菜品");
                            return;
                        }
                        // -1, meaning nothing selected after InitContorl or delDish, falls back to
                        // the first row.
                        if (selectDiahIndex < 0) selectDiahIndex = 0;
                        DianCaiButton dcb = panelDishes.Controls[selectDiahIndex] as DianCaiButton;

                        // The current quantity is the starting value for the quantity and gift
                        // dialogs.
                        decimal addnum = Convert.ToDecimal(dcb.curOrderDish["DishNum"]);
                        string note = "";
                        switch (type)
                        {
                            //1+
                            case OptionType.加号:
                                UpdateDish(selectDiahIndex, 1);
                                break;
                            //2-
                            case OptionType.减号:
                                // Outside refund mode, going from 1 or less down to 0 asks to
                                // delete the row instead of leaving a zero quantity.
                                if (!isTuiCaiState && Convert.ToDecimal(dcb.curOrderDish["DishNum"]) - 1 <= 0)
                                {
                                    if (MessageBox.Show("需要删除菜品【" + dcb.curOrderDish["DishName"].ToString() +"】吗?", "提示", MessageBoxButtons.YesNo) 
                                        == DialogResult.Yes)
                                    {
                                        delDish(selectDiahIndex);
                                    }
                                }
                                else
                                {
                                    UpdateDish(selectDiahIndex, -1);
                                }
                                break;
                            //3清除
                            case OptionType.删除:
                                delDish(selectDiahIndex);
                                break;
                            //4全删
                            case OptionType.全删:
                                // Deletes every dish of OrderZhuoTaiID in storage and, only on
                                // success, resets the control with InitContorl.
                                if (MessageBox.Show("是否要删除全部菜品？", "提示", MessageBoxButtons.YesNo) == DialogResult.No)
                                    return;
                                if (!ShouYinManages.deleteAll(OrderZhuoTaiID))
                                {
                                    MessageBox.Show("删除失败！", "提示", MessageBoxButtons.OK);
                                    return;
                                }
                                InitContorl();
                                break;
                            //5数量
                            case OptionType.修改数量:
                                note = string.Format("修改数量【{0}】计量单位：{1}", dcb.curOrderDish["DishName"].ToString(), dcb.curOrderDish["UnitName"].ToString());
                                FormEditNum frmNum =new  FormEditNum(addnum, note, "请输入", EditType.数量);
                                frmNum.ShowDialog(this);
                                if (frmNum.DialogResult == DialogResult.OK)
                                {
                                    // true makes the typed number the new quantity rather than a
                                    // step.
                                    UpdateDish(selectDiahIndex, frmNum.ResultNum, true);
                                }
                                break;
                            //6赠送
                            case OptionType.赠送:
                                // A gift needs a reason first and then a quantity; the reason
                                // names are stored with the gift.
                                FormSelectReason reason = new FormSelectReason(SelectReasonType.赠送原因);
                                reason.ShowDialog(this);
                                if (reason.DialogResult == DialogResult.OK && !object.Equals(null, reason.resultDic))
                                {
                                    Dictionary<string, object> re = reason.resultDic;
                                    
                                    note = string.Format("赠送【{0}】计量单位：{1}", dcb.curOrderDish["DishName"].ToString(), dcb.curOrderDish["UnitName"].ToString());
                                    FormEditNum frmZengSong = new FormEditNum(addnum, note, "请输入", EditType.赠送);
                                    frmZengSong.ShowDialog(this);
                                    if (frmZengSong.DialogResult == DialogResult.OK)
                                    {
                                        UpdateDish(selectDiahIndex, frmZengSong.ResultNum, false, true, re["Names"].ToString());
                                    }
                                }
                                break;
                            case OptionType.半价:
                            case OptionType.单品折扣:
                                // A refused or cancelled discount returns here, so neither the
                                // option buttons nor onCompleteProgress are refreshed.
                                if ( !setHalfPriceShouQuan(selectDiahIndex, type) )
                                {
                                    return;
                                }
                                break;
                            case OptionType.取消半价:
                            case OptionType.取消单品:
                                //恢复菜品价格
                                if (!CancelDanPin(selectDiahIndex))
                                {
                                    return;
                                }
                                break;
                            case OptionType.退菜:
                                // A refund asks for a reason, then for a quantity that starts at
                                // the whole current quantity, and sends both to tuiDan with the
                                // current user's UID. On failure, tuiDan's error text is shown.
                                FormSelectReason reason1 = new FormSelectReason(SelectReasonType.退菜原因);
                                reason1.ShowDialog(this);
                                if (reason1.DialogResult == DialogResult.OK && !object.Equals(null,reason1.resultDic))
                                {
                                    Dictionary<string, object> re = reason1.resultDic;
                                    FormEditNum frmTuiCai = new FormEditNum(Common.parseFormattedFloatNum(Convert.ToDecimal(dcb.curOrderDish["DishNum"])), "退菜","请输入", EditType.退菜);
                                    frmTuiCai.ShowDialog(this);
                                    if (frmTuiCai.DialogResult == DialogResult.OK)
                                    {
                                        
                                        ResponsedResult backtc = QianTai.tuiDan(dcb.curOrderDish["UID"].ToString(),frmTuiCai.ResultNum, re["Names"].ToString(), Common.getCurrentUser()["UID"].ToString());
                                        if (!backtc.result)
                                        {
                                            MessageBox.Show(backtc.errorInfo, "提示", MessageBoxButtons.OK);
                                            return;
                                        }
                                    }
                                }
                                break;
                        }
                        // Also reached when a dialog was cancelled, so the option buttons are
                        // refreshed and the host is notified in every case that did not return
                        // early.
                        InitOption(selectDiahIndex);
                        if (!object.Equals(null, onCompleteProgress))
                             onCompleteProgress(type);
                    }
                    catch (Exception e)
                    {
                        // Any exception from an operation is shown to the user instead of escaping
                        // the event handler.
                        MessageBox.Show(e.Message);
                    }
                }
            }
        }
    }
}
