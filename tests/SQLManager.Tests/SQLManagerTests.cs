/*
 * Tests drive the Form1 database browser through its private fields and event handlers, found by
 * reflection, against a fresh CanYin.db. The constructor deletes the previous database, lets
 * ConnectionManager.Init create it and seeds three BaseDish rows. Exec reads the database directly
 * to check results. LogIn and OnDialog answer the modal dialogs the form opens from inside their
 * message loops. OpenTable goes through the tree just as a double-click does.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SQLManager;
using Xunit;

// The program reads AlsaTec.exe.Config (001's shipped one, copied to the output) and the CanYin.db
// that 001's SqlLiteHelper.GetConnection() creates beside itself (Application.StartupPath).
public class SQLManagerTests
{
    static readonly string Dir = Application.StartupPath;

    public SQLManagerTests()
    {
        // Commands the program leaves undisposed keep the last test's database open until they are
        // collected; only then can it go.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        foreach (string f in Directory.GetFiles(Dir, "CanYin.db*")) File.Delete(f);
        // Init must run before the inserts so that the tables exist in the new database.
        ConnectionManager.Init();
        string insert = "INSERT INTO BaseDish (UID, DishName, DishCode, IsEnable, SalePrice, CostMoney, WebPrice, StoreID, AddTime, UpdateTime)"
            + " VALUES (@p0, @p1, @p2, @p3, @p4, 0, 0, 1, @p5, @p5)";
        Exec(insert, "u1", "beef", "p1", true, 100.0, new DateTime(2024, 1, 1, 10, 0, 0));
        Exec(insert, "u2", "chicken", "p2", true, 90.5, new DateTime(2024, 1, 2, 10, 0, 0));
        // The disabled row's name holds a quote, which the filter test needs escaped.
        Exec(insert, "u3", "chef's soup", "p3", false, 80.0, new DateTime(2024, 1, 3, 10, 0, 0));
    }

    static DataTable Exec(string sql, params object[] values)
    {
        using (SQLiteConnection conn = AlsaTec.SqlLiteHelper.GetConnection())
        {
            var cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            // Values bind in order to @p0, @p1, ..., so the insert reuses @p5 for both time
            // columns.
            for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
            var table = new DataTable();
            // Loading a reader also works for statements that return no rows, so one helper serves
            // for inserts and queries.
            table.Load(cmd.ExecuteReader());
            return table;
        }
    }

    static object Call(object o, string method, params object[] args)
    {
        // Only private instance members are found, so a public or static name here gives null and
        // fails.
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
        // A modal dialog runs its own message loop, which still fires this timer, so the action
        // runs while ShowDialog is waiting.
        timer.Tick += (s, e) =>
        {
            T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
            if (f == null) return;
            // Stopping before acting makes the action run once, even if the dialog stays open
            // across later ticks.
            timer.Stop();
            act(f);
        };
        timer.Start();
    }

    static Form1 LogIn()
    {
        // Showing Form1 brings up the login dialog; it must be armed first, or Show would block on
        // it.
        OnDialog<LoginForm>(f => f.AcceptButton.PerformClick());
        var form = new Form1();
        form.Show();
        return form;
    }

    static SqlTableControl OpenTable(Form1 form, string table)
    {
        var tree = Field<TreeView>(form, "treeView1");
        // Tables are the children of the single root node, matched by exact text.
        tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == table);
        Call(form, "treeView1_DoubleClick", form, EventArgs.Empty);
        // The double-click opens a tab for the table, which this returns.
        return (SqlTableControl)Call(form, "GetCurrentSqlTable");
    }

    [Fact]
    public void Login_lists_the_tables_under_the_database()
    {
        using (var form = LogIn())
        {
            TreeNode root = Field<TreeView>(form, "treeView1").Nodes[0];
            Assert.Equal("CanYin.db", root.Text);
            var tables = Exec("SELECT name FROM sqlite_master WHERE type = 'table'").Rows.Cast<DataRow>().Select(r => (string)r[0]);
            // The tree lists tables in ordinal name order.
            Assert.Equal(tables.OrderBy(t => t, StringComparer.Ordinal), root.Nodes.Cast<TreeNode>().Select(n => n.Text));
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
        // Closing happened before the tree was filled, so it stays empty.
        Assert.Empty(Field<TreeView>(form, "treeView1").Nodes);
    }

    [Fact]
    public void Opening_a_table_shows_its_first_1000_rows_with_table_tools()
    {
        // The recursive CTE inserts 1001 rows, d1 to d1001, one more than the limit, so the cap is
        // visible in the row count.
        Exec("WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < @p0) INSERT INTO UploadedDataTmp (UID) SELECT 'd' || i FROM n", 1001);
        using (var form = LogIn())
        {
            SqlTableControl ctl = OpenTable(form, "UploadedDataTmp");
            Assert.Equal("SELECT * FROM UploadedDataTmp LIMIT 1000", ctl.SqlText);
            Assert.Equal(1000, ctl.DataSource.Rows.Count);
            // A table opened from the tree starts read-only, with the table tools on.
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
            // A free query tab has no single table, so filtering is off.
            Assert.False(Field<ToolStripButton>(form, "toolStripButton筛选").Enabled);

            ctl.SqlText = "select DishName from BaseDish where IsEnable = 1 order by DishName";
            Call(form, "toolStripRun_Click", form, EventArgs.Empty);
            // u3 is disabled, so only beef and chicken match.
            Assert.Equal(new[] { "beef", "chicken" }, ctl.DataSource.Rows.Cast<DataRow>().Select(r => (string)r[0]));

            ctl.SqlText = "UPDATE BaseDish SET IsEnable = 0 WHERE SalePrice > 85";
            Call(form, "toolStripRun_Click", form, EventArgs.Empty);
            // Beef at 100 and chicken at 90.5 match, so 2 rows change; the message replaces the
            // grid's content as its first cell.
            Assert.Equal("执行成功，2行结果被影响", ctl.DataSource.Rows[0][0]);
            // SQLite returns COUNT as a 64-bit integer, hence 0L.
            Assert.Equal(0L, Exec("SELECT COUNT(*) FROM BaseDish WHERE IsEnable = 1").Rows[0][0]);
        }
    }

    [Fact]
    public void Edit_mode_writes_a_changed_row_back_to_the_table()
    {
        using (var form = LogIn())
        {
            SqlTableControl ctl = OpenTable(form, "BaseDish");
            Field<ToolStripButton>(form, "toolStripButton编辑").PerformClick();
            Assert.False(ctl.ReadOnly);

            // Setting the cell writes through at once, with no save step, and updates the row in
            // place, so the count stays 3.
            ctl.DataSource.Rows[1]["DishName"] = "duck";
            Assert.Equal("duck", Exec("SELECT DishName FROM BaseDish WHERE UID = 'u2'").Rows[0][0]);
            Assert.Equal(3L, Exec("SELECT COUNT(*) FROM BaseDish").Rows[0][0]);
        }
    }

    [Fact]
    public void Filter_builds_conditions_order_and_limit_and_shows_the_rows()
    {
        using (var form = LogIn())
        {
            SqlTableControl ctl = OpenTable(form, "BaseDish");
            OnDialog<ConditionForm>(f =>
            {
                Field<ComboBox>(f, "columns1").SelectedItem = "DishName";
                Field<ComboBox>(f, "operation1").SelectedItem = "=";
                Field<TextBox>(f, "txtCondition1").Text = "chef's soup";
                Field<ComboBox>(f, "comboAndOR2").SelectedItem = "OR";
                Field<ComboBox>(f, "columns2").SelectedItem = "SalePrice";
                Field<ComboBox>(f, "operation2").SelectedItem = ">=";
                Field<TextBox>(f, "txtCondition2").Text = "95";
                Field<ComboBox>(f, "comboAndOR3").SelectedItem = "AND";
                Field<ComboBox>(f, "columns3").SelectedItem = "DishCode";
                Field<ComboBox>(f, "operation3").SelectedItem = "包含";
                Field<TextBox>(f, "txtCondition3").Text = "p";
                Field<ComboBox>(f, "comboSort").SelectedItem = "UID";
                Field<RadioButton>(f, "radioDESC").Checked = true;
                Field<NumericUpDown>(f, "numericUpDown1").Value = 5;
                Field<Button>(f, "btnOK").PerformClick();
            });
            Call(form, "toolStripButton筛选_Click", form, EventArgs.Empty);

            // The value's quote is doubled and 包含 becomes LIKE '%p%'; the conditions are joined
            // without parentheses.
            Assert.Equal("SELECT * FROM BaseDish WHERE DishName='chef''s soup' OR SalePrice>=95 AND DishCode LIKE '%p%' ORDER BY UID DESC LIMIT 5", ctl.SqlText);
            // AND binds before OR: the soup matches by name, beef by 100 >= 95 and code p1, and
            // chicken fails at 90.5; UID DESC gives u3, u1.
            Assert.Equal(new[] { "u3", "u1" }, ctl.DataSource.Rows.Cast<DataRow>().Select(r => (string)r["UID"]));
        }
    }

    [Fact]
    public void Delete_removes_the_selected_rows_from_table_and_grid()
    {
        using (var form = LogIn())
        {
            SqlTableControl ctl = OpenTable(form, "BaseDish");
            var grid = Field<DataGridView>(ctl, "dataGridView1");
            grid.ClearSelection();
            grid.Rows[0].Selected = true;
            grid.Rows[2].Selected = true;
            Call(form, "toolStrip删除_Click", form, EventArgs.Empty);

            // Rows 0 and 2 are u1 and u3, leaving u2.
            Assert.Equal(new[] { "u2" }, Exec("SELECT UID FROM BaseDish").Rows.Cast<DataRow>().Select(r => (string)r[0]));
            Assert.Equal(1, grid.Rows.Count);
        }
    }

    [Theory]
    [InlineData("0", DatabaseType.Sqlite)]
    [InlineData("1", DatabaseType.Sqlserver)]
    [InlineData("2", DatabaseType.Sqlite)]
    public void Deviceactor_means_what_it_means_in_the_other_parts(string deviceactor, DatabaseType expected)
    {
        string config = Path.Combine(Dir, "AlsaTec.exe.Config"), shipped = File.ReadAllText(config);
        // Only the shipped "0" value is replaced, so the shipped file must contain exactly that
        // text.
        File.WriteAllText(config, shipped.Replace("\"deviceactor\" value=\"0\"", "\"deviceactor\" value=\"" + deviceactor + "\""));
        try
        {
            // Init is called again after the edit, so it reads the file at call time.
            ConnectionManager.Init();
            // Only "1" selects SQL Server; "0" and "2" both give SQLite.
            Assert.Equal(expected, ConnectionManager.DatabaseType);
        }
        finally { File.WriteAllText(config, shipped); }
    }
}
