/*
 * Checks that slips built by PrintMethod and JavaScriptInterop reach the right PrinterStandIn
 * listeners as ESC/POS bytes, and that the PrintHistory status follows each job. Shop helpers
 * register printers, with routing by type, dish, floor or cooking method, and create orders that
 * have two dishes. A test builds a slip, calls printIt or a page entry point, then waits for
 * expected text, polls the status, or checks the raw bytes. xUnit creates a fresh instance per
 * test and disposes it, so Dispose turns every printer off and later routing starts clean.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using AlsaTec;
using Newtonsoft.Json;
using Xunit;

namespace AlsaTec.Print.Tests
{
    public class PrintTests : IDisposable
    {
        /// <summary>
        /// ESC/POS sequences: GS V 1 cuts the paper, ESC p 0 pulses the cash drawer, and GS ! 0x11
        /// selects double width and height.
        /// </summary>
        static readonly byte[] Cut = { 0x1D, 0x56, 1 }, Drawer = { 0x1B, 0x70, 0 }, DoubleSize = { 0x1D, 0x21, 0x11 };
        static readonly List<Dictionary<string, object>> NoPackages = new List<Dictionary<string, object>>();

        /// <summary>Each test's printers are switched off afterwards, so later slips are not routed to them.</summary>
        public void Dispose()
        {
            DataManager.Instance.ExecuteNonQuery("UPDATE BasePrinter SET IsEnable = 0");
            // The printer cache is cleared so the next routing reads the disabled rows instead of
            // cached ones.
            Cache.Instance.Clear("BasePrinter");
        }

        /// <summary>
        /// Plain search for a contiguous byte sequence. It returns false when the part is longer
        /// than the data.
        /// </summary>
        static bool Has(byte[] data, byte[] part)
        {
            for (int i = 0; i + part.Length <= data.Length; i++)
            {
                int j = 0;
                while (j < part.Length && data[i + j] == part[j]) j++;
                if (j == part.Length) return true;
            }
            return false;
        }

        static int Status(string printerID, int expected)
        {
            int status = -1;
            // Reads up to 100 times, 100 ms apart (about 10 s), stopping once the expected status
            // appears. It returns the last status so a timeout fails with the actual value.
            for (int i = 0; i < 100 && status != expected; i++, Thread.Sleep(100))
                status = Convert.ToInt32(Shop.History(printerID)["PrintStatus"]);
            return status;
        }

        /// <summary>
        /// The same checkout slip is printed for each paper width, and every width must still cut
        /// and open the drawer.
        /// </summary>
        [Theory]
        [InlineData(E_PaperType.八十毫米)]
        [InlineData(E_PaperType.五十八毫米)]
        [InlineData(E_PaperType.七十六毫米)]
        public void CheckoutReceiptReachesTheFrontDeskPrinterAsEscPos(E_PaperType paperType)
        {
            using (PrinterStandIn printer = new PrinterStandIn())
            {
                Shop.FrontDesk(printer.Address, "PaperType", (int)paperType);
                string orderID = Shop.Order(true, out _);
                PrintMethod method = new PrintMethod();
                method.generateJieZhangDan(orderID, true, false, false, false);
                method.printIt();
                string text = printer.WaitFor("结账单", "清蒸鲈鱼", "凉拌木耳", "108", "现金");
                Assert.Contains("清蒸鲈鱼", text);
                Assert.Contains("108", text);
                Assert.True(Has(printer.Bytes, Cut) && Has(printer.Bytes, Drawer));
            }
        }

        [Fact]
        public void PreBillPrintsTheOpenOrder()
        {
            using (PrinterStandIn printer = new PrinterStandIn())
            {
                Shop.FrontDesk(printer.Address);
                string orderID = Shop.Order(false, out string ozt);
                PrintMethod method = new PrintMethod();
                // The pre-bill takes the order ID together with the UID of the table row that
                // Shop.Order returned.
                method.generateDuiZhangDan(new Dictionary<string, object> { { "OrderID", orderID }, { "UID", ozt } }, 1, false);
                method.printIt();
                Assert.Contains("108", printer.WaitFor("清蒸鲈鱼", "凉拌木耳", "108"));
            }
        }

        [Fact]
        public void SelfServiceBillUsesDotMatrixCommandsOnANeedlePrinter()
        {
            using (PrinterStandIn printer = new PrinterStandIn())
            {
                // With IfZhenDa set the slip uses ESC ! for text size and never the thermal GS !
                // command.
                Shop.FrontDesk(printer.Address, "IfZhenDa", 1);
                string orderID = Shop.Order(false, out _);
                JavaScriptInterop.Instance.printFakeZhangDan(orderID, "2024-01-02 03:04:05");
                Assert.Contains("清蒸鲈鱼", printer.WaitFor("清蒸鲈鱼", "2024-01-02"));
                Assert.True(Has(printer.Bytes, new byte[] { 0x1B, 0x21 }));
                Assert.False(Has(printer.Bytes, new byte[] { 0x1D, 0x21 }));
            }
        }

        [Fact]
        public void KitchenTicketsAreRoutedByDishTypeDishAndFloor()
        {
            using (PrinterStandIn hot = new PrinterStandIn())
            using (PrinterStandIn pass = new PrinterStandIn())
            using (PrinterStandIn upstairs = new PrinterStandIn())
            {
                // The hot printer takes only hot dishes. pass selects the salad dish and also
                // receives the summary ticket. upstairs covers both types, but only on another
                // floor, so it receives nothing.
                Shop.Printer(hot.Address, "2", "CaipinTypeIds", Shop.HotType);
                Shop.Printer(pass.Address, "1,2", "CaipinIds", Shop.Salad);
                Shop.Printer(upstairs.Address, "1,2", "CaipinTypeIds", Shop.HotType + "," + Shop.ColdType, "LouCengIds", Shop.OtherFloor);
                Shop.Order(false, out string ozt);
                PrintMethod method = new PrintMethod();
                method.generateZhiZuoDan(ozt, Shop.Dishes(ozt), NoPackages, "服务乙", false);
                method.printIt();

                Assert.DoesNotContain("凉拌木耳", hot.WaitFor("制作单", "清蒸鲈鱼"));
                string passText = pass.WaitFor("制作总单", "制作单", "凉拌木耳");
                Assert.Contains("制作总单", passText);
                Assert.DoesNotContain("清蒸鲈鱼", passText);
                // Gives any stray ticket time to arrive before the empty check.
                Thread.Sleep(500);
                Assert.Empty(upstairs.Bytes);
            }
        }

        [Fact]
        public void CookingMethodFilterKeepsOnlyThePrintersMethods()
        {
            DataTable printers = new DataTable();
            foreach (string column in new[] { "CaipinTypeIds", "CaipinIds", "ZuoFaIds" }) printers.Columns.Add(column);
            // The printer has the hot type, no dish list, and cooking method z1 only.
            DataRow printer = printers.Rows.Add(Shop.HotType, "", "z1");
            Dictionary<string, object> spicy = new Dictionary<string, object> { { "DishTypeID", Shop.HotType }, { "DishID", Shop.Fish }, { "ZuoFaIDs", "z1,z2" }, { "ZuoFaNames", "辣,甜" } };
            Dictionary<string, object> sweet = new Dictionary<string, object> { { "DishTypeID", Shop.HotType }, { "DishID", Shop.Fish }, { "ZuoFaIDs", "z2" }, { "ZuoFaNames", "甜" } };

            Assert.True(PrintMethod.judgePrintDish(printer, spicy));
            // A match also trims the dish's cooking names to those the printer handles.
            Assert.Equal("辣", spicy["ZuoFaNames"]);
            Assert.False(PrintMethod.judgePrintDish(printer, sweet));
        }

        [Fact]
        public void AddDishSlipGoesToTheFrontDesk()
        {
            using (PrinterStandIn printer = new PrinterStandIn())
            {
                Shop.FrontDesk(printer.Address);
                Shop.Order(false, out string ozt);
                PrintMethod method = new PrintMethod();
                method.generateJiaCaiDan(ozt, Shop.Dishes(ozt), NoPackages, false);
                method.printIt();
                Assert.Contains("清蒸鲈鱼", printer.WaitFor("加菜", "清蒸鲈鱼", "A1"));
            }
        }

        [Fact]
        public void GuestCopyIsPrintedFromThePage()
        {
            using (PrinterStandIn printer = new PrinterStandIn())
            {
                Shop.FrontDesk(printer.Address);
                Shop.Order(false, out string ozt);
                JavaScriptInterop.Instance.printKeYongDan(ozt, 1, false);
                Assert.Contains("凉拌木耳", printer.WaitFor("清蒸鲈鱼", "凉拌木耳"));
            }
        }

        [Fact]
        public void NoticeSlipGoesOnlyToNoticePrinters()
        {
            using (PrinterStandIn notice = new PrinterStandIn())
            using (PrinterStandIn kitchen = new PrinterStandIn())
            {
                // Type 3 marks a notice printer. The kitchen printer below must receive none of
                // the notice.
                Shop.Printer(notice.Address, "3");
                Shop.Printer(kitchen.Address, "2", "CaipinTypeIds", Shop.HotType);
                Shop.Order(false, out string ozt);
                PrintMethod method = new PrintMethod();
                method.generateTongZhiDan(ozt, "催菜", "请尽快上菜", null, false, "服务乙");
                method.printIt();
                Assert.Contains("请尽快上菜", notice.WaitFor("催菜", "请尽快上菜", "A1"));
                Assert.Empty(kitchen.Bytes);
            }
        }

        [Fact]
        public void WeChatOrderConfirmationSlipIsPrintedFromThePage()
        {
            using (PrinterStandIn printer = new PrinterStandIn())
            {
                Shop.FrontDesk(printer.Address);
                string uid = Shop.NewID();
                string dish = JsonConvert.SerializeObject(new[] { new Dictionary<string, object> { { "DishName", "清蒸鲈鱼" }, { "DishNum", 2 }, { "UnitName", "份" }, { "DishPrice", 48 }, { "DishTotalMoney", 96 }, { "IsPackage", false }, { "IsTeJia", false }, { "DishZheKouMoney", 0 }, { "Memo6", "" }, { "UID", "d1" }, { "ZuoFaNames", "" }, { "KouWeiNames", "" } } });
                // OrderDetail wraps JSON arrays in Order, OrderInfo, OrderZhuoTai and
                // OrderZhuoTaiDish tags.
                string detail = "<Order><OrderInfo>" + JsonConvert.SerializeObject(new[] { new { OrderCode = "W001", TotalPeopleNum = 2, OrderDesc = "" } })
                    + "</OrderInfo><OrderZhuoTai>" + JsonConvert.SerializeObject(new[] { new { ZhuoTaiName = "A1", ZTPeopleNum = 2, AddTime = "2024-01-02T03:04:05" } })
                    + "</OrderZhuoTai><OrderZhuoTaiDish>" + dish + "</OrderZhuoTaiDish></Order>";
                Shop.Row("HandlingWeiXinOrder", "UID", uid, "OrderID", Shop.NewID(), "OrderCode", "W001", "ZhuoTaiName", "A1", "OrderDetail", detail);
                Assert.True(JavaScriptInterop.Instance.confirmOrderDetailPrint(uid));
                Assert.Contains("清蒸鲈鱼", printer.WaitFor("清蒸鲈鱼", "A1"));
            }
        }

        [Fact]
        public void KitchenLabelsAreQueuedAsLabelLinesAndFailWithoutTheDriver()
        {
            // The address names no listener. The queued history still holds the label lines, and
            // the job ends in 打印异常.
            string label = Shop.Printer("TSC-KITCHEN", "2", "PrinterType", 6, "PaperType", (int)E_PaperType.标签40乘30, "CaipinTypeIds", Shop.HotType + "," + Shop.ColdType);
            Shop.Order(false, out string ozt);
            PrintMethod method = new PrintMethod();
            method.generateZhiZuoDan(ozt, Shop.Dishes(ozt), NoPackages, "服务乙", false);
            method.printIt();
            string content = Shop.History(label)["PrintContent"].ToString();
            Assert.Contains("text=清蒸鲈鱼", content);
            Assert.Contains("[label]", content);
            Assert.Equal((int)E_PRINT_STATE.打印异常, Status(label, (int)E_PRINT_STATE.打印异常));
            Assert.True(Printer.ClearPrintQueue(label));
        }

        [Fact]
        public void PrintedJobIsRecordedInThePrintHistory()
        {
            using (PrinterStandIn printer = new PrinterStandIn())
            {
                string id = Shop.Printer(printer.Address, "");
                // The arguments 1 and 3 produce the double-size bytes checked below, and [cutpage]
                // produces the cut.
                Assert.True(JavaScriptInterop.Instance.print(id, new[] { DanJu.getPrintLine("测试页", 1, 3) + "[cutpage]\r\n" }));
                printer.WaitFor("测试页");
                Assert.Equal((int)E_PRINT_STATE.打印正常, Status(id, (int)E_PRINT_STATE.打印正常));
                Assert.True(Has(printer.Bytes, DoubleSize) && Has(printer.Bytes, Cut));
            }
        }

        [Fact]
        public void FailedJobIsRetriedUntilThePrinterAnswers()
        {
            string address = Shop.OfflineAddress();
            string id = Shop.Printer(address, "");
            JavaScriptInterop.Instance.print(id, new[] { DanJu.getPrintLine("重试单", 0, 0) });
            Assert.Equal((int)E_PRINT_STATE.打印异常, Status(id, (int)E_PRINT_STATE.打印异常));
            using (PrinterStandIn printer = new PrinterStandIn(int.Parse(address.Split(':')[1])))
                Assert.Contains("重试单", printer.WaitFor("重试单"));
        }

        [Fact]
        public void FailedJobMovesToTheRelatedPrinterAfterAMinute()
        {
            using (PrinterStandIn backup = new PrinterStandIn())
            {
                string backupID = Shop.Printer(backup.Address, "");
                string mainID = Shop.Printer(Shop.OfflineAddress(), "", "RelatedPrinter", backupID);
                // The job is backdated two minutes with status 未连接, so it goes to RelatedPrinter
                // with a 备打打印机 note.
                Printer.ResumePrint(new PrintDataStruct(mainID, DanJu.getPrintLine("转打单", 0, 0), E_PRINT_STATE.未连接) { AddTime = DateTime.Now.AddMinutes(-2) });
                Assert.Contains("备打打印机", backup.WaitFor("转打单", "备打打印机"));
            }
        }

        [Fact]
        public void UnprintedHistoryIsResumedAndReprintsCarryTheReprintHeader()
        {
            using (PrinterStandIn printer = new PrinterStandIn())
            {
                string id = Shop.Printer(printer.Address, "");
                string uid = Shop.NewID(), now = Shop.Now;
                // The history row is stored for this host with status 打印异常, so ResumeAllPrintData
                // picks it up.
                Shop.Row("PrintHistory", "UID", uid, "PrinterID", id, "PrinterName", "P", "PrintContent", DanJu.getPrintLine("未打单", 0, 0) + "[cutpage]\r\n",
                    "LastPrinter", id, "LastPrinterName", "P", "PrintStatus", (int)E_PRINT_STATE.打印异常, "Client", Common.GetHostName(), "AddTime", now, "UpdateTime", now);

                Assert.True(Printer.ResumeAllPrintData());
                printer.WaitFor("未打单");
                Assert.Equal((int)E_PRINT_STATE.打印正常, Status(id, (int)E_PRINT_STATE.打印正常));

                // Reprinting the same history row adds the 【补打】 header.
                JavaScriptInterop.Instance.supplementPrinterData(uid);
                Assert.Contains("【补打】", printer.WaitFor("【补打】"));
            }
        }

        [Fact]
        public void ClearedQueueIsMarkedForceStopped()
        {
            string id = Shop.Printer(Shop.OfflineAddress(), "");
            JavaScriptInterop.Instance.print(id, new[] { DanJu.getPrintLine("清除单", 0, 0) });
            Assert.Equal((int)E_PRINT_STATE.打印异常, Status(id, (int)E_PRINT_STATE.打印异常));
            // Clearing the queue marks the pending job 强制停止打印 rather than retrying it.
            Assert.True(JavaScriptInterop.Instance.clearPrintQueue(id));
            Assert.Equal((int)E_PRINT_STATE.强制停止打印, Status(id, (int)E_PRINT_STATE.强制停止打印));
        }

        [Fact]
        public void PrinterStateTellsWorkingFromFailingPrinters()
        {
            using (PrinterStandIn printer = new PrinterStandIn())
            {
                string good = Shop.Printer(printer.Address, ""), bad = Shop.Printer(Shop.OfflineAddress(), "");
                JavaScriptInterop.Instance.print(good, new[] { DanJu.getPrintLine("状态", 0, 0) });
                JavaScriptInterop.Instance.print(bad, new[] { DanJu.getPrintLine("状态", 0, 0) });
                printer.WaitFor("状态");
                Status(bad, (int)E_PRINT_STATE.打印异常);
                // The failed job's queue is cleared before the state is read. The bad printer must
                // still report not normal.
                Printer.ClearPrintQueue(bad);
                List<PrinterStatus> states = JsonConvert.DeserializeObject<List<PrinterStatus>>(JavaScriptInterop.Instance.getPrinterState());
                Assert.True(states.Find(s => s.printerID == good).isNormal);
                Assert.False(states.Find(s => s.printerID == bad).isNormal);
            }
        }

        [Fact]
        public void JobsForOtherPrintersFallBackToLocalPrintingWhenThePrintServerIsDown()
        {
            using (PrinterStandIn printer = new PrinterStandIn())
            {
                string id = Shop.Printer(printer.Address, "");
                // With the print server on but unreachable, the job still reaches the local
                // printer.
                Common.setLocalSettingsString("useprintserver", "1");
                Common.setLocalSettingsString("serveraddr", Shop.OfflineAddress());
                try
                {
                    Assert.True(JavaScriptInterop.Instance.print(id, new[] { DanJu.getPrintLine("远程单", 0, 0) }));
                    Assert.Contains("远程单", printer.WaitFor("远程单"));
                }
                finally
                {
                    Common.setLocalSettingsString("useprintserver", "0");
                }
            }
        }
    }
}
