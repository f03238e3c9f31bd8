/*
 * Builds the main form before the pipe server starts, then stops the server once Application.Run
 * returns, which happens when that form closes.
 */
using System;
using System.Windows.Forms;

namespace ViceScreen
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            MainForm form = new MainForm();
            NamedPipeServer.Start();
            Application.Run(form);
            NamedPipeServer.Stop();
        }
    }
}
