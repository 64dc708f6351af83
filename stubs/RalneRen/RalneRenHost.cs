// Stands in for the RalneRen lighting design program as the host that receives luminaire data (ULD)
// files into its open project: a plain host stand-in that keeps the received files in a project
// folder (RALNEREN_PROJECT, else %TEMP%/RalneRen/Project) and lists them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Structure.RalneRen
{
    public static class RalneRenHost
    {
        public static string ProjectFolder =>
            Environment.GetEnvironmentVariable("RALNEREN_PROJECT") is string folder && folder.Length > 0
                ? folder
                : Path.Combine(Path.GetTempPath(), "RalneRen", "Project");

        /// <summary>Puts a ULD file into the open project; with replace false an existing file of that name is kept and a numbered name is used.</summary>
        public static string ReceiveUld(string fileName, byte[] uldContent, bool replace)
        {
            Directory.CreateDirectory(ProjectFolder);
            var path = Path.Combine(ProjectFolder, fileName);
            for (var n = 1; !replace && System.IO.File.Exists(path); n++)
                path = Path.Combine(ProjectFolder, Path.GetFileNameWithoutExtension(fileName) + "_" + n + Path.GetExtension(fileName));
            System.IO.File.WriteAllBytes(path, uldContent);
            return path;
        }

        /// <summary>The ULD files in the project.</summary>
        public static List<string> ProjectLuminaires() =>
            Directory.Exists(ProjectFolder) ? Directory.GetFiles(ProjectFolder, "*.uld").OrderBy(path => path).ToList() : new List<string>();
    }
}
