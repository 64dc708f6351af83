/*
 * Finds the newest ".stp" profile file in a manufacturer-specific folder, and turns a file's text
 * into an MD5 hex string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace StandardOfflinePlugin.Impl.Validation
{
  public class SearchTableProfileComparison
  {
    public void CompareSearchTableProfiles()
    {
    }

    private string GetLatestProfileFromServer()
    {
      var manufacturerName = StandardOfflinePlugin.Controller.ControllerLocator.ConfigurationController.Configuration.ManufacturerName;
      var profileFolder = @"\\fileserver.example\profiles$\Manufacturer_Links\" + manufacturerName + @"\Konfiguration\Leuchte Offline\";
      var files = GetFilesFromFolder(profileFolder);
      // Sorted by last write time, then by creation time, so Last picks the most recently written
      // file; an empty folder gives String.Empty.
      files = files
        .OrderBy(f => f.LastWriteTime)
        .ThenBy(f => f.CreationTime)
        .ToList();
      return  files.Count > 0 ? files.Last().FullName : String.Empty;
    }

    private List<FileInfo> GetFilesFromFolder(string folder)
    {
      var files = Directory.GetFiles(folder);
      var fileInfos = new List<FileInfo>();
      // Contains matches ".stp" anywhere in the path, so "a.stp.bak" is included too.
      foreach (var file in files.Where(name => name.Contains(".stp")).ToArray())
      {
        fileInfos.Add(new FileInfo(file));
      }
      return fileInfos;
    }

    private string GetFileContentAsMd5(string filePath)
    {
      using (StreamReader streamReader = new StreamReader(filePath))
      {
        return ToMd5(streamReader.ReadToEnd());
      }
    }

    static string ToMd5(string value)
    {
      var hashProvider = new MD5CryptoServiceProvider();
      // The text is turned into bytes with Encoding.Default, and the hash is returned as 32
      // lowercase hex digits without dashes.
      var passwordAsBytes = Encoding.Default.GetBytes(value);
      return BitConverter.ToString(hashProvider.ComputeHash(passwordAsBytes)).Replace("-", "").ToLower();
    }
  }
}
