// Stand-in for ReportMachine (RMReportEngine.RMReport, RM.Interop.ReportMachine.TxRMReportType): the
// members AlsaTec calls. The report engine is a renderer that does not exist here; the stand-in keeps
// the template, variables and data sets it is given and renders nothing. SetUserInfo keeps the
// values nowhere: it checks no licence and unlocks nothing.
using System.Collections.Generic;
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
        public Dictionary<string, object> Variables { get; } = new Dictionary<string, object>();
        public Dictionary<string, DataTable> DataSets { get; } = new Dictionary<string, DataTable>();

        public void Init(Form owner, TxRMReportType type) { }
        public void SetUserInfo(string user, string key) { }

        public void LoadFromFile(string fileName)
        {
            Template = File.ReadAllText(fileName);
        }

        public void AddVariable(string name, object value, bool isString)
        {
            Variables[name] = value;
        }

        public void AddDataSet(DataTable table, string name)
        {
            DataSets[name] = table;
        }

        public void PrintReport() { }
        public void DesignReport() { }
        public void ShowReport() { }
    }
}
