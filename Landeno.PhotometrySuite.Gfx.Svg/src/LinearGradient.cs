using System;
using System.Collections.Generic;
using System.Text;

using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    /// <summary>
    /// A gradient definition that fills refer to by Id. Each step gives a colour and its position
    /// in percent.
    /// </summary>
    public class LinearGradient : ILinearGradient
    {
        public LinearGradient(string id, IList<Tuple<DialColorWrapper, int>> steps)
        {
            Id = id;
            Steps = steps;
            Orientation = GradientOrientation.Horizontal;
        }

        public string Id { get; }
        public GradientOrientation Orientation { get; set; }
        public IList<Tuple<DialColorWrapper, int>> Steps { get; set; }

        /// <summary>
        /// The coordinates are relative to the filled shape's bounding box, so the gradient runs
        /// horizontally from its left to its right edge.
        /// </summary>
        public object Transform()
        {
            var builder = new StringBuilder();
            builder.AppendLine($"<linearGradient id='{Id}' x1='0' y1='0' x2='1' y2='0'>");
            foreach (var step in Steps)
            {
                builder.AppendLine(FormattableString.Invariant($"<stop offset='{step.Item2 / 100.0}' ") +
                                   ColorTransformation.TransformColor("stop-color", "stop-opacity", step.Item1) + " />");
            }
            builder.Append("</linearGradient>");
            return builder.ToString();
        }
    }
}
