/*
 * XML-serialisable parts of an emitter: colour rendering, colour temperature, luminous data and
 * spectral data. Nested objects and lists start as new instances, so a freshly made part has no
 * null members below it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Landeno.IESTM33.Model.IESTM.EmitterNS.LuminousIntensityNS;
using Landeno.IESTM33.Model.IESTM.Utility;

namespace Landeno.IESTM33.Model.IESTM.EmitterNS
{
    public class ColorRendering
    {
        public CIE_CRI CIE_CRI { get; set; } = new CIE_CRI();
    }

    /// <summary>CIE colour rendering index.</summary>
    public class CIE_CRI
    {
        public int Ra { get; set; }
    }

    public class ColorTemperature
    {
        public int FixedCCT { get; set; }
    }

    /// <summary>Flux (lm), measured colour temperature (K) and intensity table of an emitter.</summary>
    public class LuminousData
    {
        public decimal LuminousFlux { get; set; }

        public int MeasuredCCT { get; set; }

        public LuminousIntensity LuminousIntensity { get; set; } = new LuminousIntensity();
    }

    public class SpectralData
    {
        public AngularSpectral AngularSpectral { get; set; } = new AngularSpectral();
    }

    /// <summary>Spectrum: one value per wavelength.</summary>
    public class AngularSpectral
    {
        /// <summary>
        /// Kept separately from IntData, and nothing here keeps it equal to the list's length.
        /// </summary>
        public int NumberWavelength { get; set; }

        /// <summary>
        /// Items are written as repeated IntData elements directly under AngularSpectral, with no
        /// wrapper.
        /// </summary>
        [XmlElement("IntData")]
        public List<IntData> IntData { get; set; } = new List<IntData>();
    }
}
