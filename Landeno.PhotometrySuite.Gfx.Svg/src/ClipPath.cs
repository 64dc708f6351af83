using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    public class ClipPath : IClipPath
    {
        /// <summary> Initializes a new instance of the <see cref="ClipPath"/> class.</summary>
        /// <param name="id">The identifier the clipped shapes refer to.</param>
        /// <param name="shape">shape describing the clipping area.</param>
        public ClipPath(string id, INonDrawable shape)
        {
            Id = id;
            Shape = shape;
        }

        public string Id { get; set; }
        public INonDrawable Shape { get; set; }

        /// <summary>
        /// The clipPath element holding the bare outline of the shape.
        /// </summary>
        public object Transform()
        {
            return $"<clipPath id='{Id}'>{Shape.Transform()}</clipPath>";
        }
    }
}
