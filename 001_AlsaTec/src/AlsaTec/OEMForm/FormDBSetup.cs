/*
 * Lets the user edit, test, save and create the SQL Server database connection, which is stored as
 * one "dbconnection" local setting in Key=Value; form. FormDBSetup_Load parses that setting into
 * four text boxes, and the test, save and create actions each rebuild a connection string from the
 * trimmed box contents. Creating a database first checks whether it exists, creates it if needed,
 * then runs the batches of patches\createdatabase.sql in a single transaction. Only a successful
 * run calls saveDBConn, which persists the string, clears and backs up the settings, and closes
 * the form.
 */
using AlsaTec.ShouYin;
using AlsaTec.ShouYin.customerControl;
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace AlsaTec.OEMForm
{
    public class FormDBSetup : Form
    {
        private TextBox txtDbAddr;
        private Label label2;
        private TextBox txtDbUser;
        private Label label1;
        private TextBox txtDbPassword;
        private Label label3;
        private TextBox txtDbName;
        private Label label4;
        private CommonButton btnTestDb;
        private CommonButton btnCancel;
        private CommonButton btnSaveDb;
        private CommonButton btnSetupDb;
        private Label lableTitle;
        private KeyBoardButton keyBoardButton1;
        private System.ComponentModel.IContainer components = null;

        public FormDBSetup()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Fills the text boxes from the saved setting by splitting on ';' and then on '='. Keys
        /// are matched case-insensitively, for example "Data Source=srv;Initial Catalog=shop;" sets
        /// the address to "srv" and the name to "shop". The empty piece after the trailing ';' and
        /// any unknown key match no branch and are ignored.
        /// </summary>
        private void FormDBSetup_Load(object sender, EventArgs e)
        {
            String dbConnection = JavaScriptInterop.Instance.getLocalSettingsString("dbconnection");
            string[] conns = dbConnection.Split(';');

            for (int i = 0; i < conns.Length; i++)
            {
                String connStr=conns[i];
                String[] oneConn = connStr.Split('=');
                if (oneConn[0].ToLower().Equals("data source"))
                {
                    this.txtDbAddr.Text= oneConn[1];
                }
                else if (oneConn[0].ToLower().Equals("initial catalog"))
                {
                    this.txtDbName.Text = oneConn[1];
                }
                else if (oneConn[0].ToLower().Equals("user id"))
                {
                    this.txtDbUser.Text = oneConn[1];
                }
                else if (oneConn[0].ToLower().Equals("password"))
                {
                    this.txtDbPassword.Text = oneConn[1];
                }
            }

        }

        /// <summary>
        /// Builds the same four-part string that saveDBConn writes and only reports the result of
        /// MSSqlHelper.testConnection; nothing is saved.
        /// </summary>
        private void btnTestDb_Click(object sender, EventArgs e)
        {
            StringBuilder strConn = new StringBuilder();

            strConn.Append("Data Source=");
            strConn.Append(this.txtDbAddr.Text.Trim());
            strConn.Append(";");

            strConn.Append("Initial Catalog=");
            strConn.Append(this.txtDbName.Text.Trim());
            strConn.Append(";");

            strConn.Append("User ID=");
            strConn.Append(this.txtDbUser.Text.Trim());
            strConn.Append(";");

            strConn.Append("Password=");
            strConn.Append(this.txtDbPassword.Text.Trim());
            strConn.Append(";");

            if (MSSqlHelper.testConnection(strConn.ToString()))
            {
                MessageBox.Show("连接测试成功");
            }
            else
            {
                MessageBox.Show("连接测试失败");
            }

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnSaveDb_Click(object sender, EventArgs e)
        {
            saveDBConn();
            
        }

        /// <summary>
        /// A Cancel in the confirmation box returns before any work starts. The work itself is
        /// passed to LoadingHelper.ShowLoading as a ParameterizedThreadStart with a null argument.
        /// </summary>
        private void btnSetupDb_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("是否要新建数据库？", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel) { return; }
            LoadingHelper.ShowLoading("建库中,请稍等...", this, new ParameterizedThreadStart((o) =>
            {
                // This string leaves out Initial Catalog, so it works against the server before
                // the target database exists.
                StringBuilder strConn = new StringBuilder();

                strConn.Append("Data Source=");
                strConn.Append(this.txtDbAddr.Text.Trim());
                strConn.Append(";");

                strConn.Append("User ID=");
                strConn.Append(this.txtDbUser.Text.Trim());
                strConn.Append(";");

                strConn.Append("Password=");
                strConn.Append(this.txtDbPassword.Text.Trim());
                strConn.Append(";");
                    // 获取数据库名称
                    String dataBaseInitialCatalog = this.txtDbName.Text.Trim();

                    CreateDatabaseOperation cdo = new CreateDatabaseOperation(strConn.ToString(), dataBaseInitialCatalog, "");
                    // Here -1 means the connection failed and 0 means the database is missing. Any
                    // other value skips creation and runs the script against the existing
                    // database.
                    int state = cdo.ExistDataBase(dataBaseInitialCatalog);
                    if (state == -1)    // 数据库连接无效
                    {
                        MessageBox.Show("请检查数据库连接!");
                    }
                    else
                    {
                        if (state == 0) // 不存在，则创建
                        {
                            // Escapes ']' by doubling it inside the bracketed name, so a name of
                            // a]b becomes [a]]b]. If creation fails, the method returns with no
                            // message.
                            if (!ExecuteSql(strConn.ToString(), "create database [" + dataBaseInitialCatalog.Replace("]", "]]") + "]")) { return; }
                        }

                        // This path is resolved against the process's current directory, so it
                        // depends on where the program was started.
                        String fileName = System.IO.Directory.GetCurrentDirectory() + "\\patches\\createdatabase.sql";
                        // The database name is appended so the script batches run inside the new
                        // or existing database rather than on the server's default one.
                        String connn = strConn.ToString() + ";Initial Catalog=" + dataBaseInitialCatalog;
                        if (ExecuteSqlFile(fileName, connn))
                        {
                            MessageBox.Show("建库成功");
                            saveDBConn();
                        }
                        else
                        {
                            MessageBox.Show("建库文件不存在!");
                        }
                    }
                }), null);
            
            

            



        }
        /// <summary>
        /// Writes the connection in the same Key=Value; layout that FormDBSetup_Load parses. It
        /// also sets "deviceactor" to "1", then calls clearConnections and backUpConfig after the
        /// new value is stored, and finally closes the form.
        /// </summary>
        private void saveDBConn()
        {
            StringBuilder strConn = new StringBuilder();

            strConn.Append("Data Source=");
            strConn.Append(this.txtDbAddr.Text.Trim());
            strConn.Append(";");

            strConn.Append("Initial Catalog=");
            strConn.Append(this.txtDbName.Text.Trim());
            strConn.Append(";");

            strConn.Append("User ID=");
            strConn.Append(this.txtDbUser.Text.Trim());
            strConn.Append(";");

            strConn.Append("Password=");
            strConn.Append(this.txtDbPassword.Text.Trim());
            strConn.Append(";");

            JavaScriptInterop.Instance.setLocalSettings("deviceactor", "1");
            JavaScriptInterop.Instance.setLocalSettings("dbconnection", strConn.ToString());
            JavaScriptInterop.Instance.clearConnections();
            JavaScriptInterop.Instance.backUpConfig();
            this.Close();
        }

        #region 建库方法
        /// <summary>
        /// Runs a single statement on its own connection. Any exception is swallowed and turned
        /// into a false return, and the connection is closed in every case.
        /// </summary>
        private bool ExecuteSql(String connString, String sql)
        {
            bool flag = false;
            SqlConnection conn = null;
            try
            {
                conn = new SqlConnection(connString);
                conn.Open();
                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.ExecuteNonQuery();
                flag = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (!object.Equals(conn, null)) conn.Close();
            }
            return flag;
        }

        /// <summary>
        /// Splits the script into batches at lines that are exactly "GO". A missing file or a read
        /// error returns false before anything runs.
        /// </summary>
        private bool ExecuteSqlFile(string varFileName, string Conn)
        {
            if (!File.Exists(varFileName))
            {
                return false;
            }
            StreamReader sr = null;
            ArrayList arrSql = new ArrayList();
            try
            {
                sr = File.OpenText(varFileName);
                string sql = "";
                string stry = "";
                while (sr.Peek() > -1)
                {
                    stry = sr.ReadLine();
                    // Blank lines are dropped. A line such as "go" or " GO" is not treated as a
                    // separator and is kept as SQL.
                    if (stry == "")
                    {
                        continue;
                    }
                    else if (stry != "GO")
                    {
                        // Each kept line is followed by CRLF. For example, "CREATE TABLE t (", "id
                        // int)" and "GO" produce the one batch "CREATE TABLE t (\r\nid int)\r\n".
                        sql = sql + stry;
                        sql += "\r\n";
                    }
                    else
                    {
                        // A batch is stored only when a GO line is reached, so any text after the
                        // last GO is never added to the list.
                        arrSql.Add(sql);
                        sql = "";
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("CreateDatabaseOperation ExecuteSqlFile():\r\n" + ex.ToString());
                return false;
            }
            finally
            {
                if (!object.Equals(null, sr)) sr.Close();
            }
            return this.ExecuteCommand(arrSql, Conn);
        }

        /// <summary>
        /// Runs every batch on one command inside one transaction. The method returns true only
        /// after Commit, and an empty list commits nothing and also returns true.
        /// </summary>
        private bool ExecuteCommand(ArrayList varSqlList, string conn)
        {
            bool flag = false;
            SqlConnection sqlConn = null;
            try
            {
                sqlConn = new SqlConnection(conn);
                sqlConn.Open();
                SqlTransaction sqlTran = sqlConn.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = sqlConn;
                cmd.Transaction = sqlTran;
                foreach (String strsql in varSqlList)
                {
                    cmd.CommandText = strsql;
                    // The first batch that throws leaves the loop before Commit. The error is
                    // logged and the method returns false.
                    cmd.ExecuteNonQuery();
                }
                sqlTran.Commit();
                flag = true;
            }
            catch (Exception ex)
            {
                Log.WriteLog("CreateDatabase ExecuteCommand():\r\n" + ex.ToString());
            }
            finally
            {
                if (!object.Equals(null, sqlConn)) sqlConn.Close();
            }
            return flag;
        }
        #endregion

        private void keyBoardButton1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Draws a rectangle in the grey colour over the whole form, then one in the background
        /// colour inset by pad on every side, making it Width-10 by Height-10. A line at y=60
        /// separates the title area.
        /// </summary>
        private void FormDBSetup_Paint(object sender, PaintEventArgs e)
        {
            int pad = 5;
            Pen p = new Pen(Color.FromArgb(136, 136, 136), 5);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(136, 136, 136), 0, 0, this.Width + 1, this.Height + 1, 8);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(244, 245, 249), pad, pad, this.Width - 2 * pad, this.Height - 2 * pad, 8);
            p = new Pen(Color.FromArgb(200, 201, 202), 1);
            p.Color = Color.FromArgb(218, 219, 219);
            e.Graphics.DrawLine(p, pad + 1, 60, this.Width - pad - 1, 60);
            p.Dispose();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.txtDbAddr = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtDbUser = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDbPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtDbName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnSetupDb = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.btnSaveDb = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.btnCancel = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.btnTestDb = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.lableTitle = new System.Windows.Forms.Label();
            this.keyBoardButton1 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.SuspendLayout();
            // 
            // txtDbAddr
            // 
            this.txtDbAddr.Font = new System.Drawing.Font("宋体", 15F);
            this.txtDbAddr.Location = new System.Drawing.Point(139, 77);
            this.txtDbAddr.Name = "txtDbAddr";
            this.txtDbAddr.Size = new System.Drawing.Size(189, 30);
            this.txtDbAddr.TabIndex = 18;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 13F);
            this.label2.Location = new System.Drawing.Point(21, 82);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(107, 18);
            this.label2.TabIndex = 17;
            this.label2.Text = "数据库地址:";
            // 
            // txtDbUser
            // 
            this.txtDbUser.Font = new System.Drawing.Font("宋体", 15F);
            this.txtDbUser.Location = new System.Drawing.Point(139, 120);
            this.txtDbUser.Name = "txtDbUser";
            this.txtDbUser.Size = new System.Drawing.Size(189, 30);
            this.txtDbUser.TabIndex = 20;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 13F);
            this.label1.Location = new System.Drawing.Point(21, 125);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 18);
            this.label1.TabIndex = 19;
            this.label1.Text = "用户名:";
            // 
            // txtDbPassword
            // 
            this.txtDbPassword.Font = new System.Drawing.Font("宋体", 15F);
            this.txtDbPassword.Location = new System.Drawing.Point(139, 162);
            this.txtDbPassword.Name = "txtDbPassword";
            this.txtDbPassword.Size = new System.Drawing.Size(189, 30);
            this.txtDbPassword.TabIndex = 22;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 13F);
            this.label3.Location = new System.Drawing.Point(21, 167);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 18);
            this.label3.TabIndex = 21;
            this.label3.Text = "密码:";
            // 
            // txtDbName
            // 
            this.txtDbName.Font = new System.Drawing.Font("宋体", 15F);
            this.txtDbName.Location = new System.Drawing.Point(139, 204);
            this.txtDbName.Name = "txtDbName";
            this.txtDbName.Size = new System.Drawing.Size(189, 30);
            this.txtDbName.TabIndex = 24;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("宋体", 13F);
            this.label4.Location = new System.Drawing.Point(21, 209);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 18);
            this.label4.TabIndex = 23;
            this.label4.Text = "数据库名:";
            // 
            // btnSetupDb
            // 
            this.btnSetupDb.BackColor = System.Drawing.Color.Transparent;
            this.btnSetupDb.DefaultBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(127)))), ((int)(((byte)(0)))));
            this.btnSetupDb.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnSetupDb.FlatAppearance.BorderSize = 0;
            this.btnSetupDb.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSetupDb.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSetupDb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSetupDb.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnSetupDb.ForeColor = System.Drawing.Color.White;
            this.btnSetupDb.LeftBottomIsRound = false;
            this.btnSetupDb.LeftTopIsRound = false;
            this.btnSetupDb.Location = new System.Drawing.Point(21, 306);
            this.btnSetupDb.Name = "btnSetupDb";
            this.btnSetupDb.RightBottomIsRound = false;
            this.btnSetupDb.RightTopIsRound = false;
            this.btnSetupDb.Size = new System.Drawing.Size(307, 40);
            this.btnSetupDb.TabIndex = 28;
            this.btnSetupDb.Text = "➕ 新建数据库";
            this.btnSetupDb.UseVisualStyleBackColor = false;
            this.btnSetupDb.Click += new System.EventHandler(this.btnSetupDb_Click);
            // 
            // btnSaveDb
            // 
            this.btnSaveDb.BackColor = System.Drawing.Color.Transparent;
            this.btnSaveDb.DefaultBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(127)))), ((int)(((byte)(0)))));
            this.btnSaveDb.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnSaveDb.FlatAppearance.BorderSize = 0;
            this.btnSaveDb.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSaveDb.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSaveDb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveDb.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnSaveDb.ForeColor = System.Drawing.Color.White;
            this.btnSaveDb.LeftBottomIsRound = false;
            this.btnSaveDb.LeftTopIsRound = false;
            this.btnSaveDb.Location = new System.Drawing.Point(228, 258);
            this.btnSaveDb.Name = "btnSaveDb";
            this.btnSaveDb.RightBottomIsRound = false;
            this.btnSaveDb.RightTopIsRound = false;
            this.btnSaveDb.Size = new System.Drawing.Size(100, 40);
            this.btnSaveDb.TabIndex = 27;
            this.btnSaveDb.Text = "✔保存";
            this.btnSaveDb.UseVisualStyleBackColor = false;
            this.btnSaveDb.Click += new System.EventHandler(this.btnSaveDb_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.DefaultBackColor = System.Drawing.Color.Gainsboro;
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnCancel.ForeColor = System.Drawing.Color.DimGray;
            this.btnCancel.LeftBottomIsRound = false;
            this.btnCancel.LeftTopIsRound = false;
            this.btnCancel.Location = new System.Drawing.Point(125, 258);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightBottomIsRound = false;
            this.btnCancel.RightTopIsRound = false;
            this.btnCancel.Size = new System.Drawing.Size(100, 40);
            this.btnCancel.TabIndex = 26;
            this.btnCancel.Text = "X 取消";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnTestDb
            // 
            this.btnTestDb.BackColor = System.Drawing.Color.Transparent;
            this.btnTestDb.DefaultBackColor = System.Drawing.Color.Gainsboro;
            this.btnTestDb.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnTestDb.FlatAppearance.BorderSize = 0;
            this.btnTestDb.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnTestDb.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnTestDb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTestDb.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnTestDb.ForeColor = System.Drawing.Color.DimGray;
            this.btnTestDb.LeftBottomIsRound = false;
            this.btnTestDb.LeftTopIsRound = false;
            this.btnTestDb.Location = new System.Drawing.Point(21, 258);
            this.btnTestDb.Name = "btnTestDb";
            this.btnTestDb.RightBottomIsRound = false;
            this.btnTestDb.RightTopIsRound = false;
            this.btnTestDb.Size = new System.Drawing.Size(100, 40);
            this.btnTestDb.TabIndex = 25;
            this.btnTestDb.Text = "测试连接";
            this.btnTestDb.UseVisualStyleBackColor = false;
            this.btnTestDb.Click += new System.EventHandler(this.btnTestDb_Click);
            // 
            // lableTitle
            // 
            this.lableTitle.AutoSize = true;
            this.lableTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.lableTitle.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.lableTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.lableTitle.Location = new System.Drawing.Point(11, 18);
            this.lableTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lableTitle.Name = "lableTitle";
            this.lableTitle.Size = new System.Drawing.Size(107, 25);
            this.lableTitle.TabIndex = 29;
            this.lableTitle.Text = "数据库设置";
            // 
            // keyBoardButton1
            // 
            this.keyBoardButton1.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardButton1.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.keyBoardButton1.FlatAppearance.BorderSize = 0;
            this.keyBoardButton1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardButton1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardButton1.fontBrush = System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(179)))), ((int)(((byte)(180)))));
            this.keyBoardButton1.fontSize = 24;
            this.keyBoardButton1.IsRound = true;
            this.keyBoardButton1.IsUpper = false;
            this.keyBoardButton1.KeyName = "╳";
            this.keyBoardButton1.KeyUID = null;
            this.keyBoardButton1.Location = new System.Drawing.Point(293, 12);
            this.keyBoardButton1.MoveBrush = System.Drawing.Color.Empty;
            this.keyBoardButton1.Name = "keyBoardButton1";
            this.keyBoardButton1.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardButton1.Size = new System.Drawing.Size(35, 35);
            this.keyBoardButton1.StrIcon = null;
            this.keyBoardButton1.TabIndex = 30;
            this.keyBoardButton1.Text = "payButton1";
            this.keyBoardButton1.TiDanCount = 0;
            this.keyBoardButton1.UseVisualStyleBackColor = false;
            this.keyBoardButton1.Click += new System.EventHandler(this.keyBoardButton1_Click);
            // 
            // FormDBSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(346, 365);
            this.Controls.Add(this.keyBoardButton1);
            this.Controls.Add(this.lableTitle);
            this.Controls.Add(this.btnSetupDb);
            this.Controls.Add(this.btnSaveDb);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnTestDb);
            this.Controls.Add(this.txtDbName);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtDbPassword);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtDbUser);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtDbAddr);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDBSetup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "数据库设置";
            this.Load += new System.EventHandler(this.FormDBSetup_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormDBSetup_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
