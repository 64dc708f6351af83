/*
 * Turns SVG markup into bitmap bytes by rewriting the width and height attributes of svg elements
 * from the Width and Height properties, then drawing the result with the Svg library and
 * converting the bitmap through ImageConverter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Landeno.EecLabelGenerator.Contract;
using Svg;

namespace Landeno.EecLabelGenerator.Impl.Png
{
    public class PngRenderOption : IRenderOption
    {
        public double Width { get; set; }
        public double Height { get; set; }

        public byte[] Render(string svgContent)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // Malformed markup makes LoadXml throw before anything is drawn.
            xmlDocument.LoadXml(svgContent);

            // Nested svg elements match by tag name too, so each gets the same size.
            foreach (XmlNode svgNode in xmlDocument.GetElementsByTagName("svg"))
            {
                if (svgNode.Attributes != null)
                {
                    foreach (XmlAttribute attribute in svgNode.Attributes)
                    {
                        if (attribute.Name == "width")
                        {
                            var outputWidth = Width;
                            // A near-zero Width is derived from Height at a fixed ratio; Height
                            // 549.92 gives 266.458.
                            if (Math.Abs(Width) < 0.01)
                            {
                                outputWidth = Height * 133.229 / 274.96;
                            }
                            // LCID 2057 formats with a period decimal separator, whatever the
                            // thread culture.
                            attribute.Value = $"{outputWidth.ToString(new CultureInfo(2057))}";
                        }
                        else if (attribute.Name == "height")
                        {
                            var outputHeight = Height;
                            if (Math.Abs(Height) < 0.01)
                            {
                                // Inverse ratio: Width 133.229 gives 274.96; if both properties
                                // are near zero, both attributes become 0.
                                outputHeight = Width * 274.96 / 133.229;
                            }
                            attribute.Value = $"{outputHeight.ToString(new CultureInfo(2057))}";
                        }
                    }
                }
            }

            // The edited document is serialized back so the renderer sees the new sizes.
            using (Stream svgStream = new MemoryStream(Encoding.UTF8.GetBytes(xmlDocument.OuterXml)))
            {
                var svg = SvgDocument.Open<SvgDocument>(svgStream, new Dictionary<string, string>());
                var bmp = svg.Draw();
                var converter = new ImageConverter();

                return (byte[])converter.ConvertTo(bmp, typeof(byte[]));
            }
        }
    }
}
