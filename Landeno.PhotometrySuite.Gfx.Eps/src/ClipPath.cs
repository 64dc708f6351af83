using System.Linq;
using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Eps
{
    public class ClipPath : IClipPath
    {
        /// <summary> Initializes a new instance of the <see cref="ClipPath"/> class.</summary>
        /// <param name="id">The identifier string.</param>
        /// <param name="shape">shape describing the clipping area.</param>
        public ClipPath(string id, INonDrawable shape)
        {
            Id = id;
            Shape = shape;
        }

        /// <summary>Gets or sets the identifier.</summary>
        /// <value>The identifier.</value>
        public string Id { get; set; }
        /// <summary>Gets or sets the clipping path shape.</summary>
        /// <value>The shape.</value>
        public INonDrawable Shape { get; set; }

        /// <summary>Transforms this instance.</summary>
        /// <returns>The resulting object.</returns>
        public object Transform()
        {
            StringBuilder builder = new StringBuilder();

            // This gs has no matching gr here, so the clip set below stays in the graphics state
            // until a later gr in the buffer.
            builder.Append("gs ");
            builder.Append($"{Shape.Transform()} ");
            // stroke empties the current path, so it runs inside its own gs/gr to leave the path
            // for clip.
            builder.Append("gs stroke ");
            builder.Append("gr ");
            builder.AppendLine("clip ");
            return builder.ToString();
        }
    }
}
