using Landeno.IESTM33.Model.IESTM.EmitterNS;

namespace Landeno.IESTM33.Model.IESTM
{
    /// <summary>
    /// A light source of the luminaire: lamps, rating, colour, luminous data, emission areas and
    /// spectrum.
    /// </summary>
    public class Emitter
    {
        public int Quantity { get; set; }

        public string Description { get; set; }

        public string CatalogNumber { get; set; }

        public decimal RatedLumens { get; set; }

        public decimal InputWattage { get; set; }

        public ColorRendering ColorRendering { get; set; } = new ColorRendering();

        public ColorTemperature ColorTemperature { get; set; } = new ColorTemperature();

        public LuminousData LuminousData { get; set; } = new LuminousData();

        public EmissionAreas EmissionAreas { get; set; } = new EmissionAreas();

        public SpectralData SpectralData { get; set; } = new SpectralData();
    }
}
