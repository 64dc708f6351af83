// Stands in for the COM class Landeno.Ralneren.UnifiedLuminaireData.ProductClass (no COM here): a
// plain class that loads a photometry file (any format the project's reader takes) as one product
// with one light emitting object, and saves that object as EULUMDAT through the project's writer.
using System.Collections.Generic;
using System.IO;
using System.Text;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.Ralneren.UnifiedLuminaireData
{
    public class ProductClass
    {
        private readonly List<Luminaire> _luminaires = new List<Luminaire>();

        public Luminaire this[int index] => _luminaires[index];

        public void LoadFromSafearray(ref object content)
        {
            using (var stream = new MemoryStream((byte[])content))
            {
                var data = Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser(LorReturnMode.Lor).Parse(stream);
                _luminaires.Clear();
                _luminaires.Add(new Luminaire(new List<LightEmittingObject> { new LightEmittingObject(data) }));
            }
        }
    }

    public class Luminaire
    {
        public Luminaire(List<LightEmittingObject> lightEmittingObjects)
        {
            LightEmittingObj = lightEmittingObjects;
        }

        public List<LightEmittingObject> LightEmittingObj { get; }
    }

    public class LightEmittingObject
    {
        private readonly IPhotometryData _data;

        public LightEmittingObject(IPhotometryData data)
        {
            _data = data;
        }

        /// <summary>The object's photometry as EULUMDAT bytes.</summary>
        public object SaveAsSafearray() => Landeno.PhotometrySuite.Export.Module.CreateLdtExport().ExportAsByteArray(_data, Encoding.ASCII);
    }
}
