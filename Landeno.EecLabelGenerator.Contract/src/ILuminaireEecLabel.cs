/*
 * Luminaire label contract that adds a product image, a regulation number, relative and absolute
 * class ranges, and translations; IsInRange takes its bounds as separate classes rather than as a
 * range object.
 */
namespace Landeno.EecLabelGenerator.Contract
{
    public interface ILuminaireEecLabel : IEecLabel, ICanBeValidated
    {
        byte[] ProductImage { get; set; }
        string RegulationNumber { get; set; }
        EnergyEfficiencyClassRange RelativeEfficiency { get; set; }
        EnergyEfficiencyClassRange AbsoluteEfficiency { get; set; }
        EecTranslations Translations { get; set; }

        bool IsInRange(EnergyEfficiencyClass value, EnergyEfficiencyClass min, EnergyEfficiencyClass max);
    }
}
