using System;
using System.Collections.Generic;
using Landeno.PhotometrySuite.Core.DataInterface;

namespace Landeno.PhotometrySuite.Gfx.Interface
{
    /// <summary>
    /// A gradient is added to a viewport's Definitions and referenced by Id from the styles that
    /// fill with it. Each step is a colour and its position in percent (0-100).
    /// </summary>
    public interface ILinearGradient : INonDrawable
    {
        string Id { get; }
        GradientOrientation Orientation { get; set; }
        IList<Tuple<DialColorWrapper, int>> Steps { get; set; }
    }

    public enum GradientOrientation
    {
        /// <summary>From left to right.</summary>
        Horizontal = 0,
        ToTheRight = Horizontal,
    }
}
