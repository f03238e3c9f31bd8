/*
 * Runs the real UpgradeTool.exe against a throwaway client folder holding version.ini 2.3.6, a
 * compiled fake AlsaTec.exe and an AlsaTec.exe.config whose defaulturl points at a StubServer.
 * Each test either places a VERSION.zip package on the server or stops it. It then starts the fake
 * client, records its PID in process.ini and runs the tool. The outcome is judged from
 * started.txt, version.ini and the unpacked files. Every fake client appends "TAG PID" to the
 * shared started.txt, and Dispose reads those lines to kill leftover clients before deleting the
 * client, server and package folders.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using Xunit;

namespace UpgradeTool.Tests
{
    /// <summary>
    /// Runs UpgradeTool.exe as AlsaTec starts it ("UpgradeTool.exe AlsaTec"), installed in a client folder of its
    /// own whose AlsaTec.exe.config points at the server stand-in. The client is a tiny AlsaTec.exe that appends
    /// "TAG PID" to started.txt and stays up for a while.
    /// </summary>
    public class UpgradeTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own folder; the "-server"
        /// and "-pkg" folders are named from it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "upgradetool-" + Guid.NewGuid().ToString("N"));
        private readonly StubServer.Server server;

        public UpgradeTests()
        {
            // The test output folder, which must contain UpgradeTool.exe and
            // System.Data.SQLite.dll to be copied next to the client.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(dir, "log"));
            foreach (string f in new[] { "UpgradeTool.exe", "System.Data.SQLite.dll" })
                File.Copy(Path.Combine(bin, f), Path.Combine(dir, f));
            // The installed version that packages are compared with: a 2.3.7 package is newer, a
            // 2.3.6 package is equal.
            File.WriteAllText(Path.Combine(dir, "version.ini"), "2.3.6");
            Client("old", Path.Combine(dir, "AlsaTec.exe"));
            // The server must be started before the config is written, because the config embeds
            // server.Url with a trailing slash.
            server = new StubServer.Server(dir + "-server").Start();
            File.WriteAllText(Path.Combine(dir, "AlsaTec.exe.config"),
                "<configuration><appSettings><add key=\"defaulturl\" value=\"" + server.Url + "/\" /></appSettings></configuration>");
        }

        private static void Client(string tag, string path)
        {
            // The tag is spliced into the source text, so it must not contain quotes. started.txt
            // is a relative path, so the line lands in whatever working directory the exe is
            // started with. The 30 s sleep keeps the client alive while the tool decides whether
            // to close it.
            var result = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { GenerateExecutable = true, OutputAssembly = path, ReferencedAssemblies = { "System.dll" } },
                "class P{static void Main(){System.IO.File.AppendAllText(\"started.txt\",\"" + tag + " \"+System.Diagnostics.Process.GetCurrentProcess().Id+\"\\n\");System.Threading.Thread.Sleep(30000);}}");
            // Any compile error fails the test here instead of later as a missing exe.
            Assert.Empty(result.Errors);
        }

        /// <summary>A client package VERSION.zip on the server: a new AlsaTec.exe and a file in a subfolder.</summary>
        private void Package(string version)
        {
            // The package goes to qiantaiweb/ClientFile under the server's data folder.
            string pkg = dir + "-pkg", files = Path.Combine(server.DataDir, "qiantaiweb", "ClientFile");
            Directory.CreateDirectory(Path.Combine(pkg, "sub"));
            Directory.CreateDirectory(files);
            Client("new", Path.Combine(pkg, "AlsaTec.exe"));
            File.WriteAllText(Path.Combine(pkg, "sub", "notes.txt"), version);
            // CreateFromDirectory stores the contents of pkg without the folder itself, so the
            // entries are AlsaTec.exe and sub/notes.txt.
            ZipFile.CreateFromDirectory(pkg, Path.Combine(files, version + ".zip"));
        }

        /// <summary>Starts the client as the user would and records its PID in process.ini as AlsaTec does.</summary>
        private Process RunningClient()
        {
            Process p = Process.Start(new ProcessStartInfo(Path.Combine(dir, "AlsaTec.exe")) { WorkingDirectory = dir });
            // Waiting for the first line ensures the client is up before the tool runs, and makes
            // that line index 0 in later checks.
            Started(1);
            // The PID is written as Main under an INI [PList] section, with CRLF line endings.
            File.WriteAllText(Path.Combine(dir, "process.ini"), "[PList]\r\nMain=" + p.Id + "\r\n");
            return p;
        }

        private void RunTool()
        {
            Process p = Process.Start(new ProcessStartInfo(Path.Combine(dir, "UpgradeTool.exe"), "AlsaTec") { WorkingDirectory = dir });
            // A tool that hangs fails after 60 s instead of blocking the run.
            Assert.True(p.WaitForExit(60000));
        }

        /// <summary>The lines of started.txt, once it has at least <paramref name="count"/> of them (or after 10 s).</summary>
        private string[] Started(int count)
        {
            string file = Path.Combine(dir, "started.txt");
            // Polls up to 100 × 100 ms = 10 s. With count 0 it only waits for the file to exist,
            // so Dispose waits the full 10 s when no client ever started. It returns an empty
            // array if the file never appears.
            for (int i = 0; i < 100 && (!File.Exists(file) || File.ReadAllLines(file).Length < count); i++)
                Thread.Sleep(100);
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        private string Version() { return File.ReadAllText(Path.Combine(dir, "version.ini")); }

        [Fact]
        public void NewerVersion_ClosesClient_ReplacesFiles_StartsNewClient()
        {
            Package("2.3.7");
            Process old = RunningClient();
            RunTool();
            // The tool must have closed the old client, within 5 s of finishing.
            Assert.True(old.WaitForExit(5000));
            Assert.StartsWith("new ", Started(2)[1]);
            Assert.Equal("2.3.7", Version());
            Assert.Equal("2.3.7", File.ReadAllText(Path.Combine(dir, "sub", "notes.txt")));
        }

        [Fact]
        public void SameVersion_ChangesNothing_LeavesRunningClient()
        {
            Package("2.3.6");
            // The original bytes are captured to prove later that the exe was not overwritten.
            byte[] exe = File.ReadAllBytes(Path.Combine(dir, "AlsaTec.exe"));
            Process old = RunningClient();
            RunTool();
            // This gives a late kill or restart by the tool 2 s to show up before the checks.
            Thread.Sleep(2000);
            Assert.False(old.HasExited);
            Assert.Single(Started(1));
            Assert.Equal("2.3.6", Version());
            Assert.Equal(exe, File.ReadAllBytes(Path.Combine(dir, "AlsaTec.exe")));
            // sub exists only inside the zip, so its absence shows the package was not unpacked.
            Assert.False(Directory.Exists(Path.Combine(dir, "sub")));
        }

        [Fact]
        public void ServerUnreachable_StartsClient()
        {
            // No client is started beforehand, so the single "old" line can only come from the
            // tool launching the existing exe.
            server.Stop();
            RunTool();
            Assert.StartsWith("old ", Started(1).Single());
            Assert.Equal("2.3.6", Version());
        }

        public void Dispose()
        {
            // The PID is the second space-separated field. Exceptions are ignored for clients that
            // have already exited.
            foreach (string line in Started(0))
                try { Process.GetProcessById(int.Parse(line.Split(' ')[1])).Kill(); } catch (Exception) { }
            server.Stop();
            // Folders are deleted only after the kills, since a running exe keeps its file in use.
            foreach (string d in new[] { dir, dir + "-server", dir + "-pkg" })
                if (Directory.Exists(d)) Directory.Delete(d, true);
        }
    }
}
