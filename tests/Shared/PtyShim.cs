using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Xunit;

// Serial devices on a socat pseudo-terminal pair: the program opens A, the test plays the device on B. Mono 6.8's
// SerialPort fails on a pty (it sets DTR/RTS, which ptys refuse on this kernel), so such tests rerun themselves
// in a child runner with a small LD_PRELOAD shim that lets the modem-line ioctls pass.
internal static class PtyShim
{
    public static readonly bool Child = Environment.GetEnvironmentVariable("PTY_SHIM_CHILD") == "1";

    /// <summary>Runs the calling test again in a child runner whose SerialPort accepts a pty; false in that child.</summary>
    public static bool RunInChild(Type type, [CallerMemberName] string test = null)
    {
        if (Child) return false;
        string dir = Path.Combine(Path.GetTempPath(), "pty-shim-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.WriteAllText(dir + "/ptyshim.c", Source);
        var cc = Process.Start(new ProcessStartInfo("cc", "-shared -fPIC -o " + dir + "/ptyshim.so " + dir + "/ptyshim.c -ldl") { UseShellExecute = false });
        cc.WaitForExit();
        Assert.Equal(0, cc.ExitCode);
        string runner = Environment.GetCommandLineArgs()[0];
        string dll = new Uri(type.Assembly.CodeBase).LocalPath;
        var psi = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName,
            "\"" + runner + "\" \"" + dll + "\" -noshadow -method \"" + type.FullName + "." + test + "\"")
        { UseShellExecute = false, RedirectStandardOutput = true };
        psi.EnvironmentVariables["LD_PRELOAD"] = dir + "/ptyshim.so";
        psi.EnvironmentVariables["PTY_SHIM_CHILD"] = "1";
        using (var p = Process.Start(psi))
        {
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Directory.Delete(dir, true);
            Assert.True(p.ExitCode == 0 && output.Contains("Failed: 0") && output.Contains("Total: 1"), output);
        }
        return true;
    }

    const string Source = @"#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
/* ptys have no modem lines: report none and accept setting them */
int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap; va_start(ap, req); void *arg = va_arg(ap, void *); va_end(ap);
    if (!real) real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, ""ioctl"");
    int r = real(fd, req, arg);
    if (r == -1 && errno == ENOTTY && (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC)) {
        if (req == TIOCMGET) *(int *)arg = 0;
        return 0;
    }
    return r;
}
";
}

/// <summary>A socat pty pair: the program opens A, the test plays the device on B.</summary>
internal class Pty : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "pty-" + Guid.NewGuid().ToString("N"));
    readonly Process socat;
    public readonly string A, B;
    public readonly FileStream Device, Input;   // two streams: Mono's FileStream mixes its read buffer into writes
    readonly FileStream hold;   // keeps A open between the program's closes, or socat ends on the hangup

    public Pty()
    {
        Directory.CreateDirectory(dir);
        A = dir + "/ttyA";
        B = dir + "/ttyB";
        socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + A + " pty,raw,echo=0,link=" + B) { UseShellExecute = false });
        for (int i = 0; i < 100 && !(File.Exists(A) && File.Exists(B)); i++) Thread.Sleep(100);
        Assert.True(File.Exists(A) && File.Exists(B), "timed out waiting for socat");
        Device = new FileStream(B, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
        Input = new FileStream(B, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
        hold = new FileStream(A, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
    }

    public void Send(string frame)
    {
        byte[] b = Encoding.ASCII.GetBytes(frame);
        Device.Write(b, 0, b.Length);
        Device.Flush();
        Thread.Sleep(200);
    }

    public void Dispose()
    {
        hold.Dispose();
        Device.Dispose();
        socat.Kill();
        socat.WaitForExit();
        Directory.Delete(dir, true);
    }
}
