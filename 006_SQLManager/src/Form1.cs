/*
 * Main window of a database browser. A login dialog sets up ConnectionManager first; the form then
 * lists the database's tables in a tree. Each double-clicked table or new query opens a tab
 * holding a SqlTableControl named "sqlCtl". The toolbar handlers find that control through
 * GetCurrentSqlTable and run its SQL over a fresh ConnectionManager connection, showing SELECT
 * results as a DataTable and other statements as an affected-row count. For a SQL Server whose
 * data source points at this machine, it also polls the Windows service state with a timer and
 * offers start/stop and changing the sa password.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace SQLManager
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
            // With cross-thread checks off, WinForms no longer throws InvalidOperationException
            // when a control is touched from a thread other than the one that created it.
            Control.CheckForIllegalCrossThreadCalls = false;
        }

        /// <summary>
        /// Tree node for the database itself. Table nodes are its children, and
        /// treeView1_DoubleClick compares the selection against it so the root opens no tab.
        /// </summary>
        TreeNode rootNode;

        private void Form1_Load(object sender, EventArgs e)
        {
            LoginForm loginForm = new LoginForm();
            // Nothing else in the form runs until the login dialog returns OK, since
            // ConnectionManager's connection string and database type come from it.
            DialogResult dr = loginForm.ShowDialog(this);
            if (dr != DialogResult.OK)
            {
                this.Close();
                return;
            }
            if (ConnectionManager.DatabaseType == DatabaseType.Sqlserver)
            {
                SqlConnection sc = new System.Data.SqlClient.SqlConnection(ConnectionManager.ConnectionString);
                if (sc.DataSource.StartsWith(".") || sc.DataSource.StartsWith("127.0.0.1") || sc.DataSource.StartsWith(GetLocalIP()))
                {
                    this.toolStripDBStatus.Visible = true;
                    this.toolStrip修改密码.Visible = true;
                    // Called once before the timer starts so the status button is right at once
                    // instead of only after the first 5000 ms tick.
                    CheckDBStatus();
                    this.timer1.Start();
                }
            }

            using (IDbConnection conn = ConnectionManager.GetConnection())
            {
                try
                {
                    conn.Open();
                    // SQLite roots get a fixed file-name label. Other databases use the name
                    // reported by the open connection.
                    if (ConnectionManager.DatabaseType == DatabaseType.Sqlite)
                        this.rootNode = this.treeView1.Nodes.Add("CanYin.db");
                    else
                        this.rootNode = this.treeView1.Nodes.Add(conn.Database);
                    this.rootNode.ImageIndex = 0;
                    IDbCommand cmd = conn.CreateCommand();
                    // Column 0 of each row from SelectAllTableSql is read as a table name, and
                    // each name becomes a child node with image index 1 ("table.png" in
                    // imageList1).
                    cmd.CommandText = ConnectionManager.SelectAllTableSql;
                    IDataReader dr2 = cmd.ExecuteReader();
                    while (dr2.Read())
                    {
                        string tableName = dr2.GetString(0);
                        TreeNode tableNode = this.rootNode.Nodes.Add(tableName);
                        tableNode.ImageIndex = 1;
                        tableNode.SelectedImageIndex = 1;
                    }
                    dr2.Close();
                }
                catch (System.Exception ex)
                {
                    // On failure the form stays open with whatever nodes were added before the
                    // error.
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void treeView1_DoubleClick(object sender, EventArgs e)
        {
            if (this.treeView1.SelectedNode == this.rootNode)
            {
                return;
            }
            // Table names go straight into the SQL text below and into the tab caption.
            string tableName = this.treeView1.SelectedNode.Text;
            TabPage newTab = new TabPage(tableName);
            newTab.ToolTipText = "双击关闭";

            string selectSql;
            // Both forms cap the result at 1000 rows. For a node "Orders" on SQL Server this
            // builds "SELECT TOP 1000 * FROM Orders".
            if (ConnectionManager.DatabaseType == DatabaseType.Sqlite)
                selectSql = "SELECT * FROM " + tableName + " LIMIT 1000";
            else
                selectSql = "SELECT TOP 1000 * FROM " + tableName;
            SqlTableControl sqlCtl =
                new SqlTableControl(tableName);
            // GetCurrentSqlTable finds the control by this exact name, so every tab's control must
            // carry it for the toolbar buttons to work.
            sqlCtl.Name = "sqlCtl";
            sqlCtl.SqlText = selectSql;
            sqlCtl.Dock = DockStyle.Fill;
            sqlCtl.IsSingleTable = true;
            newTab.Controls.Add(sqlCtl);

            using (IDbConnection conn = ConnectionManager.GetConnection())
            {
                try
                {
                    conn.Open();
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.CommandText = selectSql;
                    
                    DataSet ds = new DataSet();
                    IDataAdapter sda = ConnectionManager.CreateDataAdapter(cmd);
                    // Only the first table of the filled DataSet is shown.
                    sda.Fill(ds);
                    sqlCtl.DataSource = ds.Tables[0];
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            // The tab is added even when the query failed, leaving an empty grid whose SQL can
            // still be run again.
            this.tabControl1.TabPages.Add(newTab);
            this.tabControl1.SelectedTab = newTab;
            // Table tabs are single-table, so edit, filter and delete become available along with
            // run.
            this.toolStripButton编辑.Enabled = sqlCtl.IsSingleTable;
            this.toolStripButton筛选.Enabled = sqlCtl.IsSingleTable;
            this.toolStrip删除.Enabled = sqlCtl.IsSingleTable;
            this.toolStripRun.Enabled = true;
        }

        private void tabControl1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click anywhere on the tab strip closes the currently selected tab, not
            // necessarily the one under the mouse.
            this.tabControl1.TabPages.RemoveAt(this.tabControl1.SelectedIndex);
        }

        private void toolStripRun_Click(object sender, EventArgs e)
        {
            SqlTableControl sqlCtl = GetCurrentSqlTable();
            if (sqlCtl == null) return;
            string sql = sqlCtl.SqlText;
            using (IDbConnection conn = ConnectionManager.GetConnection())
            {
                try
                {
                    conn.Open();
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.CommandText = sql;
                    // Classification goes by prefix only: text beginning with "SELECT" in any case
                    // is filled into a grid. Anything else, such as an UPDATE, goes through
                    // ExecuteNonQuery.
                    if (sql.StartsWith("SELECT", StringComparison.CurrentCultureIgnoreCase))
                    {
                        DataSet ds = new DataSet();
                        IDataAdapter sda = ConnectionManager.CreateDataAdapter(cmd);
                        sda.Fill(ds);
                        sqlCtl.DataSource = ds.Tables[0];
                    }
                    else
                    {
                        // The statement is logged before it runs, so a failing statement is logged
                        // too.
                        Log.WriteLog(sql);
                        int cnt = cmd.ExecuteNonQuery();
                        // The count is shown as a one-column, one-row table. For example, 3
                        // affected rows shows "执行成功，3行结果被影响".
                        DataTable tb = new DataTable();
                        tb.Columns.Add("执行结果", typeof(string));
                        DataRow row = tb.NewRow();
                        row[0] = "执行成功，" + cnt.ToString() + "行结果被影响";
                        tb.Rows.Add(row);
                        sqlCtl.DataSource = tb;
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void toolStrip关闭_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Returns null only when no tab is selected. Otherwise it searches just the tab's direct
        /// children for "sqlCtl" and takes the first match, so every tab is expected to hold one.
        /// </summary>
        private SqlTableControl GetCurrentSqlTable()
        {
            if (!object.Equals(this.tabControl1.SelectedTab, null))
                return this.tabControl1.SelectedTab.Controls.Find("sqlCtl", false)[0] as SqlTableControl;
            else
                return null;
        }

        private void toolStripButton编辑_Click(object sender, EventArgs e)
        {
            SqlTableControl sqlCtl = GetCurrentSqlTable();
            if (sqlCtl == null) return;
            // CheckOnClick has already flipped Checked when Click fires, so a checked button means
            // the grid is editable.
            sqlCtl.ReadOnly = !this.toolStripButton编辑.Checked;
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            SqlTableControl sqlCtl = GetCurrentSqlTable();
            if (sqlCtl == null)
            {
                // With no tab left, all four result-dependent buttons are disabled together.
                this.toolStripButton筛选.Enabled =
                this.toolStripButton编辑.Enabled =
                this.toolStrip删除.Enabled =
                this.toolStripRun.Enabled = false;
                return;
            }
            // The edit toggle is reloaded from each tab's own ReadOnly state, so switching tabs
            // never carries one tab's edit mode to another.
            this.toolStripButton编辑.Checked = !sqlCtl.ReadOnly;
            this.toolStripButton编辑.Enabled = sqlCtl.IsSingleTable;
            this.toolStripButton筛选.Enabled = sqlCtl.IsSingleTable;
            this.toolStrip删除.Enabled = sqlCtl.IsSingleTable;
            this.toolStripRun.Enabled = true;
        }

        private void toolStripButton筛选_Click(object sender, EventArgs e)
        {
            SqlTableControl sqlCtl = GetCurrentSqlTable();
            if (sqlCtl == null) return;
            if (!sqlCtl.IsSingleTable) return;
            string tableName = sqlCtl.TableName;
            ConditionForm f = new ConditionForm(tableName);
            DialogResult dr = f.ShowDialog(this);
            // Any result other than Cancel proceeds. The built query is read from ConditionForm's
            // static SQL property, and an empty one stops here.
            if (dr == DialogResult.Cancel) return;
            string sql = ConditionForm.SQL;
            if (string.IsNullOrEmpty(sql)) return;
            // SqlText is replaced before running, so a later Run re-executes the filtered query.
            sqlCtl.SqlText = sql;
            using (IDbConnection conn = ConnectionManager.GetConnection())
            {
                try
                {
                    conn.Open();
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.CommandText = sql;

                    DataSet ds = new DataSet();
                    IDataAdapter sda = ConnectionManager.CreateDataAdapter(cmd);
                    sda.Fill(ds);
                    sqlCtl.DataSource = ds.Tables[0];
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void toolStrip新建查询_Click(object sender, EventArgs e)
        {
            TabPage newTab = new TabPage("新建查询");
            newTab.ToolTipText = "双击关闭";
            SqlTableControl sqlCtl = new SqlTableControl("新建查询");
            sqlCtl.Name = "sqlCtl";
            sqlCtl.Dock = DockStyle.Fill;
            // A free query is not tied to one table, so edit, filter and delete stay disabled
            // while run is enabled. SqlText starts unset for the user to type.
            sqlCtl.IsSingleTable = false;
            newTab.Controls.Add(sqlCtl);
            this.tabControl1.TabPages.Add(newTab);
            this.tabControl1.SelectedTab = newTab;
            this.toolStripButton编辑.Enabled = sqlCtl.IsSingleTable;
            this.toolStripButton筛选.Enabled = sqlCtl.IsSingleTable;
            this.toolStrip删除.Enabled = sqlCtl.IsSingleTable;
            this.toolStripRun.Enabled = true;
        }

        private void toolStrip删除_Click(object sender, EventArgs e)
        {
            SqlTableControl sqlCtl = GetCurrentSqlTable();
            if (sqlCtl == null) return;
            // Deletion itself, including any confirmation, is left to the control.
            sqlCtl.DeleteSelectedRecord();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            CheckDBStatus();
        }

        void CheckDBStatus()
        {
            // Every ServiceController obtained here is closed at the end of the check.
            ServiceController sc = GetServiceController();
            if (object.Equals(sc, null)) return;
            // Any status other than Running, including pending states, is shown as stopped. The
            // Tag strings are what toolStripDBStatus_Click reads to decide between stop and start.
            if (sc.Status == ServiceControllerStatus.Running)
            {
                this.toolStripDBStatus.Image = Properties.Resources.dbrunning;
                this.toolStripDBStatus.Text = "服务正在运行";
                this.toolStripDBStatus.Tag = "running";
            }
            else
            {
                this.toolStripDBStatus.Image = Properties.Resources.dbstopped;
                this.toolStripDBStatus.Text = "服务已停止";
                this.toolStripDBStatus.Tag = "stopped";
            }
            sc.Close();
        }

        /// <summary>
        /// Returns the first IPv4 address DNS lists for this host name, falling back to the
        /// loopback address when there is none.
        /// </summary>
        string GetLocalIP()
        {
            IPHostEntry hostEntry = Dns.GetHostEntry(Dns.GetHostName());
            for (int i = 0; i < hostEntry.AddressList.Length; i++)
            {
                if (hostEntry.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                {
                    return hostEntry.AddressList[i].ToString();
                }
            }
            return "127.0.0.1";
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        /// <summary>
        /// A data source ending in "\SQLExpress" (any case) maps to the named-instance service
        /// "MSSQL$SQLEXPRESS"; any other maps to the default "MSSQLSERVER". For example,
        /// ".\sqlexpress" yields "MSSQL$SQLEXPRESS". The caller must Close the returned controller.
        /// </summary>
        private ServiceController GetServiceController()
        {
            ServiceController sc;
            SqlConnection sc2 = new SqlConnection(ConnectionManager.ConnectionString);
            if (sc2.DataSource.EndsWith(@"\SQLExpress", StringComparison.CurrentCultureIgnoreCase))
                sc = new ServiceController("MSSQL$SQLEXPRESS");
            else
                sc = new ServiceController("MSSQLSERVER");
            return sc;
        }

        private void toolStripDBStatus_Click(object sender, EventArgs e)
        {
            // The direction comes from the Tag set by the last CheckDBStatus. Start and Stop
            // return without waiting, so the button updates on a later timer tick.
            bool running = "running".Equals(this.toolStripDBStatus.Tag);
            string msg;
            MessageBoxIcon icon;
            if (running)
            {
                msg = "你确定要停止数据库服务？\r\n停止数据库服务将导致系统错误！";
                icon = MessageBoxIcon.Exclamation;
            }
            else
            {
                msg = "你确定要启动数据库服务？";
                icon = MessageBoxIcon.Asterisk;
            }
            DialogResult dr = MessageBox.Show(msg, "提示", MessageBoxButtons.YesNo, icon);
            if (dr == DialogResult.Yes)
            {
                ServiceController sc = GetServiceController();
                // The action is logged before it is attempted, so failed attempts are logged as
                // well.
                Log.WriteLog((running ? "停止" : "启动") + "服务");
                try
                {
                    if (running)
                        sc.Stop();
                    else
                        sc.Start();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (sc != null)
                        sc.Close();
                }
            }
        }

        private void toolStrip修改密码_Click(object sender, EventArgs e)
        {
            ChangePasswordForm f = new ChangePasswordForm(); ;
            DialogResult dr = f.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                string pwd = ChangePasswordForm.Password;
                try
                {
                    SqlConnection sc = new SqlConnection(ConnectionManager.ConnectionString);
                    string connStr;
                    // Connects to master on the local instance with Windows authentication,
                    // choosing the named or default instance by the same "\SQLExpress" suffix rule
                    // as GetServiceController.
                    if (sc.DataSource.EndsWith(@"\SQLExpress", StringComparison.CurrentCultureIgnoreCase))
                        connStr = @"Data Source=.\SQLExpress;Initial Catalog=master;Integrated Security=True";
                    else
                        connStr = @"Data Source=.;Initial Catalog=master;Integrated Security=True";

                    using (IDbConnection conn = new SqlConnection(connStr))
                    {
                        conn.Open();

                        IDbCommand cmd = conn.CreateCommand();
                        // Single quotes are doubled so the password stays one T-SQL literal. For
                        // example, ab'c becomes 'ab''c', and a null password becomes ''.
                        cmd.CommandText = "ALTER LOGIN sa WITH PASSWORD = '" + (pwd ?? "").Replace("'", "''") + "'";
                        cmd.ExecuteNonQuery();
                    }
                    dr = MessageBox.Show("密码修改成功！\r\n你可能需要要重新配置软件的数据库登录密码。\r\n是否现在帮你自动修改软件的数据库登录密码？", "修改密码", MessageBoxButtons.YesNo);
                    if (dr == DialogResult.Yes)
                    {
                        // Keeps the current server and database but switches to the sa login with
                        // the new password.
                        string newConnStr = "Data Source=" + sc.DataSource + ";Initial Catalog=" + sc.Database + ";User ID=sa;Password=" + pwd + ";Connect Timeout=30;";
                        ConnectionManager.ConnectionString = newConnStr;
                        // The config file in the startup folder is updated only if it exists;
                        // otherwise only the in-memory connection string changes. Its appSettings
                        // entry with key "dbconnection" receives the new string.
                        string cfgFile = Application.StartupPath + "\\AlsaTec.exe.Config";
                        if (System.IO.File.Exists(cfgFile))
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.Load(cfgFile);
                            XmlElement root = doc.DocumentElement;
                            XmlNode appSettings = root.SelectSingleNode("appSettings");
                            XmlNode connNode = appSettings.SelectSingleNode("add[@key='dbconnection']");
                            connNode.Attributes["value"].Value = newConnStr;
                            doc.Save(cfgFile);
                        }
                        MessageBox.Show("修改成功!请退出系统后重新登录！");
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
    }
}
