/*
 * Holds one queued print job: its identity, target printer, content, and print and error counters.
 * Two instances are equal exactly when their UIDs match, so a job can be found in lists and hash
 * sets by UID whatever its other fields hold.
 */
using System;

namespace AlsaTec
{
    /// <summary>
    /// 打印队列中的一份打印数据（对应 PrintHistory 的一行，UID 相同）
    /// </summary>
    public class PrintDataStruct
    {
        private bool isPrintError;

        public PrintDataStruct(string uid, string printerID, string printContent, E_PRINT_STATE state)
        {
            UID = uid;
            PrinterID = printerID;
            // Both fields start as the same printer. Only PrinterID has a public setter, so
            // OldPrinterID keeps the first target.
            OldPrinterID = printerID;
            PrintContent = printContent;
            printerState = state;
            AddTime = DateTime.Now;
        }

        /// <summary>
        /// A new job gets a fresh 32-character hex GUID (format N, no hyphens).
        /// </summary>
        public PrintDataStruct(string printerID, string printContent, E_PRINT_STATE state)
            : this(Guid.NewGuid().ToString("N"), printerID, printContent, state)
        {
        }

        public string UID { get; private set; }
        public string PrinterID { get; set; }
        /// <summary>
        /// 最初的打印机（转到备打打印机后与 PrinterID 不同）
        /// </summary>
        public string OldPrinterID { get; private set; }
        public string PrintContent { get; set; }
        public E_PRINT_STATE printerState { get; set; }
        public DateTime AddTime { get; set; }
        public DateTime? LatestPrintTime { get; set; }
        public int ErrorCount { get; set; }
        public int PrintCount { get; set; }
        public int DataNum { get; set; }
        public bool IsBuDa { get; set; }

        /// <summary>
        /// 每次标记打印出错时出错次数加一
        /// </summary>
        public bool IsPrintError
        {
            get { return isPrintError; }
            set
            {
                isPrintError = value;
                // Each assignment of true counts again, so three failures give an ErrorCount of 3.
                // Setting false leaves the count unchanged.
                if (value) ErrorCount++;
            }
        }

        public bool IsQianXiang
        {
            // True when the content contains the [openqianxiang] marker. Null content gives false.
            get { return PrintContent != null && PrintContent.Contains("[openqianxiang]"); }
        }

        public override bool Equals(object obj)
        {
            PrintDataStruct other = obj as PrintDataStruct;
            return other != null && other.UID == UID;
        }

        public override int GetHashCode()
        {
            // Consistent with Equals: equal UIDs give equal hashes, and a null UID hashes to 0.
            return UID == null ? 0 : UID.GetHashCode();
        }
    }
}
