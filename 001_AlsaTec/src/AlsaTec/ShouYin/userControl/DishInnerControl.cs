/*
 * Shows the enabled rows of BaseKouWei, BaseZuoFa and the side-dish rows of BaseDish (IsPeiCai =
 * 1) as pages of DishInnerButton cells, and reports the current selection through
 * onGetDishInnerProgress. On Load the three tables are queried once. The IsShowIntegrate setting
 * then picks one of two layouts: three stacked panels filled by Fill, or one merged grid that
 * FillAll places directly on this control. CallCell must run before either fill, since it sets the
 * column count and cell size both use. Selected UIDs from all three tables share currIds:
 * SelectBtn_Clicked updates it, and InitSelectDish repaints buttons from it after a page change or
 * when the parent passes stored IDs.
 */
using AlsaTec.ShouYin.customerControl;
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.userControl
{
    /// <summary>
    /// 菜品内部控件
    /// </summary>
    public partial class DishInnerControl : UserControl
    {
        public DishInnerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Height of the dark strip painted at the top; every layout formula subtracts it before
        /// sharing out the remaining height.
        /// </summary>
        private int top = 3;//顶部无用边距
        /// <summary>
        /// Used as the left and right margin and as the gap above the first row, so layouts
        /// subtract 2 * bottom.
        /// </summary>
        private int bottom = 10;// 菜名综合控件底部边距
        /// <summary>
        /// Starts as the minimum cell width used to count columns; CallCell then overwrites it with
        /// the stretched width, so a later CallCell divides by that new value.
        /// </summary>
        private int width = 90;
        private int height = 40;
        /// <summary>
        /// Gap between neighbouring cells, both across and down, and between stacked panels.
        /// </summary>
        private int span = 8;
        /// <summary>
        /// Cells per row; CallCell recomputes it from the control width, and its guard skips the
        /// recalculation once this is zero or less.
        /// </summary>
        private int columnCnt = 8;
        /// <summary>
        /// Set to 1 in the panel layout and 4 in the merged grid; one page holds columnCnt * rowCnt
        /// cells.
        /// </summary>
        private int rowCnt = 3;
        /// <summary>
        /// Raised after each item click with: the comma-joined IDs and names of the selected 做法 and
        /// 口味 rows in table order, the row behind the clicked cell, the clicked button's type, and
        /// every selected ID from all tables.
        /// </summary>
        public delegate void GetDishInnerProgress(string zfids, string zfnames, string kwids, string kwnames, DataRow innerRow, DishInnerType type, string ids);//提前声明一个圣墟哦菜系委托
        public event GetDishInnerProgress onGetDishInnerProgress;

        /// <summary>
        /// Filled once by InitDishInner; each table has a Name column aliased from its own name
        /// field, so Fill and FillAll read labels the same way.
        /// </summary>
        DataTable tableZF = null;
        DataTable tableKW = null;
        DataTable tablePC = null;

        /// <summary>
        /// 1 selects the merged grid and 0 the three-panel layout; Btn_Clicked, InitDish,
        /// InitSelectDish and RefreshDishes all branch on it.
        /// </summary>
        private int single = 0;//是否综合弹出新建加菜窗口菜品信息
        private string title = "";//顶部标题

        #region
        /// <summary>
        /// Page counts and zero-based current pages for each panel; totalPageAll and pageIndexAll
        /// serve the merged grid.
        /// </summary>
        private int totalPageKW;
        private int totalPageZF;
        private int totalPagePC;

        private int pageIndexKW;
        private int pageIndexZF;
        private int pageIndexPC;

        private int totalPageAll = 1;
        private int pageIndexAll;
        #endregion
        /// <summary>
        /// 记录当前选中的Uid
        /// </summary>
        private List<string> currIds = new List<string>();

        /// <summary>
        /// Rows of all three tables as dictionaries, each tagged with a DishInnerType number; built
        /// by InitAllDishInner and paged by FillAll.
        /// </summary>
        private List<Dictionary<string, object>> dicAllDishInner = null;

        private int showPeiCaiMode = 1;//显示配菜方式 1默认 2 只显示做法口味
        /// <summary>
        /// Paints the strip across the full width and draws title inside it, vertically centred by
        /// subtracting the measured text height from the strip height.
        /// </summary>
        private void DishInnerControl_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(89, 87, 87)), 0, 0, this.Width, top);

            Font fnt = new Font("微软雅黑", 10);
            SizeF sz = e.Graphics.MeasureString(title, fnt);
            e.Graphics.DrawString(title, fnt, new SolidBrush(Color.FromArgb(218, 219, 219)), 14, (top - sz.Height) / 2);
            fnt.Dispose();
        }

        /// <summary>
        /// Reads both display settings before anything is built, loads the tables that both modes
        /// need, then lays out and fills the chosen mode.
        /// </summary>
        private void DishInnerControl_Load(object sender, EventArgs e)
        {
            //获取菜品口味信息放到读库中
            //获取该门店所有口味数据  UID NAME  有效无效
            //获取该门店所有做法信息 UID NAME  有效无效 
            //获取该门店所有配菜信息 UID NAME  有效无效		

            single = Convert.ToInt32(Common.getSystemConfig("IsShowIntegrate", "0"));
            showPeiCaiMode = Convert.ToInt32(Common.getSystemConfig("showPeiCaiMode", "1"));
            // Runs for both modes because the merged grid is built from the same three tables.
            InitDishInner();
            if (single == 1)//综合模式
            {
                // Removes the three designer panels; in the merged grid, buttons sit directly on
                // this control, which is why the other methods then walk this.Controls.
                this.Controls.Clear();
                InitAllDishInner();
            }
            else//分别显示模式
            {
                #region 重置子控件布局
                // Splits the free height evenly among n panels (3, or 2 when 配料 is hidden), after
                // the strip, two margins and n - 1 gaps. Example at the designer height of 288:
                // (288 - 3 - 20 - 2*8) / 3 = 83 per panel; with n = 2, (288 - 3 - 20 - 8) / 2 =
                // 128.
                int h = (this.Height - top - 2 * bottom - ((showPeiCaiMode == 2 ? 2 : 3) - 1) * span) / (showPeiCaiMode == 2 ? 2 : 3);
                this.panelKouWei.Top = top + bottom;
                this.panelKouWei.Width = this.Width;
                this.panelKouWei.Height = h;

                // Each panel sits one gap below the previous one.
                this.panelZuoFa.Top = this.panelKouWei.Top + h + span;
                this.panelZuoFa.Width = this.Width;
                this.panelZuoFa.Height = h;
                // The hidden 配料 panel keeps its designer geometry; InitSinglDishInner also skips
                // filling it.
                if (showPeiCaiMode == 2)
                    this.panelPeiCai.Visible = false;
                else
                {
                    this.panelPeiCai.Top = this.panelZuoFa.Top + h + span;
                    this.panelPeiCai.Width = this.Width;
                    this.panelPeiCai.Height = h;
                }
                #endregion
                // Must follow the panel sizing, because CallCell takes the cell height from
                // panelPeiCai.
                InitSinglDishInner();
            }
        }

        /// <summary>
        /// Fits as many cells of at least the current width as the width minus side margins allows,
        /// then widens them so the row fills with gaps. Example: Width 917, bottom 10, width 90,
        /// span 8 gives (917 - 20) / 90 = 9 columns and (897 - 8*8) / 9 = 92 pixels per cell.
        /// </summary>
        private void CallCell()
        {
            if (columnCnt > 0)
            {
                columnCnt = (this.Width - bottom * 2) / width;
                width = (this.Width - bottom * 2 - span * (columnCnt - 1)) / columnCnt;
                if (single == 0)//分开显示模式
                {
                    this.rowCnt = 1;
                    // One row per panel, so a cell is as tall as a panel; after Load, panelPeiCai
                    // has the same height as the other two panels.
                    height = this.panelPeiCai.Height;
                }
                else//综合弹出窗口
                {
                    this.rowCnt = 4;
                    // Four rows in the space under the strip. Example at height 288: (288 - 3 - 20
                    // - 8*2) / 4 = 62.
                    height = (this.Height - top - bottom * 2 - span * (rowCnt - 2)) / rowCnt;
                }

            }
        }

        #region 分开显示方法
        /// <summary>
        /// 初始化菜品口味信息
        /// </summary>
        private void InitDishInner()
        {
            // The Name alias lets button code read every table's label from one column; the items
            // are listed by Memo, then AddTime.
            string sql = "SELECT *,ZuoFaName as Name FROM BaseZuoFa WHERE IsEnable = 1 ORDER BY Memo,AddTime";
            tableZF = DataManager.Instance.executeQueryReturnTable(sql, null);

            sql = "SELECT *,KWName as Name FROM BaseKouWei WHERE IsEnable = 1 ORDER BY Memo,AddTime;";
            tableKW = DataManager.Instance.executeQueryReturnTable(sql, null);

            sql = "SELECT BaseDish.*,BaseDish.DishName as Name,BaseDishType.TypeName FROM BaseDish INNER JOIN BaseDishType ON BaseDishType.UID = BaseDish.TypeID WHERE BaseDish.IsEnable = 1 AND BaseDishType.IsEnable = 1 AND BaseDish.IsPeiCai = 1 ORDER BY BaseDish.DisplayOrder,BaseDish.QuickCode1,BaseDish.AddTime;";
            tablePC = DataManager.Instance.executeQueryReturnTable(sql, null);
            // Added before the promotion check so that every 配料 row has IsTeJia, which stays 0
            // when promotions are off.
            DataColumn isTeJiaCol = new DataColumn("IsTeJia", typeof(int));
            isTeJiaCol.DefaultValue = 0;
            tablePC.Columns.Add(isTeJiaCol);
            if (Convert.ToInt32(Common.getSystemConfig("IsUseShiTeJia", "0")) == 1)//使用促销特价。
            {
                // Keyed by the dish UID string; each value is a DataRow whose Price replaces the
                // row's SalePrice, which Fill and FillAll later show as the button price.
                Hashtable teJiaTable = QianTai.getCurrentCuXiaoDishList();
                if ((!object.Equals(null, teJiaTable)) && teJiaTable.Count > 0)
                {
                    for (int i = 0; i < tablePC.Rows.Count; i++)
                    {
                        if (teJiaTable.ContainsKey(tablePC.Rows[i]["UID"].ToString()))
                        {
                            tablePC.Rows[i]["IsTeJia"] = 1;
                            tablePC.Rows[i]["SalePrice"] = Convert.ToDecimal(((DataRow)teJiaTable[tablePC.Rows[i]["UID"].ToString()])["Price"]);
                        }
                        else
                        {
                            tablePC.Rows[i]["IsTeJia"] = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates columnCnt * rowCnt buttons for the current page of one table in panel, left to
        /// right, wrapping every columnCnt cells. With more than one page, the last cell becomes a
        /// 上一页/下一页 pair. A page then shows max - 1 items, and the panel holds max + 1 controls,
        /// which Btn_Clicked relies on.
        /// </summary>
        private void Fill(DishInnerType type, Panel panel)
        {
            DataTable table = null;
            int total = 0;
            int index = 0;

            switch (type)
            {
                case DishInnerType.口味:
                    table = tableKW;
                    total = totalPageKW;
                    index = pageIndexKW;
                    break;
                case DishInnerType.做法:
                    table = tableZF;
                    total = totalPageZF;
                    index = pageIndexZF;
                    break;
                case DishInnerType.配料:
                    table = tablePC;
                    total = totalPagePC;
                    index = pageIndexPC;
                    break;

            }

            // If the query returned no table, the panel stays empty, with neither cells nor pager.
            if (object.Equals(null, table))
                return;

            int max = columnCnt * rowCnt;

            for (int j = 0; j < max; j++)
            {
                DishInnerButton btn = new DishInnerButton();
                // The item for this cell is row index * (max - 1) + j. Example with 9 columns and
                // 1 row (max 9) and several pages: page 0 shows rows 0–7 with the pager in cell 8,
                // and page 1 starts at row 8. With a single page, all 9 cells can hold items.
                if (index * (max - 1) + j < table.Rows.Count)
                {
                    btn.InnerID = table.Rows[index * (max - 1) + j]["UID"].ToString();//内部ID
                    btn.InnerName = table.Rows[index * (max - 1) + j]["Name"].ToString();////控件内部文本IdentityName
                    // Only 做法 and 配料 carry a price: the AddMoneyPer surcharge, or SalePrice, which
                    // may be the promotional price. 口味 buttons keep the default.
                    if (type == DishInnerType.做法)
                        btn.Price = Convert.ToDecimal(table.Rows[index * (max - 1) + j]["AddMoneyPer"].ToString());

                    else if (type == DishInnerType.配料)
                        btn.Price = Convert.ToDecimal(table.Rows[index * (max - 1) + j]["SalePrice"].ToString());
                }


                btn.types = type;

                // Rows start at Y 0 because the panel itself already sits below the strip; X is
                // offset by the side margin.
                btn.Top = j / columnCnt * (height + span);
                btn.Left = bottom + j % columnCnt * (width + span);
                btn.Width = width;
                btn.Height = height;
                btn.FontSize = 11;
                if (total > 1)
                {
                    // The last cell is split into two half-width buttons with a gap between them.
                    // 上一页 starts disabled; Btn_Clicked sets both buttons' states after each
                    // refill.
                    if (j >= max - 1)
                    {
                        btn.Width = (width - span) / 2;
                        btn.Height = height;

                        btn.FontSize = 14;
                        btn.InnerName = string.Format("上一页");
                        btn.Enabled = false;
                        btn.types = type;

                        btn.Click += new EventHandler(Btn_Clicked);
                        panel.Controls.Add(btn);

                        // 下一页 is added by the shared Add at the end of the loop, so it lands at
                        // index max, right after 上一页 at max - 1.
                        btn = new DishInnerButton();
                        btn.Top = j / columnCnt * (height + span);
                        btn.Left = bottom + j % columnCnt * (width + span) + (width - span) / 2 + span;
                        btn.Width = (width - span) / 2;
                        btn.Height = height;

                        btn.FontSize = 14;
                        btn.InnerName = string.Format("下一页");
                        btn.types = type;
                        btn.Click += new EventHandler(Btn_Clicked);
                    }
                    else if (index * (max - 1) + j >= table.Rows.Count)
                    {
                        // Cells past the last row stay as blank, disabled buttons, so the grid
                        // keeps its shape.
                        btn.Enabled = false;
                    }
                    else
                    {
                        btn.Click += new EventHandler(SelectBtn_Clicked);
                    }
                }
                else
                {
                    if (index * (max - 1) + j >= table.Rows.Count)
                    {
                        btn.Enabled = false;
                    }
                    else
                    {
                        btn.Click += new EventHandler(SelectBtn_Clicked);
                    }
                }
                panel.Controls.Add(btn);
            }
        }


        /// <summary>
        /// 点击内部选项 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectBtn_Clicked(object sender, EventArgs e)
        {
            // Updates the selection for the clicked cell, then rebuilds the strings the callback
            // receives.
            string kwid = "";
            string kwname = "";
            string zfid = "";
            string zfname = "";
            DataRow drr = null;

            DishInnerButton btn = sender as DishInnerButton;
            // 做法 and 口味 cells toggle: a second click deselects the cell and removes its ID. 配料
            // cells only select: clicking again leaves them selected and does not add the ID
            // twice.
            if (btn.types != DishInnerType.配料)
            {
                if (btn.buttonType == 1)
                {
                    btn.buttonType = 0;
                    if (currIds.Contains((btn.InnerID)))
                        currIds.Remove(btn.InnerID);


                }
                else
                {
                    btn.buttonType = 1;
                    currIds.Add(btn.InnerID);
                }
            }
            else
            {
                btn.buttonType = 1;
                if (!currIds.Contains(btn.InnerID))
                {
                    currIds.Add(btn.InnerID);
                }
            }

            #region 为回调函数准备参数
            // Walks whole tables, not just the visible page, so selections made on other pages are
            // still reported, in table order rather than click order. The same pass finds drr, the
            // row behind the clicked button.
            foreach (DataRow dr in tableKW.Rows)
            {
                if ((int)btn.types == (int)DishInnerType.口味 && dr["UID"].ToString() == btn.InnerID)//查找循环中的单个匹配 防止最后传如options未导入单个信息
                {
                    drr = dr;
                }

                if (currIds.Contains(dr["UID"].ToString()))
                {
                    kwid += dr["UID"].ToString() + ",";
                    kwname += dr["Name"].ToString() + ",";
                }
            }

            foreach (DataRow dr in tableZF.Rows)
            {
                if (btn.types == DishInnerType.做法 && dr["UID"].ToString() == btn.InnerID)
                {
                    drr = dr;
                }

                if (currIds.Contains(dr["UID"].ToString()))
                {
                    zfid += dr["UID"].ToString() + ",";
                    zfname += dr["Name"].ToString() + ",";
                }
            }


            // 配料 rows are not joined into strings; they reach the callback only through drr and
            // the full ID list, so this loop can stop at the match.
            foreach (DataRow dr in tablePC.Rows)
            {
                if (btn.types == DishInnerType.配料 && dr["UID"].ToString() == btn.InnerID)
                {
                    drr = dr;
                    break;
                }
            }



            #region 去掉拼接的逗号

            // Each list was built with a trailing comma; IDs and names are trimmed together
            // because they grow in step, e.g. "a,b," becomes "a,b".
            if (!string.IsNullOrWhiteSpace(zfid))
            {
                zfname = zfname.Remove(zfname.Length - 1, 1);
                zfid = zfid.Remove(zfid.Length - 1, 1);
            }
            if (!string.IsNullOrWhiteSpace(kwid))
            {
                kwname = kwname.Remove(kwname.Length - 1, 1);
                kwid = kwid.Remove(kwid.Length - 1, 1);
            }
            #endregion


            // The last argument joins currIds in insertion order and also includes 配料 IDs.
            if (!object.Equals(null, onGetDishInnerProgress))
            {

                onGetDishInnerProgress(zfid, zfname, kwid, kwname, drr, btn.types, string.Join(",", currIds.ToArray()));

            }



            #endregion
        }

        /// <summary>
        /// 点击上一页 下一页按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Clicked(object sender, EventArgs e)
        {
            // Handles both pager buttons in either layout: reads the page state for the button's
            // type (or for the merged grid), moves one page within 0..total - 1, rebuilds the
            // cells and restores the highlights.
            DishInnerButton btn = sender as DishInnerButton;
            if (btn.Enabled == false)
                return;
            int index = 0;
            int total = 0;
            if (single == 0)//分开显示
            {
                switch (btn.types)
                {
                    case DishInnerType.口味:
                        index = pageIndexKW;
                        total = totalPageKW;
                        break;
                    case DishInnerType.配料:
                        index = this.pageIndexPC;
                        total = totalPagePC;
                        break;
                    case DishInnerType.做法:
                        index = this.pageIndexZF;
                        total = totalPageZF;
                        break;
                }
            }
            else//综合模式
            {
                index = this.pageIndexAll;
                total = totalPageAll;
            }
            // Matched by caption text, which Fill and FillAll set to 上一页 and 下一页.
            if (btn.InnerName.Contains("上一页"))
            {
                if (index > 0)
                {
                    index--;
                }
            }
            else if (btn.InnerName.Contains("下一页"))
            {
                if (index < total - 1)
                {
                    index++;
                }
            }
            // t1 enables 上一页 and t2 enables 下一页. Example with total 3: page 0 gives false/true,
            // page 1 true/true, page 2 true/false.
            bool t1 = false;
            bool t2 = false;
            if (index == 0)
            {
                t1 = false;
                t2 = true;
            }
            else if (index >= total - 1)
            {
                t1 = true;
                t2 = false;

            }
            else
            {
                t1 = true;
                t2 = true;
            }
            if (single == 0)//分开显示
            {
                switch (btn.types)
                {
                    case DishInnerType.口味:
                        this.pageIndexKW = index;
                        // The panel is emptied and refilled for the new page; the controls at
                        // rowCnt * columnCnt - 1 and rowCnt * columnCnt are the pager pair that
                        // Fill appended last.
                        this.panelKouWei.Controls.Clear();
                        Fill(DishInnerType.口味, panelKouWei);

                        (this.panelKouWei.Controls[rowCnt * columnCnt - 1] as DishInnerButton).Enabled = t1;
                        (this.panelKouWei.Controls[rowCnt * columnCnt] as DishInnerButton).Enabled = t2;
                        break;
                    case DishInnerType.配料:
                        this.pageIndexPC = index;
                        this.panelPeiCai.Controls.Clear();
                        Fill(DishInnerType.配料, panelPeiCai);

                        (this.panelPeiCai.Controls[rowCnt * columnCnt - 1] as DishInnerButton).Enabled = t1;
                        (this.panelPeiCai.Controls[rowCnt * columnCnt] as DishInnerButton).Enabled = t2;
                        break;
                    case DishInnerType.做法:
                        this.pageIndexZF = index;
                        this.panelZuoFa.Controls.Clear();
                        Fill(DishInnerType.做法, panelZuoFa);

                        (this.panelZuoFa.Controls[rowCnt * columnCnt - 1] as DishInnerButton).Enabled = t1;
                        (this.panelZuoFa.Controls[rowCnt * columnCnt] as DishInnerButton).Enabled = t2;
                        break;

                }
            }
            else//综合模式
            {
                this.pageIndexAll = index;
                // Clears every child of this control, which is the whole merged grid, before
                // FillAll rebuilds it.
                this.Controls.Clear();
                FillAll();
                (this.Controls[rowCnt * columnCnt - 1] as DishInnerButton).Enabled = t1;
                (this.Controls[rowCnt * columnCnt] as DishInnerButton).Enabled = t2;

            }



            // New buttons start unselected; an empty string keeps currIds and re-highlights any
            // selected item on the new page.
            InitSelectDish("");
        }


        /// <summary>
        /// 送到服务中加载库中菜品口味数据 初始化或者在菜品类型中选择全菜
        /// </summary>
        public void InitDish()
        {
            // Clears every highlight and empties currIds, so selections on other pages are dropped
            // too; no cells are rebuilt.
            if (single == 0)
            {
                // Each child is cast to DishInnerButton; after Fill, the panels hold only those.
                foreach (DishInnerButton control in this.panelKouWei.Controls)
                {
                    if (control.buttonType != 0)
                    {
                        control.buttonType = 0;
                        control.Invalidate();
                    }


                }
                foreach (DishInnerButton control in this.panelZuoFa.Controls)
                {
                    if (control.buttonType != 0)
                    {
                        control.buttonType = 0;
                        control.Invalidate();
                    }

                }
                foreach (DishInnerButton control in this.panelPeiCai.Controls)
                {
                    if (control.buttonType != 0)
                    {
                        control.buttonType = 0;
                        control.Invalidate();
                    }
                }
            }
            else//综合模式
            {
                foreach (DishInnerButton control in this.Controls)
                {
                    if (control.buttonType != 0)
                    {
                        control.buttonType = 0;
                        control.Invalidate();
                    }
                }
            }
            currIds.Clear();
        }
        /// <summary>
        /// 根据数据库中存储是否选中
        /// </summary>
        /// <param name="ids">db存储</param>
        public void InitSelectDish(string ids)
        {
            // A non-empty ids replaces the selection with its comma-split parts; an empty one
            // keeps currIds as is.
            if (!String.IsNullOrWhiteSpace(ids))//如果是空说明本地存储清空 无需重置  如果不是空需加载切分存储
            {
                currIds.Clear();
                currIds.AddRange(ids.Split(','));
            }

            // Every button is set from its membership in currIds, so the highlights match the list
            // exactly after this call.
            if (single == 0)//单次模式
            {
                foreach (DishInnerButton control in this.panelKouWei.Controls)
                {
                    if (currIds.Contains(control.InnerID))
                    {
                        control.buttonType = 1;
                    }
                    else
                        control.buttonType = 0;
                    control.Invalidate();
                }
                foreach (DishInnerButton control in this.panelZuoFa.Controls)
                {
                    if (currIds.Contains(control.InnerID))
                    {
                        control.buttonType = 1;
                    }
                    else
                        control.buttonType = 0;
                    control.Invalidate();
                }
                foreach (DishInnerButton control in this.panelPeiCai.Controls)
                {
                    if (currIds.Contains(control.InnerID))
                    {
                        control.buttonType = 1;
                    }
                    else
                        control.buttonType = 0;
                    control.Invalidate();
                }
            }
            else//综合模式
            {

                foreach (DishInnerButton control in this.Controls)
                {
                    if (currIds.Contains(control.InnerID))
                    {
                        control.buttonType = 1;
                    }
                    else
                        control.buttonType = 0;
                    control.Invalidate();
                }
            }
        }
        #endregion


        /// <summary>
        /// 初始化单次模式
        /// </summary>
        private void InitSinglDishInner()
        {

            // Resets paging and selection, sizes the cells, then counts pages and fills each
            // panel; CallCell must come first because the page counts use rowCnt and columnCnt.
            this.pageIndexKW = 0;
            this.pageIndexPC = 0;
            this.pageIndexZF = 0;
            currIds.Clear();
            CallCell();
            // Fewer rows than one page of cells means one page; otherwise the count is ceil(rows /
            // cells). Example: 20 rows with 9 cells per page gives 3.
            if (object.Equals(null, tableKW) || tableKW.Rows.Count < rowCnt * columnCnt)
                totalPageKW = 1;
            else
                totalPageKW = (int)Math.Ceiling((double)tableKW.Rows.Count / (double)(rowCnt * columnCnt));
            this.panelKouWei.Controls.Clear();
            Fill(DishInnerType.口味, panelKouWei);

            if (object.Equals(null, tableZF) || tableZF.Rows.Count < rowCnt * columnCnt)
                totalPageZF = 1;
            else
                totalPageZF = (int)Math.Ceiling((double)tableZF.Rows.Count / (double)(rowCnt * columnCnt));
            this.panelZuoFa.Controls.Clear();
            Fill(DishInnerType.做法, panelZuoFa);

            // 配料 is neither counted nor filled when showPeiCaiMode is 2.
            if (showPeiCaiMode != 2)
            {
                if (object.Equals(null, tablePC) || tablePC.Rows.Count < rowCnt * columnCnt)
                    totalPagePC = 1;
                else
                    totalPagePC = (int)Math.Ceiling((double)tablePC.Rows.Count / (double)(rowCnt * columnCnt));

                this.panelPeiCai.Controls.Clear();
                Fill(DishInnerType.配料, panelPeiCai);
            }

        }

        /// <summary>
        /// 初始化综合模式
        /// </summary>
        private void InitAllDishInner()
        {
            // Tags each table's rows with a DishInnerType number so the merged list keeps each
            // item's source; FillAll casts it back to choose the price column.
            DataColumn zfTypeCol = new DataColumn("DishInnerType", typeof(int));
            zfTypeCol.DefaultValue = 1;
            tableZF.Columns.Add(zfTypeCol);

            DataColumn kwTypeCol = new DataColumn("DishInnerType", typeof(int));
            kwTypeCol.DefaultValue = 0;
            tableKW.Columns.Add(kwTypeCol);

            DataColumn pcTypeCol = new DataColumn("DishInnerType", typeof(int));
            pcTypeCol.DefaultValue = 2;
            tablePC.Columns.Add(pcTypeCol);

            if (object.Equals(null, dicAllDishInner))
                dicAllDishInner = new List<Dictionary<string, object>>();
            else
                dicAllDishInner.Clear();
            // Merged in the order 口味, 做法, 配料, which is the order the cells appear in the grid.
            dicAllDishInner = Common.ToDictionaryList(tableKW);
            dicAllDishInner.AddRange(Common.ToDictionaryList(tableZF));
            dicAllDishInner.AddRange(Common.ToDictionaryList(tablePC));
            // With no items at all, no cells are built and totalPageAll keeps its initial 1.
            if (object.Equals(null, dicAllDishInner) || dicAllDishInner.Count == 0)
                return;
            // The page count uses rowCnt 4 with the columnCnt held at this point, before CallCell
            // recomputes the columns from the width.
            rowCnt = 4;
            this.totalPageAll = (int)Math.Ceiling((double)dicAllDishInner.Count / (double)(rowCnt * columnCnt));
            this.pageIndexAll = 0;
            CallCell();
            FillAll();
        }

        /// <summary>
        /// Builds one page of the merged grid directly on this control, with rows starting below
        /// the strip and top margin. Paging follows Fill: the offset is pageIndexAll * (max - 1) +
        /// j, and the last cell holds a split pager when there are several pages.
        /// </summary>
        private void FillAll()
        {
            int max = columnCnt * rowCnt;
            // Carries over between cells: empty cells and pager buttons take the type of the last
            // item placed on this page, or 口味 if there is none.
            DishInnerType type = DishInnerType.口味;
            for (int j = 0; j < max; j++)
            {
                DishInnerButton btn = new DishInnerButton();
                if (pageIndexAll * (max - 1) + j < dicAllDishInner.Count)
                {
                    btn.InnerID = dicAllDishInner[pageIndexAll * (max - 1) + j]["UID"].ToString();//内部ID
                    btn.InnerName = dicAllDishInner[pageIndexAll * (max - 1) + j]["Name"].ToString();////控件内部文本IdentityName
                    // Each table keeps its own price columns, so only the tagged type decides
                    // whether AddMoneyPer or SalePrice is read.
                    type = (DishInnerType)Convert.ToInt32(dicAllDishInner[pageIndexAll * (max - 1) + j]["DishInnerType"]);
                    if (type == DishInnerType.做法)
                    {
                        btn.Price = Convert.ToDecimal(dicAllDishInner[pageIndexAll * (max - 1) + j]["AddMoneyPer"].ToString());
                    }
                    else if (type == DishInnerType.配料)
                    {
                        btn.Price = Convert.ToDecimal(dicAllDishInner[pageIndexAll * (max - 1) + j]["SalePrice"].ToString());
                    }
                }
                btn.types = type;

                btn.Top = top + bottom + j / columnCnt * (height + span);
                btn.Left = bottom + j % columnCnt * (width + span);
                btn.Width = width;
                btn.Height = height;
                btn.FontSize = 11;
                if (totalPageAll > 1)
                {
                    if (j >= max - 1)
                    {
                        btn.Width = (width - span) / 2;
                        btn.Height = height;

                        btn.FontSize = 14;
                        btn.InnerName = string.Format("上一页");
                        btn.Enabled = false;
                        btn.types = type;
                        btn.Top = top + bottom + j / columnCnt * (height + span);
                        btn.Click += new EventHandler(Btn_Clicked);
                        this.Controls.Add(btn);

                        // As in Fill, 下一页 is added by the Add at the end of the loop, making it
                        // the last child, which RefreshDishes depends on.
                        btn = new DishInnerButton();
                        btn.Top = top + bottom + j / columnCnt * (height + span);
                        btn.Left = bottom + j % columnCnt * (width + span) + (width - span) / 2 + span;
                        btn.Width = (width - span) / 2;
                        btn.Height = height;

                        btn.FontSize = 14;
                        btn.InnerName = string.Format("下一页");
                        btn.types = type;
                        btn.Click += new EventHandler(Btn_Clicked);
                    }
                    else if (pageIndexAll * (max - 1) + j >= dicAllDishInner.Count)//如果索引大于table的程度 说明该格子没有东西 不需要添加事件
                    {
                        btn.Enabled = false;
                    }
                    else
                    {
                        btn.Click += new EventHandler(SelectBtn_Clicked);
                    }
                }
                else
                {
                    if (pageIndexAll * (max - 1) + j >= dicAllDishInner.Count)//如果索引大于table的程度 说明该格子没有东西 不需要添加事件
                    {
                        btn.Enabled = false;
                    }
                    else
                    {
                        btn.Click += new EventHandler(SelectBtn_Clicked);
                    }
                }
                this.Controls.Add(btn);
            }
        }

        /// <summary>
        /// 切换菜品类型重绘窗口
        /// </summary>
        public void RefreshDishes()
        {
            // Only the merged grid is re-laid out, and only for a nonzero size; the check reads
            // the cell-height field height, not the control's Height.
            if (single == 1 && this.Width > 0 && this.height > 0)
            {
                // Recomputes the cell sizes from the current width, then moves the existing
                // buttons in the order FillAll added them instead of rebuilding them.
                CallCell();
                for (int i = 0; i < this.Controls.Count; i++)
                {
                    // With paging, the last child is 下一页: it goes to the right of 上一页, on the row
                    // of index i - 1, since its own index is one past the grid.
                    if (i == this.Controls.Count - 1 && this.totalPageAll > 1)
                    {
                        ((DishInnerButton)this.Controls[i]).Left = ((DishInnerButton)this.Controls[i - 1]).Left + span + (width - span) / 2;
                        ((DishInnerButton)this.Controls[i]).Top = top + bottom + (i - 1) / columnCnt * (height + span);
                    }
                    else
                    {
                        ((DishInnerButton)this.Controls[i]).Left = bottom + i % columnCnt * (width + span);
                        ((DishInnerButton)this.Controls[i]).Top = top + bottom + i / columnCnt * (height + span);
                    }
                    // With several pages, the last two children are the half-width pager pair.
                    if (i >= this.Controls.Count - 2 && totalPageAll > 1)
                        ((DishInnerButton)this.Controls[i]).Width = (width - span) / 2;
                    else
                        ((DishInnerButton)this.Controls[i]).Width = width;
                    ((DishInnerButton)this.Controls[i]).Height = height;
                    ((DishInnerButton)this.Controls[i]).Invalidate();
                }
            }
        }
    }


}
