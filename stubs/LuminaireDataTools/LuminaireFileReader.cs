// Stands in for Landeno.Ralneren.LuminaireData.LuminaireDataTools (the lighting design program's
// luminaire data library, outside this tree): a photometry file is read by the project's own reader
// (Landeno.PhotometrySuite.Import); Eulumdat2Impl answers from the data read.
using System.IO;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.Ralneren.LuminaireData.LuminaireDataTools
{
    public class Eulumdat2Impl
    {
        public IPhotometryData Data { get; internal set; }

        public bool IsAbsolutePhotometry => Data.IsAbsolutePhotometry;

        /// <summary>The flux (lm) the intensity table holds: its integral over the solid angle.</summary>
        public double TotalFlux => Data.Calculations.IntegratedFluxes.NormalizedSum * Data.ReadModel.Leos[0].Photometry.LightDistribution.TotalFlux / 1000;
    }

    public static class LuminaireFileReader
    {
        public static void LoadLuminaireStream(byte[] content, Eulumdat2Impl luminaire)
        {
            using (var stream = new MemoryStream(content))
            {
                luminaire.Data = Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser(LorReturnMode.Lor).Parse(stream)
                                 ?? throw new InvalidDataException("No photometry in the stream.");
            }
        }
    }
}
