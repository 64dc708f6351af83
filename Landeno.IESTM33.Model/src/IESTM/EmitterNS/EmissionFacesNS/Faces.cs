/*
 * XML-serialisable models of an emitter's six emission faces: top, bottom, and the C0, C90, C180
 * and C270 sides. Each face holds a count and a list of its areas. XmlElement writes the list
 * items as repeated elements directly under the face, with no wrapper element. The lists start
 * empty, so a face with no areas never has a null list. Nothing ties the count to the list length.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Landeno.IESTM33.Model.IESTM.EmitterNS.EmissionFacesNS.AreasNS;

namespace Landeno.IESTM33.Model.IESTM.EmitterNS.EmissionFacesNS
{
    public class TopFace
    {
        public int NumberTop { get; set; }

        [XmlElement("TopArea")]
        public List<TopArea> TopArea { get; set; } = new List<TopArea>();
    }

    public class BottomFace
    {
        public int NumberBottom { get; set; }

        [XmlElement("BottomArea")]
        public List<BottomArea> BottomArea { get; set; } = new List<BottomArea>();
    }

    public class C0Face
    {
        public int NumberC0 { get; set; }

        [XmlElement("C0Area")]
        public List<C0Area> C0Area { get; set; } = new List<C0Area>();
    }

    public class C90Face
    {
        public int NumberC90 { get; set; }

        [XmlElement("C90Area")]
        public List<C90Area> C90Area { get; set; } = new List<C90Area>();
    }

    public class C180Face
    {
        public int NumberC180 { get; set; }

        [XmlElement("C180Area")]
        public List<C180Area> C180Area { get; set; } = new List<C180Area>();
    }

    public class C270Face
    {
        public int NumberC270 { get; set; }

        [XmlElement("C270Area")]
        public List<C270Area> C270Area { get; set; } = new List<C270Area>();
    }
}
