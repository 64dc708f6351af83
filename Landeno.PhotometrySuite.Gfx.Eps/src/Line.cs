/*
 * Emits a straight line. Draw appends the clip path's text when one is set, then a gs … gr group
 * holding both endpoints, the line call, the stroke style and sk.
 */
using System;
using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;

using INonDrawable = Landeno.PhotometrySuite.Gfx.Interface.INonDrawable;

namespace Landeno.PhotometrySuite.Gfx.Eps
{
    public class Line : Interface.Base.Line
    {
        public Line(Point2D start, Point2D target, IStrokeStyle strokeStyle, IClipPath clipPath = null) :
            base(start, target, strokeStyle, clipPath)
        {
        }

        public Line(double x1, double y1, double x2, double y2, IStrokeStyle strokeStyle, IClipPath clipPath = null) :
            base(x1, y1, x2, y2, strokeStyle, clipPath)
        {
        }

        /// <summary>
        /// The target point is written before the start, each with y flipped: (10, 20) to (30, 40)
        /// at height 100 gives gs 30 60 10 80 line.
        /// </summary>
        public override void Draw(IGfxDevice gfx)
        {
            //append the defined clipping path
            if (ClipPath != null)
            {
                ((StringBuilder)gfx.Device).Append($"{ClipPath.Transform()} ");
            }

            ((StringBuilder)gfx.Device).AppendLine(FormattableString.Invariant($"gs {X2} {CoordinateHelper.TransformY(Y2, gfx.Height)} {X1} {CoordinateHelper.TransformY(Y1, gfx.Height)} line {StrokeStyle.Transform()} sk gr "));
        }
    }
}
