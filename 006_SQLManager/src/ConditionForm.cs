/*
 * Builds one SELECT statement for a single table from a modal dialog and leaves it in the static
 * SQL property. The constructor builds the controls, then loads the table's schema so every column
 * drop-down lists the same names. On OK, the click handler reads up to three column, operator and
 * value rows, an optional sort column and a row limit, and joins them in a fixed order. The limit
 * becomes a TOP prefix or a LIMIT suffix depending on the database type held by ConnectionManager.
 * Each value is turned into a literal by Quote or NumberLiteral according to the column's CLR
 * type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace SQLManager
{
    public class ConditionForm : Form
    {
        /// <summary>
        /// Set once by the constructor; InitForm looks the schema up by it, and btnOK_Click writes
        /// it after FROM exactly as given.
        /// </summary>
        private string tableName = null;
        /// <summary>
        /// Supplies each chosen column's type to btnOK_Click, so it must be loaded before OK is
        /// clicked.
        /// </summary>
        private TableSchema schema = null;

        private System.Windows.Forms.ComboBox columns1;
        private System.Windows.Forms.ComboBox operation1;
        private System.Windows.Forms.TextBox txtCondition1;
        private System.Windows.Forms.ComboBox comboAndOR2;
        private System.Windows.Forms.TextBox txtCondition2;
        private System.Windows.Forms.ComboBox operation2;
        private System.Windows.Forms.ComboBox columns2;
        private System.Windows.Forms.TextBox txtCondition3;
        private System.Windows.Forms.ComboBox operation3;
        private System.Windows.Forms.ComboBox columns3;
        private System.Windows.Forms.ComboBox comboAndOR3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox comboSort;
        private System.Windows.Forms.RadioButton radioDESC;
        private System.Windows.Forms.RadioButton radioASC;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericUpDown1;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Static, so the result is shared by every instance and outlives the dialog; the caller
        /// reads it after the dialog closes. Only OK writes it, so after Cancel it still holds the
        /// previous value.
        /// </summary>
        public static string SQL { get; set; }

        public ConditionForm(string tableName)
        {
            // Must come first, because InitForm fills combo boxes that InitializeComponent
            // creates.
            InitializeComponent();

            this.tableName = tableName;
            InitForm();
        }

        /// <summary>
        /// Adds the schema's column names in schema order to the three condition lists and the sort
        /// list, so any name picked later matches a ColumnSchema by Name.
        /// </summary>
        private void InitForm()
        {
            schema = TableSchemaManager.GetSchema(tableName);
            foreach (ColumnSchema c in schema.Columns)
            {
                this.columns1.Items.Add(c.Name);
                this.columns2.Items.Add(c.Name);
                this.columns3.Items.Add(c.Name);
                this.comboSort.Items.Add(c.Name);
            }
        }

        /// <summary>
        /// Only the first row gets a default operator, "="; rows two and three stay empty and are
        /// skipped until an operator is picked.
        /// </summary>
        private void ConditionForm_Load(object sender, EventArgs e)
        {
            this.operation1.SelectedIndex = 0;
        }

        /// <summary>
        /// Doubles each embedded single quote, then wraps the value in quotes: O'Brien becomes
        /// 'O''Brien'.
        /// </summary>
        private static string Quote(string value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }

        /// <summary>
        /// When the text parses as a decimal under the invariant culture, with sign, point and
        /// thousands separators allowed, it is rewritten in invariant form; anything else is
        /// quoted. For example "1,234.50" gives 1234.50 and "abc" gives 'abc'.
        /// </summary>
        private static string NumberLiteral(string value)
        {
            decimal number;
            if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            return Quote(value);
        }

        /// <summary>
        /// Runs before the dialog closes with DialogResult.OK. The order is SELECT, then rows one
        /// to three, then ORDER BY, then LIMIT, because LIMIT must follow ORDER BY. With limit
        /// 1000, table T and Name descending, SQLite gets SELECT * FROM T ORDER BY Name DESC LIMIT
        /// 1000 and SQL Server gets SELECT TOP 1000 * FROM T ORDER BY Name DESC.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            String firstColSql = null;
            if (ConnectionManager.DatabaseType == DatabaseType.Sqlite)
            {
                firstColSql = "SELECT * FROM " + this.tableName;
            }
            else
            {
                firstColSql = "SELECT TOP " + ((int)numericUpDown1.Value).ToString() + " * FROM " + this.tableName;
            }
            String col1 = this.columns1.SelectedItem as String;
            String op1 = this.operation1.SelectedItem as String;
            String condition1 = this.txtCondition1.Text;
            // A row is used only when its column, operator and a non-empty value are all set.
            if (!String.IsNullOrEmpty(col1) && !String.IsNullOrEmpty(op1) && !String.IsNullOrEmpty(condition1))
            {
                // The last operator item becomes a LIKE substring match for any column type: the
                // value gets its quotes doubled and is wrapped in %.
                if("包含".Equals(op1))
                {
                    firstColSql = firstColSql + " WHERE " + col1 + " LIKE '%" + condition1.Replace("'", "''") + "%'";
                }
                else
                {
                    var firstColSchema = this.schema.Columns.First(c => c.Name == col1);
                    // Primitive types such as int, double or bool, and decimal, go through
                    // NumberLiteral; other types such as string or DateTime are quoted. The
                    // operator is written with no spaces, as in Age>=30.
                    if (firstColSchema.ColumnType.IsPrimitive || firstColSchema.ColumnType == typeof(decimal))
                    {
                        firstColSql = firstColSql + " WHERE " + col1 + op1 + NumberLiteral(condition1);
                    }
                    else
                    {
                        firstColSql = firstColSql + " WHERE " + col1 + op1 + Quote(condition1);
                    }
                }
            }

            String andOr2 = this.comboAndOR2.SelectedItem as String;
            String col2 = this.columns2.SelectedItem as String ;
            String op2 = this.operation2.SelectedItem as String;
            String condition2 = this.txtCondition2.Text;
            // Rows two and three also need an AND or OR picked, which is written between the text
            // built so far and the column.
            if (!String.IsNullOrEmpty(andOr2) && !String.IsNullOrEmpty(col2) 
                && !String.IsNullOrEmpty(op2) && !String.IsNullOrEmpty(condition2))
            {
                if ("包含".Equals(op2))
                {
                    firstColSql = firstColSql + " " + andOr2 + " " + col2 + " LIKE '%" + condition2.Replace("'", "''") + "%'";
                }
                else
                {
                    var schema = this.schema.Columns.First(c => c.Name == col2);
                    if (schema.ColumnType.IsPrimitive || schema.ColumnType == typeof(decimal))
                    {
                        firstColSql = firstColSql + " " + andOr2 + " " + col2 + op2 + NumberLiteral(condition2);
                    }
                    else
                    {
                        firstColSql = firstColSql + " " + andOr2 + " " + col2 + op2 + Quote(condition2);
                    }
                }
            }

            String andOr3 = this.comboAndOR3.SelectedItem as String;
            String col3 = this.columns3.SelectedItem as String;
            String op3 = this.operation3.SelectedItem as String;
            String condition3 = this.txtCondition3.Text;
            if (!String.IsNullOrEmpty(andOr3) && !String.IsNullOrEmpty(col3) 
                && !String.IsNullOrEmpty(op3) && !String.IsNullOrEmpty(condition3))
            {
                if ("包含".Equals(op3))
                {
                    firstColSql = firstColSql + " " + andOr3 + " " + col3 + " LIKE '%" + condition3.Replace("'", "''") + "%'";
                }
                else
                {
                    var schema = this.schema.Columns.First(c => c.Name == col3);
                    if (schema.ColumnType.IsPrimitive || schema.ColumnType == typeof(decimal))
                    {
                        firstColSql = firstColSql + " " + andOr3 + " " + col3 + op3 + NumberLiteral(condition3);
                    }
                    else
                    {
                        firstColSql = firstColSql + " " + andOr3 + " " + col3 + op3 + Quote(condition3);
                    }
                }
            }

            String sortCol = this.comboSort.SelectedItem as String;
            if(!String.IsNullOrEmpty(sortCol))
            {
                firstColSql = firstColSql + " ORDER BY " + sortCol;
                // Ascending is the radio default and adds nothing, since ORDER BY sorts ascending
                // without a keyword.
                if(radioDESC.Checked)
                {
                    firstColSql = firstColSql + " DESC";
                }
            }

            // The up-down control holds the limit between 1 and 10000, with 1000 as the default.
            if (ConnectionManager.DatabaseType == DatabaseType.Sqlite)
            {
                firstColSql = firstColSql + " LIMIT " + ((int)numericUpDown1.Value).ToString();
            }
            SQL = firstColSql;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.columns1 = new System.Windows.Forms.ComboBox();
            this.operation1 = new System.Windows.Forms.ComboBox();
            this.txtCondition1 = new System.Windows.Forms.TextBox();
            this.comboAndOR2 = new System.Windows.Forms.ComboBox();
            this.txtCondition2 = new System.Windows.Forms.TextBox();
            this.operation2 = new System.Windows.Forms.ComboBox();
            this.columns2 = new System.Windows.Forms.ComboBox();
            this.txtCondition3 = new System.Windows.Forms.TextBox();
            this.operation3 = new System.Windows.Forms.ComboBox();
            this.columns3 = new System.Windows.Forms.ComboBox();
            this.comboAndOR3 = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioDESC = new System.Windows.Forms.RadioButton();
            this.radioASC = new System.Windows.Forms.RadioButton();
            this.comboSort = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.SuspendLayout();
            // 
            // columns1
            // 
            this.columns1.BackColor = System.Drawing.Color.White;
            this.columns1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.columns1.FormattingEnabled = true;
            this.columns1.Location = new System.Drawing.Point(101, 39);
            this.columns1.Name = "columns1";
            this.columns1.Size = new System.Drawing.Size(235, 29);
            this.columns1.TabIndex = 0;
            // 
            // operation1
            // 
            this.operation1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.operation1.FormattingEnabled = true;
            this.operation1.Items.AddRange(new object[] {
            "=",
            ">",
            "<",
            ">=",
            "<=",
            "包含"});
            this.operation1.Location = new System.Drawing.Point(342, 39);
            this.operation1.Name = "operation1";
            this.operation1.Size = new System.Drawing.Size(99, 29);
            this.operation1.TabIndex = 1;
            // 
            // txtCondition1
            // 
            this.txtCondition1.Location = new System.Drawing.Point(447, 39);
            this.txtCondition1.Name = "txtCondition1";
            this.txtCondition1.Size = new System.Drawing.Size(290, 31);
            this.txtCondition1.TabIndex = 2;
            // 
            // comboAndOR2
            // 
            this.comboAndOR2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAndOR2.FormattingEnabled = true;
            this.comboAndOR2.Items.AddRange(new object[] {
            "AND",
            "OR"});
            this.comboAndOR2.Location = new System.Drawing.Point(10, 93);
            this.comboAndOR2.Name = "comboAndOR2";
            this.comboAndOR2.Size = new System.Drawing.Size(85, 29);
            this.comboAndOR2.TabIndex = 3;
            // 
            // txtCondition2
            // 
            this.txtCondition2.Location = new System.Drawing.Point(447, 93);
            this.txtCondition2.Name = "txtCondition2";
            this.txtCondition2.Size = new System.Drawing.Size(290, 31);
            this.txtCondition2.TabIndex = 6;
            // 
            // operation2
            // 
            this.operation2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.operation2.FormattingEnabled = true;
            this.operation2.Items.AddRange(new object[] {
            "=",
            ">",
            "<",
            ">=",
            "<=",
            "包含"});
            this.operation2.Location = new System.Drawing.Point(342, 93);
            this.operation2.Name = "operation2";
            this.operation2.Size = new System.Drawing.Size(99, 29);
            this.operation2.TabIndex = 5;
            // 
            // columns2
            // 
            this.columns2.BackColor = System.Drawing.Color.White;
            this.columns2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.columns2.FormattingEnabled = true;
            this.columns2.Location = new System.Drawing.Point(101, 93);
            this.columns2.Name = "columns2";
            this.columns2.Size = new System.Drawing.Size(235, 29);
            this.columns2.TabIndex = 4;
            // 
            // txtCondition3
            // 
            this.txtCondition3.Location = new System.Drawing.Point(447, 150);
            this.txtCondition3.Name = "txtCondition3";
            this.txtCondition3.Size = new System.Drawing.Size(290, 31);
            this.txtCondition3.TabIndex = 10;
            // 
            // operation3
            // 
            this.operation3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.operation3.FormattingEnabled = true;
            this.operation3.Items.AddRange(new object[] {
            "=",
            ">",
            "<",
            ">=",
            "<=",
            "包含"});
            this.operation3.Location = new System.Drawing.Point(342, 150);
            this.operation3.Name = "operation3";
            this.operation3.Size = new System.Drawing.Size(99, 29);
            this.operation3.TabIndex = 9;
            // 
            // columns3
            // 
            this.columns3.BackColor = System.Drawing.Color.White;
            this.columns3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.columns3.FormattingEnabled = true;
            this.columns3.Location = new System.Drawing.Point(101, 150);
            this.columns3.Name = "columns3";
            this.columns3.Size = new System.Drawing.Size(235, 29);
            this.columns3.TabIndex = 8;
            // 
            // comboAndOR3
            // 
            this.comboAndOR3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAndOR3.FormattingEnabled = true;
            this.comboAndOR3.Items.AddRange(new object[] {
            "AND",
            "OR"});
            this.comboAndOR3.Location = new System.Drawing.Point(10, 150);
            this.comboAndOR3.Name = "comboAndOR3";
            this.comboAndOR3.Size = new System.Drawing.Size(85, 29);
            this.comboAndOR3.TabIndex = 7;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.columns1);
            this.groupBox1.Controls.Add(this.txtCondition3);
            this.groupBox1.Controls.Add(this.operation1);
            this.groupBox1.Controls.Add(this.operation3);
            this.groupBox1.Controls.Add(this.txtCondition1);
            this.groupBox1.Controls.Add(this.columns3);
            this.groupBox1.Controls.Add(this.comboAndOR2);
            this.groupBox1.Controls.Add(this.comboAndOR3);
            this.groupBox1.Controls.Add(this.columns2);
            this.groupBox1.Controls.Add(this.txtCondition2);
            this.groupBox1.Controls.Add(this.operation2);
            this.groupBox1.Location = new System.Drawing.Point(2, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(747, 207);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "条件";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioDESC);
            this.groupBox2.Controls.Add(this.radioASC);
            this.groupBox2.Controls.Add(this.comboSort);
            this.groupBox2.Location = new System.Drawing.Point(2, 242);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(747, 84);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "排序";
            // 
            // radioDESC
            // 
            this.radioDESC.AutoSize = true;
            this.radioDESC.Location = new System.Drawing.Point(485, 30);
            this.radioDESC.Name = "radioDESC";
            this.radioDESC.Size = new System.Drawing.Size(77, 25);
            this.radioDESC.TabIndex = 15;
            this.radioDESC.Text = "降序";
            this.radioDESC.UseVisualStyleBackColor = true;
            // 
            // radioASC
            // 
            this.radioASC.AutoSize = true;
            this.radioASC.Checked = true;
            this.radioASC.Location = new System.Drawing.Point(385, 30);
            this.radioASC.Name = "radioASC";
            this.radioASC.Size = new System.Drawing.Size(77, 25);
            this.radioASC.TabIndex = 14;
            this.radioASC.TabStop = true;
            this.radioASC.Text = "升序";
            this.radioASC.UseVisualStyleBackColor = true;
            // 
            // comboSort
            // 
            this.comboSort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSort.FormattingEnabled = true;
            this.comboSort.Location = new System.Drawing.Point(105, 30);
            this.comboSort.Name = "comboSort";
            this.comboSort.Size = new System.Drawing.Size(231, 29);
            this.comboSort.TabIndex = 13;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(387, 439);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(166, 52);
            this.btnOK.TabIndex = 13;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(559, 439);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(166, 52);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.numericUpDown1);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Location = new System.Drawing.Point(2, 343);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(747, 90);
            this.groupBox3.TabIndex = 15;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "限制";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(178, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "返回符合条件的前";
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Location = new System.Drawing.Point(205, 39);
            this.numericUpDown1.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(113, 31);
            this.numericUpDown1.TabIndex = 1;
            this.numericUpDown1.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(338, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 21);
            this.label2.TabIndex = 2;
            this.label2.Text = "条数据";
            // 
            // ConditionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(751, 503);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ConditionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "条件";
            this.Load += new System.EventHandler(this.ConditionForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
