/*
 * Exports photometry files for a list of articles into a new temporary folder, with one exporter
 * pass for each requested type. It then compresses every file at the top level of that folder into
 * one archive at the target path and deletes the folder. The short overload asks for IES and LDT.
 * The second overload builds fresh settings for each type with LangId 0. The third reuses the
 * caller's settings object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Structure;
using ZipDeCompressor;

namespace PhotometryExport
{
    public class ZipPhotometryExport
    {
        private PhotometryExporter _photometryExporter;
        private readonly string _manufacturerName;

        public ZipPhotometryExport(string manufacturerName)
        {
            _photometryExporter = new PhotometryExporter();
            _manufacturerName = manufacturerName;
        }

        public void Export(List<Article> articles, string targetPath, bool writeModifiedByDial = true)
        {
            Export(articles, targetPath, new HashSet<PhotometryType> { PhotometryType.IES, PhotometryType.LDT }, writeModifiedByDial);
        }

        public void Export(List<Article> articles, string targetPath, HashSet<PhotometryType> exportTypes, bool writeModifiedByDial = true)
        {
            // Path.GetTempPath ends with a separator, so the new GUID becomes a unique folder name
            // under the temp directory.
            var tempPath = Path.GetTempPath() + Guid.NewGuid().ToString();
            foreach (var photometryType in exportTypes)
            {
                PhotometryExportSettings phSettings = new PhotometryExportSettings
                {
                    FileType = photometryType,
                    LangId = 0,
                    WriteModifiedByDial = writeModifiedByDial
                };
                _photometryExporter.ExportPhotometries(articles, tempPath, _manufacturerName, phSettings);
            }

            // Only top-level files are listed, so files the exporter puts in subfolders do not
            // reach the archive.
            List<string> filesToCompress = Directory.EnumerateFiles(tempPath).ToList();
            DeCompressor.CompressToFile(targetPath, filesToCompress);
            // The folder is removed only if compression returns without throwing.
            Directory.Delete(tempPath, recursive:true);
        }

        public void Export(List<Article> articles, string targetPath, HashSet<PhotometryType> exportTypes, PhotometryExportSettings settings)
        {
            var tempPath = Path.GetTempPath() + Guid.NewGuid().ToString();
            foreach (var photometryType in exportTypes)
            {
                // Overwrites the caller's object, so after the loop it keeps the last type
                // enumerated.
                settings.FileType = photometryType;
                _photometryExporter.ExportPhotometries(articles, tempPath, _manufacturerName, settings);
            }

            List<string> filesToCompress = Directory.EnumerateFiles(tempPath).ToList();
            DeCompressor.CompressToFile(targetPath, filesToCompress);
            Directory.Delete(tempPath, recursive: true);
        }
    }
}
