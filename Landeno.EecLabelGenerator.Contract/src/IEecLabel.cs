/*
 * Contract for an energy label that carries product details and an XML logo, with Generate
 * producing bytes and SetRenderOption accepting a pluggable renderer.
 */
using System.Xml;

namespace Landeno.EecLabelGenerator.Contract
{
    public interface IEecLabel : ICanBeValidated
    {
        XmlDocument ManufacturerLogo { get; set; }
        string ProductNumber { get; set; }
        string ProductName { get; set; }
        EnergyEfficiencyClass EnergyEfficiencyClass { get; set; }

        byte[] Generate();
        void Setup();
        void Reset();
        void SetRenderOption(IRenderOption option);
    }
}
