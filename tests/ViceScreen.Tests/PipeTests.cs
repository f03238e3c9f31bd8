/*
 * Starts the ViceScreen entry point on an STA thread inside the test process and waits up to 10 s
 * for MainForm.Instance to be visible. It then sends hide, Show:1, an unknown command, an empty
 * line and exit over the ViceScreen named pipe, one connection each. Each reply must match
 * exactly, and exit must end the app thread within 10 s.
 */
using System.IO;
using System.IO.Pipes;
using System.Security.Principal;
using System.Threading;
using ViceScreen;
using Xunit;

public class PipeTests
{
    // One connection per command, as a pipe caller does: write a line, read the JSON reply
    // ("." is the local machine; Mono refuses any other server name).
    static string Send(string command)
    {
        using (var pipeClient = new NamedPipeClientStream(".", "ViceScreen", PipeDirection.InOut,
            PipeOptions.Asynchronous, TokenImpersonationLevel.None))
        {
            pipeClient.Connect(5000);
            // AutoFlush pushes the line to the server before ReadLine blocks waiting for the
            // reply.
            var sw = new StreamWriter(pipeClient) { AutoFlush = true };
            var sr = new StreamReader(pipeClient);
            sw.WriteLine(command);
            return sr.ReadLine();
        }
    }

    [Fact]
    public void PipeHidesShowsAndRejectsUnknownCommands()
    {
        var main = new Thread(() => typeof(MainForm).Assembly.EntryPoint.Invoke(null, null));
        // WinForms needs an STA thread for its window and message loop.
        main.SetApartmentState(ApartmentState.STA);
        main.Start();
        for (int i = 0; i < 100 && !(MainForm.Instance != null && MainForm.Instance.Visible); i++)
            Thread.Sleep(100);

        Assert.Equal("{\"ResultCode\":0,\"Message\":\"\",\"Data\":\"\"}", Send("hide"));
        Assert.False(MainForm.Instance.Visible);
        Assert.Equal("{\"ResultCode\":0,\"Message\":\"\",\"Data\":\"\"}", Send("Show:1"));
        Assert.True(MainForm.Instance.Visible);
        Assert.Equal("{\"ResultCode\":1,\"Message\":\"未知的参数\"}", Send("bogus"));
        Assert.Equal("{\"ResultCode\":1,\"Message\":\"缺少参数\"}", Send(""));

        Assert.Equal("{\"ResultCode\":0,\"Message\":\"\"}", Send("exit"));
        Assert.True(main.Join(10000));
    }
}
