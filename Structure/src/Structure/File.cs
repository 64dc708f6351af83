using System;
using System.Collections.Generic;
using System.Linq;

namespace Structure
{
    /// <summary>A file node: its FileName row (name, language) and FileContent row (category, bytes).</summary>
    [Serializable]
    public class File : BasicObject
    {
        public string FileName { get; set; }
        public int FileNameID { get; set; }
        public int FileContentID { get; set; }
        public int FileCategory { get; set; }
        public int LanguageID { get; set; }
        public byte[] BinaryContent { get; set; }

        /// <summary>SHA-1 of the content (hex), the same for files with the same bytes.</summary>
        public string Checksum
        {
            get
            {
                using (var sha = System.Security.Cryptography.SHA1.Create())
                    return BitConverter.ToString(sha.ComputeHash(BinaryContent ?? new byte[0])).Replace("-", string.Empty);
            }
        }
    }

    /// <summary>Files are the same when they are the same node, or, without a node id, have the same name and bytes.</summary>
    public class FileComparer : IEqualityComparer<File>
    {
        public bool Equals(File x, File y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            if (x.ID != 0 || y.ID != 0) return x.ID == y.ID;
            return x.FileName == y.FileName && (x.BinaryContent ?? new byte[0]).SequenceEqual(y.BinaryContent ?? new byte[0]);
        }

        public int GetHashCode(File obj) => obj.ID != 0 ? obj.ID : (obj.FileName ?? string.Empty).GetHashCode();
    }
}
