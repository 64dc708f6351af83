/*
 * Builds manufacturer-specific export paths by replacing the file name in a target path while
 * keeping its folder and extension.
 */
using System;
using System.IO;
using Structure;

namespace PhotometryExport
{
    public class ManufDependentTools
    {
        public string GenerateDormetraFileNameInPath(string targetPath, string artNo, string manuName)
        {
            var extension = Path.GetExtension(targetPath);
            var parentFolder = Path.GetDirectoryName(targetPath);
            // The parts are joined with a backslash. For example, C:\out\x.ldt with article 123
            // and maker ACME gives C:\out\ACME_123.ldt.
            return parentFolder + "\\" + manuName + "_" + artNo + extension;
        }

        public string GenerateEvrivioFileNameInPath(string targetPath, LampData lamp, string artNo)
        {
            var articleNumberPart = GetEvrivioArticleNumberPart(artNo);
            var lampNamePart = GetEvrivioLampNamePart(lamp);
            var extension = Path.GetExtension(targetPath);
            var parentFolder = Path.GetDirectoryName(targetPath);
            return parentFolder + "\\" + articleNumberPart + "_" + lampNamePart + extension;
        }

        private string GetEvrivioLampNamePart(LampData lamp)
        {
            // A null lamp leaves the name empty after the underscore, as in 00000123_.ldt.
            if (lamp == null) return "";
            return lamp.Lamp.GetName();
        }

        /// <summary>
        /// Always returns eight characters. Longer numbers are cut to their first eight and shorter
        /// ones are left-padded with zeros: 12345 gives 00012345, ABCDEFGHIJ gives ABCDEFGH, and
        /// null or empty gives eight zeros.
        /// </summary>
        private string GetEvrivioArticleNumberPart(string artName)
        {
            string ret = String.Empty;
            if (String.IsNullOrEmpty(artName))
            {
                ret = "00000000";
            }
            else
            {
                int count = 0;
                foreach (char c in artName)
                {
                    if (count == 8)
                        break;

                    ret += c;
                    count++;
                }
                if (ret.Length < 8)
                {
                    string zeros = String.Empty;
                    for (int i = ret.Length; i <= 7; i++)
                    {
                        zeros += "0";
                    }
                    ret = zeros + ret;
                }
            }
            return ret;
        }
    }
}
