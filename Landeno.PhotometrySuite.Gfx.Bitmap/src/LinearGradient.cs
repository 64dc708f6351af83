/*
 * Carries a gradient definition: an identifier, an orientation and an ordered list of color steps,
 * each pairing a color with an integer. The fill paint factory reads the step colors in list order
 * to build a Skia shader.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Bitmap
{
    [SupportedOSPlatform("windows")]
    public class LinearGradient : ILinearGradient
    {
        public LinearGradient(string id, IList<Tuple<LandenoColorWrapper, int>> steps)
        {
            Id = id;
            Steps = steps;
        }

        public string Id { get; }

        public GradientOrientation Orientation { get; set; }

        public IList<Tuple<LandenoColorWrapper, int>> Steps { get; set; }

        public object Transform()
        {
            // No transformation for Bitmap
            return null;
        }
    }
}
