/*
 * Serializable snapshot of an Accessory: localized name, number and description keyed by language
 * id, ordered additional texts, type, flux correction factor, and picture and spectrum ids
 * obtained from storage callbacks supplied by the caller. The converting constructor calls each
 * callback exactly once, and the parameterless one leaves every property at its default.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Structure.ULDAccessories
{
    [Serializable]
    public class ULDAccessory
    {
        public int Id { get; set; }

        public Dictionary< int, string > Name { get; set; }

        public Dictionary<int, string> Number { get; set; }

        public Dictionary<int, string> Description { get; set; }

        public List<string> AdditionalTexts { get; set; }

        public double FluxCorrectionFactor { get; set; }
        public int SpectrumId { get; set; }

        public int Type { get; set; }

        public List<int> PictureIds { get; set; }

        public ULDAccessory(){}

        public ULDAccessory(Accessory structureAccessory, Func<IEnumerable<File>, List<int>> fileStorageCallback,
            Func<IEnumerable<Spectrum>, List<int>> spectraStorageCallback)
        {
            this.Id = structureAccessory.ID;
            // Keeps DialDefined entries of information type 0 that have non-blank content. Two
            // such entries with the same LangID make ToDictionary throw ArgumentException.
            this.Name = structureAccessory.LangDepInfos.Where(x => x.InformationTypeID == 0 && x.DialDefined == 1).Where(x => !string.IsNullOrWhiteSpace(x.Content)).ToDictionary(x => x.LangID, y => y.Content);
            this.Number = structureAccessory.LangDepInfos.Where(x => x.InformationTypeID == 1 && x.DialDefined == 1).Where(x => !string.IsNullOrWhiteSpace(x.Content)).ToDictionary(x => x.LangID, y => y.Content);
            this.Description = structureAccessory.LangDepInfos.Where(x => x.InformationTypeID == 2 && x.DialDefined == 1).Where(x => !string.IsNullOrWhiteSpace(x.Content)).ToDictionary(x => x.LangID, y => y.Content);

            this.Type = structureAccessory.AccessoryType;

            this.PictureIds = fileStorageCallback(new[] {structureAccessory.Picture, structureAccessory.Picture2});

            // Uses the inclusive ranges 12 to 21 and 26 to 36, so type 22 or 25, for example, is
            // left out.
            var texts = structureAccessory.LangDepInfos.Where(x => x.DialDefined == 1 && ((x.InformationTypeID >= 12 && x.InformationTypeID <= 21) || (x.InformationTypeID >= 26 && x.InformationTypeID <= 36))).ToList();

            if (texts.Any())
            {
                // OrderBy is stable, so entries at the same position in AdditionalTextIds keep
                // their original order.
                texts = texts.OrderBy(x => Structure.ULDAccessories.Shared.StructureTypeMapping.AdditionalTextIds.IndexOf(x.InformationTypeID)).ToList();
                // Blank texts are dropped after sorting. With no matching entries, AdditionalTexts
                // stays null rather than empty.
                this.AdditionalTexts = new List<string>(texts.Select(x => x.Content).Where(x => !string.IsNullOrWhiteSpace(x)));
            }

            this.FluxCorrectionFactor = structureAccessory.FluxCorrectionFactor;
            // Only the first returned id is kept, and an empty result makes First throw
            // InvalidOperationException.
            this.SpectrumId = spectraStorageCallback( new[] { structureAccessory.SpectrumRef }).First();
        }
    }
}
