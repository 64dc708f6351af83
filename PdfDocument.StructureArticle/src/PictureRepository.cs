/*
 * Turns Structure files into base64 text for the PDF. Pictures are encoded directly. Photometry
 * files are first parsed and rendered as a 3000×3000 PNG polar LDC chart. Rendering errors are
 * logged and produce null, so callers receive null instead of an exception.
 */
using System;
using System.IO;
using Landeno.Infrastructure.Logging;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.Module;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Gfx.Factory;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Import.Public;
using Landeno.PhotometrySuite.Core.Public;
using Structure;
using File = Structure.File;

namespace PdfDocument.StructureArticle
{
    internal class PictureRepository
    {
        private readonly ILogger _logger;
        private readonly GfxFactory _gfxFactory;


        public PictureRepository(ILogger logger)
        {
            _logger = logger;
            // A single PNG factory is reused for every chart saved.
            _gfxFactory = new GfxFactory();
            _gfxFactory.GfxFormat = GfxFormat.Png;
        }

        /// <summary>
        /// Get file content from a dialFile as base64String.
        /// </summary>
        public string GetImageAsBase64String(File file)
        {
            // InsertLineBreaks adds a break every 76 characters.
            return Convert.ToBase64String(file.BinaryContent, Base64FormattingOptions.InsertLineBreaks);
        }

        public string GetLdcAsBase64String(File file, int flux)
        {
            var ldc = GetPolarLdc(file, flux);
            // A failed render comes back as null, not as an empty string.
            return ldc == null ? null : Convert.ToBase64String(ldc, Base64FormattingOptions.InsertLineBreaks);
        }

        /// <summary>
        /// Get byte[] of a generated polar ldc from a dialFile
        /// </summary>
        public byte[] GetPolarLdc(File file, int flux)
        {
            try
            {
                // The stream wraps the file content and is disposed once the chart bytes are
                // saved.
                using (var memoryStream = new MemoryStream(file.BinaryContent))
                {
                    var photometryParser = Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser(LorReturnMode.Keep);
                    var settings = ChartSettings.CreateForPolarLdc();
                    settings.DrawFrame = false;
                    settings.Dimensions = new CanvasSize(3000, 3000);
                    settings.DoAutoscaleFontSizeAndLineThickness = true;
                    // OtherFlux is set only for a positive flux. A value of 0 or less leaves the
                    // settings default in place.
                    if (flux > 0)
                    {
                        settings.OtherFlux = flux;
                    }
                    IPolarLdcChart chart = Landeno.PhotometrySuite.Charts.Module.Charts.CreatePolarLdcChart(photometryParser.Parse(memoryStream, false), settings);
                    IBitmapWrapper bitmap = chart.Create(GfxFormat.Png);
                    return _gfxFactory.SaveToByteArray(bitmap);
                }

            }
            catch (OverflowException e)
            {
                _logger.Error(e, $"File is not a valid photometry file. {file.FileName}");
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
            return null;
        }
    }
}
