// Stand-in routes for the version check of the maker's server (part 007 UpgradeTool, and 001's check of
// UpgradeTool.exe itself): answers from the packages the data folder holds.
using System;
using System.IO;
using System.Linq;

namespace StubServer
{
    public partial class Server
    {
        /// <summary>
        /// "clientVersion;clientFile;toolVersion;toolFile": the newest of the files named VERSION.EXT in
        /// qiantaiweb/ClientFile (client packages) and in qiantaiweb/ClientFile/UpgradeTool.
        /// </summary>
        [Route("/qiantaiweb/ClientFile/clientversion.ashx")]
        object ClientVersion(Call c)
        {
            return Newest(Path.Combine(DataDir, "qiantaiweb", "ClientFile")) + ";" + Newest(Path.Combine(DataDir, "qiantaiweb", "ClientFile", "UpgradeTool"));
        }

        private static string Newest(string dir)
        {
            Version v;
            var file = (Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0]).Select(Path.GetFileName)
                .Where(f => Version.TryParse(Path.GetFileNameWithoutExtension(f), out v))
                .OrderByDescending(f => Version.Parse(Path.GetFileNameWithoutExtension(f))).FirstOrDefault();
            return file == null ? ";" : Path.GetFileNameWithoutExtension(file) + ";" + file;
        }
    }
}
