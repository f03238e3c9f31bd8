using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SQLManager;
using Xunit;

// The program reads AlsaTec.exe.Config and CanYin.db beside itself (Application.StartupPath). Until
// 001's SqlLiteHelper.GetConnection() compiles, each test makes a small CanYin.db there itself.
public class SQLManagerTests : IDisposable
{
    static readonly string Dir = Application.StartupPath;
    static readonly string Db = Path.Combine(Dir, "CanYin.db");

    public SQLManagerTests()
    {
        WriteConfig("0");
        ConnectionManager.Init();
        if (File.Exists(Db)) File.Delete(Db);
        Exec("CREATE TABLE SysGroupUser (UID VARCHAR(50) NOT NULL UNIQUE, UserID NVARCHAR(50) NOT NULL, Password VARCHAR(1024) NOT NULL, IsEnable BOOLEAN NOT NULL, YouMian REAL NOT NULL, AddTime DATETIME NOT NULL)");
        Exec("CREATE TABLE BaseDish (UID VARCHAR(32) NOT NULL UNIQUE, DishName NVARCHAR(200) NOT NULL)");
        string insert = "INSERT INTO SysGroupUser VALUES (@uid, @user, @pwd, @enable, @youmian, @time)";
        Exec(insert, "u1", "admin", "p1", true, 100.0, new DateTime(2024, 1, 1, 10, 0, 0));
        Exec(insert, "u2", "cashier", "p2", true, 90.5, new DateTime(2024, 1, 2, 10, 0, 0));
        Exec(insert, "u3", "o'neil", "p3", false, 80.0, new DateTime(2024, 1, 3, 10, 0, 0));
        Exec("WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 1001) INSERT INTO BaseDish SELECT 'd' || i, 'dish' || i FROM n");
    }

    public void Dispose()
    {
        // Commands the program leaves undisposed keep their connection's file open until they are
        // collected; the database and its WAL files go only after that.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        foreach (string f in new[] { Db, Db + "-wal", Db + "-shm" }) File.Delete(f);
        File.Delete(Path.Combine(Dir, "AlsaTec.exe.Config"));
    }

    static void WriteConfig(string deviceactor)
    {
        File.WriteAllText(Path.Combine(Dir, "AlsaTec.exe.Config"), "<configuration><appSettings><add key=\"deviceactor\" value=\""
            + deviceactor + "\" /><add key=\"dbconnection\" value=\"Data Source=.;Initial Catalog=CanYin\" /></appSettings></configuration>");
    }

    static DataTable Exec(string sql, params object[] values)
    {
        using (var conn = new SQLiteConnection("Data Source=" + Db + ";Journal Mode=Wal"))
        {
            conn.Open();
            var cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            var names = sql.Split(' ', ',', '(', ')').Where(w => w.StartsWith("@")).ToArray();
            for (int i = 0; i < values.Length; i++)
            {
                var p = cmd.CreateParameter();
                p.ParameterName = names[i];
                p.Value = values[i];
                cmd.Parameters.Add(p);
            }
            var table = new DataTable();
            table.Load(cmd.ExecuteReader());
            return table;
        }
    }

    static object Call(object o, string method, params object[] args)
    {
        return o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
    }

