/*
 * Emits a closed polygon from PointExtension's path text, followed by cp and the stroke and fill
 * style.
 */
using System.Globalization;
using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;

using INonDrawable = Landeno.PhotometrySuite.Gfx.Interface.INonDrawable;

namespace Landeno.PhotometrySuite.Gfx.Eps
{
    public class Polygon : Interface.Base.Polygon
    {
        public Polygon(Point2D[] points, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null) : base(points, strokeAndFillStyle, clipPath)
        {
        }

        /// <summary>
        /// Adds sk after the style and flips y against the device height, with any clip path placed
        /// ahead of the group.
        /// </summary>
        public override void Draw(IGfxDevice gfx)
        {
            //append the defined clipping path
            if (ClipPath != null)
            {
                ((StringBuilder)gfx.Device).Append($"{ClipPath.Transform()} ");
            }

            ((StringBuilder)gfx.Device).AppendLine(string.Format(CultureInfo.InvariantCulture, $"gs {Points.Transform(gfx.Height)} " +
                                                                            $"cp {StrokeAndFillStyle.Transform()} sk gr "));
        }

        /// <summary>
        /// Leaves out sk and flips y against CoordinateHelper.DefaultHeight instead, so it serves
        /// callers holding no device. That height must be set first.
        /// </summary>
        public override object Transform()
        {
            return $"gs {Points.Transform(CoordinateHelper.DefaultHeight)} " +
                   $"cp {StrokeAndFillStyle.Transform()} gr ";
        }
    }
}
