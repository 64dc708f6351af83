using Landeno.IESTM33.Model.IESTM.EmitterNS.EmissionFacesNS;

namespace Landeno.IESTM33.Model.IESTM.EmitterNS
{
    /// <summary>
    /// The luminous faces of an emitter: top, bottom and the sides facing C0, C90, C180 and C270.
    /// </summary>
    public class EmissionAreas
    {
        public TopFace TopFace { get; set; } = new TopFace();

        public BottomFace BottomFace { get; set; } = new BottomFace();

        public C0Face C0Face { get; set; } = new C0Face();

        public C90Face C90Face { get; set; } = new C90Face();

        public C180Face C180Face { get; set; } = new C180Face();

        public C270Face C270Face { get; set; } = new C270Face();
    }
}
