/*
 * Gets an I_ScalePlu for the given type from ScalePluFactory and shows the result strings it
 * returns. On load the grid is filled with enabled weighed dishes ordered by DishCode, and the IP
 * box is filled with addresses read from dhip.ini. SaveIP hands the non-blank IP lines to
 * ScaleSetting. DownloadPlu turns every grid row into a PLU line and hands the list to DownLoad.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AlsaTec.ElectronicScale
{
    /// <summary>
    /// 条码秤 PLU 管理：列出称重菜品(BaseDish.ChangeWeight=1)，保存秤 IP(dhip.ini)，下载 PLU 到秤。
    /// PLU 行为 "PLU号\t货号\t品名\t单价"，PLU 号按菜品编码顺序从 1 起
    /// </summary>
    public class FormPluManager : Form
    {
        private readonly I_ScalePlu scaleManager;
        private readonly DataGridView gridPlu = new DataGridView();
        private readonly TextBox txtIPs = new TextBox();
        private readonly Button btnSaveIP = new Button();
        private readonly Button btnDownload = new Button();
        private readonly Label lblResult = new Label();

        public FormPluManager(E_SHOW_FORM_TYPE type)
        {
            scaleManager = ScalePluFactory.getPluScaleManager(type);
            Text = "电子秤菜品管理";
            ClientSize = new Size(760, 480);
            StartPosition = FormStartPosition.CenterParent;

            gridPlu.SetBounds(10, 10, 540, 420);
            gridPlu.ReadOnly = true;
            gridPlu.AllowUserToAddRows = false;
            txtIPs.SetBounds(560, 30, 190, 320);
            txtIPs.Multiline = true;
            txtIPs.ScrollBars = ScrollBars.Vertical;
            Label lblIP = new Label { Text = "秤IP地址(每行一个)", Location = new Point(560, 10), AutoSize = true };
            btnSaveIP.SetBounds(560, 360, 190, 30);
            btnSaveIP.Text = "保存秤IP";
            btnSaveIP.Click += (s, e) => SaveIP();
            btnDownload.SetBounds(560, 400, 190, 30);
            btnDownload.Text = "下载PLU到秤";
            btnDownload.Click += (s, e) => DownloadPlu();
            lblResult.SetBounds(10, 440, 740, 36);
            lblResult.Name = "lblResult";
            Controls.AddRange(new Control[] { gridPlu, lblIP, txtIPs, btnSaveIP, btnDownload, lblResult });

            Load += (s, e) => LoadData();
        }

        private void LoadData()
        {
            try
            {
                // DownloadPlu reads the Chinese column aliases back by name, so both places must
                // change together.
                gridPlu.DataSource = DataManager.Instance.executeQueryReturnTable("SELECT DishCode AS 货号,DishName AS 品名,SalePrice AS 单价,UnitName AS 单位 FROM BaseDish WHERE ChangeWeight = 1 AND IsEnable = 1 ORDER BY DishCode", null);
                // When the file is missing, the IP box is left empty.
                string ipFile = Application.StartupPath + @"\dhip.ini";
                if (File.Exists(ipFile))
                {
                    List<string> ips = new List<string>();
                    foreach (string line in File.ReadAllLines(ipFile, Encoding.GetEncoding("gb2312")))
                    {
                        Match m = Regex.Match(line, @"^\d+\.\d+\.\d+\.\d+");
                        if (m.Success) ips.Add(m.Value);
                    }
                    txtIPs.Lines = ips.ToArray();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("FormPluManager LoadData():\r\n" + ex.ToString());
                lblResult.Text = ex.Message;
            }
        }

        public void SaveIP()
        {
            List<string> ipList = new List<string>();
            foreach (string line in txtIPs.Lines)
                if (!string.IsNullOrWhiteSpace(line)) ipList.Add(line.Trim());
            lblResult.Text = scaleManager.ScaleSetting(ipList);
        }

        public void DownloadPlu()
        {
            try
            {
                List<string> pluList = new List<string>();
                // Null when LoadData failed before binding; an empty list is then passed to
                // DownLoad.
                DataTable table = gridPlu.DataSource as DataTable;
                // Each PLU number is the row's position in table.Rows plus one. table.Rows keeps
                // the DishCode order even if the user sorts the grid, because sorting acts on the
                // view. Row 1 with 货号 1001, 品名 X and 单价 12.5 becomes 1, 1001, X and 12.5 joined by
                // tabs.
                if (table != null)
                    for (int i = 0; i < table.Rows.Count; i++)
                        pluList.Add((i + 1) + "\t" + table.Rows[i]["货号"] + "\t" + table.Rows[i]["品名"] + "\t" + table.Rows[i]["单价"]);
                lblResult.Text = scaleManager.DownLoad(pluList);
            }
            catch (Exception ex)
            {
                Log.WriteLog("FormPluManager DownloadPlu():\r\n" + ex.ToString());
                lblResult.Text = "下载失败：" + ex.Message;
            }
        }
    }
}
