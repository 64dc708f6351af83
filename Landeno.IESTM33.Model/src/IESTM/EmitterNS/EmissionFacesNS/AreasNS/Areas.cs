namespace Landeno.IESTM33.Model.IESTM.EmitterNS.EmissionFacesNS.AreasNS
{
    /// <summary>A horizontal luminous area (top or bottom): size and offset from the centre.</summary>
    public abstract class EmissionAreaBase
    {
        public bool Circular { get; set; }

        public decimal Length { get; set; }

        public decimal LengthOffset { get; set; }

        public decimal Width { get; set; }

        public decimal WidthOffset { get; set; }
    }

    /// <summary>A side facing C0 or C180: its length and height.</summary>
    public abstract class EmissionCAreaBase
    {
        public decimal Length { get; set; }

        public decimal Height { get; set; }
    }

    /// <summary>A side facing C90 or C270: its width and height.</summary>
    public abstract class EmissionC2AreaBase
    {
        public decimal Width { get; set; }

        public decimal Height { get; set; }
    }

    public class TopArea : EmissionAreaBase
    {
    }

    public class BottomArea : EmissionAreaBase
    {
    }

    public class C0Area : EmissionCAreaBase
    {
    }

    public class C180Area : EmissionCAreaBase
    {
    }

    public class C90Area : EmissionC2AreaBase
    {
    }

    public class C270Area : EmissionC2AreaBase
    {
    }
}
