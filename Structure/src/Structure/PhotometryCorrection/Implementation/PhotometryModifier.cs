/*
 * Parses LDT and IES photometry data with the photometry suite, tells absolute from relative data,
 * rescales relative data to absolute and corrects intensity tables of absolute data. The result is
 * written back in the format detected from the input. Methods work either on a File, whose byte
 * content is wrapped in a MemoryStream and whose clone receives the new bytes, or on a caller's
 * MemoryStream, returning bytes. The Try methods turn most failures into false, the stream checks
 * return false on parse errors, and ConvertStructureFiletoIPhotometryObject throws
 * ArgumentException.
 */
using System;
using System.IO;
using System.Text;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Export;
using Landeno.PhotometrySuite.Export.Enums;
using Landeno.PhotometrySuite.Import.Detector;
using Landeno.PhotometrySuite.Import.Public;
using Landeno.PhotometrySuite.Import.Base;
using Structure.PhotometryCorrection.Interface;

namespace Structure.PhotometryCorrection.Implementation
{
    public class PhotometryModifier : IPhotometryModifier
    {
        /// <summary>
        ///     Converts an ldc file from relative to absolute photometeryLDC file in case the file is actually a
        ///     relative photometry file and the factor does not exceed the given lor tolerance factor
        /// </summary>
        [Obsolete("Uses the obsolete BinaryFormatter. Please ensure EnableUnsafeBinaryFormatterSerialization is activated when this method is called", DiagnosticId = "SYSLIB0011", UrlFormat = "https://aka.ms/dotnet-warnings/SYSLIB0011")]
        public bool TryConvertRelativeToAbsolute(File inputLdc, out File outputLdcFile, int lorToleranceFactor)
        {
            outputLdcFile = null;

            // A tolerance of zero or less rejects every file before any parsing.
            if (inputLdc == null || lorToleranceFactor <= 0)
                return false;

            // This first parse is outside any try, so a parse failure here reaches the caller
            // instead of returning false.
            using (MemoryStream ms = new MemoryStream(inputLdc.BinaryContent))
            {
                var pp = new PhotometryParser(LorReturnMode.Parent);
                var photometryPackage = pp.Parse(ms, false, 0.05);

                // The light output ratio is scaled to percent and compared with 100; e.g. a ratio
                // of 0.97 gives 97, a difference of 3, which passes with tolerance 5 and fails
                // with tolerance 2.
                var lor = photometryPackage.ReadModel.LightOutputRatio * 100.0;

                // Case: Absolute photometry alrady did not contain the lor of 1...
                if (Math.Abs(100.0 - lor) > lorToleranceFactor)
                    return false;
            }

            try
            {
                // The file is parsed again inside the conversion, and any ArgumentException from
                // it becomes false here.
                outputLdcFile = ConvertRelativeToAbsolute(inputLdc);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Converts an ldc file from relative to absolute photometeryLDC file
        /// </summary>
        [Obsolete("Uses the obsolete BinaryFormatter. Please ensure EnableUnsafeBinaryFormatterSerialization is activated when this method is called", DiagnosticId = "SYSLIB0011", UrlFormat = "https://aka.ms/dotnet-warnings/SYSLIB0011")]
        public bool TryConvertRelativeToAbsolute(File inputLdc, out File outputLdcFile)
        {
            outputLdcFile = null;

            if (inputLdc == null)
                return false;

            // Unlike the overload above there is no light output ratio check, so any file that
            // parses and exports is converted.
            try
            {
                outputLdcFile = ConvertRelativeToAbsolute(inputLdc);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Converts a photometry file to absolute and returns it as LDC/IES File
        /// </summary>
        [Obsolete("Uses the obsolete BinaryFormatter. Please ensure EnableUnsafeBinaryFormatterSerialization is activated when this method is called", DiagnosticId = "SYSLIB0011", UrlFormat = "https://aka.ms/dotnet-warnings/SYSLIB0011")]
        private File ConvertRelativeToAbsolute(File inputLdc)
        {
            try
            {
                using (var ms = new MemoryStream(inputLdc.BinaryContent))
                {
                    var pp = new PhotometryParser(LorReturnMode.Parent);
                    // The format is detected from the content, so the output is written in the
                    // same format as the input.
                    var photometryType = new PhotometryFileTypeDetector().GetPhotometryTypeByContent(ms);

                    var data = pp.Parse(ms, false, 0.05);
                    data.ConvertFromRelativeToAbsolute();

                    return ExportPhotometryAsStructureFileByFileType(inputLdc, photometryType, data);
                }
            }
            catch (Exception ex)
            {
                // Every failure, including one during export, is wrapped in an ArgumentException,
                // which the Try methods catch.
                throw new ArgumentException("Unable to parse the photometry file.", ex);
            }
        }

        /// <summary>
        ///     Corrects an absolutephotometryFile.
        /// </summary>
        [Obsolete("Uses the obsolete BinaryFormatter. Please ensure EnableUnsafeBinaryFormatterSerialization is activated when this method is called", DiagnosticId = "SYSLIB0011", UrlFormat = "https://aka.ms/dotnet-warnings/SYSLIB0011")]
        public bool TryCorrectITablesInAbsolutePhotometryFile(File inputLdcFile, out File outputLdcFile)
        {
            // Unlike the conversion methods, a null input throws rather than returning false.
            if (inputLdcFile == null)
                throw new ArgumentNullException("inputLdcFile");

            IPhotometryData correctedData;
            PhotometryFileType photometryType;

            // The factor stays 0.0 unless a correction actually happens, so a file needing none
            // returns false even though outputLdcFile is still set to a re-exported copy.
            var lorModifier = 0.0;
            try
            {
                photometryType = GetPhotometryFileTypeFromStructureFile(inputLdcFile);
                correctedData = CorrectPhotometryFile(inputLdcFile.BinaryContent, ref lorModifier);
            }
            catch (Exception)
            {
                outputLdcFile = null;
                return false;
            }

            // Success means the correction factor is within 0.005 of 1; e.g. 0.998 gives true and
            // 1.01 gives false.
            var success = Math.Abs(lorModifier - 1.0) < 0.005;
            // Export runs outside the try, so an exporter failure reaches the caller.
            outputLdcFile = ExportPhotometryAsStructureFileByFileType(inputLdcFile, photometryType, correctedData);
            return success;
        }

        public bool TryCorrectITablesInAbsolutePhotometryFile(MemoryStream contentStream, out byte[] outputLdcFileAsByteArray)
        {
            if (contentStream == null)
                throw new ArgumentNullException("contentStream");

            IPhotometryData correctedData;
            PhotometryFileType photometryType;

            var lorModifier = 0.0;
            try
            {
                // Type detection and parsing both read the caller's stream, which is not disposed
                // here.
                photometryType = new PhotometryFileTypeDetector().GetPhotometryTypeByContent(contentStream);
                correctedData = CorrectPhotometryFile(contentStream, ref lorModifier);
            }
            catch (Exception)
            {
                outputLdcFileAsByteArray = null;
                return false;
            }

            var success = Math.Abs(lorModifier - 1.0) < 0.005;
            outputLdcFileAsByteArray = ExportPhotometryAsByteArrayByFileType(photometryType, correctedData);
            return success;
        }

        private PhotometryFileType GetPhotometryFileTypeFromStructureFile(File file)
        {
            // A null file throws ArgumentException, not ArgumentNullException.
            if (file == null)
                throw new ArgumentException("file");

            PhotometryFileType photometryType;
            using (var ms = new MemoryStream(file.BinaryContent))
            {
                photometryType = new PhotometryFileTypeDetector().GetPhotometryTypeByContent(ms);
            }

            return photometryType;
        }

        public bool IsAbsolutePhotometry(File structureFile)
        {
            // A parse failure throws ArgumentException here, while the stream overload returns
            // false.
            var parser = ConvertStructureFiletoIPhotometryObject(structureFile);

            return parser.IsAbsolutePhotometry;
        }

        public bool IsAbsolutePhotometry(MemoryStream contentStream)
        {
            if (contentStream == null)
                throw new ArgumentNullException("contentStream");

            var pp = new PhotometryParser(LorReturnMode.Parent);

            try
            {
                var package = pp.Parse(contentStream, false, 0.05);
                return package.IsAbsolutePhotometry;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool IsCorrectionOfITablesInAbsolutePhotometryNecessary(File structureFile)
        {
            if (structureFile == null)
                throw new ArgumentNullException("structureFile");

            // The temporary stream is disposed once the check returns.
            using (var contentStream = new MemoryStream(structureFile.BinaryContent))
                return IsCorrectionOfITablesInAbsolutePhotometryNecessary(contentStream);
        }

        public bool IsCorrectionOfITablesInAbsolutePhotometryNecessary(MemoryStream contentStream)
        {
            if (contentStream == null)
                throw new ArgumentNullException("contentStream");

            var pp = new PhotometryParser(LorReturnMode.Parent);

            try
            {
                var package = pp.Parse(contentStream, false, 0.05);
                // True only for absolute photometry whose DoesIdOmegaDifferFromLampFlux check with
                // tolerance 0.005 holds; relative data always gives false.
                return package.IsAbsolutePhotometry && package.ChangeLightDistribution.DoesIdOmegaDifferFromLampFlux(0.005);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public IPhotometryData ConvertStructureFiletoIPhotometryObject(File structureFile)
        {
            if (structureFile == null)
                throw new ArgumentNullException("structureFile");

            var pp = new PhotometryParser(LorReturnMode.Parent);
            IPhotometryData parser;
            try
            {
                using (var ms = new MemoryStream(structureFile.BinaryContent))
                {
                    parser = pp.Parse(ms, false, 0.05);
                }
            }
            catch (Exception ex)
            {
                // Any parse failure becomes an ArgumentException carrying the original exception.
                throw new ArgumentException("Was not able to parse the photometry file.", ex);
            }
            return parser;
        }

        private IPhotometryData CorrectPhotometryFile(MemoryStream contentStream, ref double lor)
        {
            var pp = new PhotometryParser(LorReturnMode.Parent);
            var package = pp.Parse(contentStream, false, 0.05);

            // The check and the correction use the same tolerance; lor is written only when the
            // check holds, and the package is returned whether or not it was corrected.
            if (package.ChangeLightDistribution.DoesIdOmegaDifferFromLampFlux(0.005))
                lor = package.ChangeLightDistribution.CorrectITableInCaseOfAbsPhotometry(0.005);

            return package;
        }

        private IPhotometryData CorrectPhotometryFile(byte[] byteContent, ref double lor)
        {
            using (var ms = new MemoryStream(byteContent))
            {
                return CorrectPhotometryFile(ms, ref lor);
            }
        }

        private byte[] ExportPhotometryAsByteArrayByFileType(PhotometryFileType photometryTypeByContent,
            IPhotometryData data)
        {
            byte[] correctedContent;
            // Only IES is written as IES, with the Type C reference system; every other detected
            // type is written as LDT, and both use UTF-8.
            if (photometryTypeByContent == PhotometryFileType.Ies)
            {
                var iesexporter = new IesExport(ReferenceSystem.TypeC);
                correctedContent = iesexporter.ExportAsByteArray(data, Encoding.UTF8);
            }
            else //Defaults to Ldt always
            {
                var ldtExporter = new LdtExport();
                correctedContent = ldtExporter.ExportAsByteArray(data, Encoding.UTF8);
            }

            return correctedContent;
        }

        [Obsolete("Uses the obsolete BinaryFormatter. Please ensure EnableUnsafeBinaryFormatterSerialization is activated when this method is called", DiagnosticId = "SYSLIB0011", UrlFormat = "https://aka.ms/dotnet-warnings/SYSLIB0011")]
        private File ExportPhotometryAsStructureFileByFileType(File originalFile,
            PhotometryFileType photometryTypeByContent, IPhotometryData data)
        {
            if (originalFile == null)
                throw new ArgumentNullException("originalFile");

            // Works on a clone, so the input keeps its content and only BinaryContent differs; if
            // Clone does not return a File, null is returned.
            var outputFile = originalFile.Clone() as File;

            if (photometryTypeByContent == PhotometryFileType.Ies)
            {
                var iesexporter = new IesExport(ReferenceSystem.TypeC);
                if (outputFile != null)
                    outputFile.BinaryContent = iesexporter.ExportAsByteArray(data, Encoding.UTF8);
            }
            else
            {
                var ldtExporter = new LdtExport();
                if (outputFile != null)
                    outputFile.BinaryContent = ldtExporter.ExportAsByteArray(data, Encoding.UTF8);
            }

            return outputFile;
        }
    }
}
