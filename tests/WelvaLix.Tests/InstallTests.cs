/*
 * Builds a QianTai.zip from two small files in a temp folder. WelvaLix.exe and every DLL beside
 * the test assembly are copied into that folder, and the exe is run under mono with HOME set
 * there. The test then waits for the install log in HOME to end with the final marker. It checks
 * that the process is still running, that both files were unpacked beside the exe with their
 * contents intact, and that the log contains the unpack marker.
 */
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading;
using Xunit;

public class InstallTests
{
    [Fact]
    public void UnpacksQianTaiZipBesideTheExeAndShowsItsWindow()
    {
        // CodeBase, not Location: the runner shadow-copies the test assembly alone.
        string here = Path.GetDirectoryName(new System.Uri(typeof(InstallTests).Assembly.CodeBase).LocalPath);
        // Naming the folder by the test process ID keeps separate runs apart.
        string dir = Path.Combine(Path.GetTempPath(), "welvalix" + Process.GetCurrentProcess().Id);
        string src = Path.Combine(dir, "src");
        Directory.CreateDirectory(Path.Combine(src, "KX"));
        File.WriteAllText(Path.Combine(src, "AlsaTec.exe.Config"), "config");
        File.WriteAllText(Path.Combine(src, "KX", "atcy.ini"), "[PlayPic]");
        ZipFile.CreateFromDirectory(src, Path.Combine(dir, "QianTai.zip"));
        // The source folder is removed so the files found later can only have come from unpacking
        // the zip.
        Directory.Delete(src, true);
        File.Copy(Path.Combine(here, "WelvaLix.exe"), Path.Combine(dir, "WelvaLix.exe"));
        foreach (string dll in Directory.GetFiles(here, "*.dll"))
            File.Copy(dll, Path.Combine(dir, Path.GetFileName(dll)));

        // The program runs as installed: beside the zip, its log under the user's (here: temp) home.
        var info = new ProcessStartInfo("mono", "WelvaLix.exe") { WorkingDirectory = dir, UseShellExecute = false };
        info.EnvironmentVariables["HOME"] = dir;
        string log = Path.Combine(dir, "dalvedexinstall.log");
        using (Process p = Process.Start(info))
        {
            // Polls up to 150 × 100 ms = 15 s for the log to end with the last marker.
            for (int i = 0; i < 150 && !(File.Exists(log) && File.ReadAllText(log).EndsWith("报表控件注册结束")); i++)
                Thread.Sleep(100);
            // One more second lets a crash after the last log line show as an exited process.
            Thread.Sleep(1000);
            bool running = !p.HasExited;
            // The kill comes before the asserts so a failing check does not leave the program
            // running.
            if (running) p.Kill();

            Assert.True(running);
            Assert.Equal("config", File.ReadAllText(Path.Combine(dir, "AlsaTec.exe.Config")));
            Assert.Equal("[PlayPic]", File.ReadAllText(Path.Combine(dir, "KX", "atcy.ini")));
            Assert.Contains("解压缩文件结束", File.ReadAllText(log));
        }
        // Cleanup runs only when every assert passed.
        Directory.Delete(dir, true);
    }
}
