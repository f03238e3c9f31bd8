/*
 * Runs a borderless dialog that lets the user pick a fast-food dish from a grid and give it a font
 * color plus either a solid background color (mode "1") or a background image (mode "2"), kept as
 * one DishItemBg row per dish. On load, Init binds the mode combo and the dish-type combo, and
 * loadOrderDishesForFastFoodDishBg fills the grid. A row click sets CurrentUID, and
 * flushBgSettinbg copies any stored row into the editor, while selectColorChange swaps the color
 * and image panels to match the mode. Save inserts or updates the row depending on a lookup that
 * returns "[]" when none exists, and delete removes it. Images are fetched over HTTP from
 * localhost on portNum.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using AlsaTec.ShouYin;
using AlsaTec.ShouYin.customerControl;
using System.Drawing.Drawing2D;
using System.Data.SQLite;
using System.IO;
using System.Net;

namespace AlsaTec.OEMForm
{
    public partial class FormSetDishBgForFastFood : Form
    {
        private string portNum = ""; //端口号
        /// <summary>
        /// UID of the dish picked in the grid, read from its hidden column 1. An empty string means
        /// no dish is selected: save then only shows a prompt and delete does nothing.
        /// </summary>
        private string CurrentUID = ""; //当前选定的UID
        /// <summary>
        /// Compared with "1" in btnSave_Click and passed as the boolean that getDataForLocalSetting
        /// receives.
        /// </summary>
        private string DeviceActor = ""; //本机角色

        public FormSetDishBgForFastFood(string paramPortNum, string paramDeviceActor)
        {
            // Must run before the fields are used, because every handler below reads the
            // designer-created controls.
            InitializeComponent();
            portNum = paramPortNum;
            DeviceActor = paramDeviceActor;
        }
     
        private void FormSetDishBgForFastFood_Load(object sender, EventArgs e)
        {
            // Init binds cmbDishType, and loading the grid reads its SelectedValue, so the order
            // of these two calls matters. Binding already fires cmbDishType_SelectedIndexChanged,
            // so the grid is loaded once during Init and again here.
            Init();
            loadOrderDishesForFastFoodDishBg();
            // Leaves the form with no dish selected after loading.
            CurrentUID = "";
        }
        //绘制边框
        private void panMiddle_Paint(object sender, PaintEventArgs e)
        {

            // Gray dashed frame with 4-pixel dashes and 2-pixel gaps. The rectangle is one pixel
            // smaller than the panel so its right and bottom edges fall inside the panel.
            Pen pen = new Pen(Color.Gray);
            pen.DashStyle = DashStyle.Dash;
            pen.DashPattern = new float[] { 4, 2 };
            e.Graphics.DrawRectangle(pen, new Rectangle(0,0,panMiddle.Width-1,panMiddle.Height-1));
        }

        private void lblFontColor_Paint(object sender, PaintEventArgs e)
        {
           // White 1-pixel outline around the font-color swatch.
           Pen pen = new Pen(Color.White);
           e.Graphics.DrawRectangle(pen, new Rectangle(0, 0, lblFontColor.Width - 1, lblFontColor.Height - 1));
        }

        private void lblBGColor_Paint(object sender, PaintEventArgs e)
        {
            // White outline around the background swatch. It is sized from lblFontColor, and both
            // labels are 200x32 in the designer.
            Pen pen = new Pen(Color.White);
            e.Graphics.DrawRectangle(pen, new Rectangle(0, 0, lblFontColor.Width - 1, lblFontColor.Height - 1));
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            Pen pen = new Pen(Color.LightGray);
            // Light gray frame so an empty preview box is still visible.
            e.Graphics.DrawRectangle(pen, new Rectangle(0, 0, pictureBox1.Width - 1, pictureBox1.Height - 1));
        }

        #region 事件相关方法

        private void lblFontColor_Click(object sender, EventArgs e)
        {
            // The color is read from colorDialog1.Color whichever button closes the dialog. This
            // one dialog instance is shared with lblBGColor_Click, so it opens on the last color
            // picked in either handler.
            colorDialog1.ShowDialog();
            int r = colorDialog1.Color.R;
            int g = colorDialog1.Color.G;
            int b = colorDialog1.Color.B;
            // The RGB value is turned into text for the disabled text box, and that text is turned
            // back into a Color for the swatch. The swatch therefore shows exactly what the saved
            // text decodes to.
            txtFontColor.Text = OEMForm.ConvertColor.colorRGBtoHx16(r, g, b);
            lblFontColor.BackColor = OEMForm.ConvertColor.colorHx16toRGB(txtFontColor.Text);
        }

        private void lblBGColor_Click(object sender, EventArgs e)
        {
            // Same flow as lblFontColor_Click, but it fills the background text box and swatch.
            colorDialog1.ShowDialog();
            int r = colorDialog1.Color.R;
            int g = colorDialog1.Color.G;
            int b = colorDialog1.Color.B;
            txtBGColor.Text = OEMForm.ConvertColor.colorRGBtoHx16(r, g, b);
            lblBGColor.BackColor = OEMForm.ConvertColor.colorHx16toRGB(txtBGColor.Text);
        }

        private void cmbDishType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reloads the grid for the new type. This also fires while Init binds the combo's data
            // source.
            loadOrderDishesForFastFoodDishBg();
        }


        private void cmbColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows the color panel or the image panel for the chosen mode.
            selectColorChange();
        }
       
        private void panMiddle_SizeChanged(object sender, EventArgs e)
        {
            // Repaints the whole form so panMiddle's dashed frame is redrawn at the height that
            // selectColorChange just set.
            this.Refresh();
        }

        #endregion
      

        #region  方法块
        /// <summary>
        /// 界面初始化方法
        /// </summary>
        private void Init()
        {
            try
            {
                // The two modes: ID "1" is a color background and ID "2" is an image background.
                // These IDs are the values stored in DishItemBg.Mode.
                DataTable dt = new DataTable();
                dt.Columns.Add("ID", typeof(string));
                dt.Columns.Add("Name", typeof(string));
                dt.Rows.Add("1", "颜色");
                dt.Rows.Add("2", "背景");
                cmbColor.DataSource = dt;
                cmbColor.DisplayMember = "Name";
                cmbColor.ValueMember = "ID";
                // Setting the index fires cmbColor_SelectedIndexChanged, so the panels are laid
                // out before any dish is selected.
                cmbColor.SelectedIndex = 0;

                #region 切换菜品类型
                //切换菜品类型
                if (cmbDishType.Items.Count > 0)
                {
                    // The data source is dropped first, because ListBox-style controls throw on
                    // Items.Clear while a DataSource is bound.
                    cmbDishType.DataSource = null;
                    cmbDishType.Items.Clear();
                }
                // Lists enabled, non-package dish types ordered by TypeCode, minus the UIDs
                // returned by getLocalDishTypeIDs. That list is spliced into NOT IN as it stands,
                // so it must already be valid SQL list text.
                string execSql = "SELECT UID,TypeName as Name FROM BaseDishType WHERE IsEnable=1 AND IsPackage = 0 " +
                                 " AND UID NOT IN (" + getLocalDishTypeIDs() + ") ORDER BY TypeCode";
                DataTable dtDishType = JavaScriptInterop.Instance.executeQueryReturnTable(execSql, null);
                // Adds a pseudo row with UID "0" at index 0. loadOrderDishesForFastFoodDishBg
                // treats "0" as no type filter. It is filled by position, relying on the SELECT
                // order UID, Name.
                DataRow dr = dtDishType.NewRow();
                dr[0] = "0";
                dr[1] = "全部类型";
                dtDishType.Rows.InsertAt(dr, 0);
                cmbDishType.DataSource = dtDishType;
                cmbDishType.DisplayMember = "Name";
                cmbDishType.ValueMember = "UID";
                // Fires cmbDishType_SelectedIndexChanged, which loads the dish grid.
                cmbDishType.SelectedIndex = 0;
                #endregion
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the form still opens with whatever was bound
                // before the failure.
                Log.WriteLog("FormSetDishBgForFastFood Init()方法错误，错误原因:" + ex.ToString());
            }
        }

        #region 获取全部/本机的菜品类型
        /// <summary>
        /// Returns the dish-type UIDs to exclude. When local setting "setlocaldishtype" is "1" they
        /// come from setting "dishtypes", and otherwise from the local parameter "DishTypes".
        /// </summary>
        private string getLocalDishTypeIDs()
        {
            //判断餐厅端开启了本机菜品类型
            string result = JavaScriptInterop.Instance.getLocalSettingsString("setlocaldishtype");
            if (string.IsNullOrEmpty(result)) result = "0";
            //获取餐厅端的本机菜品类型否则获取壳子的本机菜品类型
            string dishTypeIDs = result == "1" ? JavaScriptInterop.Instance.getLocalSettingsString("dishtypes")
                : JavaScriptInterop.Instance.getLocalParamValue("DishTypes", "");
            // An empty list becomes '' so NOT IN has a value. It then excludes only a type whose
            // UID is an empty string.
            if (string.IsNullOrEmpty(dishTypeIDs)) dishTypeIDs = "''";
            return dishTypeIDs;
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string sqlEscape(string value)
        {
            // Doubles single quotes so a value fits inside a quoted SQL literal: O'Neil becomes
            // O''Neil. A null value is returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        //加载所有菜品列表
        private void loadOrderDishesForFastFoodDishBg()
        {
            try
            {
                // Unbinding first makes the grid rebuild its columns from the new table.
                dgSource.DataSource = null;

                #region 切换菜品类型
                string dishTypeSQL = ""; //菜品类型查询SQL
                // "0" means all types. The text "System.Data.DataRowView" appears when the combo
                // fires SelectedIndexChanged during binding, before ValueMember is set, and it is
                // treated as all types too.
                string SelectDishType = cmbDishType.SelectedValue.ToString();
                if (!SelectDishType.Equals("0")
                    && !SelectDishType.Equals("System.Data.DataRowView"))
                {
                    dishTypeSQL = " AND BaseDish.TypeID = '" + sqlEscape(SelectDishType) + "' ";
                }
                #endregion

                // Column order is fixed: row number, UID, name, unit and price. The width code
                // below and dgSource_CellClick address these columns by index, with UID at index
                // 1. Only enabled dishes in enabled types are listed.
                string SQL = "SELECT '' as '序号',BaseDish.UID,BaseDish.DishName as '菜品名称',BaseDish.UnitName as '单位',BaseDish.SalePrice as '单价' FROM BaseDish "
                             + "INNER JOIN  BaseDishType ON BaseDishType.UID = BaseDish.TypeID "
                             + "WHERE BaseDish.IsEnable = 1 AND BaseDishType.IsEnable = 1 "
                             + dishTypeSQL
                             + " ORDER BY BaseDish.DisplayOrder,BaseDish.DishCode";
                DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(SQL, null);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Numbers the rows from one in query order; three rows get "1", "2" and
                        // "3".
                        dt.Rows[i]["序号"] = (i + 1).ToString();
                    }
                    dgSource.DataSource = dt;
                    // Clears the selection the grid makes on binding, so no row looks chosen while
                    // CurrentUID is empty.
                    dgSource.Rows[0].Selected = false;
                }
                else
                {
                    // An empty table with the same five columns keeps indices 0 to 4 valid for the
                    // width settings below.
                    DataTable dt1 = new DataTable();
                    dt1.Columns.Add("序号", System.Type.GetType("System.String"));
                    dt1.Columns.Add("UID", System.Type.GetType("System.String"));
                    dt1.Columns.Add("菜品名称", System.Type.GetType("System.String"));
                    dt1.Columns.Add("单位", System.Type.GetType("System.String"));
                    dt1.Columns.Add("单价", System.Type.GetType("System.String"));
                    dgSource.DataSource = dt1;
                }

                // Any reload drops the current dish, and flushBgSettinbg then resets the editor
                // through initDishBg.
                CurrentUID = "";
                flushBgSettinbg();

                // Visible widths are 50 + 126 + 65 + 65 = 306 pixels, inside the 327-pixel grid.
                // The UID column is hidden.
                dgSource.Columns[0].Width = 50;
                dgSource.Columns[1].Width = 0;
                dgSource.Columns[2].Width = 126;
                dgSource.Columns[3].Width = 65;
                dgSource.Columns[4].Width = 65;
                dgSource.Columns[1].Visible = false;
                // Sorting is disabled so the row numbers stay in the order they were assigned.
                foreach (DataGridViewColumn column in dgSource.Columns)
                {
                    column.SortMode = DataGridViewColumnSortMode.NotSortable;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("FormSetDishBgForFastFood loadOrderDishesForFastFoodDishBg() 错误原因:" + ex.ToString());
            }
        }
    
        private void btnOpenFile_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog opd = new OpenFileDialog();

                // Starts browsing in the image folder under the process's current directory.
                opd.InitialDirectory = Directory.GetCurrentDirectory() + "\\image\\";

                opd.Filter = "All Image Files|*.bmp;*.ico;*.gif;*.jpeg;*.jpg;*.png;*.tif;*.tiff|" +
                "Windows Bitmap(*.bmp)|*.bmp|" +
                "Windows Icon(*.ico)|*.ico|" +
                "Graphics Interchange Format (*.gif)|(*.gif)|" +
                "JPEG File Interchange Format (*.jpg)|*.jpg;*.jpeg|" +
                "Portable Network Graphics (*.png)|*.png|" +
                "Tag Image File Format (*.tif)|*.tif;*.tiff";

                opd.RestoreDirectory = true;
                // FilterIndex is one-based, so 1 selects the "All Image Files" entry.
                opd.FilterIndex = 1;

                if (opd.ShowDialog() == DialogResult.OK)
                {
                    // Backslashes are doubled before the path goes into the URL and txtAddress.
                    // For example, C:\img\a.png becomes C:\\img\\a.png.
                    string filePath = opd.FileName.Replace("\\","\\\\");

                    string tempFileName = string.Format("http://localhost:" + portNum + "/" + filePath);

                    //由url创建webclientrequest  
                    WebRequest wrq = WebRequest.Create(tempFileName);

                    //获取 WebResponse  
                    WebResponse wrp = wrq.GetResponse();

                    using (Stream fileWebStream = wrp.GetResponseStream())
                    {
                        // The preview is loaded from the local HTTP response rather than straight
                        // from disk.
                        pictureBox1.Image = Image.FromStream(fileWebStream);
                    }

                    // txtAddress is the only record of the chosen file; save passes it to copyFile
                    // and takes the file name from it.
                    txtAddress.Text = filePath;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("FormSetDishBgForFastFood btnOpenFile_Click 错误原因:" + ex.ToString());
            }
        }
  
        //更新设置界面
        private void flushBgSettinbg()
        {
            // With no dish selected, the editor is reset to an empty color setting.
            if (string.IsNullOrEmpty(CurrentUID))
            {
                initDishBg();
            }
            else
            {
                // Only the first matching row is used.
                string execSql = "SELECT * FROM DishItemBg WHERE ItemID = '" + sqlEscape(CurrentUID) + "'";
                DataTable dt =  JavaScriptInterop.Instance.executeQueryReturnTable(execSql, null);
                if (dt.Rows.Count > 0)
                {
                    string Mode = dt.Rows[0]["Mode"].ToString();
                    // The stored Mode selects the combo item. "1" fills both color swatches; any
                    // other value is treated as image mode.
                    cmbColor.SelectedValue = Mode;
                    if (Mode.Equals("1"))
                    {                        
                        lblBGColor.BackColor = OEMForm.ConvertColor.colorHx16toRGB(dt.Rows[0]["BgColor"].ToString());
                        txtBGColor.Text = dt.Rows[0]["BgColor"].ToString();
                        lblFontColor.BackColor = OEMForm.ConvertColor.colorHx16toRGB(dt.Rows[0]["ForeColor"].ToString());
                        txtFontColor.Text = dt.Rows[0]["ForeColor"].ToString();
                    }
                    else
                    {
                        // Image mode stores no background color, so the swatch is cleared and only
                        // the font color is restored.
                        lblBGColor.BackColor = Color.Transparent;
                        txtBGColor.Text ="";
                        lblFontColor.BackColor = OEMForm.ConvertColor.colorHx16toRGB(dt.Rows[0]["ForeColor"].ToString());
                        txtFontColor.Text = dt.Rows[0]["ForeColor"].ToString();
                        string FilePath = dt.Rows[0]["BmpPath"].ToString();
                        txtAddress.Text = FilePath;
                        int position= FilePath.LastIndexOf('\\');
                        string tempFileName = string.Format("http://localhost:" + portNum + "/" + FilePath.Substring(position+1));
                        //由url创建webclientrequest  
                        WebRequest wrq = WebRequest.Create(tempFileName);

                        //获取 WebResponse  
                        WebResponse wrp = wrq.GetResponse();

                        using (Stream fileWebStream = wrp.GetResponseStream())
                        {
                            pictureBox1.Image = Image.FromStream(fileWebStream);
                        }
                    }
                    // The panels are laid out for the loaded mode, and delete is offered because a
                    // stored row exists.
                    selectColorChange();
                    btnDelete.Visible = true;

                }
                else
                {
                    // The dish has no stored row, so the editor is blank and there is nothing to
                    // delete.
                    initDishBg();
                    btnDelete.Visible = false;
                }
            }
        }

        /// <summary>
        /// 初始化菜品背景设置
        /// </summary>
        private void initDishBg()
        {
            // Returns to color mode with empty swatches, path and preview.
            cmbColor.SelectedValue = "1";
            lblBGColor.BackColor = Color.Transparent;
            txtBGColor.Text = "";
            lblFontColor.BackColor = Color.Transparent;
            txtFontColor.Text = "";
            txtAddress.Text = "";
            pictureBox1.Image = null; 
            // Called directly because assigning a SelectedValue that is already current raises no
            // SelectedIndexChanged.
            selectColorChange();
        }


      
        //选定颜色改变后
        private void selectColorChange()
        {
            // "1", or the DataRowView text seen while the combo is being bound, shows the color
            // panel with panMiddle 192 pixels tall. Otherwise the image panel shows with panMiddle
            // 304 pixels tall.
            if (cmbColor.SelectedValue.ToString().Equals("1") || cmbColor.SelectedValue.ToString().Equals("System.Data.DataRowView"))
            {
                panBGColor.Visible = true;
                panPic.Visible = false;
                panMiddle.Size =new Size(288, 192);
				// Both child panels are moved to y=85 inside panMiddle, because the designer
				// places panPic lower at y=198.
				panBGColor.Location = new Point(3, 85);
            }
            else
            {
                panBGColor.Visible = false;
                panPic.Visible = true;
                panMiddle.Size = new Size(288, 304);
				panPic.Location = new Point(3, 85);
            }
        }
        #endregion

        #region 按钮点击事件相关方法
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without saving.
            this.Close();
        }

        /// <summary>
        /// 保存按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            bool Result = false;
            string sql = "";

            if (!string.IsNullOrEmpty(CurrentUID))
            {
                try
                {
                    // Looks up an existing row for the dish; the text "[]" means there is none.
                    // Backslashes in the returned text are replaced with "@".
                    string existDishBg = JavaScriptInterop.Instance.
                        getDataForLocalSetting("1".Equals(DeviceActor),"SELECT * FROM DishItemBg WHERE ItemID = '" + sqlEscape(CurrentUID) + "'").Replace("\\", "@");

                    // Color mode needs both colors, while image mode needs a font color and an
                    // image path. A missing value stops the save before any SQL runs.
                    if ("1".Equals(cmbColor.SelectedValue.ToString()))
                    {
                        if (string.IsNullOrEmpty(txtBGColor.Text.Trim()))
                        {
                            MessageBox.Show("请先选择好背景颜色");
                            return;
                        }

                        if (string.IsNullOrEmpty(txtFontColor.Text.Trim()))
                        {
                            MessageBox.Show("请先选择好字体颜色");
                            return;
                        }

                        if (existDishBg.Equals("[]"))//插入
                        {
                            // The new UID is a 32-digit hex GUID without hyphens. Mode is written
                            // unquoted as a number, BmpPath is left empty, and both timestamps use
                            // local time in yyyy-MM-ddTHH:mm:ss.
                            sql = string.Format(" INSERT INTO DishItemBg(UID,ItemID,Mode,ForeColor,BgColor,BmpPath,AddTime,UpdateTime)  "
                                              + " VALUES('{0}','{1}',{2},'{3}','{4}','{5}','{6}','{7}') ",
                                               Guid.NewGuid().ToString("N"),
                                               sqlEscape(CurrentUID),
                                               "1",
                                               txtFontColor.Text.Trim(),
                                               txtBGColor.Text.Trim(),
                                               "",
                                               DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                                               DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));

                            Result = DataManager.Instance.ExecuteNonQuery(sql);
                        }
                        else
                        {
                            // Placeholder {0} is the dish UID used in WHERE. Switching a dish to
                            // color mode also clears any stored image name.
                            sql = string.Format("UPDATE DishItemBg SET " +
                                                "Mode=1," +
                                                "BgColor='{1}'," +
                                                "ForeColor='{2}'," +
                                                "BmpPath=''," +
                                                "UpdateTime='{3}' WHERE ItemID='{0}'",
                                                sqlEscape(CurrentUID),
                                                txtBGColor.Text.Trim(),
                                                txtFontColor.Text.Trim(),
                                                DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));

                            Result = DataManager.Instance.ExecuteNonQuery(sql);
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(txtFontColor.Text.Trim()))
                        {
                            MessageBox.Show("请先选择好字体颜色");
                            return;
                        }

                        if (string.IsNullOrEmpty(txtAddress.Text.Trim()))
                        {
                            MessageBox.Show("请先选择背景图片");
                            return;
                        }

                        // The file must be copied before anything is written; if the copy fails,
                        // the database is left unchanged.
                        if (!JavaScriptInterop.Instance.copyFile(txtAddress.Text.Trim()))
                        {
                            MessageBox.Show("复制文件失败");
                            return;
                        }

                        // Any "@" is turned back into a backslash, then the text after the last
                        // backslash is taken. For example, C:\\img\\a.png yields a.png.
                        int position = txtAddress.Text.Trim().Replace("@", "\\").LastIndexOf("\\");
                        string filename =txtAddress.Text.Trim().Replace("@", "\\").Substring(position+1);

                        if (existDishBg.Equals("[]"))//插入
                        {
                            // Only the file name is stored, and flushBgSettinbg later requests it
                            // by that name from the local server.
                            sql = string.Format(" INSERT INTO DishItemBg(UID,ItemID,Mode,ForeColor,BgColor,BmpPath,AddTime,UpdateTime)  "
                                              + " VALUES('{0}','{1}',{2},'{3}','{4}','{5}','{6}','{7}') ",
                                               Guid.NewGuid().ToString("N"),
                                               sqlEscape(CurrentUID),
                                               "2",
                                               txtFontColor.Text.Trim(),
                                               "",
                                               sqlEscape(filename),
                                               DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                                               DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
                            Result = DataManager.Instance.ExecuteNonQuery(sql);

                        }
                        else
                        {
                            sql = string.Format("UPDATE DishItemBg SET " +
                                                "Mode=2," +
                                                "BgColor=''," +
                                                "ForeColor='{1}'," +
                                                "BmpPath='{2}'," +
                                                "UpdateTime='{3}' WHERE ItemID='{0}'",
                                                sqlEscape(CurrentUID),
                                                txtFontColor.Text.Trim(),
                                                sqlEscape(filename),
                                                DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));

                            Result = DataManager.Instance.ExecuteNonQuery(sql);
                        }
                    }

                    // A false result shows no message. On success, delete becomes available
                    // because a row now exists.
                    if (Result)
                    {
                        MessageBox.Show("保存成功!");
                        btnDelete.Visible = true;
                    }
                }
                catch (Exception ex)
                {
                    // The SQL text built so far is logged with the exception.
                    Log.WriteLog("FormSetDishBgForFastFood btnSave_Click " + "sql="+ sql + " ;错误原因:" + ex.ToString());
                }
            }
            else
            {
                // Save needs a dish selected in the grid first.
                MessageBox.Show("请先选择需要设置的菜品");
                return;
            }
        }
  
        private void dgSource_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Cleared first, so a header click (RowIndex -1) leaves no dish selected; the editor
            // keeps its current contents.
            CurrentUID = "";
            if (e.RowIndex == -1) return;

            // Column 1 is the hidden UID column set up in loadOrderDishesForFastFoodDishBg.
            CurrentUID = dgSource.Rows[e.RowIndex].Cells[1].Value.ToString();
            flushBgSettinbg();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(CurrentUID))
            {
                // Choosing Cancel leaves the stored setting untouched.
                if (MessageBox.Show("确定要删除该菜品的设置吗？", " 提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel) return;

                string sql = "DELETE FROM DishItemBg WHERE ItemID = '" + sqlEscape(CurrentUID) + "'";

                bool result=DataManager.Instance.ExecuteNonQuery(sql);

                if (result)
                {
                    // Clears the swatches, path and preview but leaves the mode combo and
                    // CurrentUID as they are. Saving again then inserts a new row for the same
                    // dish.
                    lblBGColor.BackColor = Color.Transparent;
                    txtBGColor.Text = "";
                    lblFontColor.BackColor = Color.Transparent;
                    txtFontColor.Text = "";
                    txtAddress.Text = "";
                    pictureBox1.Image = null;
                    btnDelete.Visible = false;
                }
                else
                {
                    MessageBox.Show("操作失败");
                }
            }
        }

        #endregion

        private void keyBoardButton1_Click(object sender, EventArgs e)
        {
            // The "╳" button closes the form like Cancel.
            this.Close();
        }

        private void FormSetDishBgForFastFood_Paint(object sender, PaintEventArgs e)
        {
            // Because the form has no border, it paints its own frame: a gray rounded rectangle
            // the size of the form, and a light fill inset 5 pixels on every side with radius 8.
            // At width 668 the fill spans x=5 to x=663.
            int borderWidth = 5;
            int left = 0;
            int top = 0;
            int width = this.Width;
            int height = this.Height;
            int radius = 8;

            // DrawCommon draws both rounded rectangles with its own colors, so this pen is
            // replaced before it is used.
            Pen borderPen = new Pen(Color.FromArgb(136, 136, 136), borderWidth);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(136, 136, 136), left, top, width + 1, height + 1, radius);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(244, 245, 249), +borderWidth, +borderWidth, width - 2 * borderWidth, height - 2 * borderWidth, radius);

            borderPen = new Pen(Color.FromArgb(200, 201, 202), 1);
            // The line color set here replaces the one given to the constructor.
            borderPen.Color = Color.FromArgb(218, 219, 219);
            // Separators at y=60, below the title and close button, and at y=550, just above the
            // buttons at y=560.
            e.Graphics.DrawLine(borderPen, borderWidth + 1, 60, width - borderWidth - 1, 60);
            e.Graphics.DrawLine(borderPen, borderWidth + 1, 550, width - borderWidth - 1, 550);
            borderPen.Dispose();
        }
    }
}
