// Stand-in for ReportMachine (RMReportEngine.RMReport, RM.Interop.ReportMachine.TxRMReportType): the
// members AlsaTec calls. The report engine is a renderer that does not exist here; the stand-in loads
// the template text and renders nothing. SetUserInfo keeps the values nowhere: it checks no licence
// and unlocks nothing.
using System.Data;
using System.IO;
using System.Windows.Forms;
using RM.Interop.ReportMachine;

namespace RM.Interop.ReportMachine
{
    public enum TxRMReportType
    {
        rmrtReport
    }
}

namespace RMReportEngine
{
    public class PreviewOptions
    {
        public bool BtnDesignVisible { get; set; } = true;
    }

    public class RMReport
    {
        public bool ModifyPrepared { get; set; }
        public bool ShowProgress { get; set; }
        public bool ShowPrintDialog { get; set; }
        public string PrinterName { get; set; }
        public PreviewOptions PreviewOptions { get; } = new PreviewOptions();
        public string Template { get; private set; }

        public void Init(Form owner, TxRMReportType type) { }
        public void SetUserInfo(string user, string key) { }

        public void LoadFromFile(string fileName)
        {
            Template = File.ReadAllText(fileName);
        }

        public void AddVariable(string name, object value, bool isString) { }
        public void AddDataSet(DataTable table, string name) { }

        public void PrintReport() { }
        public void DesignReport() { }
        public void ShowReport() { }
    }
}
