// Stands in for Dial.PhotometryTools.LDT (an EULUMDAT reader outside this tree): LDTFile.Read hands
// the bytes on to the project's own reader (Landeno.PhotometrySuite.Import); the data it gives back
// is the suite's photometry data, which offers the EULUMDAT header values (IEulumdat, e.g. Eta).
using System.IO;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Public;

namespace Dial.PhotometryTools.LDT
{
    public static class LDTFile
    {
        public static IPhotometryData Read(byte[] content)
        {
            using (var stream = new MemoryStream(content))
            {
                return Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser(LorReturnMode.Lor).Parse(stream);
            }
        }
    }
}
