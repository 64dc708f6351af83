using Landeno.IESTM33.Model.Enums;

namespace Landeno.IESTM33.Model.IESTM.LuminaireNS
{
    /// <summary>
    /// Outer dimensions of the luminaire and, where known, its shape.
    /// </summary>
    public class Dimensions
    {
        public decimal Length { get; set; }

        public decimal Width { get; set; }

        public decimal Height { get; set; }

        public Shape? Shape { get; set; }

        public bool ShouldSerializeShape() => Shape.HasValue;
    }
}
