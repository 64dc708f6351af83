/*
 * Packs data into zip archives and unpacks them, using SharpZipLib streams over plain files. Four
 * CompressToFile overloads each create the target archive, apply the shared CompressionLevel, then
 * write one entry per byte array or per source file. Two decompress methods walk an archive entry
 * by entry, either collecting each entry's bytes in memory or writing files under a target
 * directory. Every public method turns exceptions raised inside its try into a false result, but
 * opening or creating the outer file happens before the try, so those failures propagate to the
 * caller.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;

namespace ZipDeCompressor
{

    public static class DeCompressor
    {
        /// <summary>
        /// Shared by every compression call and read once per archive through SetLevel;
        /// SharpZipLib's deflater accepts levels 0 (store) to 9 (smallest), and changing it affects
        /// later calls in any thread.
        /// </summary>
        public static int CompressionLevel { get; set; } = 6;

        public static bool CompressToFile(string targetFileName, byte[] bytes)
        {
            // File.Create truncates an existing target before compression starts, so a failure
            // below leaves a partial archive in its place.
            using (var fs = File.Create(targetFileName))
            using (ZipOutputStream zipOutputStream = new ZipOutputStream(fs))
            {
                try
                {
                    // The entry is named with the literal string as written.
                    ZipEntry zipEntry = new ZipEntry(@"File{0}");
                    zipOutputStream.SetLevel(CompressionLevel);
                    zipOutputStream.PutNextEntry(zipEntry);
                    // A null array throws here, is caught, and the method returns false.
                    zipOutputStream.Write(bytes, 0, bytes.Length);
                    zipOutputStream.CloseEntry();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public static bool CompressToFile(string targetFileName,string sourceFileName)
        {                                  
            using (FileStream fs = File.Create(targetFileName))
            using (ZipOutputStream zipOutputStream = new ZipOutputStream(fs))
            {
                try
                {
                    zipOutputStream.SetLevel(CompressionLevel);
                    // FileInfo supplies the timestamp and length recorded in the entry header, so
                    // the archive keeps the source's last-write time.
                    FileInfo fileInfo = new FileInfo(sourceFileName);
                    // Only the file name is kept, so source folders are dropped, and CleanName
                    // normalises it into a valid zip entry name.
                    ZipEntry zipEntry = new ZipEntry(ZipEntry.CleanName(Path.GetFileName(sourceFileName)));
                    zipEntry.DateTime = fileInfo.LastWriteTime;
                    zipEntry.Size = fileInfo.Length;
                    zipOutputStream.PutNextEntry(zipEntry);
                    // A 4 KB buffer bounds the memory used while streaming the source into the
                    // entry, whatever the file's size.
                    byte[] buffer = new byte[4 * 1024];
                    using (FileStream fsSrc = File.OpenRead(sourceFileName))
                    {
                        StreamUtils.Copy(fsSrc, zipOutputStream, buffer);//Write byte
                    }
                    zipOutputStream.CloseEntry();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public static bool CompressToFile(string targetFileName, List<byte[]> bytesList)
        {
            using (FileStream fs = File.Create(targetFileName))
            using (ZipOutputStream zipOutputStream = new ZipOutputStream(fs))
            {
                try
                {
                    // Index used to name entries in list order, so the first array becomes
                    // File0.xml and the third File2.xml.
                    int i = 0;
                    zipOutputStream.SetLevel(CompressionLevel);
                    foreach (var bytes in bytesList)
                    {
                        ZipEntry zipEntry = new ZipEntry(string.Format("File{0}.xml", i++));
                        zipOutputStream.PutNextEntry(zipEntry);//Write files one by one
                        zipOutputStream.Write(bytes, 0, bytes.Length);
                        zipOutputStream.CloseEntry();
                    }
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public static bool CompressToFile(string targetFileName, List<string> listFileNames)
        {
            using (FileStream fs = File.Create(targetFileName))
            using (ZipOutputStream zipOutputStream = new ZipOutputStream(fs))
            {
                try
                {
                    zipOutputStream.SetLevel(CompressionLevel);
                    // Entries take only each file's name, so two sources with the same name in
                    // different folders produce two entries with that name.
                    foreach (string sourceFileName in listFileNames)
                    {
                        FileInfo fileInfo = new FileInfo(sourceFileName);
                        ZipEntry zipEntry = new ZipEntry(ZipEntry.CleanName(Path.GetFileName(sourceFileName)));
                        zipEntry.DateTime = fileInfo.LastWriteTime;
                        zipEntry.Size = fileInfo.Length;
                        zipOutputStream.PutNextEntry(zipEntry);//Write files one by one
                        byte[] buffer = new byte[4 * 1024];
                        using (FileStream fsSrc = File.OpenRead(sourceFileName))
                        {
                            StreamUtils.Copy(fsSrc, zipOutputStream, buffer);//Write byte
                        }
                        zipOutputStream.CloseEntry();
                    }
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public static bool DecompressToBytesList(string sourceFileName, out List<byte[]> listBytes)
        {
            using (FileStream fs = File.OpenRead(sourceFileName))
            using (ZipInputStream zipInputStream = new ZipInputStream(fs))
            {
                // Assigned before the try so the out parameter is always set; on failure the
                // caller sees the entries read so far.
                listBytes = new List<byte[]>();
                try
                {
                    ZipEntry zipEntry = zipInputStream.GetNextEntry();
                    while (zipEntry != null)
                    {
                        // The entry's recorded Size sets the buffer length, and ReadFully fills it
                        // completely or throws, which returns false.
                        byte[] bytes = new byte[zipEntry.Size];
                        StreamUtils.ReadFully(zipInputStream, bytes);
                        listBytes.Add(bytes);
                        zipEntry = zipInputStream.GetNextEntry();
                    }
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public static bool DecompressToDirectory(string sourceFileName, string targetDirectory, out List<string> listFileNames)
        {
            using (FileStream fs = File.OpenRead(sourceFileName))
            using (ZipInputStream zipInputStream = new ZipInputStream(fs))
            {
                listFileNames = new List<string>();
                try
                {
                    ZipEntry zipEntry = zipInputStream.GetNextEntry();
                    while (zipEntry != null)
                    {
                        // Entry names come from the archive, so the combined path is checked
                        // against the target before anything is created.
                        string fileName = Path.Combine(targetDirectory, zipEntry.Name);
                        if (!IsInsideDirectory(targetDirectory, fileName))
                        {
                            // Thrown into the surrounding catch, this stops extraction and returns
                            // false, leaving files already written in place.
                            throw new IOException("Entry path lies outside the target directory.");
                        }
                        if (zipEntry.IsDirectory)
                        {
                            Directory.CreateDirectory(fileName);
                            // The stream must be advanced before continue, or the loop would
                            // handle the same directory entry forever.
                            zipEntry = zipInputStream.GetNextEntry();
                            continue;
                        }
                        // Parent folders are created for each file because an archive need not
                        // contain separate directory entries for them.
                        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
                        // Only files are listed; directories created from directory entries are
                        // not added.
                        listFileNames.Add(fileName);
                        byte[] buffer = new byte[4 * 1024];
                        using (FileStream fsTarget = File.Create(fileName))
                        {
                            StreamUtils.Copy(zipInputStream, fsTarget, buffer);
                        }
                        zipEntry = zipInputStream.GetNextEntry();
                    }
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Resolves both paths to absolute form and checks that the entry lies under the directory.
        /// </summary>
        private static bool IsInsideDirectory(string directory, string path)
        {
            // An empty or null directory stands for the current directory.
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory);
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)
                && !baseDir.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                // The trailing separator stops a sibling such as C:\out2\a from matching base
                // C:\out; with it the base is C:\out\, which C:\out2\a does not start with.
                baseDir += Path.DirectorySeparatorChar;
            }
            // Example: directory "out" and entry "../x" resolve to a path beside out, so the
            // prefix check fails; ordinal comparison makes it case-sensitive.
            return Path.GetFullPath(path).StartsWith(baseDir, StringComparison.Ordinal);
        }

    }

}
