/*
 * Loads the reasons of one SelectReasonType from BaseDictionary and shows them as a grid of toggle
 * buttons. The user marks any number of them and may type one more. On OK the choice is packed
 * into resultDic and the dialog closes with DialogResult.OK. Each button's Tag is its selected
 * flag: Reason_Click flips it and btnOK_Click reads it. Cancel leaves resultDic null.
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
    /// Picks reasons of one kind from BaseDictionary (DicType is the SelectReasonType number),
    /// several at a time, plus a typed one. resultDic holds "IDs" and "Names", comma-joined.
    /// </summary>
    public class FormSelectReason : Form
    {
        /// <summary>
        /// Stays null unless OK passes its check, so it is only filled when DialogResult is OK.
        /// </summary>
        public Dictionary<string, object> resultDic { get; set; }
        TextBox txtReason;
        /// <summary>
        /// The buttons built from the query, in query order; OK reads the selection from this list.
        /// </summary>
        List<KeyBoardButton> reasons = new List<KeyBoardButton>();

        public FormSelectReason(SelectReasonType type)
        {
            this.Text = type.ToString();
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(560, 330);
            this.BackColor = Color.FromArgb(244, 245, 249);
            // The enum's numeric value is the DicType filter; rows come in DisplayOrder, then
            // QuickCode order. When the table is null, only the text box and the two buttons
            // appear.
            DataTable dt = DataManager.Instance.executeQueryReturnTable("SELECT UID,DicName FROM BaseDictionary WHERE DicType = ? ORDER BY DisplayOrder,QuickCode", new object[] { (int)type });
            int i = 0;
            if (!object.Equals(null, dt))
            {
                foreach (DataRow row in dt.Rows)
                {
                    // Four buttons per row, 135 px apart across and 55 px down. The sixth reason
                    // (i = 5) lands at x = 10 + 1 × 135 = 145, y = 10 + 1 × 55 = 65.
                    KeyBoardButton btn = new KeyBoardButton { KeyName = row["DicName"].ToString(), KeyUID = row["UID"].ToString(), Size = new Size(125, 45), Location = new Point(10 + i % 4 * 135, 10 + i / 4 * 55) };
                    btn.Defalutbrush = Color.FromArgb(187, 188, 191);
                    btn.Click += Reason_Click;
                    reasons.Add(btn);
                    this.Controls.Add(btn);
                    i++;
                }
            }
            txtReason = new TextBox { Name = "txtReason", Location = new Point(10, 230), Width = 540, Font = new Font("微软雅黑", 12F) };
            KeyBoardButton btnOK = new KeyBoardButton { Name = "btnOK", KeyName = "确定", Size = new Size(120, 45), Location = new Point(300, 275), Defalutbrush = Color.FromArgb(255, 102, 0) };
            KeyBoardButton btnCancel = new KeyBoardButton { Name = "btnCancel", KeyName = "取消", Size = new Size(120, 45), Location = new Point(430, 275), Defalutbrush = Color.FromArgb(187, 188, 191) };
            btnOK.Click += btnOK_Click;
            btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            this.Controls.Add(txtReason);
            this.Controls.Add(btnOK);
            this.Controls.Add(btnCancel);
        }

        private void Reason_Click(object sender, EventArgs e)
        {
            KeyBoardButton btn = sender as KeyBoardButton;
            // A null Tag means not chosen and true means chosen; each click flips it and the
            // colour follows.
            btn.Tag = btn.Tag == null ? (object)true : null;
            btn.Defalutbrush = btn.Tag == null ? Color.FromArgb(187, 188, 191) : Color.FromArgb(235, 101, 26);
            // Invalidate forces a repaint so the new colour shows at once.
            btn.Invalidate();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            List<KeyBoardButton> selected = reasons.Where(x => x.Tag != null).ToList();
            List<string> names = selected.Select(x => x.KeyName).ToList();
            // Typed text becomes a name with no ID, so Names can hold one more entry than IDs.
            if (!string.IsNullOrWhiteSpace(txtReason.Text))
                names.Add(txtReason.Text.Trim());
            // At least one chosen or typed reason is required; otherwise the dialog stays open.
            if (names.Count == 0)
            {
                MessageBox.Show("请选择或输入原因", "提示", MessageBoxButtons.OK);
                return;
            }
            resultDic = new Dictionary<string, object>();
            // IDs holds only the chosen buttons' KeyUIDs; with typed text alone it is an empty
            // string.
            resultDic["IDs"] = string.Join(",", selected.Select(x => x.KeyUID));
            resultDic["Names"] = string.Join(",", names);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
