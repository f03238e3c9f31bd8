/*
 * On load it calls CreateZTCard, fills the table list from GetZhuoTai and fills the grid from
 * GetZhuoTaiByCondition. Add, update and delete pass the trimmed card number and the selected
 * table's UID to ZhuoTaiCardHandler, and they reload the grid only when the handler returns true.
 * Selecting a row copies its CardID and ZhuoTaiID back into the edit controls, so a binding can be
 * edited and saved with 修改.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 桌台卡设置：把 IC 卡号绑定到桌台（BaseZhuoTaiCard），海翔客显机（KYJHX）送单时按卡号找桌台
    /// </summary>
    public class frmSetup : Form
    {
        private TextBox txtFilter = new TextBox();
        private TextBox txtCard = new TextBox();
        private ComboBox cboZhuoTai = new ComboBox();
        private DataGridView grid = new DataGridView();

        public frmSetup()
        {
            Text = "桌台卡设置";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(560, 420);
            txtFilter.SetBounds(10, 10, 200, 24);
            Button btnQuery = new Button { Text = "查询", Left = 220, Top = 8, Width = 70 };
            grid.SetBounds(10, 40, 540, 300);
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Label lblCard = new Label { Text = "卡号", Left = 10, Top = 355, Width = 40 };
            txtCard.SetBounds(50, 352, 150, 24);
            Label lblZhuoTai = new Label { Text = "桌台", Left = 210, Top = 355, Width = 40 };
            cboZhuoTai.SetBounds(250, 352, 140, 24);
            cboZhuoTai.DropDownStyle = ComboBoxStyle.DropDownList;
            Button btnAdd = new Button { Text = "添加", Left = 10, Top = 385, Width = 80 };
            Button btnUpdate = new Button { Text = "修改", Left = 100, Top = 385, Width = 80 };
            Button btnDelete = new Button { Text = "删除", Left = 190, Top = 385, Width = 80 };
            Controls.AddRange(new Control[] { txtFilter, btnQuery, grid, lblCard, txtCard, lblZhuoTai, cboZhuoTai, btnAdd, btnUpdate, btnDelete });

            btnQuery.Click += (s, e) => LoadCards();
            btnAdd.Click += btnAdd_Click;
            // Update runs the same input check as Add but skips the existence check.
            btnUpdate.Click += (s, e) => { if (CheckInput() && ZhuoTaiCardHandler.UpdateZhuoTaiCard(txtCard.Text.Trim(), cboZhuoTai.SelectedValue.ToString())) LoadCards(); };
            btnDelete.Click += btnDelete_Click;
            grid.SelectionChanged += grid_SelectionChanged;
            Load += frmSetup_Load;
        }

        private void frmSetup_Load(object sender, EventArgs e)
        {
            // Runs first on every load, before the table list and the card grid are queried.
            ZhuoTaiCardHandler.CreateZTCard();
            // Display and value members are set before DataSource so the list binds with them from
            // the start.
            cboZhuoTai.DisplayMember = "ZTName";
            cboZhuoTai.ValueMember = "UID";
            cboZhuoTai.DataSource = ZhuoTaiCardHandler.GetZhuoTai();
            LoadCards();
        }

        private void LoadCards()
        {
            // An empty filter box passes an empty string.
            grid.DataSource = ZhuoTaiCardHandler.GetZhuoTaiByCondition(txtFilter.Text.Trim());
        }

        private bool CheckInput()
        {
            // Whitespace-only card numbers are refused. SelectedValue is null when no table is
            // selected or the list is empty.
            if (!string.IsNullOrWhiteSpace(txtCard.Text) && cboZhuoTai.SelectedValue != null) return true;
            MessageBox.Show("请输入卡号并选择桌台！");
            return false;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (!CheckInput()) return;
            // A card that is already bound cannot be added again; it has to be changed with 修改.
            if (ZhuoTaiCardHandler.IsExist(txtCard.Text.Trim()))
                MessageBox.Show("该卡号已绑定桌台！");
            else if (ZhuoTaiCardHandler.InsertZhuoTaiCard(txtCard.Text.Trim(), cboZhuoTai.SelectedValue.ToString()))
                LoadCards();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Comma-joins the CardID of every selected row, so rows A01 and A02 give "A01,A02".
            // With no selection the string is empty and no prompt appears.
            string cards = string.Join(",", grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Cells["CardID"].Value.ToString()));
            if (cards.Length > 0 && MessageBox.Show("确定删除选中的桌台卡吗？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes
                && ZhuoTaiCardHandler.DelZhuoTaiCard(cards))
                LoadCards();
        }

        private void grid_SelectionChanged(object sender, EventArgs e)
        {
            // SelectionChanged also fires while the grid is rebound, when no row may be selected.
            if (grid.SelectedRows.Count == 0) return;
            txtCard.Text = grid.SelectedRows[0].Cells["CardID"].Value.ToString();
            // Selects the combo item whose UID equals the row's ZhuoTaiID.
            cboZhuoTai.SelectedValue = grid.SelectedRows[0].Cells["ZhuoTaiID"].Value;
        }
    }
}
