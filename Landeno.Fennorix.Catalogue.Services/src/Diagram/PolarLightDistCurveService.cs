/*
 * Turns the raw bytes of a photometry file into a polar light distribution chart and returns it as
 * a bitmap byte array. The bytes are parsed, then drawn on a square canvas with no frame and with
 * legends, angles and intensities hidden.
 */
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Import.Public;
using System.Drawing;
using System.IO;

namespace Landeno.Fennorix.Catalogue.Services.Diagram
{
   /// <summary>
   /// Renders the polar light distribution curve of a photometry file
   /// </summary>
   /// <seealso cref="Landeno.Fennorix.Catalogue.Services.Diagram.IPhotometryService" />
   public class PolarLightDistCurveService : IPhotometryService
   {
      public byte[] AsRenderedGraphic(byte[] fileContent, int size )
      {
         using( var stream = new MemoryStream( fileContent ) )
         {
            double borderWidth = 0;

            var parser = Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser( Landeno.PhotometrySuite.Core.Public.LorReturnMode.Ignore );

            var settings = Landeno.PhotometrySuite.Charts.Module.ChartSettings.CreateForPolarLdc();

            // Both sides come from the one size argument, so a size of 300 gives a 300 by 300
            // canvas.
            settings.Dimensions = new Landeno.PhotometrySuite.Charts.DataInterface.CanvasSize( size, size );
            settings.FrameWidth = borderWidth;
            settings.ShowPlanesLegend = false;
            settings.ShowLegend = false;
            settings.ShowAngles = false;
            settings.ShowIntensities = false;

            // Parsing reads the memory stream, so it has to run inside the using block before the
            // stream is disposed.
            var chart = Landeno.PhotometrySuite.Charts.Module.Charts.CreatePolarLdcChart( parser.Parse( stream, false ), settings );
            // The chart is created and saved in the same Bmp format.
            return new Landeno.PhotometrySuite.Gfx.Factory.GfxFactory( Landeno.PhotometrySuite.Gfx.Factory.GfxFormat.Bmp ).SaveToByteArray( chart.Create( Landeno.PhotometrySuite.Gfx.Factory.GfxFormat.Bmp ) );
         }
      }
   }
}
