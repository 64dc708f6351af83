using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dial.IO
{
    public static class FileUtilities
    {
        /// <summary>
        /// Compares two dotted version numbers part by part (missing parts count as 0).
        /// </summary>
        /// <returns>1 if <paramref name="version"/> is newer than <paramref name="otherVersion"/>, -1 if it is older, 0 if they are equal.</returns>
        public static int CompareVersion(string version, string otherVersion)
        {
            var parts = VersionParts(version);
            var otherParts = VersionParts(otherVersion);

            for (var i = 0; i < Math.Max(parts.Length, otherParts.Length); i++)
            {
                var part = i < parts.Length ? parts[i] : 0;
                var otherPart = i < otherParts.Length ? otherParts[i] : 0;
                if (part != otherPart)
                {
                    return part > otherPart ? 1 : -1;
                }
            }
            return 0;
        }

        private static int[] VersionParts(string version)
        {
            return version.Trim().Split('.').Select(int.Parse).ToArray();
        }

        /// <summary>
        /// Writes an object to a file with the BinaryFormatter; an existing file is replaced.
        /// </summary>
        public static void Serialize(object obj, string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                new BinaryFormatter().Serialize(stream, obj);
            }
        }
    }
}
