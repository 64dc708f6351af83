/*
 * Lamp label contract that adds weighted energy consumption and a manufacturer name.
 */
namespace Landeno.EecLabelGenerator.Contract
{
    public interface ILampEecLabel : IEecLabel, ICanBeValidated
    {
        double WeightedEnergyConsumption { get; set; }
        string ManufacturerName { get; set; }
    }
}
