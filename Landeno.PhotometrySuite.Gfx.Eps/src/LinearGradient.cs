/*
 * Holds a gradient's id, its steps as color and integer pairs, and an orientation that starts as
 * horizontal and can be changed. The id is fixed at construction, while the step list can be
 * replaced.
 */
using System;
using System.Collections.Generic;

using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Gfx.Interface;

using SkiaSharp;

namespace Landeno.PhotometrySuite.Gfx.Eps
{
    public class LinearGradient : ILinearGradient
    {
        public LinearGradient(string id, IList<Tuple<LandenoColorWrapper, int>> steps)
        {
            Id = id;
            Steps = steps;
            Orientation = GradientOrientation.Horizontal;
        }

        public string Id { get; }
        public GradientOrientation Orientation { get; set; }
        public IList<Tuple<LandenoColorWrapper, int>> Steps { get; set; }

        public object Transform()
        {
            return "";
        }


        private string ToColourString(SKColor color)
        {
            return $"rgb({color.Red},{color.Green},{color.Blue})";
        }
    }
}
