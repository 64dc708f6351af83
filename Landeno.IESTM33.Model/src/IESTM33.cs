using System.Collections.Generic;
using System.Xml.Serialization;
using Landeno.IESTM33.Model.IESTM;

namespace Landeno.IESTM33.Model
{
    /// <summary>
    /// An IES TM-33 luminaire document, as XmlSerializer writes and reads it: header, luminaire and
    /// its emitters. FileName is the name the document is saved under and is not part of it.
    /// </summary>
    [XmlRoot("IESTM33")]
    public class IESTM33
    {
        public Header Header { get; set; } = new Header();

        public Luminaire Luminaire { get; set; } = new Luminaire();

        [XmlElement("Emitter")]
        public List<Emitter> Emitter { get; set; } = new List<Emitter>();

        [XmlIgnore]
        public string FileName { get; set; }
    }
}
