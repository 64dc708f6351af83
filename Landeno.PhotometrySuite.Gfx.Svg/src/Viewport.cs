using System;
using System.Collections.Generic;
using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    /// <summary>
    /// Writes one SVG 1.1 document: the view box, the definitions (gradients) and a clip to the view
    /// box in defs, then the children in list order inside a group clipped to the view box.
    /// </summary>
    public class Viewport : IViewport
    {
        /// <summary>The id of the clip path that holds every shape inside the view box.</summary>
        private const string ClippingAreaId = "gfx";

        /// <summary>
        /// Defaults to a 500 by 500 view box at the origin, rendered at the same size in user units,
        /// with empty shape and definition lists.
        /// </summary>
        public Viewport()
            : this(0, 0, 500, 500, 500, 500, RenderingUnit.User)
        {
        }

        public Viewport(double viewBoxX, double viewBoxY, double viewBoxWidth, double viewBoxHeight,
            double renderWidth, double renderHeight, RenderingUnit unit)
        {
            ViewBoxX = viewBoxX;
            ViewBoxY = viewBoxY;
            ViewBoxWidth = viewBoxWidth;
            ViewBoxHeight = viewBoxHeight;
            RenderWidth = renderWidth;
            RenderHeight = renderHeight;
            UnitForRendering = unit;
            Childrens = new List<IDrawable>();
            Definitions = new List<INonDrawable>();
        }

        public double ViewBoxX { get; set; }
        public double ViewBoxY { get; set; }
        public double ViewBoxWidth { get; set; }
        public double ViewBoxHeight { get; set; }
        public double RenderWidth { get; set; }
        public double RenderHeight { get; set; }
        public RenderingUnit UnitForRendering { get; set; }
        public ICollection<IDrawable> Childrens { get; set; }
        public ICollection<INonDrawable> Definitions { get; set; }

        /// <summary>
        /// Fonts are written in pt and laid out in px at 96 per inch: 12 pt gives 16.
        /// </summary>
        public int PtToPx(double fontSizeInPt)
        {
            return (int)(fontSizeInPt * 96 / 72);
        }

        public object Transform()
        {
            var sb = new StringBuilder();
            var gfxDevice = new GfxDevice(sb, (int)ViewBoxX, (int)ViewBoxY, (int)ViewBoxWidth, (int)ViewBoxHeight);
            // User units take no suffix; pixels are written as px.
            var unit = UnitForRendering == RenderingUnit.Pixel ? "px" : string.Empty;

            sb.AppendLine("<?xml version='1.0' encoding='utf-8'?>");
            sb.AppendLine(FormattableString.Invariant(
                $"<svg xmlns='http://www.w3.org/2000/svg' xmlns:xlink='http://www.w3.org/1999/xlink' version='1.1' width='{RenderWidth}{unit}' height='{RenderHeight}{unit}' viewBox='{ViewBoxX} {ViewBoxY} {ViewBoxWidth} {ViewBoxHeight}'>"));

            sb.AppendLine("<defs>");
            sb.AppendLine(FormattableString.Invariant(
                $"<clipPath id='{ClippingAreaId}'><rect x='{ViewBoxX}' y='{ViewBoxY}' width='{ViewBoxWidth}' height='{ViewBoxHeight}' /></clipPath>"));
            foreach (var definition in Definitions)
            {
                var transformed = definition?.Transform()?.ToString();
                if (!string.IsNullOrEmpty(transformed))
                {
                    sb.AppendLine(transformed);
                }
            }
            sb.AppendLine("</defs>");

            sb.AppendLine($"<g clip-path='url(#{ClippingAreaId})'>");
            foreach (var drawable in Childrens)
            {
                drawable.Draw(gfxDevice);
            }
            sb.AppendLine("</g>");
            sb.Append("</svg>");
            return sb.ToString();
        }
    }
}
