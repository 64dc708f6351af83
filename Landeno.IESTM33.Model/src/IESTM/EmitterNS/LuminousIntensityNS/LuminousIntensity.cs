using System.Collections.Generic;
using System.Xml.Serialization;
using Landeno.IESTM33.Model.IESTM.Utility;

namespace Landeno.IESTM33.Model.IESTM.EmitterNS.LuminousIntensityNS
{
    /// <summary>
    /// The intensity table of an emitter: one value per horizontal and vertical angle.
    /// </summary>
    public class LuminousIntensity
    {
        public int NumberHorz { get; set; }

        public int NumberVert { get; set; }

        public int NumberMeasured { get; set; }

        public bool AbsolutePhotometry { get; set; }

        [XmlElement("IntData")]
        public List<IntData> IntData { get; set; } = new List<IntData>();
    }
}
