/*
 * Describes a dash pattern of one solid length and one gap, which default to five and two.
 */
using System;

using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Eps
{
    public class DashArray : IDashArray
    {
        public DashArray()
        {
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

        /// <summary>
        /// Invariant formatting keeps '.' in any culture: 1.5 and 2 give [1.5 2] 0 setdash, where 0
        /// is the pattern offset.
        /// </summary>
        public object Transform()
        {
            //[dash gap]0 setdash     % Def
            //see https://resources.infosecinstitute.com/postscript-dash-option/
            return FormattableString.Invariant(
                $"[{Solid} {Gap}] 0 setdash ");
        }
    }
}
