/*
 * Reads a stored light-distribution file as ASCII lines, classifies it as IES or LDT, and writes
 * it into a storage folder as IES, LDT or a polar diagram image. The text is decoded once and
 * cached, and the checks and the LDT-to-IES conversion read those cached lines by index.
 * SetFileStorage must be called before any save method, because every target path is built under
 * that folder. IES input is copied to IES and converted to LDT by the luminaire library. LDT input
 * is copied to LDT and converted to IES by Ldt2Ies.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Structure;
using Helper = Structure.Helper;
using File = Structure.File;

namespace PhotometryExport
{
    public class PhotometricTools
    {
        private File _lightDist;
        private string[] _fileContent;
        private string _fileText;
        private string _fileStorage;

        private object _lockObject = new object();

        public PhotometricTools(File lightDist)
        {
            _lightDist = lightDist;
        }

        private void CreateFileContent()
        {
            // Decoding runs once and later calls reuse the cached text. Removing carriage returns
            // before splitting on line feeds gives the same lines for CRLF and LF files.
            if (string.IsNullOrWhiteSpace(_fileText))
            {
                ASCIIEncoding enc = new ASCIIEncoding();
                _fileText = enc.GetString(_lightDist.BinaryContent);
                _fileContent = _fileText.Replace("\r", String.Empty).Split(new[] { "\n" }, StringSplitOptions.None);
            }
        }

        public bool IsIesFile()
        {
            CreateFileContent();
            // Either an IESNA first line (in any case) or a [MANUFAC] keyword qualifies, but
            // [LUMINAIRE] and [LUMCAT] must both be present as well.
            if ((_fileContent.First().ToUpper().StartsWith("IESNA") || _fileText.Contains("[MANUFAC]")) && _fileText.Contains("[LUMINAIRE]") && _fileText.Contains("[LUMCAT]"))
            {
                return true;
            }
            return false;
        }

        public bool IsLdtFile()
        {
            CreateFileContent();

            int mc_gamma;
            // A file counts as LDT when its third line parses as an integer from 0 to 4. Ldt2Ies
            // later reads that same line as the symmetry value.
            if (_fileContent.Length > 2 && Int32.TryParse(_fileContent[2], out mc_gamma) && mc_gamma >= 0 && mc_gamma <= 4)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches an LDT of more than 12 lines whose first line is DIAL, whose eleventh line is
        /// empty.ldt and whose twelfth line ends with a fixed suffix.
        /// </summary>
        public bool IsEmptyLdt()
        {
            CreateFileContent();
            // sometimes empty.ldt is the first file in _fileContent array
            if (_fileContent.Length > 12 && _fileContent[0].Equals("DIAL") && _fileContent[10].Equals("empty.ldt") && _fileContent[11].EndsWith("/Jansen"))
            {
                return true;
            }
            return false;
        }

        public void SetFileStorage(string directory)
        {
            _fileStorage = directory;
        }

        private string GetFullFilePath(string ext)
        {
            // The name is the content ID, an underscore, then the sanitized lower-case original
            // name. ID 42 with Spot.ldt and extension ies gives 42_spot.ies, if the helper leaves
            // Spot unchanged.
            string filename = string.Format("{0}_{1}.{2}", _lightDist.FileContentID, Helper.CreateProperFileName(Path.GetFileNameWithoutExtension(_lightDist.FileName)).ToLower(), ext);
            return Path.Combine(_fileStorage, filename);
        }

        public string SaveAsIesFile()
        {
            CreateFileContent();

            // The path is built before the try, so if no storage folder is set, Path.Combine
            // throws to the caller instead of an empty string being returned.
            string path = GetFullFilePath("ies");
            try
            {
                // IES is checked before LDT, so an IES file is copied byte for byte. An empty
                // return means an unknown format or a failed write.
                if (IsIesFile())
                {
                    Helper.Bytes2File(_lightDist.BinaryContent, path);
                    return path;
                }

                if (IsLdtFile())
                {
                    string content = Ldt2Ies();
                    // An empty conversion result is reported as failure rather than written out as
                    // an empty file.
                    if (string.IsNullOrWhiteSpace(content))
                    {
                        return string.Empty;
                    }
                    System.IO.File.WriteAllText(path, content);
                    return path;
                }
            }
            catch
            {
                return string.Empty;
            }
            return string.Empty;
        }

        public string SaveAsLdtFile()
        {
            CreateFileContent();

            string path = GetFullFilePath("ldt");
            try
            {
                if (IsIesFile())
                {
                    // The lock object belongs to the instance, so this only serializes conversions
                    // made through the same PhotometricTools. The first light-emitting object of
                    // the first product is saved as LDT bytes, and a result that is not a byte
                    // array falls through to the empty return.
                    lock (_lockObject)
                    {
                        object content = _lightDist.BinaryContent;
                        var product = new Landeno.Ralneren.UnifiedLuminaireData.ProductClass();
                        product.LoadFromSafearray(ref content);
                        var ldt = product[0].LightEmittingObj[0].SaveAsSafearray() as byte[];
                        if (ldt != null)
                        {
                            Helper.Bytes2File(ldt, path);
                            return path;
                        }
                    }
                }
                else if (IsLdtFile())
                {
                    Helper.Bytes2File(_lightDist.BinaryContent, path);
                    return path;
                }
            }
            catch
            {
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Parses the raw bytes with the luminaire library and renders a 520 by 520 polar diagram
        /// using ImageSettings.PolarLdcSettings. Exceptions reach the caller.
        /// </summary>
        public byte[] GetPolarDiagram()
        {
            var lightDist = new Landeno.Ralneren.LuminaireData.LuminaireDataTools.Eulumdat2Impl();
            Landeno.Ralneren.LuminaireData.LuminaireDataTools.LuminaireFileReader.LoadLuminaireStream(_lightDist.BinaryContent, lightDist);
            return Landeno.Ralneren.LuminaireData.LuminaireDataTools.LuminaireGraphicsCreator.LoadPolarLdc(lightDist, ImageSettings.PolarLdcSettings);
        }

        /// <summary>
        /// Unlike the other save methods, this returns only the file name and not the full path. ID
        /// 42 with Spot.ldt gives 42_Spot_POLAR.jpg before sanitizing.
        /// </summary>
        public string SaveAsPolarDiagram()
        {
            try
            {
                string filename = Path.GetFileNameWithoutExtension(_lightDist.FileName);
                filename = string.Format("{1}_{0}_POLAR.jpg", filename, _lightDist.FileContentID);
                filename = Helper.CreateProperFileName(filename);
                string path = Path.Combine(_fileStorage, filename);
                Helper.Bytes2File(GetPolarDiagram(), path);
                return filename;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds LM-63-2002 IES text from the cached LDT lines, reading every field by a fixed
        /// line index. An unparsable number or a file that is too short throws, and SaveAsIesFile
        /// turns that into an empty result.
        /// </summary>
        private string Ldt2Ies()
        {
            System.Globalization.CultureInfo cic = System.Threading.Thread.CurrentThread.CurrentUICulture;
            System.Globalization.CultureInfo cc = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Switches the thread to a fixed culture for Convert and ToString. The finally block
            // restores the caller's cultures even when an exception is thrown.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(2057);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(2057);

            try
            {
                StringBuilder fileContent = new StringBuilder();

                // The names are crossed: the value at index 6 is the step for the gAngleCount
                // angles, and index 4 is the step for the cAngleCount angles.
                double cAngle = Convert.ToDouble(_fileContent[6]);
                double gAngle = Convert.ToDouble(_fileContent[4]);
                int gAngleCount = Convert.ToInt32(_fileContent[5]);
                int cAngleCount = Convert.ToInt32(_fileContent[3]);

                int symmetry = Convert.ToInt32(_fileContent[2]);
                // Reduces the plane count to the planes written out. With 36 planes, symmetry 1
                // gives 1, symmetry 2 or 3 gives 19, and symmetry 4 gives 10.
                if (symmetry == 1)
                {
                    cAngleCount = 1;
                }
                else if (symmetry == 2 || symmetry == 3)
                {
                    cAngleCount = cAngleCount / 2 + 1;
                }
                else if (symmetry == 4)
                {
                    cAngleCount = cAngleCount / 4;
                    cAngleCount++;
                }

                fileContent.AppendLine("IESNA:LM-63-2002");
                fileContent.AppendLine("[TEST] " + _fileContent[7].Trim());
                fileContent.AppendLine("[DATE] " + _fileContent[11].Trim());
                fileContent.AppendLine("[MANUFAC] " + _fileContent[0].Trim());
                fileContent.AppendLine("[LUMCAT] " + _fileContent[9].Trim());
                fileContent.AppendLine("[LUMINAIRE] " + _fileContent[8].Trim());
                fileContent.AppendLine("[LAMPCAT] " + _fileContent[9].Trim());
                fileContent.AppendLine("[LAMP] " + _fileContent[27].Trim());
                fileContent.AppendLine("TILT=NONE");


                //101 1 1000.000 1.000 1 1 1 1 0.000 0.065
                fileContent.Append(_fileContent[26] + " ");
                // With the value just appended, this writes the LM-63 lamp line in order: lamp
                // count from index 26, lumens per lamp as index 28 divided by that count (2 lamps
                // and 5000 gives 2500.000), multiplier 1.0, both angle counts, photometric type 1,
                // units type 2, then the three dimensions.
                fileContent.Append((Convert.ToDouble(_fileContent[28]) / Convert.ToDouble(_fileContent[26])).ToString("0.000 "));
                fileContent.Append("1.0 ");
                fileContent.Append(gAngleCount.ToString() + " ");
                fileContent.Append(cAngleCount.ToString() + " ");
                fileContent.Append("1 2 ");
                // The dimensions at indexes 12 to 14 are divided by 1000, so 600 becomes 0.600.
                // Replacing commas keeps a period as the decimal mark.
                fileContent.Append((Convert.ToDouble(_fileContent[12]) / 1000).ToString("0.000 ").Replace(",", "."));
                fileContent.Append((Convert.ToDouble(_fileContent[13]) / 1000).ToString("0.000 ").Replace(",", "."));
                fileContent.Append((Convert.ToDouble(_fileContent[14]) / 1000).ToString("0.000 ").Replace(",", "."));
                fileContent.AppendLine();
                //36.00 1.00 110.00
                fileContent.AppendLine("1.0 1.0 " + _fileContent[31]);

                // Vertical angles, gAngleCount of them, are written before the horizontal ones,
                // matching the line order LM-63 expects.
                AddAngles(fileContent, gAngleCount, cAngle);
                AddAngles(fileContent, cAngleCount, gAngle);

                // Intensities are scaled by the value at index 28 divided by 1000, so a flux of
                // 5000 multiplies each value by 5.
                double factor = Convert.ToDouble(_fileContent[28]) / 1000;
                // Offset of the first intensity row. One lamp set, 36 planes and 19 angles give 6
                // + 36 + 19 + 36 = 97.
                int startIndex = Convert.ToInt32(_fileContent[25]) * 6 + Convert.ToInt32(_fileContent[3]) + gAngleCount + 36;

                int i = 1;

                for (int row = startIndex; row < _fileContent.Count(); row++)
                {
                    double value;
                    if (Double.TryParse(_fileContent[row], out value))
                    {
                        fileContent.Append((value * factor).ToString("0.0 ").PadLeft(6).Replace(",", "."));
                    }
                    // i counts every row, parsed or not, so a line break follows each block of
                    // gAngleCount rows.
                    if (i % gAngleCount == 0)
                    {
                        fileContent.AppendLine();
                    }
                    i++;
                }

                return fileContent.ToString();
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = cc;
                System.Threading.Thread.CurrentThread.CurrentUICulture = cic;
            }
        }

        /// <summary>
        /// Writes count angles from 0 upward by step, each padded to six characters, then ends the
        /// line. Count 3 with step 5 gives "  0.0   5.0  10.0 ".
        /// </summary>
        private void AddAngles(StringBuilder fileContent, int count, double step)
        {
            double value = 0;
            for (int index = 0; index < count; index++)
            {
                fileContent.Append(value.ToString("0.0 ").PadLeft(6).Replace(",", "."));
                value += step;
            }
            fileContent.AppendLine();
        }
    }
}
