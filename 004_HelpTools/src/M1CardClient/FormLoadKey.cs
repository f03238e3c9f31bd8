using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace M1CardClient
{
    public partial class FormLoadKey : Form
    {
        /// <summary>
        /// This must be set before the form is shown, because both Load and btnOk_Click dereference
        /// it and its m1Card without a null check.
        /// </summary>
        public MDIParent parent;
        /// <summary>
        /// The value is 12 characters long, which matches MaxLength 12 on every key box.
        /// </summary>
        private const string key = "ffffffffffff";

        public FormLoadKey()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Check boxes are not touched here and keep their designer default of checked.
        /// </summary>
        private void Init()
        {
            txtSec0.Text = FormLoadKey.key;
            txtSec1.Text = FormLoadKey.key;
            txtSec2.Text = FormLoadKey.key;
            txtSec3.Text = FormLoadKey.key;
            txtSec4.Text = FormLoadKey.key;
            txtSec5.Text = FormLoadKey.key;
            txtSec6.Text = FormLoadKey.key;
            txtSec7.Text = FormLoadKey.key;
            txtSec8.Text = FormLoadKey.key;
            txtSec9.Text = FormLoadKey.key;
            txtSec10.Text = FormLoadKey.key;
            txtSec11.Text = FormLoadKey.key;
            txtSec12.Text = FormLoadKey.key;
            txtSec13.Text = FormLoadKey.key;
            txtSec14.Text = FormLoadKey.key;
            txtSec15.Text = FormLoadKey.key;
            // txtPW gets the same default, so leaving it before any edit copies this value to all
            // sectors again.
            txtPW.Text = FormLoadKey.key;
        }

        private void FormRoadKey_Load(object sender, EventArgs e)
        {
            // Only Count > 0 is checked, but indexes 0 through 15 are read, so a non-empty list
            // must hold at least 16 entries or this throws.
            if (parent.m1Card != null && parent.m1Card.secKeyList != null && parent.m1Card.secKeyList.Count > 0)
            {
                txtSec0.Text = parent.m1Card.secKeyList[0].key;
                txtSec1.Text = parent.m1Card.secKeyList[1].key;
                txtSec2.Text = parent.m1Card.secKeyList[2].key;
                txtSec3.Text = parent.m1Card.secKeyList[3].key;
                txtSec4.Text = parent.m1Card.secKeyList[4].key;
                txtSec5.Text = parent.m1Card.secKeyList[5].key;
                txtSec6.Text = parent.m1Card.secKeyList[6].key;
                txtSec7.Text = parent.m1Card.secKeyList[7].key;
                txtSec8.Text = parent.m1Card.secKeyList[8].key;
                txtSec9.Text = parent.m1Card.secKeyList[9].key;
                txtSec10.Text = parent.m1Card.secKeyList[10].key;
                txtSec11.Text = parent.m1Card.secKeyList[11].key;
                txtSec12.Text = parent.m1Card.secKeyList[12].key;
                txtSec13.Text = parent.m1Card.secKeyList[13].key;
                txtSec14.Text = parent.m1Card.secKeyList[14].key;
                txtSec15.Text = parent.m1Card.secKeyList[15].key;

                checkHex0.Checked = parent.m1Card.secKeyList[0].IsHex;
                checkHex1.Checked = parent.m1Card.secKeyList[1].IsHex;
                checkHex2.Checked = parent.m1Card.secKeyList[2].IsHex;
                checkHex3.Checked = parent.m1Card.secKeyList[3].IsHex;
                checkHex4.Checked = parent.m1Card.secKeyList[4].IsHex;
                checkHex5.Checked = parent.m1Card.secKeyList[5].IsHex;
                checkHex6.Checked = parent.m1Card.secKeyList[6].IsHex;
                checkHex7.Checked = parent.m1Card.secKeyList[7].IsHex;
                checkHex8.Checked = parent.m1Card.secKeyList[8].IsHex;
                checkHex9.Checked = parent.m1Card.secKeyList[9].IsHex;
                checkHex10.Checked = parent.m1Card.secKeyList[10].IsHex;
                checkHex11.Checked = parent.m1Card.secKeyList[11].IsHex;
                checkHex12.Checked = parent.m1Card.secKeyList[12].IsHex;
                checkHex13.Checked = parent.m1Card.secKeyList[13].IsHex;
                checkHex14.Checked = parent.m1Card.secKeyList[14].IsHex;
                checkHex15.Checked = parent.m1Card.secKeyList[15].IsHex;
            }
            else
                Init();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Assigning a new list replaces the reference, so any code still holding the previous
            // list keeps the old keys.
            parent.m1Card.secKeyList = new List<Model.M1CardKey>();
            parent.m1Card.secKeyList.Clear();
            parent.m1Card.secKeyList.Add(new Model.M1CardKey() { key = txtSec0.Text, IsHex = checkHex0.Checked });
            parent.m1Card.secKeyList.Add(new Model.M1CardKey() { key = txtSec1.Text, IsHex = checkHex1.Checked });
            parent.m1Card.secKeyList.Add(new Model.M1CardKey() { key = txtSec2.Text, IsHex = checkHex2.Checked });
            parent.m1Card.secKeyList.Add(new Model.M1CardKey() { key = txtSec3.Text, IsHex = checkHex3.Checked });
            parent.m1Card.secKeyList.Add(new Model.M1CardKey() { key = txtSec4.Text, IsHex = checkHex4.Checked });
            parent.m1Card.secKeyList.Add(new Model.M1CardKey() { key = txtSec5.Text, IsHex = checkHex5.Checked });
            parent.m1Card.secKeyList.Add(new Model.M1CardKey() { key = txtSec6.Text, IsHex = checkHex6.Checked });
            parent.m1Card.secKeyList.Add(new Model.M1CardKey() { key = txtSec7.Text, IsHex = checkHex7.Checked });
            parent.m1Card.secKeyList.Add(new Model.M1CardKey() { key = txtSec8.Text, IsHex = checkHex8.Checked });
            parent.m1Card.secKeyList.Add(new Model.M1CardKey() { key = txtSec9.Text, IsHex = checkHex9.Checked });
            parent.m1Card.secKeyList.Add(new Model.M1CardKey() { key = txtSec10.Text, IsHex = checkHex10.Checked });
            parent.m1Card.secKeyList.Add(new Model.M1CardKey() { key = txtSec11.Text, IsHex = checkHex11.Checked });
            parent.m1Card.secKeyList.Add(new Model.M1CardKey() { key = txtSec12.Text, IsHex = checkHex12.Checked });
            parent.m1Card.secKeyList.Add(new Model.M1CardKey() { key = txtSec13.Text, IsHex = checkHex13.Checked });
            parent.m1Card.secKeyList.Add(new Model.M1CardKey() { key = txtSec14.Text, IsHex = checkHex14.Checked });
            parent.m1Card.secKeyList.Add(new Model.M1CardKey() { key = txtSec15.Text, IsHex = checkHex15.Checked });
            // Keys are stored as typed. MaxLength 12 is the only length limit, and empty text is
            // accepted.
            MessageBox.Show("加载密码成功");
        }

        /// <summary>
        /// txtPW has TabIndex 0 and usually holds focus first, so this runs whenever focus moves
        /// away from it. It overwrites any per-sector edits and leaves the hex check boxes
        /// unchanged.
        /// </summary>
        private void txtPW_Leave(object sender, EventArgs e)
        {
            // An empty box leaves all sector keys as they are. This keeps keys loaded from the
            // main window when txtPW was never filled.
            if (string.IsNullOrEmpty(txtPW.Text))
                return;
            txtSec0.Text = txtPW.Text;
            txtSec1.Text = txtPW.Text;
            txtSec2.Text = txtPW.Text;
            txtSec3.Text = txtPW.Text;
            txtSec4.Text = txtPW.Text;
            txtSec5.Text = txtPW.Text;
            txtSec6.Text = txtPW.Text;
            txtSec7.Text = txtPW.Text;
            txtSec8.Text = txtPW.Text;
            txtSec9.Text = txtPW.Text;
            txtSec10.Text = txtPW.Text;
            txtSec11.Text = txtPW.Text;
            txtSec12.Text = txtPW.Text;
            txtSec13.Text = txtPW.Text;
            txtSec14.Text = txtPW.Text;
            txtSec15.Text = txtPW.Text;
        }
    }
}
