/*
 * Shows a vertical column of operation buttons for the selected order line, split into pages when
 * they don't all fit. InitOpButton builds the option list from the discount flag, the sent flag,
 * the quantity and a config value read on Load. InitContorls then lays one page of it into
 * equal-height slots, keeping the last two slots for previous and next buttons when there is more
 * than one page. Clicking an option raises onGetOptionProgress with its type, and clicking a
 * paging button moves pageIndex and rebuilds the page. Load must run before InitOpButton, because
 * Load creates the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.userControl
{
    public partial class OptionControl : UserControl
    {
        public delegate void GetOptionProgress(OptionType type);
        public event GetOptionProgress onGetOptionProgress;
        /// <summary>
        /// Number of vertical slots the control is divided into; each slot is Height / columnCnt
        /// pixels tall.
        /// </summary>
        int columnCnt = 10;
        int pageIndex = 0;
        int totalPage = 1;
        int height = 46;
        int width = 30;
        bool halfPriceOrItemDiscount = false;
        /// <summary>
        /// 是否是折扣菜品
        /// </summary>
        bool isZheKou = false;
        List<customerControl.OptionButton> optionList = null;

        public OptionControl()
        {
            InitializeComponent();
        }

        void OptionControl_Load(object sender, EventArgs e)
        {
            // Config value "0" gives the half-price buttons; any other value gives the single-item
            // discount buttons.
            halfPriceOrItemDiscount = Common.getSystemConfig("HalfPriceOrItemDiscount", "0") == "0" ? false : true;
            optionList = new List<customerControl.OptionButton>();
        }

        /// <summary>
        /// 设置列数
        /// </summary>
        public void SetColumnCnt(int cnt)
        {
            columnCnt = cnt;
        }

        void AddOption(OptionType type, string OptionName, int fontSize = 10)
        {
            customerControl.OptionButton button = new customerControl.OptionButton();
            button.type = type;
            button.FontSize = fontSize;
            button.OptionName = OptionName;
            button.Click += new EventHandler(optionButton_Click);
            optionList.Add(button);
        }

        /// <summary>
        /// 设置选中子单的操作集合
        /// </summary>
        public void InitOpButton(object zhekou, bool hasSongDan = false, decimal dishNum = 1)
        {
            // A null zhekou leaves isZheKou at its previous value.
            if (!object.Equals(null, zhekou))
                isZheKou = Convert.ToBoolean(zhekou);
            optionList.Clear();
            // When hasSongDan is true and dishNum is zero or less, no options are added and the
            // control ends up empty.
            if (hasSongDan)
            {
                if (dishNum>0)
                {
                    AddOption(OptionType.修改数量, "修改数量", 10);
                    AddOption(OptionType.退菜, "退菜", 10);
                    AddOption(OptionType.赠送, "赠送", 10);
                }
            }
            else
            {
                AddOption(OptionType.加号, "+", 10);
                AddOption(OptionType.减号, "-", 10);
                AddOption(OptionType.修改数量, "修改数量", 10);
                AddOption(OptionType.删除, "删除", 10);
                AddOption(OptionType.全删, "全删", 10);
                AddOption(OptionType.赠送, "赠送", 10);
                // The discount button toggles: an item that is already discounted gets the
                // matching cancel button instead.
                if (isZheKou)
                {
                    if (!halfPriceOrItemDiscount)
                        AddOption(OptionType.取消半价, "取消半价", 10);
                    else
                        AddOption(OptionType.取消单品, "取消单品", 10);
                }
                else
                {
                    if (!halfPriceOrItemDiscount)
                        AddOption(OptionType.半价, "半价", 10);
                    else
                        AddOption(OptionType.单品折扣, "单品折扣", 10);
                }
            }
            // Every rebuild of the list goes back to the first page.
            pageIndex = 0;
            InitContorls();
        }

        void InitContorls()
        {
            int left = 2;
            width = this.Width - left;
            // Integer division, so for example 412 / 10 gives 41-pixel slots and a few pixels stay
            // unused at the bottom.
            height = this.Height / columnCnt;
            this.Controls.Clear();
            if (!object.Equals(null, optionList) && optionList.Count > 0)
            {
                int pageSize = columnCnt - 2;
                // Up to columnCnt options fit on one page; beyond that each page holds columnCnt -
                // 2 options. For example, with 5 slots and 7 options, totalPage = ceil(7/3) = 3.
                if (optionList.Count <= columnCnt || pageSize <= 0)
                    totalPage = (int)Math.Ceiling((double)optionList.Count / (columnCnt));
                else
                    totalPage = (int)Math.Ceiling((double)optionList.Count / pageSize);
                // The loop stops once columnCnt controls are placed, so a full page always fills
                // every slot.
                for (int i = 0; i < optionList.Count && this.Controls.Count < columnCnt; i++)
                {
                    customerControl.OptionButton button = new customerControl.OptionButton();
                    if (pageIndex * (columnCnt - 2) + i < optionList.Count)
                        button = optionList[pageIndex * (columnCnt - 2) + i];
                    // On multi-page lists the last two slots become previous/next buttons, which
                    // pageButton_Click handles instead of optionButton_Click.
                    if (totalPage > 1 && i >= columnCnt - 2)
                    {
                        button = new customerControl.OptionButton();
                        if (i == columnCnt - 2)
                        {
                            button.OptionName = "上一页";
                            button.Enabled = false;
                        }
                        else if (i == columnCnt - 1)
                            button.OptionName = "下一页";

                        button.Click += new EventHandler(pageButton_Click);
                    }
                    else if (pageIndex * (columnCnt - 2) + i >= optionList.Count)
                    {
                        button = new customerControl.OptionButton();
                        button.type = OptionType.默认;
                        button.Enabled = false;
                    }

                    // Buttons start at x = 2, so they leave the 2-pixel strip drawn in
                    // OptionControl_Paint visible.
                    button.Left = left;
                    button.Top = this.Controls.Count * height;
                    button.Height = height;
                    button.Width = width;
                    this.Controls.Add(button);
                }
            }
        }

        private void OptionControl_Paint(object sender, PaintEventArgs e)
        {
            SolidBrush solidBrush = new SolidBrush(Color.FromArgb(215, 217, 221));
            e.Graphics.FillRectangle(solidBrush, 0, 0, 2, this.Height);
            solidBrush.Dispose();
        }

        void pageButton_Click(object sender, EventArgs e)
        {
            customerControl.OptionButton op = sender as customerControl.OptionButton;
            if (op.OptionName == "上一页")
            {
                if (pageIndex > 0)
                {
                    pageIndex--;
                }
            }
            else if (op.OptionName == "下一页")
            {
                if (pageIndex < totalPage - 1)
                {
                    pageIndex++;
                }
            }
            // Rebuilding recreates the paging buttons with previous disabled, so their enabled
            // state is set again below from the new pageIndex.
            InitContorls();

            if (pageIndex == 0)
            {
                ((customerControl.OptionButton)(this.Controls[columnCnt - 2])).Enabled = false;
                ((customerControl.OptionButton)(this.Controls[columnCnt - 1])).Enabled = true;
            }
            else if (pageIndex >= totalPage - 1)
            {
                ((customerControl.OptionButton)(this.Controls[columnCnt - 2])).Enabled = true;
                ((customerControl.OptionButton)(this.Controls[columnCnt - 1])).Enabled = false;
            }
            else
            {
                ((customerControl.OptionButton)(this.Controls[columnCnt - 2])).Enabled = true;
                ((customerControl.OptionButton)(this.Controls[columnCnt - 1])).Enabled = true;
            }
        }

        void optionButton_Click(object sender, EventArgs e)
        {
            customerControl.OptionButton op = sender as customerControl.OptionButton;
            // Placeholder buttons raise no event.
            if (op.type == OptionType.默认)
                return;
            if (!object.Equals(null, onGetOptionProgress))
                onGetOptionProgress.Invoke(op.type);
        }

        private void OptionControl_SizeChanged(object sender, EventArgs e)
        {
            int i = 0;
            // Keeps the existing buttons in their current order and only stretches them to the new
            // size; the page contents are not rebuilt.
            foreach (customerControl.OptionButton ob in this.Controls)
            {
                int left = 2;
                width = this.Width - left;
                height = this.Height / columnCnt;
                ob.Top = i * height;
                ob.Height = height;
                ob.Width = width;
                i++;
            }
        }
    }
}