    static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    /// <summary>Acts on the next shown dialog of type T from inside its modal loop.</summary>
    static void OnDialog<T>(Action<T> act) where T : Form
    {
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
            if (f == null) return;
            timer.Stop();
            act(f);
        };
        timer.Start();
    }

    static Form1 LogIn()
    {
        OnDialog<LoginForm>(f => f.AcceptButton.PerformClick());
        var form = new Form1();
        form.Show();
        return form;
    }

    static SqlTableControl OpenTable(Form1 form, string table)
    {
        var tree = Field<TreeView>(form, "treeView1");
        tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == table);
        Call(form, "treeView1_DoubleClick", form, EventArgs.Empty);
        return (SqlTableControl)Call(form, "GetCurrentSqlTable");
    }

    [Fact]
    public void Login_lists_the_tables_under_the_database()
    {
        using (var form = LogIn())
        {
            TreeNode root = Field<TreeView>(form, "treeView1").Nodes[0];
            Assert.Equal("CanYin.db", root.Text);
            Assert.Equal(new[] { "BaseDish", "SysGroupUser" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
        }
    }

    [Fact]
    public void Cancelling_the_login_closes_the_form()
    {
        OnDialog<LoginForm>(f => f.CancelButton.PerformClick());
        var form = new Form1();
        // Mono disposes a form that Load closes and then fails to show it; the form is gone either way.
        Assert.IsType<ObjectDisposedException>(Record.Exception(() => form.Show()));
        Assert.True(form.IsDisposed);
        Assert.Empty(Field<TreeView>(form, "treeView1").Nodes);
    }

    [Fact]
    public void Opening_a_table_shows_its_first_1000_rows_with_table_tools()
    {
        using (var form = LogIn())
        {
            SqlTableControl ctl = OpenTable(form, "BaseDish");
            Assert.Equal("SELECT * FROM BaseDish LIMIT 1000", ctl.SqlText);
            Assert.Equal(1000, ctl.DataSource.Rows.Count);
            Assert.True(ctl.ReadOnly);
            Assert.True(Field<ToolStripButton>(form, "toolStrip删除").Enabled);
        }
    }

    [Fact]
    public void Run_shows_a_select_and_the_count_of_changed_rows()
    {
        using (var form = LogIn())
        {
            Call(form, "toolStrip新建查询_Click", form, EventArgs.Empty);
            SqlTableControl ctl = (SqlTableControl)Call(form, "GetCurrentSqlTable");
            Assert.False(Field<ToolStripButton>(form, "toolStripButton筛选").Enabled);

            ctl.SqlText = "select UserID from SysGroupUser where IsEnable = 1 order by UserID";
            Call(form, "toolStripRun_Click", form, EventArgs.Empty);
            Assert.Equal(new[] { "admin", "cashier" }, ctl.DataSource.Rows.Cast<DataRow>().Select(r => (string)r[0]));

            ctl.SqlText = "UPDATE SysGroupUser SET IsEnable = 0 WHERE YouMian > 85";
            Call(form, "toolStripRun_Click", form, EventArgs.Empty);
            Assert.Equal("执行成功，2行结果被影响", ctl.DataSource.Rows[0][0]);
            Assert.Equal(0L, Exec("SELECT COUNT(*) FROM SysGroupUser WHERE IsEnable = 1").Rows[0][0]);
        }
    }

    [Fact]
    public void Edit_mode_writes_a_changed_row_back_to_the_table()
    {
        using (var form = LogIn())
        {
            SqlTableControl ctl = OpenTable(form, "SysGroupUser");
            Field<ToolStripButton>(form, "toolStripButton编辑").PerformClick();
            Assert.False(ctl.ReadOnly);

            ctl.DataSource.Rows[1]["UserID"] = "boss";
            Assert.Equal("boss", Exec("SELECT UserID FROM SysGroupUser WHERE UID = 'u2'").Rows[0][0]);
            Assert.Equal(3L, Exec("SELECT COUNT(*) FROM SysGroupUser").Rows[0][0]);
        }
    }

    [Fact]
    public void Filter_builds_conditions_order_and_limit_and_shows_the_rows()
    {
        using (var form = LogIn())
        {
            SqlTableControl ctl = OpenTable(form, "SysGroupUser");
            OnDialog<ConditionForm>(f =>
            {
                Field<ComboBox>(f, "columns1").SelectedItem = "UserID";
                Field<ComboBox>(f, "operation1").SelectedItem = "=";
                Field<TextBox>(f, "txtCondition1").Text = "o'neil";
                Field<ComboBox>(f, "comboAndOR2").SelectedItem = "OR";
                Field<ComboBox>(f, "columns2").SelectedItem = "YouMian";
                Field<ComboBox>(f, "operation2").SelectedItem = ">=";
                Field<TextBox>(f, "txtCondition2").Text = "95";
                Field<ComboBox>(f, "comboAndOR3").SelectedItem = "AND";
                Field<ComboBox>(f, "columns3").SelectedItem = "Password";
                Field<ComboBox>(f, "operation3").SelectedItem = "包含";
                Field<TextBox>(f, "txtCondition3").Text = "p";
                Field<ComboBox>(f, "comboSort").SelectedItem = "UID";
                Field<RadioButton>(f, "radioDESC").Checked = true;
                Field<NumericUpDown>(f, "numericUpDown1").Value = 5;
                Field<Button>(f, "btnOK").PerformClick();
            });
            Call(form, "toolStripButton筛选_Click", form, EventArgs.Empty);

            Assert.Equal("SELECT * FROM SysGroupUser WHERE UserID='o''neil' OR YouMian>=95 AND Password LIKE '%p%' ORDER BY UID DESC LIMIT 5", ctl.SqlText);
            Assert.Equal(new[] { "u3", "u1" }, ctl.DataSource.Rows.Cast<DataRow>().Select(r => (string)r["UID"]));
        }
    }

    [Fact]
    public void Delete_removes_the_selected_rows_from_table_and_grid()
    {
        using (var form = LogIn())
        {
            SqlTableControl ctl = OpenTable(form, "SysGroupUser");
            var grid = Field<DataGridView>(ctl, "dataGridView1");
            grid.ClearSelection();
            grid.Rows[0].Selected = true;
            grid.Rows[2].Selected = true;
            Call(form, "toolStrip删除_Click", form, EventArgs.Empty);

            Assert.Equal(new[] { "u2" }, Exec("SELECT UID FROM SysGroupUser").Rows.Cast<DataRow>().Select(r => (string)r[0]));
            Assert.Equal(1, grid.Rows.Count);
        }
    }

    [Theory]
    [InlineData("0", DatabaseType.Sqlite)]
    [InlineData("1", DatabaseType.Sqlserver)]
    [InlineData("2", DatabaseType.Sqlite)]
    public void Deviceactor_means_what_it_means_in_the_other_parts(string deviceactor, DatabaseType expected)
    {
        WriteConfig(deviceactor);
        ConnectionManager.Init();
        Assert.Equal(expected, ConnectionManager.DatabaseType);
    }
}
