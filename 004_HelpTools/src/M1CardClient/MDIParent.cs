/*
 * Opens each tool from its menu item as an MDI child of the main window.
 */
using System;
using System.Windows.Forms;
using HelpTools;

namespace M1CardClient
{
    /// <summary>
    /// 维护工具主窗口：打开各工具窗口，持有读卡器配置 m1Card（FormLoadKey 写入扇区密码）
    /// </summary>
    public partial class MDIParent : Form
    {
        public Model.Card m1Card = new Model.Card();

        public MDIParent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MdiParent is set before Show so the child opens inside this window; each click creates a
        /// new form, so clicking twice opens two.
        /// </summary>
        private void ShowChild(Form form)
        {
            form.MdiParent = this;
            form.Show();
        }

        private void menuAppver_Click(object sender, EventArgs e)
        {
            ShowChild(new FormAppver());
        }

        private void menuBaoBiao_Click(object sender, EventArgs e)
        {
            ShowChild(new FormBaoBiao());
        }

        private void menuComparsionFile_Click(object sender, EventArgs e)
        {
            ShowChild(new FormComparsionFile());
        }

        private void menuLoadKey_Click(object sender, EventArgs e)
        {
            // The object initializer sets parent before Show, so FormLoadKey can reach m1Card as
            // soon as it loads.
            ShowChild(new FormLoadKey() { parent = this });
        }
    }
}
