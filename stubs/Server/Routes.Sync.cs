// Stand-in routes for 001's data sync, web orders, members and payments (issue 12). Every answer is
// computed from what was sent and what the data folder holds:
//   basedata/<Table>.json             rows of the base tables (GetNewDataHandler)
//   uploaded/<Table>.json             rows received by UploadDataHandler (appended)
//   weixin/orders/<OrderID>.xml       WeChat orders (an <Order> element); weixin/confirmed.txt lists the confirmed ones
//   weixin/uploaded/<ZhuoTaiID>.xml   table bills the client uploaded
//   koubei/orders.json, feima/orders.json, feima/refunds.json   platform orders with their states
//   zaihui/orders.json, zaihui/pays.json, obvirex/orders.json    third-party records; *.received.txt the confirmed ids
//   member/timecards.json, member/points.json, member/coupons.json, sms/sent.json
//   paycenter/trades.json             mobile-pay trades (OutTradeNo, Money, Refunded)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Text;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StubServer
{
    public partial class Server
    {
        private static readonly object syncLock = new object();

        private string SyncPath(string rel)
        {
            string path = Path.Combine(DataDir, rel);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }

        private JArray SyncLoad(string rel)
        {
            string path = SyncPath(rel);
            return File.Exists(path) ? JArray.Parse(File.ReadAllText(path)) : new JArray();
        }

        private void SyncSave(string rel, JArray rows)
        {
            File.WriteAllText(SyncPath(rel), rows.ToString());
        }

        private List<string> SyncIds(string rel)
        {
            string path = SyncPath(rel);
            return File.Exists(path) ? File.ReadAllLines(path).Where(l => l.Length > 0).ToList() : new List<string>();
        }

        private static string SyncResult(bool ok, string message, object data)
        {
            return JsonConvert.SerializeObject(new { ResultCode = ok ? 0 : 1, Message = message, Data = data ?? "" });
        }

        // ---- base data and business data ----

        /// <summary>The base tables as XML (one element per table, its rows as JSON); the body is the last
        /// download time: rows with an UpdateTime not after it are left out of an incremental download.</summary>
        [Route("/QiantaiWeb/AjaxHandler.ashx", MethodName = "GetNewDataHandler")]
        object SyncGetNewData(Call c)
        {
            DateTime since;
            bool incremental = DateTime.TryParse(c.Body.Replace("T", " "), out since) && since > new DateTime(2000, 1, 1);
            var doc = new XmlDocument();
            var root = doc.AppendChild(doc.CreateElement("root"));
            string dir = SyncPath("basedata/x");
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(dir), "*.json").OrderBy(f => f))
            {
                var rows = new JArray(JArray.Parse(File.ReadAllText(file)).Where(r => !incremental || r["UpdateTime"] == null
                    || DateTime.Parse(((string)r["UpdateTime"]).Replace("T", " ")) > since));
                root.AppendChild(doc.CreateElement(Path.GetFileNameWithoutExtension(file))).AppendChild(doc.CreateCDataSection(rows.ToString(Newtonsoft.Json.Formatting.None)));
            }
            return doc.OuterXml;
        }

        /// <summary>Keeps the uploaded rows (table elements holding JSON arrays) and answers how many of each came.</summary>
        [Route("/QiantaiWeb/AjaxHandler.ashx", MethodName = "UploadDataHandler")]
        object SyncUploadData(Call c)
        {
            var doc = new XmlDocument();
            doc.LoadXml(c.Body);
            var counts = new Dictionary<string, int>();
            lock (syncLock)
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    JArray rows;
                    try { rows = JArray.Parse(node.InnerText); } catch (JsonException) { continue; }
                    JArray kept = SyncLoad("uploaded/" + node.Name + ".json");
                    foreach (var r in rows) kept.Add(r);
                    SyncSave("uploaded/" + node.Name + ".json", kept);
                    counts[node.Name] = rows.Count;
                }
            return SyncResult(true, "", counts);
        }

        // ---- WeChat orders ----

        [Route("/WeiXinWeb/AjaxHandler.ashx", MethodName = "GetWeiXinOrderHandler")]
        object SyncGetWeiXinOrders(Call c)
        {
            var confirmed = SyncIds("weixin/confirmed.txt");
            var sb = new StringBuilder("<Orders>");
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(SyncPath("weixin/orders/x")), "*.xml").OrderBy(f => f))
                if (!confirmed.Contains(Path.GetFileNameWithoutExtension(file))) sb.Append(File.ReadAllText(file));
            return sb.Append("</Orders>").ToString();
        }

        [Route("/WeiXinWeb/AjaxHandler.ashx", MethodName = "ConfirmWeiXinOrderHandler")]
        object SyncConfirmWeiXinOrder(Call c)
        {
            if (!File.Exists(SyncPath("weixin/orders/" + c["OrderID"] + ".xml"))) return SyncResult(false, "订单不存在", null);
            lock (syncLock) File.AppendAllText(SyncPath("weixin/confirmed.txt"), c["OrderID"] + "\n");
            return SyncResult(true, "", null);
        }

        [Route("/WeiXinWeb/AjaxHandler.ashx", MethodName = "UploadOrderHandler")]
        object SyncUploadOrder(Call c)
        {
            File.WriteAllText(SyncPath("weixin/uploaded/" + c["ZhuoTaiID"] + ".xml"), c.Body);
            return SyncResult(true, "", null);
        }

        // ---- Koubei and FeiMa orders: the order lists and the states the client sets ----

        [Route("/QiantaiWeb/AjaxHandler.ashx", MethodName = "GetKouBeiOrderHandler")]
        object SyncGetKouBeiOrders(Call c)
        {
            return SyncResult(true, "", SyncLoad("koubei/orders.json").Where(o => (string)o["OrderState"] == "PUSH"));
        }

        [Route("/QiantaiWeb/AjaxHandler.ashx", MethodName = "SyncKouBeiOrderHandler")]
        object SyncKouBeiState(Call c)
        {
            return SyncSetState("koubei/orders.json", c["OrderID"], c["State"] == "REFUND" ? "PayState" : "OrderState", c["State"]);
        }

        [Route("/QiantaiWeb/AjaxHandler.ashx", MethodName = "GetFeiMaOrderHandler")]
        object SyncGetFeiMaOrders(Call c)
        {
            return SyncResult(true, "", SyncLoad("feima/orders.json").Where(o => (int)o["OrderStatus"] == 1));
        }

        [Route("/QiantaiWeb/AjaxHandler.ashx", MethodName = "GetFeiMaRefundOrderHandler")]
        object SyncGetFeiMaRefunds(Call c)
        {
            return SyncResult(true, "", SyncLoad("feima/refunds.json"));
        }

        private static readonly Dictionary<string, int> feiMaStates = new Dictionary<string, int> {
            { "NOT_ACCEPT", 1 }, { "UNPAID", 2 }, { "ACCEPTED", 3 }, { "PREPARED", 31 }, { "DELIVER", 4 }, { "FINISH", 5 }, { "CANCEL", 6 }, { "REJECT", 7 } };

        [Route("/QiantaiWeb/AjaxHandler.ashx", MethodName = "SyncFeiMaOrderHandler")]
        object SyncFeiMaState(Call c)
        {
            int state;
            if (!feiMaStates.TryGetValue(c["State"] ?? "", out state)) return SyncResult(false, "未知的订单状态", null);
            return SyncSetState("feima/orders.json", c["OrderID"], "OrderStatus", state);
        }

        [Route("/QiantaiWeb/AjaxHandler.ashx", MethodName = "HandleFeiMaRefundHandler")]
        object SyncFeiMaRefund(Call c)
        {
            return SyncSetState("feima/orders.json", c["OrderID"], "CancelStatus", c["Action"] == "1" ? 5 : 3);
        }

        private object SyncSetState(string rel, string uid, string field, JToken value)
        {
            lock (syncLock)
            {
                JArray orders = SyncLoad(rel);
                var order = orders.FirstOrDefault(o => (string)o["UID"] == uid);
                if (order == null) return SyncResult(false, "订单不存在", null);
                order[field] = value;
                SyncSave(rel, orders);
                return SyncResult(true, "", null);
            }
        }

        // ---- ZaiHui and OBVIREX (TorraTia) records on the API host: pending records and their confirmation ----

        [Route("/AjaxHandler.ashx", MethodName = "QueryZaiHuiOrderHandler")]
        object SyncZaiHuiOrders(Call c) { return SyncPending("zaihui/orders"); }

        [Route("/AjaxHandler.ashx", MethodName = "UpdateReceivedZaiHuiOrder")]
        object SyncZaiHuiOrdersReceived(Call c) { return SyncReceived("zaihui/orders", c); }

        [Route("/AjaxHandler.ashx", MethodName = "QueryZaiHuiPayHandler")]
        object SyncZaiHuiPays(Call c) { return SyncPending("zaihui/pays"); }

        [Route("/AjaxHandler.ashx", MethodName = "UpdateReceivedZaiHuiPay")]
        object SyncZaiHuiPaysReceived(Call c) { return SyncReceived("zaihui/pays", c); }

        [Route("/AjaxHandler.ashx", MethodName = "QueryOBVIREXOrderHandler")]
        object SyncObvirexOrders(Call c) { return SyncPending("obvirex/orders"); }

        [Route("/AjaxHandler.ashx", MethodName = "UpdateReceivedOBVIREXOrder")]
        object SyncObvirexOrdersReceived(Call c) { return SyncReceived("obvirex/orders", c); }

        private object SyncPending(string name)
        {
            var received = SyncIds(name + ".received.txt");
            return SyncResult(true, "", SyncLoad(name + ".json").Where(r => !received.Contains((string)r["UID"])));
        }

        private object SyncReceived(string name, Call c)
        {
            var known = SyncLoad(name + ".json").Select(r => (string)r["UID"]).ToList();
            var ids = (c["ids"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (ids.Length == 0 || ids.Any(id => !known.Contains(id))) return SyncResult(false, "记录不存在", null);
            lock (syncLock) File.AppendAllLines(SyncPath(name + ".received.txt"), ids);
            return SyncResult(true, "", ids.Length);
        }

        // ---- members: count cards, points, coupons, SMS ----

        [Route("/MemberWeb/AjaxHandler.ashx", MethodName = "GetTimeCardInfoByTimeCardNoForQT")]
        object SyncGetTimeCard(Call c)
        {
            var card = SyncLoad("member/timecards.json").FirstOrDefault(t => (string)t["TimeCardNo"] == c["TimeCardNo"]);
            return card == null ? SyncResult(false, "次卡不存在", null) : SyncResult(true, "", card.ToString(Newtonsoft.Json.Formatting.None));
        }

        [Route("/MemberWeb/AjaxHandler.ashx", MethodName = "UseTimeCardForQT")]
        object SyncUseTimeCard(Call c)
        {
            lock (syncLock)
            {
                JArray cards = SyncLoad("member/timecards.json");
                var card = cards.FirstOrDefault(t => (string)t["TimeCardNo"] == c["TimeCardNo"]);
                int times = int.Parse(c["UseTimes"] ?? "1");
                if (card == null) return SyncResult(false, "次卡不存在", null);
                if ((int)card["LeftTimes"] < times) return SyncResult(false, "次卡剩余次数不足", null);
                card["LeftTimes"] = (int)card["LeftTimes"] - times;
                SyncSave("member/timecards.json", cards);
                return SyncResult(true, "", card.ToString(Newtonsoft.Json.Formatting.None));
            }
        }

        /// <summary>Points: one per whole yuan of the order's sumPrice, added to the member's total; answers
        /// the points before, added and after.</summary>
        [Route("/MemberWeb/AjaxHandler.ashx", MethodName = "CardPayJiFen")]
        object SyncPayJiFen(Call c)
        {
            JObject param = JObject.Parse(c.Body);
            string member = (string)param["memberID"];
            if (string.IsNullOrEmpty(member)) return SyncResult(false, "缺少会员", null);
            lock (syncLock)
            {
                JArray points = SyncLoad("member/points.json");
                var row = points.FirstOrDefault(p => (string)p["MemberID"] == member);
                if (row == null) points.Add(row = new JObject { { "MemberID", member }, { "Points", 0 } });
                int before = (int)row["Points"], added = (int)Math.Floor(decimal.Parse((string)param["sumPrice"], CultureInfo.InvariantCulture));
                row["Points"] = before + added;
                SyncSave("member/points.json", points);
                return SyncResult(true, "", new { beforeJiFen = before, curJiFen = added, afterJiFen = before + added });

            }
        }

        [Route("/MemberWeb/AjaxHandler.ashx", MethodName = "qiantaiRefuseCoupon")]
        object SyncRefuseCoupon(Call c)
        {
            lock (syncLock)
            {
                JArray coupons = SyncLoad("member/coupons.json");
                var coupon = coupons.FirstOrDefault(t => (string)t["CouponNo"] == c["couponNo"]);
                int num = int.Parse(c["valNum"] ?? "0");
                if (coupon == null || (int)coupon["Used"] < num) return SyncResult(false, "券不存在或未使用", null);
                coupon["Used"] = (int)coupon["Used"] - num;
                SyncSave("member/coupons.json", coupons);
                return SyncResult(true, "", null);
            }
        }

        /// <summary>SMS: the body is the RSA-encrypted JSON {MobilePhone, Content}; each sent message is kept.</summary>
        [Route("/QiantaiWeb/AjaxHandler.ashx", MethodName = "SendSms")]
        object SyncSendSms(Call c)
        {
            JObject sms = JObject.Parse(SyncRsaDecrypt(c.Body.Trim()));
            if (string.IsNullOrWhiteSpace((string)sms["MobilePhone"])) return SyncResult(false, "手机号为空", null);
            lock (syncLock)
            {
                JArray sent = SyncLoad("sms/sent.json");
                sent.Add(sms);
                SyncSave("sms/sent.json", sent);
            }
            return SyncResult(true, "", "发送成功");
        }

        // The public half of the key AlsaTec's RSAEncrypt signs with (modulus N, exponent 65537).
        private static readonly BigInteger SyncRsaN = BigInteger.Parse("0E40AEC6D3351A065026E8953B2BB7C85CA7F5B766DD98EB1659ABB2217D3D771492AFBFFA9DE866C35BD403A308F341914E2DB29EBBC3C28CE1EAA92DAB3A57C3FC818B0A8CE10197B44DDCA79947BEEEB1F141E48C467993DF9FEB86BEBE142CF3CA42461802E27E8DE50271799AE83DE7232A7E3E5877A755D5FC02521B651", NumberStyles.HexNumber);

        private static string SyncRsaDecrypt(string hex)
        {
            var data = new List<byte>();
            for (int i = 0; i + 256 <= hex.Length; i += 256)
            {
                BigInteger m = BigInteger.ModPow(BigInteger.Parse("0" + hex.Substring(i, 256), NumberStyles.HexNumber), 65537, SyncRsaN);
                byte[] block = m.ToByteArray().Reverse().SkipWhile(b => b == 0).ToArray();
                data.AddRange(block.Skip(1));
            }
            return Encoding.UTF8.GetString(data.ToArray());
        }

        // ---- pay center: mobile-pay refunds (answers in JSONP) ----

        [Route("/PayCenter/AjaxHandler.ashx", MethodName = "TRefund")]
        object SyncRefundTrade(Call c)
        {
            lock (syncLock)
            {
                JArray trades = SyncLoad("paycenter/trades.json");
                var trade = trades.FirstOrDefault(t => (string)t["OutTradeNo"] == c["OutTradeNo"]);
                string message = trade == null ? "交易不存在" : (bool)trade["Refunded"] ? "交易已退款" : "";
                if (message == "")
                {
                    trade["Refunded"] = true;
                    SyncSave("paycenter/trades.json", trades);
                }
                return "(" + JsonConvert.SerializeObject(new { Result = message == "", Message = message }) + ")";
            }
        }
    }
}
