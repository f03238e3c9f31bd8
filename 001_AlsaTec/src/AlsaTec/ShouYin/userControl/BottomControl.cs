/*
 * The bar builds its controls in code, lays them out again on every SizeChanged, and passes user
 * actions out through three events. Typing in the box, or a key from SetKeyText, sends the trimmed
 * text through onLoadDishByKeyBoardProgress. 挂单, 提单 and 退单 raise onGetOptionProgress with an empty
 * order id. 班次 opens FormMyBanCi and raises 反结算 only when the dialog returns an order id. Each
 * event is raised only when it has a subscriber.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlsaTec.ShouYin.customerControl;

namespace AlsaTec.ShouYin.userControl
{
    /// <summary>
    /// Bottom bar of the cashier screen: the dish search box with its keyboard toggle, and the
    /// 挂单, 提单 (with the count of parked orders), 退单 and 班次 buttons.
    /// </summary>
    public class BottomControl : UserControl
    {
        public delegate void ShowKeyBoardProgress();
        public event ShowKeyBoardProgress onShowKeyBoardProgress;

        public delegate void LoadDishByKeyBoardProgress(string keyword);
        public event LoadDishByKeyBoardProgress onLoadDishByKeyBoardProgress;

        public delegate void GetOptionProgress(MainOperationType type, string orderid);
        public event GetOptionProgress onGetOptionProgress;

        Panel panelSearch;
        TextBox txtKeyBoard;
        KeyBoardButton btnKeyBoard;
        KeyBoardButton btnGuaDan;
        KeyBoardButton btnTiDan;
        KeyBoardButton btnTuiDan;
        KeyBoardButton btnMyBanCi;

        /// <summary>
        /// Gap in pixels at the edges and between buttons.
        /// </summary>
        int span = 6;

        public BottomControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The visible buttons line up from the right edge; the search box takes the rest.
        /// </summary>
        public void InitButtonSize()
        {
            // Trace at width 746: right starts at 740. Then 班次 is at 670, 退单 at 594, 提单 at 518 and
            // 挂单 at 442, which leaves right at 436 and the panel 424 wide.
            int right = this.Width - span;
            foreach (KeyBoardButton btn in new KeyBoardButton[] { btnMyBanCi, btnTuiDan, btnTiDan, btnGuaDan })
            {
                // A hidden button is skipped, so the next one moves into its place.
                if (!btn.Visible) continue;
                btn.Height = this.Height - 2 * span;
                btn.Width = 70;
                btn.Top = span;
                btn.Left = right - btn.Width;
                right = btn.Left - span;
            }
            panelSearch.Top = span;
            panelSearch.Left = span;
            panelSearch.Height = this.Height - 2 * span;
            // The box is kept at least 100 wide, even when the buttons leave less room.
            panelSearch.Width = Math.Max(100, right - 2 * span);
            btnKeyBoard.Height = panelSearch.Height;
            btnKeyBoard.Width = 60;
            // At a panel width of 424, the keyboard button sits at 364 and the text box is 348
            // wide.
            btnKeyBoard.Left = panelSearch.Width - btnKeyBoard.Width;
            txtKeyBoard.Left = 8;
            txtKeyBoard.Width = btnKeyBoard.Left - 16;
            txtKeyBoard.Top = (panelSearch.Height - txtKeyBoard.Height) / 2;
        }

        /// <summary>Clears the search box and the pressed look of the buttons.</summary>
        public void InitButtonState()
        {
            txtKeyBoard.Text = "";
            // Only direct children are visited, so btnKeyBoard inside panelSearch is not reset.
            foreach (Control c in this.Controls)
            {
                KeyBoardButton btn = c as KeyBoardButton;
                if (btn != null)
                {
                    btn.buttonType = 0;
                    btn.Invalidate();
                }
            }
        }

        /// <summary>Shows on 提单 how many orders are parked.</summary>
        public void RefreshTiDanButton()
        {
            btnTiDan.TiDanCount = ShouYinManages.getTiDanList().Count;
            btnTiDan.Invalidate();
        }

        /// <summary>
        /// A key of the on-screen keyboard: 删 removes the last character, 确认 searches as it is,
        /// any other key is typed. The menu is filtered by the new text.
        /// </summary>
        public void SetKeyText(string keyword)
        {
            // For example, "ab" with 删 becomes "a", and 删 on an empty box does nothing. 确认 leaves
            // the text as it is but still runs the search.
            if (keyword == "删")
            {
                if (txtKeyBoard.Text.Length > 0)
                    txtKeyBoard.Text = txtKeyBoard.Text.Substring(0, txtKeyBoard.Text.Length - 1);
            }
            else if (keyword != "确认")
                txtKeyBoard.Text += keyword;
            // This keeps the caret at the end, so later keys append.
            txtKeyBoard.SelectionStart = txtKeyBoard.Text.Length;
            LoadDish();
        }

        private void LoadDish()
        {
            if (!object.Equals(null, onLoadDishByKeyBoardProgress))
                onLoadDishByKeyBoardProgress(txtKeyBoard.Text.Trim());
        }

        private void Option(MainOperationType type, string orderID = "")
        {
            if (!object.Equals(null, onGetOptionProgress))
                onGetOptionProgress(type, orderID);
        }

        /// <summary>
        /// The search also runs again on keys that do not change the text, such as the arrow keys.
        /// </summary>
        private void txtKeyBoard_KeyUp(object sender, KeyEventArgs e)
        {
            LoadDish();
        }

        private void btnKeyBoard_Click(object sender, EventArgs e)
        {
            if (!object.Equals(null, onShowKeyBoardProgress))
                onShowKeyBoardProgress();
        }

        private void btnMyBanCi_Click(object sender, EventArgs e)
        {
            // The first argument is 1 when the top-level form's Text is "Form1" and 2 otherwise.
            FormMyBanCi f = new FormMyBanCi(this.TopLevelControl.Text == "Form1" ? 1 : 2, 1);
            f.ShowDialog(this);
            if (!string.IsNullOrWhiteSpace(f.orderID))
                Option(MainOperationType.反结算, f.orderID);
        }

        private void BottomControl_SizeChanged(object sender, EventArgs e)
        {
            InitButtonSize();
        }

        /// <summary>
        /// These buttons are direct children, so InitButtonState reaches them. Their sizes come
        /// from InitButtonSize.
        /// </summary>
        private KeyBoardButton NewButton(string name, string keyName, EventHandler click)
        {
            KeyBoardButton btn = new KeyBoardButton();
            btn.Name = name;
            btn.KeyName = keyName;
            btn.IsRound = true;
            btn.Defalutbrush = Color.FromArgb(83, 79, 79);
            btn.Click += click;
            this.Controls.Add(btn);
            return btn;
        }

        /// <summary>
        /// SizeChanged is attached after the default size is set, so the layout first runs on a
        /// later resize or on an explicit InitButtonSize call.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.txtKeyBoard = new TextBox();
            this.txtKeyBoard.Name = "txtKeyBoard";
            this.txtKeyBoard.BorderStyle = BorderStyle.None;
            this.txtKeyBoard.Font = new Font("微软雅黑", 14F);
            this.txtKeyBoard.KeyUp += new KeyEventHandler(this.txtKeyBoard_KeyUp);
            this.btnKeyBoard = new KeyBoardButton();
            this.btnKeyBoard.Name = "btnKeyBoard";
            this.btnKeyBoard.KeyName = "键盘";
            this.btnKeyBoard.Defalutbrush = Color.FromArgb(255, 102, 0);
            this.btnKeyBoard.Click += new EventHandler(this.btnKeyBoard_Click);
            this.panelSearch = new Panel();
            this.panelSearch.Name = "panelSearch";
            this.panelSearch.BackColor = Color.White;
            this.panelSearch.Controls.Add(this.txtKeyBoard);
            this.panelSearch.Controls.Add(this.btnKeyBoard);
            this.Controls.Add(this.panelSearch);
            this.btnGuaDan = NewButton("btnGuaDan", "挂单", (s, e) => Option(MainOperationType.挂单));
            this.btnTiDan = NewButton("btnTiDan", "提单", (s, e) => Option(MainOperationType.提单));
            this.btnTuiDan = NewButton("btnTuiDan", "退单", (s, e) => Option(MainOperationType.退单));
            this.btnMyBanCi = NewButton("btnMyBanCi", "班次", new EventHandler(this.btnMyBanCi_Click));
            this.BackColor = Color.FromArgb(62, 58, 57);
            this.Name = "BottomControl";
            this.Size = new Size(746, 55);
            this.SizeChanged += new EventHandler(this.BottomControl_SizeChanged);
            this.ResumeLayout(false);
        }
    }
}
