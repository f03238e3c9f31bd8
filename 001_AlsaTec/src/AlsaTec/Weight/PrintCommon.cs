/*
 * Prints a price label for a weighed item. ChoosePrintTemplate picks a layout from the WeightMoBan
 * app setting. The one layout handled reads the item fields from the dictionary, finds the
 * configured printer row in BasePrinter, and sends the store name, dish name, unit, bar code and
 * price to that printer. When BarCode is empty, a bar code is built from the identity, DishCode
 * and weightJD entries, following the czmCodeTemplate pattern.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Collections.Specialized;
using System.Threading;
namespace AlsaTec.Weight
{
    public class PrintCommon
    {
       public static void ChoosePrintTemplate(Dictionary<string, string> dic)
        {
            // A missing setting falls back to "一"; any other value matches no case, so nothing is
            // printed.
            string WeightMoban = WeightCommon.GetAppCongig("WeightMoBan", "一");
            switch (WeightMoban)
            {
                case "一":
                    PrintTemplateContent(dic);
                    break;
            }
        }

       private static void PrintTemplateContent(Dictionary<string, string> dic)
        {
            try
            {
                string StoreName = JavaScriptInterop.Instance.getStoreName();
                string DishName = dic["DishName"].ToString();
                string UnitName = dic["UnitName"].ToString();
                string SalePrice = dic["SalePrice"].ToString();
                string BarCode = dic["BarCode"].ToString();
                IPrinter printLabel = new LabelPrinter();//绑定打印机

                string printerID = WeightCommon.GetAppCongig(WeightCommon.BiaoQianJiaPrinterID, "");
                try
                {
                    // With no printer ID configured this returns without printing or logging, and
                    // the inner catch below also returns silently, so only earlier failures such
                    // as a missing dictionary key reach the outer log.
                    if (string.IsNullOrEmpty(printerID)) return;
                    string printerJson = JavaScriptInterop.Instance.executeQuery("SELECT * FROM BasePrinter WHERE UID='" + printerID.Replace("'", "''") + "' and PrinterType='6' ", null);
                    JArray Array = (JArray)JsonConvert.DeserializeObject(printerJson);
                    if (Array.Count > 0)
                    {
                        JToken jtoken1 = Array[0];
                        NameValueCollection PrinterCollection = new NameValueCollection();
                        foreach (var j1 in jtoken1)
                        {
                            JProperty subObj = (JProperty)j1;

                            // Every column of the printer row is copied as a setting except
                            // PaperType, which is forced to "3" whatever the stored value.
                            if (subObj.Name.Equals("PaperType"))
                                PrinterCollection.Add(subObj.Name, "3");
                            else
                                PrinterCollection.Add(subObj.Name, subObj.Value.ToString());
                        }
                        // The printer is replaced by whatever the factory returns for the row's
                        // PrinterType column; a null result is logged and stops printing.
                        printLabel = PrinterFactory.GetPrinter(int.Parse(PrinterCollection["PrinterType"].ToString()));
                        if (object.Equals(null,printLabel))
                        {
                            Log.WriteLog("printer is null");
                            return;
                        }
                        printLabel.initParameter(PrinterCollection);
                        printLabel.open();
                        printLabel.printLabelText(200, 25, 30, true, StoreName, "ARIAL");
                        printLabel.printLabelText(40, 70, 30, true, DishName, "ARIAL");
                        printLabel.printLabelText(150, 125, 25, false, UnitName, "ARIAL");
                        if (string.IsNullOrEmpty(BarCode))
                            printLabel.printLabelTiaoMa(40, 185, 50, 1, 3, PrintCommon.BarCode(dic));
                        else
                            printLabel.printLabelTiaoMa(40, 185, 50, 1, 3, BarCode);

                        // The price is reformatted to two decimals, so "12.5" prints as "12.50".
                        printLabel.printLabelText(330, 220, 55, true, Convert.ToDecimal(SalePrice).ToString("f2"), "ARIAL");
                        printLabel.printLabel(1);
                        Thread.Sleep(200);
                        printLabel.close();
                    }
                    else
                    {
                        return;
                    }
                }
                catch (Exception)
                {

                    return;
                }



            }
            catch (Exception ex)
            {
                Log.WriteLog("PrintCommon Print 错误信息:"+ ex.ToString());
            }
        }
       private static string BarCode(Dictionary<string, string> dic)
       {
           string identity = dic["identity"].ToString();
           string czmCodeTemplate = dic["czmCodeTemplate"].ToString();
           string weightJD = dic["weightJD"].ToString();
           string dishCode = dic["DishCode"].ToString();
           // Joins three template-padded segments and a trailing "0". With template
           // "FFWWWWWNNNNN", identity "2", DishCode "12" and weightJD "3", F gives " 2", W gives
           // "12000", and N turns 10^3 into "1000", padded to "01000", so the result is "
           // 212000010000".
           string barCode = WeightCommon.GetCodeByChar("F", czmCodeTemplate, identity, 1, ' ') + WeightCommon.GetCodeByChar("W", czmCodeTemplate, dishCode, 2, '0') + WeightCommon.GetCodeByChar("N", czmCodeTemplate, (1 * Math.Pow(Convert.ToDouble(10), Convert.ToDouble(weightJD))).ToString(), 1, '0') + "0";
           return barCode;
       }
    }
}
