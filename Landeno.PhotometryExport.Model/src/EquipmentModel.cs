namespace Landeno.PhotometryExport.Model
{
    /// <summary>
    /// One lamp set of a photometry export. LampType holds the lamp type's name as the lamp type
    /// lists of the export compare it (e.g. "Metal halide lamp", "LED").
    /// </summary>
    public class EquipmentModel
    {
        public int NumberOfLightSources { get; set; }

        /// <summary>Flux of one light source (lm).</summary>
        public double LampFlux { get; set; }

        public string ColorTemperature { get; set; }

        public int ColorRenderingIndex { get; set; }

        public string LampName { get; set; }

        public string LampType { get; set; }

        public string IlcosDesignation { get; set; }

        /// <summary>Wattage including ballast (W).</summary>
        public double TotalSystemPower { get; set; }
    }
}
