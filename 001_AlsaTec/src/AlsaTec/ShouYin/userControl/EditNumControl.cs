/*
 * Numeric keypad control that forwards each key button's name through onGetNumKeyBoardProgress
 * when clicked, and on load sizes and arranges its child controls into a grid of three columns and
 * four rows.
 */
using System;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.userControl
{
    public partial class EditNumControl : UserControl
    {
        #region 委托
        public delegate void GetNumKeyBoardProgress(string keyword);

        #endregion

        #region 事件

        /// <summary>
        /// Raised with the KeyName of the clicked button, so subscribers receive the key as a
        /// string.
        /// </summary>
        public event EditNumControl.GetNumKeyBoardProgress onGetNumKeyBoardProgress;

        #endregion

        #region 初始化
        public EditNumControl()
        {
            InitializeComponent();
        }

        #endregion

        #region 函数
        private void Button_Click(object sender, EventArgs e)
        {
            customerControl.KeyBoardButton btnKey = sender as customerControl.KeyBoardButton;
            // With no subscribers the event is null, so the click is dropped instead of being
            // raised.
            if (!object.Equals(null, onGetNumKeyBoardProgress))
            {
                onGetNumKeyBoardProgress(btnKey.KeyName);
            }
        }

        #endregion

        private void EditNumControl_Load(object sender, EventArgs e)
        {
            // Cells split the control's size with one pixel between neighbours; for example, a
            // width of 302 gives cells 100 wide.
            int width = (this.Width - 2) / 3;
            int Height = (this.Height - 3) / 4;
            this.Width = width * 3;
            this.Height = Height * 4;
            int left = 0, top = 0;
            for (int i = 0; i < this.Controls.Count; i++)
            {
                // Controls are placed from the end: with 12 controls, index 0 lands in row 3,
                // column 2 (the bottom-right cell), and the last control lands top-left.
                if (i % 3 == 0)
                {
                    // The row is recomputed only at the start of each group of three indexes.
                    top = (this.Controls.Count - i) / 3 - 1;
                    top *= (Height+1);
                }
                 left = (this.Controls.Count - i - 1) % 3;
                 left *= (width + 1);

                this.Controls[i].Width = width;
                this.Controls[i].Height = Height;
                this.Controls[i].Left = left;
                this.Controls[i].Top = top;
            }
        }
    }
}
