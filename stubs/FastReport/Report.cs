// Stand-in for FastReport (Report, EnvironmentSettings): the members AlsaTec calls. The report engine
// is a renderer that does not exist here; the stand-in loads the template text and renders nothing.
using System.Data;
using System.IO;

namespace FastReport
{
    public class PrintSettings
    {
        public string Printer { get; set; }
        public bool ShowDialog { get; set; }
    }

    public class Report
    {
        public PrintSettings PrintSettings { get; } = new PrintSettings();
        public string Template { get; private set; }

        public void Load(string fileName)
        {
            Template = File.ReadAllText(fileName);
        }

        public void RegisterData(DataSet data) { }

        public void Print() { }
        public void Show(bool modal) { }
        public void Design() { }
    }

    public class ReportSettings
    {
        public bool ShowProgress { get; set; }
    }

    public class EnvironmentSettings
    {
        public ReportSettings ReportSettings { get; } = new ReportSettings();
    }
}
