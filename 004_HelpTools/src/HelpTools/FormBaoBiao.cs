/*
 * Lists a store's historical orders for a day range as checked rows and deletes the checked ones
 * from local history tables. The "deviceactor" setting picks the backend: "0" uses a SQLite file
 * in the startup folder, "1" a LINQ to SQL data context. Both read the first store record and the
 * UIDs of orders added in the range, then pass them to Bind. Bind fetches the store's orders as
 * JSON, converts them with ToDataTable, keeps only the locally found UIDs and fills the list.
 * Deleting reads each checked row's hidden UID, clears seven tables and reruns the query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Com.Dalvedex.Entity;
using System.Configuration;
using HelpTools.Manage;
using System.Linq;

namespace HelpTools
{
    public partial class FormBaoBiao : Form
    {
        public FormBaoBiao()
        {
            InitializeComponent();
            init();
        }
        public void init()
        {
        }

        public void ShowMessage()
        {
            MessageBox.Show("调用我了");
        }

        //查询
        private void btn_Query_Click(object sender, EventArgs e)
        {
            // A missing setting falls back to "0", so the SQLite path is the default.
            string deviceactor = M1CardClient.Manage.Common.getLocalSettings("deviceactor", "0");
            // Only the picked day is kept, so the range covers whole days: begin at 00:00:00 of
            // the first and end at 23:59:59 of the last.
            string begintime = DateTime.Parse(dt_Begin.Text).ToString("yyyy-MM-dd") + " 00:00:00";//开始时间
            string endtime = DateTime.Parse(dt_End.Text).ToString("yyyy-MM-dd") + " 23:59:59";//结束时间
            string defaulturl = M1CardClient.Manage.Common.getLocalSettings("defaulturl", "http://server.example");
            if (deviceactor.Equals("0")) { initsqlite(begintime, endtime, defaulturl); }
            else if (deviceactor.Equals("1")) { initsqlserver(begintime, endtime, defaulturl); }
            else { MessageBox.Show("参数设置有误"); }
        }

        //查询数据
        public void initsqlite(string begintime, string endtime, string defaulturl)
        {
            listOrder.Clear();
            // Only the first store row is used; the loop breaks after reading its GroupID and UID.
            string sql = "select * from SysStoreInfo";
            string filepath = Application.StartupPath + "\\CanYin.db";
            SQLiteConnection sql_cn = new SQLiteConnection("Data Source=" + filepath + ";Version=3;");
            sql_cn.Open();
            SQLiteCommand comm = new SQLiteCommand(sql, sql_cn);
            SQLiteDataReader reader = comm.ExecuteReader();
            string groupid = "";
            string storeid = "";
            while (reader.Read())
            {
                groupid = reader["GroupID"].ToString();
                storeid = reader["UID"].ToString();
                break;
            }
            // An empty table leaves storeid as "", so nothing is queried or bound.
            if (storeid.Equals(""))
            {
                MessageBox.Show("当前没有门店信息！");
            }
            else
            {
                //查询现有订单的id集合
                //直接读取订单数据
                string sql2 = "select * from HisOrderInfo where AddTime>@begintime and AddTime<@endtime";
                // The bounds are strictly exclusive, so orders stamped exactly at 00:00:00 or
                // 23:59:59 fall outside.
                SQLiteConnection sql_cn2 = new SQLiteConnection("Data Source=" + filepath + ";Version=3;");
                sql_cn2.Open();
                SQLiteCommand comm2 = new SQLiteCommand(sql2, sql_cn2);
                comm2.Parameters.AddWithValue("@begintime", begintime);
                comm2.Parameters.AddWithValue("@endtime", endtime);
                SQLiteDataReader reader2 = comm2.ExecuteReader();
                // UIDs are joined with a trailing comma, e.g. orders a and b give "a,b,". Bind
                // matches server rows against this string.
                string uids = "";
                while (reader2.Read())
                    uids += reader2["UID"].ToString() + ",";
                Bind(defaulturl, uids, groupid, storeid);
            }
        }

        //查询数据
        public void initsqlserver(string begintime, string endtime, string defaulturl)
        {
            // Clear removes both items and columns, so the columns Bind adds on each query do not
            // pile up.
            listOrder.Clear();
            using (EasyDataContextDataContext dataDb = new EasyDataContextDataContext())
            {
                // Same rule as the SQLite path: only the first store record decides GroupID and
                // StoreID.
                SysStoreInfo model = dataDb.SysStoreInfo.FirstOrDefault();
                if (object.Equals(model, null))
                {
                    MessageBox.Show("当前没有门店信息！");
                }
                else
                {
                    // The query runs when the foreach enumerates it, while the data context is
                    // still open.
                    var historys = dataDb.HisOrderInfo.Where(o => o.AddTime > DateTime.Parse(begintime) && o.AddTime < DateTime.Parse(endtime));
                    string uids = "";
                    foreach (HisOrderInfo o in historys)
                    {
                        uids += o.UID + ",";
                    }
                    Bind(defaulturl, uids, model.GroupID.ToString(), model.UID.ToString());
                }
            }
        }

        //数据绑定界面
        public void Bind(string defaulturl, string uids, string groupid, string storeid)
        {
            // The server returns orders for the whole store, not the date range. The range is
            // applied below by matching against the local UIDs.
            string orders = HttpHelper.GetResponseString(HttpHelper.CreateGetHttpResponse(defaulturl + "/QianTaiWeb/AjaxHandler.ashx?methodName=GetOrderDel" + "&GroupID=" + groupid + "&StoreID=" + storeid + "&oldstring=1", 20000, "", null));

            DataTable dt = ToDataTable(orders);

            this.listOrder.View = View.Details;
            listOrder.CheckBoxes = true; //复选框 
            // This narrow unnamed column holds the checkbox and the item's own empty text.
            this.listOrder.Columns.Add("", 25, HorizontalAlignment.Left);
            // The zero width hides this column. It carries the UID that the delete methods read
            // back as SubItems[1].
            this.listOrder.Columns.Add("ID", 0, HorizontalAlignment.Left);
            this.listOrder.Columns.Add("账单号", 150, HorizontalAlignment.Left);
            this.listOrder.Columns.Add("人数", 100, HorizontalAlignment.Left);
            this.listOrder.Columns.Add("应收", 80, HorizontalAlignment.Left);
            this.listOrder.Columns.Add("实收", 80, HorizontalAlignment.Left);
            this.listOrder.Columns.Add("结算时间", 120, HorizontalAlignment.Left);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // A row is kept only if its UID text occurs in the comma-joined local list.
                if (!(uids.Contains(dt.Rows[i]["UID"].ToString())))
                {
                    dt.Rows.RemoveAt(i);
                    // Stepping back after RemoveAt makes the row that shifted into index i get
                    // checked too.
                    i--;
                }
            }
            dt.AcceptChanges();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ListViewItem item = new ListViewItem();//形成每一行的信息
                // Sub-item order must match the column order added above: UID, order code, people,
                // amount due, amount paid, settle time.
                item.SubItems.Add(dt.Rows[i]["UID"].ToString());
                item.SubItems.Add(dt.Rows[i]["OrderCode"].ToString());
                item.SubItems.Add(dt.Rows[i]["TotalPeopleNum"].ToString());
                // The amounts are parsed and shown with two decimals, e.g. "12.5" becomes "12.50".
                // A non-numeric value throws here.
                item.SubItems.Add(decimal.Parse(dt.Rows[i]["OrderYuanShiMoney"].ToString()).ToString("0.00"));
                item.SubItems.Add(decimal.Parse(dt.Rows[i]["OrderShiJiMoney"].ToString()).ToString("0.00"));
                item.SubItems.Add(dt.Rows[i]["JieSuanTime"].ToString());
                item.Checked = true;

                this.listOrder.Items.Add(item);
            }
            this.listOrder.EndUpdate(); //结束数据处理，UI界面一次性绘制。

            // An empty result still leaves the column headers in place, since they are added
            // before filtering.
            if (dt.Rows.Count == 0)
                MessageBox.Show("没有查询到任何数据");
        }
        //清空历史
        private void btn_Setup_Click(object sender, EventArgs e)
        {
            // The same setting and default as the query picks which store the deletions go to.
            string deviceactor = M1CardClient.Manage.Common.getLocalSettings("deviceactor", "0");
            if (deviceactor.Equals("0")) { delsqlite(); }
            else if (deviceactor.Equals("1")) { delsqlserver(); }
            else { MessageBox.Show("参数设置有误"); }
        }
        //清空历史
        public void delsqlite()
        {
            // Rows start checked after each query, so this only triggers when the user has
            // unchecked every row or nothing was listed.
            if (listOrder.CheckedItems.Count == 0)           
                MessageBox.Show("请选择需要上传的订单！");
            else
            {
                string filepath = Application.StartupPath + "\\CanYin.db";
                SQLiteConnection sql_cn = new SQLiteConnection("Data Source=" + filepath + ";Version=3;");

                for (int i = 0; i < listOrder.CheckedItems.Count; i++)
                {
                    if (this.listOrder.CheckedItems[i].Checked == true)
                    {
                        // SubItems[1] is the hidden ID column, holding the order UID that Bind
                        // placed there.
                        string orderid = this.listOrder.CheckedItems[i].SubItems[1].Text;
                        string sql = "delete from HisOrderInfo where UID=@orderid";
                        // One connection serves all checked rows; it is opened on the first delete
                        // and closed after the loop.
                        if (sql_cn.State != ConnectionState.Open)
                        {
                            sql_cn.Open();
                        }
                        SQLiteCommand comm = new SQLiteCommand(sql, sql_cn);
                        comm.Parameters.AddWithValue("@orderid", orderid);
                        comm.ExecuteNonQuery();

                        // Related rows in the six detail tables are keyed by OrderID and use the
                        // same UID value as HisOrderInfo.UID.
                        sql = "delete from HisOrderZhuoTai where OrderID=@orderid";
                        comm = new SQLiteCommand(sql, sql_cn);
                        comm.Parameters.AddWithValue("@orderid", orderid);
                        comm.ExecuteNonQuery();
                     
                        sql = "delete from HisOrderZhuoTaiDish where OrderID=@orderid";
                        comm = new SQLiteCommand(sql, sql_cn);
                        comm.Parameters.AddWithValue("@orderid", orderid);
                        comm.ExecuteNonQuery();
                       
                        sql = "delete from HisOrderTuiCaiDish where OrderID=@orderid";
                        comm = new SQLiteCommand(sql, sql_cn);
                        comm.Parameters.AddWithValue("@orderid", orderid);
                        comm.ExecuteNonQuery();
                      
                        sql = "delete from HisOrderZengSongDish where OrderID=@orderid";
                        comm = new SQLiteCommand(sql, sql_cn);
                        comm.Parameters.AddWithValue("@orderid", orderid);
                        comm.ExecuteNonQuery();
                      
                        sql = "delete from HisOrderJieSuan where OrderID=@orderid";
                        comm = new SQLiteCommand(sql, sql_cn);
                        comm.Parameters.AddWithValue("@orderid", orderid);
                        comm.ExecuteNonQuery();
                       
                        sql = "delete from HisOrderZheKou where OrderID=@orderid";
                        comm = new SQLiteCommand(sql, sql_cn);
                        comm.Parameters.AddWithValue("@orderid", orderid);
                        comm.ExecuteNonQuery();
                    }                    
                }
                // After closing, the query handler is rerun with null arguments to rebuild the
                // list from the current data.
                sql_cn.Close();

                //刷新表格
                btn_Query_Click(null,null);
                MessageBox.Show("设置成功！");
            }
        }
        //清空历史
        public void delsqlserver()
        {
            if (listOrder.CheckedItems.Count == 0)
                MessageBox.Show("请选择需要上传的订单！");
            else
            {
                // The seven delete sets for every checked order are only queued here. Nothing
                // reaches the database until SubmitChanges after the loop.
                using (EasyDataContextDataContext dataDb = new EasyDataContextDataContext())
                {
                    for (int i = 0; i < listOrder.CheckedItems.Count; i++)
                    {
                        if (this.listOrder.CheckedItems[i].Checked == true)
                        {
                            string orderid = this.listOrder.CheckedItems[i].SubItems[1].Text;
                            #region 清空本地
                            var hisorder = dataDb.HisOrderInfo.Where(o => o.UID.Equals(orderid));
                            dataDb.HisOrderInfo.DeleteAllOnSubmit(hisorder);
                           
                            var hisordertables = dataDb.HisOrderZhuoTai.Where(o => o.OrderID.Equals(orderid));
                            dataDb.HisOrderZhuoTai.DeleteAllOnSubmit(hisordertables);

                            var hisorderdishs = dataDb.HisOrderZhuoTaiDish.Where(o => o.OrderID.Equals(orderid));
                            dataDb.HisOrderZhuoTaiDish.DeleteAllOnSubmit(hisorderdishs);
                           
                            var hisordertuicais = dataDb.HisOrderTuiCaiDish.Where(o => o.OrderID.Equals(orderid));
                            dataDb.HisOrderTuiCaiDish.DeleteAllOnSubmit(hisordertuicais);
                      
                            var hisordergifts = dataDb.HisOrderZengSongDish.Where(o => o.OrderID.Equals(orderid));
                            dataDb.HisOrderZengSongDish.DeleteAllOnSubmit(hisordergifts);
                        
                            var hisorderitems = dataDb.HisOrderJieSuan.Where(o => o.OrderID.Equals(orderid));
                            dataDb.HisOrderJieSuan.DeleteAllOnSubmit(hisorderitems);

                            var hisorderdiscounts = dataDb.HisOrderZheKou.Where(o => o.OrderID.Equals(orderid));
                            dataDb.HisOrderZheKou.DeleteAllOnSubmit(hisorderdiscounts);
                            #endregion
                        }
                    }                  
                    // Every queued delete for all checked orders is sent in this single call.
                    dataDb.SubmitChanges();
                }
                //刷新表格
                btn_Query_Click(null, null);
                MessageBox.Show("设置成功！");
            }
        }
        //json2datatable
        public static DataTable ToDataTable(string json)
        {
            // Returned as is, with no columns or rows, when the JSON holds no objects or fails to
            // parse.
            DataTable dataTable = new DataTable();

            try
            {
                JavaScriptSerializer jss = new JavaScriptSerializer();
                // Raises the serializer's default length limit so a large order list can still be
                // deserialized.
                jss.MaxJsonLength = Int32.MaxValue;
                ArrayList dic = jss.Deserialize<ArrayList>(json);
                if (dic.Count > 0)
                {
                    foreach (Dictionary<string, object> drow in dic)
                    {
                        // The first object with no keys stops parsing and returns the rows built
                        // so far.
                        if (drow.Keys.Count() == 0)
                        {
                            return dataTable;
                        }

                        // Columns come only from the first object, each typed by its value's
                        // runtime type. For example, {"UID":"a","TotalPeopleNum":2} gives a string
                        // and an int column.
                        if (dataTable.Columns.Count == 0)
                        {
                            foreach (string key in drow.Keys)
                            {
                                dataTable.Columns.Add(key, drow[key].GetType());
                            }
                        }
                        DataRow dataRow = dataTable.NewRow();
                        foreach (string key in drow.Keys)
                        {
                            // A key missing from the first object, or a value that does not fit
                            // the column type, throws. The catch then returns the partly filled
                            // table.
                            dataRow[key] = drow[key];

                        }
                        dataTable.Rows.Add(dataRow);
                    }
                }
            }
            catch { }
            // Parse errors are swallowed, so callers get whatever rows were added before the
            // failure.
            return dataTable;
        }
    }
}
