/*
 * Shows and saves the connection settings for the device this form configures, keeping them in the
 * local settings reached through JavaScriptInterop. On load, Init fills six drop-downs from fixed
 * tables, and then each control gets its stored value, or a default when that value is blank. A
 * change of brand or communication mode runs ChangeZPCommunicationMode, which shows or hides three
 * panels and then calls ChangeLocation to stack the visible ones. Save checks the input, writes
 * nine keys, calls zpSetChanged and backUpConfig, and closes the form. The form has no border, so
 * its Paint handler draws the frame and divider lines.
 */
using AlsaTec.ShouYin;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace AlsaTec.OEMForm
{
    public partial class FormZhiPan : Form
    {
        public FormZhiPan()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Init must run first, because SelectedValue can only pick a row once the tables are
        /// bound. Each blank or whitespace setting falls back to the same row that Init preselects.
        /// The IP address and port have no fallback and show the returned string as it is.
        /// </summary>
        private void FormZhiPan_Load(object sender, EventArgs e)
        {
            Init();

            string zpBrand = JavaScriptInterop.Instance.getLocalSettingsString("zpBrand");
            // Setting SelectedValue on the brand and mode lists can raise SelectedIndexChanged, so
            // the panels are shown and placed again as the stored values come back.
            cmbZPBrand.SelectedValue = string.IsNullOrWhiteSpace(zpBrand) ? "0" : zpBrand;

            string zpCommunicationMode = JavaScriptInterop.Instance.getLocalSettingsString("zpCommunicationMode");
            cmbZPCommunicationMode.SelectedValue = string.IsNullOrWhiteSpace(zpCommunicationMode) ? "0" : zpCommunicationMode;

            string zpSerialPort = JavaScriptInterop.Instance.getLocalSettingsString("zpSerialPort");
            cmbZPSerialPort.SelectedValue = string.IsNullOrWhiteSpace(zpSerialPort) ? "1" : zpSerialPort;

            string zpBaudRate = JavaScriptInterop.Instance.getLocalSettingsString("zpBaudRate");
            cmbZPBaudRate.SelectedValue = string.IsNullOrWhiteSpace(zpBaudRate) ? "57600" : zpBaudRate;

            string zpIPAddr = JavaScriptInterop.Instance.getLocalSettingsString("zpIPAddr");
            txtZPIPAddr.Text = zpIPAddr;

            string zpPortNum = JavaScriptInterop.Instance.getLocalSettingsString("zpPortNum");
            txtZPPortNum.Text = zpPortNum;

            string zpInAnt = JavaScriptInterop.Instance.getLocalSettingsString("zpInAnt");
            cmbZPInAnt.SelectedValue = string.IsNullOrWhiteSpace(zpInAnt) ? "1" : zpInAnt;

            string zpOutputPower = JavaScriptInterop.Instance.getLocalSettingsString("zpOutputPower");
            cmbZPOutputPower.SelectedValue = string.IsNullOrWhiteSpace(zpOutputPower) ? "0" : zpOutputPower;

            string zpSeekCardCnt = JavaScriptInterop.Instance.getLocalSettingsString("zpSeekCardCnt");
            // A missing count becomes "0", which passes every check in btnSave_Click.
            txtZPSeekCardCnt.Text = string.IsNullOrWhiteSpace(zpSeekCardCnt) ? "0" : zpSeekCardCnt;
        }

        /// <summary>
        /// Each list is bound to a two-column table. "ID" is the value that gets stored and "Name"
        /// is the text shown. DataSource is assigned before ValueMember, so the change handlers can
        /// run while the binding is only half set up; ChangeZPCommunicationMode copes with that.
        /// </summary>
        private void Init() 
        {
            DataTable dtZPBrand = new DataTable();
            dtZPBrand.Columns.Add("ID", typeof(string));
            dtZPBrand.Columns.Add("Name", typeof(string));
            dtZPBrand.Rows.Add("0", "陆加壹");
            dtZPBrand.Rows.Add("1", "联信");
            dtZPBrand.Rows.Add("2", "迅盘");
            cmbZPBrand.DataSource = dtZPBrand;
            cmbZPBrand.DisplayMember = "Name";
            cmbZPBrand.ValueMember = "ID";
            cmbZPBrand.SelectedIndex = 0;
            

            DataTable dtZPCommunicationMode = new DataTable();
            dtZPCommunicationMode.Columns.Add("ID", typeof(string));
            dtZPCommunicationMode.Columns.Add("Name", typeof(string));
            dtZPCommunicationMode.Rows.Add("0", "串口");
            dtZPCommunicationMode.Rows.Add("1", "网口");
            dtZPCommunicationMode.Rows.Add("2", "USB");
            cmbZPCommunicationMode.DataSource = dtZPCommunicationMode;
            cmbZPCommunicationMode.DisplayMember = "Name";
            cmbZPCommunicationMode.ValueMember = "ID";
            cmbZPCommunicationMode.SelectedIndex = 0;


            DataTable dtSerialPort = new DataTable();
            dtSerialPort.Columns.Add("ID", typeof(string));
            dtSerialPort.Columns.Add("Name", typeof(string));
            dtSerialPort.Rows.Add("1", "COM1");
            dtSerialPort.Rows.Add("2", "COM2");
            dtSerialPort.Rows.Add("3", "COM3");
            dtSerialPort.Rows.Add("4", "COM4");
            dtSerialPort.Rows.Add("5", "COM5");
            dtSerialPort.Rows.Add("6", "COM6");
            dtSerialPort.Rows.Add("7", "COM7");
            dtSerialPort.Rows.Add("8", "COM8");
            dtSerialPort.Rows.Add("9", "COM9");
            cmbZPSerialPort.DataSource = dtSerialPort;
            cmbZPSerialPort.DisplayMember = "Name";
            cmbZPSerialPort.ValueMember = "ID";
            cmbZPSerialPort.SelectedIndex = 0;


            DataTable dtZPBaudRate = new DataTable();
            dtZPBaudRate.Columns.Add("ID", typeof(string));
            dtZPBaudRate.Columns.Add("Name", typeof(string));
            dtZPBaudRate.Rows.Add("2400", "2400");
            dtZPBaudRate.Rows.Add("4800", "4800");
            dtZPBaudRate.Rows.Add("9600", "9600");
            dtZPBaudRate.Rows.Add("19200", "19200");
            dtZPBaudRate.Rows.Add("38400", "38400");
            dtZPBaudRate.Rows.Add("57600", "57600");
            dtZPBaudRate.Rows.Add("115200", "115200");
            cmbZPBaudRate.DataSource = dtZPBaudRate;
            cmbZPBaudRate.DisplayMember = "Name";
            cmbZPBaudRate.ValueMember = "ID";
            // Index 5 is the "57600" row, which is also Load's default for an empty baud-rate
            // setting.
            cmbZPBaudRate.SelectedIndex = 5;


            DataTable dtZPInAnt = new DataTable();
            dtZPInAnt.Columns.Add("ID", typeof(string));
            dtZPInAnt.Columns.Add("Name", typeof(string));
            dtZPInAnt.Rows.Add("1", "天线1");
            dtZPInAnt.Rows.Add("2", "天线2");
            dtZPInAnt.Rows.Add("3", "天线3");
            dtZPInAnt.Rows.Add("4", "天线4");
            cmbZPInAnt.DataSource = dtZPInAnt;
            cmbZPInAnt.DisplayMember = "Name";
            cmbZPInAnt.ValueMember = "ID";
            cmbZPInAnt.SelectedIndex = 0;


            DataTable dtZPPower = new DataTable();
            dtZPPower.Columns.Add("ID", typeof(string));
            dtZPPower.Columns.Add("Name", typeof(string));
            // This gives 31 rows, 0 through 30, and each row's ID matches its display text.
            for(int i = 0; i <= 30; i++)
            {
                dtZPPower.Rows.Add(i.ToString(), i.ToString());
            }         
            cmbZPOutputPower.DataSource = dtZPPower;
            cmbZPOutputPower.DisplayMember = "Name";
            cmbZPOutputPower.ValueMember = "ID";
            cmbZPOutputPower.SelectedIndex = 0;
        }

        /// <summary>
        /// The brand and mode handlers both run the same method, so a change to either list updates
        /// the visibility and position of every panel.
        /// </summary>
        private void cmbZPBrand_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeZPCommunicationMode();
        }

        private void cmbZPCommunicationMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeZPCommunicationMode();
        }

        private void ChangeZPCommunicationMode() 
        {
            // Before ValueMember is set, SelectedValue returns the bound DataRowView, and its
            // ToString gives the type name; that case counts as brand "0". Only brand "0" shows
            // panLuJiaYi, which holds the antenna, power and seek-count fields.
            string zpBrand = cmbZPBrand.SelectedValue.ToString().Equals("System.Data.DataRowView") ? "0" : cmbZPBrand.SelectedValue.ToString();
            if (zpBrand.Equals("0"))
            {
                panLuJiaYi.Visible = true;
            }
            else
            {
                panLuJiaYi.Visible = false;
            }

            // The value is null when the brand list changes before the mode list has a DataSource,
            // as happens in Init. Mode "0" shows the serial panel, "1" shows the network panel and
            // "2" shows neither. Any other text leaves the current visibility unchanged.
            string zpCommunicationMode = cmbZPCommunicationMode.SelectedValue == null ? "0" : cmbZPCommunicationMode.SelectedValue.ToString();
            if (zpCommunicationMode.Equals("0"))
            {
                panPort.Visible = true;
                panInternet.Visible = false;
            }
            else if (zpCommunicationMode.Equals("1"))
            {
                panPort.Visible = false;
                panInternet.Visible = true;
            }
            else if(zpCommunicationMode.Equals("2"))
            {
                panInternet.Visible = false;
                panPort.Visible = false;
            }

            // Placement runs after visibility because ChangeLocation only moves the panels that
            // the current brand and mode show.
            ChangeLocation();
        }

        /// <summary>
        /// Works out brand and mode the same way as ChangeZPCommunicationMode, then puts the
        /// connection panel in the slot at y 159. For brand "0" the brand panel goes below it at y
        /// 234; with mode "2" it moves up to y 159 instead. Hidden panels keep their last position.
        /// </summary>
        private void ChangeLocation() 
        {
            string zpBrand = cmbZPBrand.SelectedValue.ToString().Equals("System.Data.DataRowView") ? "0" : cmbZPBrand.SelectedValue.ToString();
            string zpCommunicationMode = cmbZPCommunicationMode.SelectedValue == null ? "0" : cmbZPCommunicationMode.SelectedValue.ToString();

            if (zpBrand.Equals("0"))
            {
                //陆加壹
                if (zpCommunicationMode.Equals("0"))
                {
                    panPort.Location = new Point(19, 159);
                    panLuJiaYi.Location = new Point(19, 234);
                }
                else if (zpCommunicationMode.Equals("1"))
                {
                    panInternet.Location = new Point(19, 159);
                    panLuJiaYi.Location = new Point(19, 234);
                }
                else if (zpCommunicationMode.Equals("2"))
                {                    
                    panLuJiaYi.Location = new Point(19, 159);
                }
            }
            else 
            {
                //联信及迅盘
                if (zpCommunicationMode.Equals("0"))
                {
                    panPort.Location = new Point(19, 159);
                }
                else if (zpCommunicationMode.Equals("1"))
                {
                    panInternet.Location = new Point(19, 159);
                }
            }

        }

       

        private void panBottom_Paint(object sender, PaintEventArgs e)
        {
            Pen pen = new Pen(System.Drawing.Color.White);
            e.Graphics.DrawLine(pen, 0, 0, this.Width, 0);
        }


        #region 点击事件

        /// <summary>
        /// The checks run in order and stop at the first failure with a message. The IP address and
        /// port are only checked in mode "1", and the port only has to be non-empty.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (cmbZPCommunicationMode.SelectedValue.ToString().Equals("1"))
            {
                if (string.IsNullOrEmpty(txtZPIPAddr.Text.Trim()))
                {
                    MessageBox.Show("IP地址不能为空，请正确输入！");
                    return;
                }
                if( !Regex.IsMatch(txtZPIPAddr.Text.Trim(), @"^(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])$"))
                {
                    MessageBox.Show("IP地址格式不正确，请正确输入！");
                    return;
                }

                if (string.IsNullOrEmpty(txtZPPortNum.Text.Trim()))
                {
                    MessageBox.Show("端口号不能为空，请正确输入！");
                    return;
                }
            }

            // The seek count is checked for every brand and mode, even when panLuJiaYi is hidden
            // and the field cannot be seen.
            if (string.IsNullOrEmpty(txtZPSeekCardCnt.Text.Trim()))
            {
                MessageBox.Show("寻卡次数不能为空！");
                return;
            }
            else if( !Regex.IsMatch(txtZPSeekCardCnt.Text.Trim(), @"^[0-9]+$"))
            {
                MessageBox.Show("寻卡次数只能为正整数，请正确输入！");
                return;
            }

            // The digits-only check above means the text parses here. For example, "030" becomes
            // 30 and is accepted, while "31" is rejected.
            if (Convert.ToInt32(txtZPSeekCardCnt.Text.Trim()) > 30)
            {
                MessageBox.Show("寻卡次数最大为30，请正确输入！");
                return;
            }

            // All nine keys are written whatever the mode, so the IP address and port are stored
            // even in serial mode. Text values are trimmed first.
            JavaScriptInterop.Instance.setLocalSettings("zpBrand", cmbZPBrand.SelectedValue.ToString());
            JavaScriptInterop.Instance.setLocalSettings("zpCommunicationMode", cmbZPCommunicationMode.SelectedValue.ToString());
            JavaScriptInterop.Instance.setLocalSettings("zpSerialPort", cmbZPSerialPort.SelectedValue.ToString());
            JavaScriptInterop.Instance.setLocalSettings("zpBaudRate", cmbZPBaudRate.SelectedValue.ToString());
            JavaScriptInterop.Instance.setLocalSettings("zpIPAddr", txtZPIPAddr.Text.Trim());
            JavaScriptInterop.Instance.setLocalSettings("zpPortNum", txtZPPortNum.Text.Trim());
            JavaScriptInterop.Instance.setLocalSettings("zpInAnt", cmbZPInAnt.SelectedValue.ToString());
            JavaScriptInterop.Instance.setLocalSettings("zpOutputPower", cmbZPOutputPower.SelectedValue.ToString());
            JavaScriptInterop.Instance.setLocalSettings("zpSeekCardCnt", txtZPSeekCardCnt.Text.Trim());
            // These two calls come only after every key has been written, and the form closes
            // after them.
            JavaScriptInterop.Instance.zpSetChanged();
            JavaScriptInterop.Instance.backUpConfig();
            this.Close();
        }

        /// <summary>
        /// Closes without writing anything, so the stored settings stay as they were loaded.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// The title-bar "╳" button does the same as Cancel.
        /// </summary>
        private void keyBoardButton1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        /// <summary>
        /// Draws the frame of this borderless form. The grey outer shape covers the whole window,
        /// and the inner shape, inset by Radius, uses the same background colour as the panels. At
        /// the designer size of 361 by 442, the inner shape is 351 by 432.
        /// </summary>
        private void FormZhiPan_Paint(object sender, PaintEventArgs e)
        {
            int Radius = 5;
            Pen blackPen = new Pen(Color.FromArgb(136, 136, 136), Radius);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(136, 136, 136), 0, 0, this.Width + 1, this.Height + 1, 8);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(244, 245, 249), Radius, Radius, this.Width - 2 * Radius, this.Height - 2 * Radius, 8);

            blackPen = new Pen(Color.FromArgb(200, 201, 202), 1);
            blackPen.Color = Color.FromArgb(218, 219, 219);
            // The line at y 60 sits under the title, and the line at y 365 sits above the button
            // row at y 385.
            e.Graphics.DrawLine(blackPen, Radius + 1, 60, this.Width - Radius - 1, 60);
            e.Graphics.DrawLine(blackPen, Radius + 1, 365, this.Width - Radius - 1, 365);
            blackPen.Dispose();
        }
    }
}
