/*
 * A two-button on/off switch whose state is kept in the public chkSwitch. The 关 and 开 buttons set
 * Checked and then raise this control's own Click, and every Checked change recolours both buttons
 * through CheckBoxChange.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlsaTec.ShouYin.customerControl;
using Newtonsoft.Json;


namespace AlsaTec.ShouYin.userControl
{
    public partial class SwitchControl : UserControl
    {
        public SwitchControl()
        {
            InitializeComponent();
        }
        
        private void btnClose_Click(object sender, EventArgs e)
        {
            // OnClick gets null, so Click subscribers receive null EventArgs. Click fires even
            // when Checked already held this value and raised no CheckedChanged.
            this.chkSwitch.Checked = false;
            this.OnClick(null);
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            this.chkSwitch.Checked = true;
            this.OnClick(null);
        }


        public void CheckBoxChange()
        {

            // Checked highlights 开 in orange with white text and turns 关 white; unchecked greys 关
            // and turns 开 white.
            if (chkSwitch.Checked)
            {
                this.btnClose.DefaultBackColor = Color.White;
                this.btnClose.ForeColor = Color.DimGray;
                this.btnOpen.DefaultBackColor = Color.FromArgb(255, 102, 0);
                this.btnOpen.ForeColor = Color.White;
            }
            else
            {
                this.btnOpen.DefaultBackColor = Color.White;
                this.btnOpen.ForeColor = Color.DimGray;
                this.btnClose.DefaultBackColor = Color.Gray;
                this.btnClose.ForeColor = Color.White;
            }
        }

        private void chkSwitch_CheckedChanged(object sender, EventArgs e)
        {
            CheckBoxChange();
        }

        private void SwitchControl_Load(object sender, EventArgs e)
        {
            // Load syncs the colours with a Checked value set before the control is shown.
            CheckBoxChange();
        }
    }
}
