/*
 * Writes an SVG dash pattern as a stroke-dasharray attribute that the stroke styles insert into
 * their shapes.
 */
using System;

using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    public class DashArray : IDashArray
    {
        public DashArray()
        {
            // Default pattern: 5 units drawn, then a 2 unit gap.
            Solid = 5;
            Gap = 2;
        }

        public DashArray(double solid, double gap)
        {
            Solid = solid;
            Gap = gap;
        }

        public double Solid { get; set; }
        public double Gap { get; set; }

        public object Transform()
        {
            // Solid 5 and Gap 2 give "stroke-dasharray='5,2'". Invariant formatting keeps 1.5 as
            // "1.5" and not "1,5".
            return FormattableString.Invariant($"stroke-dasharray='{Solid},{Gap}'");
        }
    }
}
