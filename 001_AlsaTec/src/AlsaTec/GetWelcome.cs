/*
 * Chooses one welcome-message row from SysWelcome for the current store, steering away from the
 * UIDs the caller passes in. It loads all of the store's rows first. A single row is returned as
 * is, two rows are resolved in memory, and three or more trigger a second query that excludes
 * every passed UID and lets the database pick a random row. The flag only switches between
 * random()/LIMIT and TOP 1/NEWID() syntax, and a null result means nothing suitable was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Data;

namespace AlsaTec
{
    //迎宾语类获取迎宾语类
    public class GetWelcome
    {
        public  static  DataRow QueryWelCome(Boolean isusesqlserver, List<string> param)
        {
            DataRow welcomeinfo=null;
            string strSql ="";
            // Single quotes are doubled because the ID is spliced into SQL text, and a null store
            // ID becomes an empty string.
            string storeid=(Common.getStoreID() ?? "").Replace("'", "''");
            if (!isusesqlserver)
            {
			     strSql = "select * from SysWelcome where StoreID='"+storeid+"' " ;
            }
            else
            {
                 strSql = "SELECT * FROM   SysWelcome where StoreID='"+storeid+"' ";
            }
            DataTable dt = DataManager.Instance.executeQueryReturnTable( strSql, null);
            if(dt.Rows.Count>0)
            {
                // 如果数据条目等于1，直接读取
                if (dt.Rows.Count == 1)
                {
                    return dt.Rows[0];
                }
                // 如果数据条目等于2，判断param是否等于1，如果等于1，返回2条目中不符合param的条目
                // 否则，随便随机返回0或1
                else if (dt.Rows.Count == 2)
                {
                   // With exactly one UID to avoid, the first row whose UID differs is returned:
                   // for rows A and B with param ["A"], B comes back. Any other param count
                   // ignores param and picks at random, and a null param throws here.
                   if (param.Count == 1)
                   {
                       for (int i = 0; i < dt.Rows.Count; i++)
                       {
                           Boolean t = false;
                           for (int j = 0; j < param.Count; j++)
                           {
                               if (dt.Rows[i]["UID"].ToString().Equals(param[j]))
                               {
                                   t = true;
                               }
                           }
                           if (!t)
                           {
                               return dt.Rows[i];
                           }
                        }
                    }
                    else
                    {
                        // Next(0, 2) excludes its upper bound, so the index is 0 or 1.
                        return dt.Rows[new Random().Next(0,2)];
                    }
                }
                //如果条目数大于2，从条目中查询不符合param中任一条目的数据，然后在这些条目中随机
                else
                {

                    //查询数据库
                    string sql = "";
                    // The exclusion clause starts with UID != '' and adds one escaped AND per UID,
                    // so param ["a","b"] gives and ( UID !='' and UID != 'a' and UID != 'b' ).
                    string t = " and ( UID !='' ";
                    for (int i = 0; i < param.Count; i++)
                    {
                        t = t + " and UID != '" + (param[i] ?? "").Replace("'", "''") + "' ";
                    }
                    t = t + " ) ";
                    if (!isusesqlserver)
                    {
                        sql = "select * from SysWelcome where StoreID='"+storeid+"' " + t + "  order by  random() limit 1";
                    }
                    else
                    {
                        sql = "SELECT TOP 1 * FROM   SysWelcome where StoreID='"+storeid+"' " + t + "  ORDER BY NEWID()";
                    }
                    DataTable dt2 = DataManager.Instance.executeQueryReturnTable(sql, null);
                    // If every row was excluded, the method returns null.
                    if (!(dt2.Rows.Count > 0))
                    {
                        return welcomeinfo;
                    }
                    DataRow dr = dt2.Rows[0];
                    return dr;
                }
            }
            // Reached for a store with no rows, or when both of two rows carry the one UID to
            // avoid.
            return welcomeinfo;
        }
    }
}
