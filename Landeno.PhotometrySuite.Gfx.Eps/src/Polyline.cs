using System.Globalization;
using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;

using INonDrawable = Landeno.PhotometrySuite.Gfx.Interface.INonDrawable;

namespace Landeno.PhotometrySuite.Gfx.Eps
{
    public class Polyline : Interface.Base.Polyline
    {
        public Polyline(Point2D[] points, IStrokeStyle strokeStyle, IClipPath clipPath = null) : base(points, strokeStyle, clipPath)
        {
        }

        /// <summary>
        /// The path is left open, so no segment joins the last point back to the first. The style
        /// sets color, width and dash only, with no fill.
        /// </summary>
        public override void Draw(IGfxDevice gfx)
        {
            //append the defined clipping path
            if (ClipPath != null)
            {
                ((StringBuilder)gfx.Device).Append($"{ClipPath.Transform()} ");
            }

            ((StringBuilder)gfx.Device).AppendLine(string.Format(CultureInfo.InvariantCulture, $"gs {Points.Transform(gfx.Height)} " +
                                                                            $"{StrokeStyle.Transform()} sk gr "));
        }
    }
}
