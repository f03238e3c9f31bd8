/*
 * Shows every enabled dish type as a toggle button and saves which ones are left unchecked. On
 * load, the saved "this client only" flag sets the state of chkThisClient, and setDishType builds
 * the buttons in panTop from the BaseDishType table. The checkbox state decides where the list of
 * unchecked types is read from and written to: per-client local settings, or the shared DishTypes
 * row in LocalParams. getUnselected reads the buttons that setDishType created, so it only gives a
 * useful result after the form has loaded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using AlsaTec.ShouYin.customerControl;
using AlsaTec.ShouYin;

namespace AlsaTec.OEMForm
{
    public partial class FormSelectDishType : Form
    {
        public FormSelectDishType()
        {
            InitializeComponent();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // A buttonType of 1 means the checkbox is checked, matching how the load handler maps
            // the stored "1". In this mode the list is written only to local settings, with no
            // database write and no config backup.
            if (chkThisClient.buttonType == 1)
            {
                JavaScriptInterop.Instance.setLocalSettings("setlocaldishtype", "1");
                JavaScriptInterop.Instance.setLocalSettings("dishtypes", getUnselected());
                this.Close();
            }
            else
            {
                JavaScriptInterop.Instance.setLocalSettings("setlocaldishtype", "0");

                bool changeRes = false;
                // If there is no DishTypes row, one is inserted with a fresh UID. Otherwise the
                // first matching row is updated by its UID.
                DataTable dtParam = JavaScriptInterop.Instance.executeQueryReturnTable("SELECT * FROM LocalParams WHERE Name='DishTypes'",null);
                if (dtParam.Rows.Count <= 0)
                {
                    // getUnselected already returns quoted UIDs, so their quotes are doubled for
                    // the SQL literal. For example, 'a','b' is written as ''a'',''b'' and stored
                    // as 'a','b'.
                    string strQuerySql = string.Format(
                        " INSERT INTO LocalParams(UID,Name,Value,Memo,AddTime,UpdateTime)  VALUES('{0}','{1}','{2}','{3}','{4}','{5}')",
                                Guid.NewGuid().ToString("N"), "DishTypes",
                                getUnselected().Replace("'", "''"), "",
                                DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                                DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));

                    changeRes = DataManager.Instance.ExecuteNonQuery(strQuerySql);
                }
                else
                {
                    string sql = "update LocalParams set Value='" + getUnselected().Replace("'", "''") + "',UpdateTime='"
                           + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "' where UID='" + dtParam.Rows[0]["UID"].ToString().Replace("'", "''") + "'";

                    changeRes = DataManager.Instance.ExecuteNonQuery(sql);
                }

                // If the write fails, the form stays open so the user can try again or cancel.
                if (!changeRes)
                {
                    MessageBox.Show("更新不成功");
                }
                else
                {
                    JavaScriptInterop.Instance.backUpConfig();
                    this.Close();
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void FormSelectDishType_Load(object sender, EventArgs e)
        {
            // A missing or empty setting counts as "0", which means the shared database list is
            // used.
            string changeManageType = JavaScriptInterop.Instance.getLocalSettingsString("setlocaldishtype");
            if (string.IsNullOrEmpty(changeManageType))
                changeManageType = "0";
            chkThisClient.buttonType = "1".Equals(changeManageType) ? 1 : 0;

            // This call must come after buttonType is set, because setDishType uses buttonType to
            // choose its source. Checking or unchecking the box later does not rebuild the
            // buttons.
            setDishType();
        }

        private void setDishType()
        {
            panTop.Controls.Clear();
            string dishtypes = chkThisClient.buttonType == 1 ? 
                JavaScriptInterop.Instance.getLocalSettingsString("dishtypes") : 
                JavaScriptInterop.Instance.getLocalParamValue("DishTypes","");

            string strQuerySql = @"SELECT * FROM BaseDishType WHERE IsEnable = 1 ORDER BY PrintOrder,TypeCode";
            DataTable querydt = JavaScriptInterop.Instance.executeQueryReturnTable(strQuerySql,null);
            if (querydt.Rows.Count > 0)
            {
                for (int i = 0; i < querydt.Rows.Count; i++)
                {
                    string typeuid = querydt.Rows[i]["UID"].ToString();
                    string typename = querydt.Rows[i]["TypeName"].ToString();
                    // A type whose UID appears anywhere in the stored string starts unchecked (0).
                    // So the stored list holds the unchecked types, and every other type starts
                    // checked.
                    int isSelect = dishtypes.IndexOf(typeuid) >= 0 ? 0 : 1;

                    CheckBoxButton keyButton = new CheckBoxButton();
                    keyButton.Name = typeuid;
                    keyButton.KeyName = typename;
                    keyButton.buttonType = isSelect;

                    //设置按钮的位置和大小
                    keyButton.Size = new Size(130, 40);
                    // Buttons are laid out four per row in 140×50 cells. For example, i=5 gives
                    // row ceil(6/4)=2 and col 1, so the button goes at (150, 60).
                    int row = Convert.ToInt32(Math.Ceiling((double.Parse(i.ToString()) + 1) / 4));
                    int col = i % 4;

                    int px = 10 + col * 140;
                    int py = 10 + (row - 1) * 50;
                    keyButton.Location = new Point(px, py);

                    panTop.Controls.Add(keyButton);
                }
            }
        }

        /// <summary>
        /// Collects the Name (type UID) of each CheckBoxButton in panTop that is not checked. Each
        /// UID is wrapped in single quotes and joined with commas, e.g. 'u1','u2'. If every button
        /// is checked, the result is the two-character string ''.
        /// </summary>
        public string getUnselected()
        {
            List<string> li = new List<string>();

            foreach (Control control in panTop.Controls)
            {
                if ((control as System.Windows.Forms.Control) is CheckBoxButton)
                {
                    CheckBoxButton chktypeuid = (control as System.Windows.Forms.Control) as CheckBoxButton;
                    if (chktypeuid.buttonType != 1)
                    {
                        li.Add(chktypeuid.Name);
                    }
                }
            }

            string stroids = "";
            for (int i = 0; i < li.Count; i++)
            {
                if (i == 0) stroids += "'" + li[i] + "'";
                else stroids += ",'" + li[i] + "'";
            }
            if (string.IsNullOrEmpty(stroids)) stroids = "''";
            return stroids;
        }

        /// <summary>
        /// Draws a gray rounded frame, then fills a light rectangle inset 5 px inside it. Two
        /// divider lines are drawn at y=60 below the title and at y=565 above the button row.
        /// </summary>
        private void FormSelectDishType_Paint(object sender, PaintEventArgs e)
        {
            int topLocation = 5;
            Pen pen1 = new Pen(Color.FromArgb(136, 136, 136), 5);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(136, 136, 136), 0, 0, this.Width + 1, this.Height + 1, 8);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(244, 245, 249),
                topLocation, topLocation, this.Width - 2 * topLocation, this.Height - 2 * topLocation, 8);
            
            pen1 = new Pen(Color.FromArgb(200, 201, 202), 1);
            pen1.Color = Color.FromArgb(218, 219, 219);
            e.Graphics.DrawLine(pen1, topLocation + 1, 60, this.Width - topLocation - 1, 60);
            e.Graphics.DrawLine(pen1, topLocation + 1, 565, this.Width - topLocation - 1, 565);
            pen1.Dispose();
        }

        private void keyBoardButton1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
