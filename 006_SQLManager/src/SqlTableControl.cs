/*
 * Shows a SQL text box above a result grid and keeps the grid's DataTable in step with the
 * database table named by TableName. Setting DataSource hooks the table's RowChanged event. When
 * an edit on a single-table tab is committed, an UPDATE is built from every column, and
 * DeleteSelectedRecord sends one DELETE per selected row. Both find the database row by matching
 * every column against the row's original values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace SQLManager
{
    /// <summary>
    /// One tab's content: the SQL text above and its result grid below. On a single-table tab the
    /// grid can be made editable; a changed row is written back to TableName when the edit of the
    /// row ends, and DeleteSelectedRecord deletes the selected rows from it.
    /// </summary>
    public class SqlTableControl : UserControl
    {
        private TextBox txtSql;
        private DataGridView dataGridView1;
        private DataTable dataSource;

        public string TableName { get; set; }
        /// <summary>
        /// Must be set to true by the owner before edits are written back; otherwise changes stay
        /// only in the DataTable.
        /// </summary>
        public bool IsSingleTable { get; set; }

        public SqlTableControl(string tableName)
        {
            this.TableName = tableName;
            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            this.txtSql = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both };
            this.dataGridView1 = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            split.Panel1.Controls.Add(this.txtSql);
            split.Panel2.Controls.Add(this.dataGridView1);
            this.Controls.Add(split);
        }

        public string SqlText
        {
            get { return this.txtSql.Text; }
            set { this.txtSql.Text = value; }
        }

        public bool ReadOnly
        {
            get { return this.dataGridView1.ReadOnly; }
            set { this.dataGridView1.ReadOnly = value; }
        }

        public DataTable DataSource
        {
            get { return this.dataSource; }
            set
            {
                // The old handler is removed first so a replaced table no longer sends updates; a
                // null value throws at the subscription below.
                if (this.dataSource != null)
                    this.dataSource.RowChanged -= new DataRowChangeEventHandler(dataSource_RowChanged);
                this.dataSource = value;
                this.dataSource.RowChanged += new DataRowChangeEventHandler(dataSource_RowChanged);
                this.dataGridView1.DataSource = value;
            }
        }

        /// <summary>
        /// Deletes each selected row from the table and then from the grid.
        /// </summary>
        public void DeleteSelectedRecord()
        {
            List<DataRow> rows = new List<DataRow>();
            foreach (DataGridViewRow gridRow in this.dataGridView1.SelectedRows)
            {
                DataRowView view = gridRow.DataBoundItem as DataRowView;
                if (view != null) rows.Add(view.Row);
            }
            // One connection serves all the deletes; an error stops the loop at the failing row
            // and shows its message, and rows deleted before it stay deleted.
            using (IDbConnection conn = ConnectionManager.GetConnection())
            {
                try
                {
                    conn.Open();
                    foreach (DataRow row in rows)
                    {
                        // Each row gets a fresh command, so parameter names restart at @p0.
                        ExecuteForRow(conn.CreateCommand(), "DELETE FROM " + this.TableName, row);
                        // Delete raises RowChanged with the Delete action, which the handler
                        // ignores; AcceptChanges then removes the row from the table, and so from
                        // the grid.
                        row.Delete();
                        row.AcceptChanges();
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void dataSource_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            // Only committed edits go on: the Delete action from DeleteSelectedRecord and the
            // Commit action from AcceptChanges return here, so no second statement is sent.
            if (e.Action != DataRowAction.Change || !this.IsSingleTable) return;
            using (IDbConnection conn = ConnectionManager.GetConnection())
            {
                try
                {
                    conn.Open();
                    IDbCommand cmd = conn.CreateCommand();
                    string set = "";
                    // SET lists every column with its current value and numbers the parameters as
                    // it goes: with columns A and B this gives A=@p0,B=@p1, and ExecuteForRow then
                    // adds WHERE A=@p2 AND B=@p3.
                    foreach (DataColumn col in e.Row.Table.Columns)
                        set += (set.Length == 0 ? "" : ",") + col.ColumnName + "=" + AddParameter(cmd, e.Row[col]);
                    ExecuteForRow(cmd, "UPDATE " + this.TableName + " SET " + set, e.Row);
                    // This makes the new values the original ones, so the next edit of this row
                    // finds it in the database by what was just written.
                    e.Row.AcceptChanges();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Runs sql with a WHERE that matches the row's values as loaded, in every column, since
        /// the tables have no key to go by; the values go in as parameters.
        /// </summary>
        private static int ExecuteForRow(IDbCommand cmd, string sql, DataRow row)
        {
            // Builds the WHERE clause column by column; an original DBNull becomes IS NULL and
            // takes no parameter, because = NULL would match no row.
            string where = "";
            foreach (DataColumn col in row.Table.Columns)
            {
                // The original version is the value as last loaded or accepted, not the edited
                // one, so the WHERE finds the database row as it was before the edit.
                object value = row[col, DataRowVersion.Original];
                where += (where.Length == 0 ? " WHERE " : " AND ") + col.ColumnName;
                where += value == DBNull.Value ? " IS NULL" : "=" + AddParameter(cmd, value);
            }
            cmd.CommandText = sql + where;
            return cmd.ExecuteNonQuery();
        }

        private static string AddParameter(IDbCommand cmd, object value)
        {
            IDbDataParameter p = cmd.CreateParameter();
            p.ParameterName = "@p" + cmd.Parameters.Count;
            p.Value = value;
            cmd.Parameters.Add(p);
            return p.ParameterName;
        }
    }
}
