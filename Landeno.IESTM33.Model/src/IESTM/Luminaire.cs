using Landeno.IESTM33.Model.IESTM.LuminaireNS;

namespace Landeno.IESTM33.Model.IESTM
{
    /// <summary>
    /// The luminaire of a TM-33 document: its dimensions and the number of its emitters.
    /// </summary>
    public class Luminaire
    {
        public Dimensions Dimensions { get; set; } = new Dimensions();

        public int NumEmitter { get; set; }
    }
}
