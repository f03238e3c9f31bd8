/*
 * Lets the user pick one of four product editions and stores the pick as the appver entry of a
 * config file in the startup folder. Loading the form reads that entry and preselects the matching
 * item; confirming writes the selection back. Both directions use number = list index + 1.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace HelpTools
{
    public partial class FormAppver : Form
    {
        /// <summary>
        /// Built once per form instance; both handlers load and save only this file.
        /// </summary>
        private string filePath = Application.StartupPath + "/AlsaTec.exe.Config";
        public FormAppver()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {

            if (comAppver.SelectedIndex < 0)
            {
                MessageBox.Show("请选择一个版本");
                return;
            }
             
            if (!File.Exists(filePath))
            {
                MessageBox.Show("找不到AlsaTec.exe.Config");
                return;
            }

            try
            {
                XmlDocument Doc = new XmlDocument();
                Doc.Load(filePath);
                XmlNode node = Doc.SelectSingleNode("configuration/appSettings/add[@key='appver']");
                // Index 0 is stored as "1" and index 3 as "4"; the load handler subtracts 1 to map
                // it back.
                node.Attributes["value"].InnerText = (comAppver.SelectedIndex + 1).ToString();
                Doc.Save(filePath);//保存
                Doc = null;
                MessageBox.Show("保存成功！");
            }
            catch (Exception)
            {
                MessageBox.Show("文件被占用");
            }
        }

        private void FormAppver_Load(object sender, EventArgs e)
        {
            if (!File.Exists(filePath))
            {
                MessageBox.Show("找不到AlsaTec.exe.Config");
                return;
            }

            try
            {
                XmlDocument Doc = new XmlDocument();
                Doc.Load(filePath);

                XmlElement mes = Doc.SelectSingleNode("//appSettings/add[@key='appver']") as XmlElement;

                // An empty or whitespace value clears the selection (-1), and "2" selects index 1.
                // A non-numeric value, or one past the four items, throws and ends in the catch
                // below.
                if (mes != null)
                    comAppver.SelectedIndex = !String.IsNullOrWhiteSpace(mes.GetAttribute("value")) ? Convert.ToInt32(mes.GetAttribute("value")) - 1 : -1;
                else
                    MessageBox.Show("找不到版本设置项");

                Doc = null;
            }
            catch (Exception)
            {
                MessageBox.Show("文件被占用");
            }
        }

    }
}
