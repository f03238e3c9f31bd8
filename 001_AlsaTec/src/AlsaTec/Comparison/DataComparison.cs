/*
 * Brings a client database's schema in line with a standard schema stored as XML.
 * GetDataTablesByXml reads patches\StandardData.xml into a map from table name to column
 * definitions. DataComparisonByTable asks an I_Comparison for the live schema, picking the SQL
 * Server or SQLite variant from DataManager.usingSqlServer. It walks the standard tables and
 * collects CREATE TABLE, ADD COLUMN, ALTER COLUMN and default-constraint statements. It then runs
 * them in one transaction while holding DataManager's shared lock. DownLoad is separate: it
 * fetches a file over HTTP from the configured base URL and writes it to disk.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Data;
using System.Linq;

namespace AlsaTec.Comparison
{
    /// <summary>
    /// Holds no state between calls; each comparison reads the XML and the live schema afresh.
    /// </summary>
    public  class DataComparison
    {
        /// <summary>
        /// 根据标准数据库解析xml
        /// </summary>
        /// <param name="fileName">xml文章名称</param>
        /// <returns></returns>
        private Dictionary<string,List<DataColumns>> GetDataTablesByXml(string fileName)
        {
            // Keys are the trimmed table names from the XML and use the default case-sensitive
            // comparer, so they must match the names GetTableInfo returns exactly.
            Dictionary<string, List<DataColumns>> dicColumns = new Dictionary<string, List<DataColumns>>(); ;

            XmlDocument document=null;
            try
	        {
                document = new XmlDocument();
                // With no resolver, external DTDs or entities referenced by the file are not
                // fetched while loading.
                document.XmlResolver = null;
                document.Load(fileName);

                // Expects a root element named Tables; if it is absent, an empty map is returned
                // rather than an error.
                XmlNode xmlNode = document.SelectSingleNode("Tables");

                if (xmlNode != null)
                {
                    foreach (XmlNode item in xmlNode.ChildNodes)
                    {
                        // Every table element needs a name attribute: a missing one throws, which
                        // the catch below logs and rethrows, while a blank one just skips the
                        // table.
                        if (string.IsNullOrWhiteSpace(item.Attributes["name"].Value))
                        {
                            continue;
                        }
                        List<DataColumns> list = new List<DataColumns>();
                        // Column definitions are read from the children of the table element's
                        // first child, not from the table element itself.
                        XmlNodeList xmlChileNode = item.FirstChild.ChildNodes;

                        DataColumns column;
                        foreach (XmlNode node in xmlChileNode)
                        {
                            column = new DataColumns();
                            // All seven attributes are required on each column element, and a
                            // missing one throws here. Attribute names are case-sensitive and
                            // mixed (name, dataType, Scale, isnullable). Values stay raw strings;
                            // PrimaryKey and isnullable are later compared against "1".
                            column.ColumnName = node.Attributes["name"].Value;
                            column.DataType = node.Attributes["dataType"].Value;
                            column.Length = node.Attributes["length"].Value;
                            column.Scale = node.Attributes["Scale"].Value;
                            column.PrimaryKey = node.Attributes["PrimaryKey"].Value;
                            column.IsNullable = node.Attributes["isnullable"].Value;
                            column.DefaultValue = node.Attributes["DefaultValue"].Value;

                            list.Add(column);
                        }
                        // A repeated table name throws ArgumentException, which ends the whole
                        // read.
                        dicColumns.Add(item.Attributes["name"].Value.Trim(), list);
                    }

                }
            }
            catch (Exception ex)
            {
                // The failure is logged and rethrown, so DataComparisonByTable reports it through
                // its own catch.
                Log.WriteLog(string.Format("读取标准数据库出错：{0}", ex.Message));
                throw ex;
            }
            finally
            {
                document = null;
            }

            return dicColumns;
        }

        /// <summary>
        /// 下载数据库对比文件
        /// </summary>
        /// <param name="path">远程路径</param>
        /// <param name="fileName">存放文件名</param>
        public void DownLoad(string path,string fileName)
        {
 
            // The base URL comes from local settings, with a built-in fallback. path is appended
            // as is, so it must supply any leading slash.
            string strURL = Common.getLocalSettings("defaulturl", "http://testV2.dalvedex.example");
            System.Net.WebResponse webresponse = null; 
            System.IO.Stream stream = null;
            // Any failure in the request or the write is caught and dropped, so the method returns
            // normally either way.
            try
            {
                System.Net.HttpWebRequest httpWebRequest;  
                httpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(strURL + path);  
                webresponse = httpWebRequest.GetResponse();  
                stream = webresponse.GetResponseStream();
                // ContentLength is -1 when the server sends no length, and nothing is written in
                // that case.
                int contentLength = (int)webresponse.ContentLength;
                if (contentLength > 0)
                {

                    // The body is decoded as text and written back with Encoding.UTF8.GetBytes, so
                    // the saved file is UTF-8 without a byte order mark. FileMode.Create truncates
                    // any existing file.
                    StreamReader sr = new StreamReader(stream);

                    /*使用如下方式，如果不存在，自动new文件，但是如果原来该文件，必须先清空*/
                    FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                    string jsonTxt = sr.ReadToEnd();
                    byte[] buffer = System.Text.Encoding.UTF8.GetBytes(jsonTxt);
                    fs.Write(buffer, 0, buffer.Length);
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch (Exception)
            {
                

               
            }
            finally
            {
                // Only the response is closed here; closing it also releases its response stream.
                if (webresponse != null) webresponse.Close();
            }
        }

        /// <summary>
        /// 根据标准数据库和客户端对比，执行差异升级sql，返回错误信息
        /// </summary>
        /// <returns></returns>
        public string DataComparisonByTable()
        {
            // Stays empty on success. Otherwise it holds the failing statement or the comparison
            // error, and it is what the method returns.
            string errMsg = "";
            try
            {
                //根据本地标准数据库
                Dictionary<string, List<DataColumns>> dicStandard = GetDataTablesByXml(Directory.GetCurrentDirectory() + "\\patches\\StandardData.xml");

                //根据目标数据库获取表结构信息
                bool usingSqlServer = DataManager.usingSqlServer;
                // Both variants expose the same I_Comparison members; the chosen one decides the
                // SQL dialect of every generated statement.
                I_Comparison I_comValue;
                if (DataManager.usingSqlServer)
                {
                    I_comValue = ComparisonFactory.getComparisonManager(E_DataSource.SQLSERVER);
                }
                else
                {
                    I_comValue = ComparisonFactory.getComparisonManager(E_DataSource.SQLITE);
                }

                // Live schema in the same shape as the XML map: table name to its list of columns.
                Dictionary<string, List<DataColumns>> dicTable = I_comValue.GetTableInfo();

                List<string> listStr = new List<string>();

                //循环比对数据表，格式化sql
                //先获取表
                int countNum = dicStandard.Count;
                int num = 0;
                // Only tables listed in the standard are visited, so extra tables or columns in
                // the target database are left untouched and nothing is dropped.
                foreach (KeyValuePair<string, List<DataColumns>> item in dicStandard)
                {




                    string strPrimaryKey = "";
                    //先比较是否有相同的表
                    if (dicTable.ContainsKey(item.Key))
                    {
                        //比较列
                        foreach (DataColumns column in item.Value)
                        {
                            // Column names match case-sensitively, so a name that differs only in
                            // case counts as missing and gets an ADD statement.
                            if (dicTable[item.Key].Any(x => x.ColumnName == column.ColumnName))
                            {

                                var thisColumn = dicTable[item.Key].Where(x => x.ColumnName == column.ColumnName).FirstOrDefault();
                                if (usingSqlServer)
                                {
                                    // Type is compared ignoring case, but Length is compared as an
                                    // exact string. For example, "50" against "100" yields one
                                    // ALTER COLUMN built from the standard definition.
                                    if (!column.DataType.ToLower().Equals(thisColumn.DataType.ToLower()) || !column.Length.Equals(thisColumn.Length))
                                    {
                                        listStr.Add(I_comValue.GetUpdateLenByColumn(item.Key, column, thisColumn));

                                    }

                                    // Defaults compare as exact text. When they differ, the
                                    // existing constraint is first dropped by its name (DLName)
                                    // and then a new one is added. The order matters because a SQL
                                    // Server column holds only one default constraint.
                                    if (!column.DefaultValue.Equals(thisColumn.DefaultValue))
                                    {
                                        if (!string.IsNullOrWhiteSpace(thisColumn.DefaultValue))//如果默认值不同，删除原有的默认值
                                        {
                                            listStr.Add(I_comValue.GetDelConstraintByTable(item.Key, thisColumn.DLName));
                                        }
                                        if (!string.IsNullOrWhiteSpace(column.DefaultValue))//如果默认值不为空，则添加
                                            listStr.Add(I_comValue.GetDefaultByColumn(item.Key, column.DefaultValue, thisColumn.ColumnName));
                                    }


                                }
                                else
                                {
                                }



                            }
                            else//添加缺少的列
                            {

                                // Missing columns are appended in standard order, using the
                                // standard definition.
                                listStr.Add(I_comValue.GetAddColumnByTable(item.Key, column));

                            }



                        }




                        if (!string.IsNullOrWhiteSpace(strPrimaryKey))
                        {
                            //添加主键
                            listStr.Add(I_comValue.GetAddPrimaryKeyByTable(item.Key, strPrimaryKey.Substring(0, strPrimaryKey.Length-1)));
                        }

                    }
                    else
                    {
                        //没有该表，需要重新构建表结构
                        listStr.AddRange(I_comValue.GetCreateTableSql(item.Key, item.Value));
                    }

                    num++;
                }

                //执行升级sql
                string strResult = "";
                // Nothing runs when the schemas already agree.
                if (listStr.Count > 0)
                {
                    // All statements run under DataManager's shared lock object, on one connection
                    // and one transaction. A failure therefore rolls back the statements already
                    // run.
                    lock (DataManager.getLockedDataObject())
                    {
                        
                        countNum = listStr.Count;

                        System.Data.IDbConnection conn = null;
                        System.Data.IDbTransaction transaction = null;
                        try
                        {

                            conn = DataManager.Instance.GetConnection();
                            transaction = conn.BeginTransaction();
                            IDbCommand command = conn.CreateCommand();
                            command.Transaction = transaction;
                            // Statements run in list order: a CREATE TABLE comes before its
                            // DEFAULT constraints, and a constraint drop comes before its
                            // replacement.
                            for (int i = 0; i < listStr.Count; i++)
                            {
                                // A false result stops at the first failing statement, rolls back,
                                // and returns a message naming that SQL. The finally blocks below
                                // still run on this return.
                                if (!DataManager.Instance.ExecuteNonQuery(command, listStr[i]))
                                {


                                    if (!Object.Equals(null, transaction))
                                        transaction.Rollback();

                                    DataManager.Instance.CloseConnection(conn);
                                    ComparisonFactory.clearInstance();



                                    errMsg += "执行出错：" + listStr[i] + "\r\n";

                                    return errMsg;

                                }
                            }

                            // Commit happens only after every statement has reported success.
                            if (!Object.Equals(null, transaction))

                                transaction.Commit();
                          

                        }
                        catch (Exception e)
                        {
                            // An exception here is rolled back and logged but not rethrown, so the
                            // outer catch does not see it and errMsg gets no text for it.
                            if (!Object.Equals(null, transaction))

                                transaction.Rollback();
                            Log.WriteLog("DataManager ExecuteNonQuery(IDbCommand cmd, string strSql, dynamic args):" + e.ToString() + "\r\n" + strResult);


                        }
                        finally
                        {
                            DataManager.Instance.CloseConnection(conn);
                            ComparisonFactory.clearInstance();
                        }
                    }
                }




                
            }
            catch (Exception ex)
            {
                // Errors from reading the XML or fetching the live schema land here; the message
                // is both returned and logged.
                errMsg += string.Format("比对数据库出错：{0}", ex.Message)+"\r\n";
                Log.WriteLog(string.Format("比对数据库出错：{0}", ex.Message));
              
              
            }
            finally
            {
                // Runs on every path out of the method, including the early return and the error
                // paths.
                ComparisonFactory.clearInstance();
            }

            return errMsg;
        }
    }
}
