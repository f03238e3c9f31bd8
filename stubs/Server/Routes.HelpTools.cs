// Stand-in routes for part 004 HelpTools (FormBaoBiao, FormComparsionFile), answered from the data folder:
// qiantaiweb/HisOrderInfo.json (the server's orders: JSON array of objects with GroupID, StoreID, IsDel
// and the order's fields) and qiantaiweb/ClientFile/soft/ (the standard client files; soft.zip beside it
// and each file are served as plain files).
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StubServer
{
    public partial class Server
    {
        /// <summary>The store's orders that the server holds as deleted.</summary>
        [Route("/QianTaiWeb/AjaxHandler.ashx", MethodName = "GetOrderDel")]
        object GetOrderDel(Call c)
        {
            string file = Path.Combine(DataDir, "qiantaiweb", "HisOrderInfo.json");
            var orders = File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();
            return new JArray(orders.Where(o => (string)o["GroupID"] == c["GroupID"] && (string)o["StoreID"] == c["StoreID"] && (bool)o["IsDel"])).ToString(Formatting.None);
        }

        /// <summary>The standard client files: their paths under qiantaiweb/ClientFile/soft, as a JSON array.</summary>
        [Route("/QianTaiWeb/AjaxHandler.ashx", MethodName = "GetStandardFile")]
        object GetStandardFile(Call c)
        {
            string dir = Path.Combine(DataDir, "qiantaiweb", "ClientFile", "soft");
            var files = Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories) : new string[0];
            return JsonConvert.SerializeObject(files.Select(f => f.Substring(dir.Length + 1).Replace('\\', '/')).OrderBy(f => f));
        }
    }
}
