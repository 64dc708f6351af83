/*
 * Builds drawing primitives, styles and encoded output for one of several graphics back ends,
 * chosen by the GfxFormat value held on the factory. Every create method switches on that value
 * and returns the Xaml, Svg or Eps implementation. Otherwise it falls to a discard arm that gives
 * bitmap shapes, Svg styles, or null. The property is settable, so objects made before and after a
 * change can come from different back ends. Bitmap charts are encoded through SkiaSharp or
 * BmpEncoder, while vector output arrives as a finished string and is written out as text.
 */
using System.Text;
using System.Xml;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Gfx.Bitmap;
using Landeno.PhotometrySuite.Gfx.Interface;
using SkiaSharp;
using Circle = Landeno.PhotometrySuite.Gfx.Bitmap.Circle;
using Image = Landeno.PhotometrySuite.Gfx.Bitmap.Image;
using Line = Landeno.PhotometrySuite.Gfx.Bitmap.Line;
using Polygon = Landeno.PhotometrySuite.Gfx.Bitmap.Polygon;
using Rectangle = Landeno.PhotometrySuite.Gfx.Bitmap.Rectangle;

namespace Landeno.PhotometrySuite.Gfx.Factory
{
    /// <summary>
    /// The switch expressions compare the whole enum value, so a combined value such as Svg | Png
    /// matches no named arm and takes the discard branch, while the string save methods test
    /// individual flags with HasFlag.
    /// </summary>
    public class GfxFactory(GfxFormat gfxFormat)
    {
        /// <summary>
        /// default(GfxFormat) is 0, which equals no named member. A factory built this way makes
        /// bitmap shapes, Svg styles and no group, and its bitmap save throws.
        /// </summary>
        public GfxFactory() : this(default(GfxFormat))
        {
        }

        /// <summary>
        /// Read on every call rather than captured, so reassigning it switches the back end for all
        /// later create and save calls.
        /// </summary>
        public GfxFormat GfxFormat { get; set; } = gfxFormat;

        /// <summary>
        /// Bmp, Png, Jpeg and any unnamed or combined value all produce the bitmap Image; only
        /// exact Xaml, Svg or Eps values select a vector type.
        /// </summary>
        public IImage Image(int x, int y, int width, int height, byte[] stream, IClipPath? clipPath = null)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.Image(x, y, width, height, stream, clipPath),
                GfxFormat.Svg => new Svg.Image(x, y, width, height, stream, clipPath),
                GfxFormat.Eps => new Eps.Image(x, y, width, height, stream, clipPath),
                _ => new Image(x, y, width, height, stream, clipPath),
            };
        }

        public IPolygon Polygon(Point2D[] points, IStrokeAndFillStyle strokeAndFillStyle,
            IClipPath? clipPath = null)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.Polygon(points, strokeAndFillStyle, clipPath),
                GfxFormat.Svg => new Svg.Polygon(points, strokeAndFillStyle, clipPath),
                GfxFormat.Eps => new Eps.Polygon(points, strokeAndFillStyle, clipPath),
                _ => new Polygon(points, strokeAndFillStyle, clipPath),
            };
        }

        public IPolyline Polyline(Point2D[] points, IStrokeStyle strokeStyle, IClipPath? clipPath = null)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.Polyline(points, strokeStyle, clipPath),
                GfxFormat.Svg => new Svg.Polyline(points, strokeStyle, clipPath),
                GfxFormat.Eps => new Eps.Polyline(points, strokeStyle, clipPath),
                _ => new Polyline(points, strokeStyle, clipPath),
            };
        }

        public ILinearGradient LinearGradient(string id, IList<Tuple<LandenoColorWrapper, int>> steps)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.LinearGradient(id, steps),
                GfxFormat.Svg => new Svg.LinearGradient(id, steps),
                GfxFormat.Eps => new Eps.LinearGradient(id, steps),
                _ => new LinearGradient(id, steps),
            };
        }

        /// <summary>
        /// Xaml has no clip path object here and yields null. Callers can pass that null straight
        /// on, because every shape method takes the clip path as an optional nullable argument.
        /// </summary>
        public IClipPath? ClipPath(string id, INonDrawable shape)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => null,
                GfxFormat.Svg => new Svg.ClipPath(id, shape),
                GfxFormat.Eps => new Eps.ClipPath(id, shape),
                _ => new ClipPath(id, shape),
            };
        }

        /// <summary>
        /// Only an exact Svg format produces a group; every other value, bitmap formats included,
        /// returns null, so callers must handle the null case.
        /// </summary>
        public IGroup? Group(IEnumerable<IDrawable> elements, string? arbitraryCode = null, IClipPath? clipPath = null)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Svg => new Svg.Group(elements, arbitraryCode, clipPath),
                _ => null,
            };
        }

        /// <summary>
        /// Does no conversion and ignores GfxFormat. It only wraps the given markup in an XmlReader
        /// over a StringReader, and the caller is responsible for disposing the returned reader.
        /// </summary>
        public XmlReader ConvertGfxToXaml(string xmlData)
        {
            return XmlReader.Create(new StringReader(xmlData));
        }

        /// <summary>
        /// Encodes a rendered bitmap for the raster formats. Exact Bmp, Png or Jpeg values are
        /// accepted, and anything else, including vector formats or combined flags, throws.
        /// </summary>
        public byte[] SaveToByteArray(IBitmapWrapper chart)
        {
            SKEncodedImageFormat? imageFormat = this.GfxFormat switch
            {
                GfxFormat.Bmp => SKEncodedImageFormat.Bmp,
                GfxFormat.Png => SKEncodedImageFormat.Png,
                GfxFormat.Jpeg => SKEncodedImageFormat.Jpeg,
                _ => null
            };

            if (imageFormat == null)
            {
                throw new InvalidOperationException("GfxFormat: " + GfxFormat + " is not supported");
            }

            // Bmp bypasses SkiaSharp and goes through BmpEncoder directly on the wrapped bitmap.
            if (imageFormat == SKEncodedImageFormat.Bmp) return BmpEncoder.Encode(chart.WrappedBitmap);

            using var memoryStream = new MemoryStream();
            // Quality 100 is the highest setting for JPEG; PNG is lossless, so the value has no
            // visual effect there.
            using (var img = SKImage.FromBitmap(chart.WrappedBitmap))
            using (var data = img.Encode((SKEncodedImageFormat)imageFormat, 100))
            {
                // save the data to a stream
                data.SaveTo(memoryStream);
                // The array is copied out inside the using block, before the encoded data and
                // image are disposed.
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Turns finished vector markup into bytes when any of the Xaml, Svg or Eps flags is set.
        /// For any other format no writer runs and an empty array is returned.
        /// </summary>
        public byte[] SaveToByteArray(string xmlData)
        {
            using var memoryStream = new MemoryStream();

            if (this.GfxFormat.HasFlag(GfxFormat.Xaml) || this.GfxFormat.HasFlag(GfxFormat.Svg) ||
                this.GfxFormat.HasFlag(GfxFormat.Eps))
            {
                // StreamWriter with Encoding.UTF8 writes a byte order mark before the text, and
                // here Eps markup is also encoded as UTF-8, unlike the ASCII used by the
                // file-saving overload.
                using var writer = new StreamWriter(memoryStream, Encoding.UTF8);
                writer.Write(xmlData);
            }

            // The writer's using scope has ended by now, so its buffered text has been flushed.
            // Disposing the writer also closes memoryStream, but MemoryStream.ToArray still works
            // on a closed stream.
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Returns false without touching the disk for a null or empty path, or when the file
        /// exists and overrideFile is false. Otherwise it writes the encoded bitmap and returns
        /// true.
        /// </summary>
        public bool SaveToFile(IBitmapWrapper chart, string? filepath, bool overrideFile)
        {
            if (string.IsNullOrEmpty(filepath) || (!overrideFile && File.Exists(filepath)))
            {
                return false;
            }

            // Encoding runs before File.Create, so an unsupported format throws without leaving an
            // empty file behind. File.Create truncates any existing file when overwriting is
            // allowed.
            using var memoryStream = new MemoryStream(this.SaveToByteArray(chart));
            using var fileStream = File.Create(filepath);
            memoryStream.CopyTo(fileStream);
            return true;
        }

        /// <summary>
        /// Uses the same path and overwrite guard as the bitmap overload, then writes the markup as
        /// text with an encoding chosen by flag.
        /// </summary>
        public bool SaveToFile(string xmlData, string? filepath, bool overrideFile)
        {
            if (string.IsNullOrEmpty(filepath) || (!overrideFile && File.Exists(filepath)))
            {
                return false;
            }

            // Each writer opens the file with append set to false. If several of these flags are
            // combined, each block rewrites the whole file and the last matching one decides the
            // encoding; for example, Xaml | Eps ends with an ASCII file.
            if (this.GfxFormat.HasFlag(GfxFormat.Xaml))
            {
                using var writer = new StreamWriter(filepath, false, Encoding.UTF8);
                writer.Write(xmlData);
            }

            if (this.GfxFormat.HasFlag(GfxFormat.Svg))
            {
                using var writer = new StreamWriter(filepath, false, Encoding.UTF8);
                writer.Write(xmlData);
            }

            if (this.GfxFormat.HasFlag(GfxFormat.Eps))
            {
                // Encoding.ASCII replaces any character above 127 with a question mark, so
                // non-ASCII text in the markup does not survive in Eps files.
                using var writer = new StreamWriter(filepath, false, Encoding.ASCII);
                writer.Write(xmlData);
            }

            return true;
        }

        /// <summary>
        /// Convenience overload that puts height last as an optional argument defaulting to 0.0,
        /// then forwards to the full overload in its parameter order.
        /// </summary>
        public IText Text(string content, double x, double y, double width, TextStyle style, bool rotate = false,
            IClipPath? clipPath = null, double height = 0.0)
        {
            return Text(content, x, y, width, height, style, rotate, clipPath);
        }

        /// <summary>
        /// Full overload with no optional parameters. Keeping them required avoids an ambiguous
        /// call between the two Text signatures.
        /// </summary>
        public IText Text(string content, double x, double y, double width, double height, TextStyle style,
            bool rotate, IClipPath? clipPath)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.Text(content, x, y, width, height, style, rotate, clipPath),
                GfxFormat.Svg => new Svg.Text(content, x, y, width, height, style, rotate, clipPath),
                GfxFormat.Eps => new Eps.Text(content, x, y, width, height, style, rotate, clipPath),
                _ => new Text(content, x, y, width, height, style, rotate, clipPath),
            };
        }

        public ILine Line(Point2D start, Point2D target, IStrokeStyle strokeStyle, IClipPath? clipPath = null)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.Line(start, target, strokeStyle, clipPath),
                GfxFormat.Svg => new Svg.Line(start, target, strokeStyle, clipPath),
                GfxFormat.Eps => new Eps.Line(start, target, strokeStyle, clipPath),
                _ => new Line(start, target, strokeStyle, clipPath),
            };
        }

        public ILine Line(double x1, double y1, double x2, double y2, IStrokeStyle strokeStyle,
            IClipPath? clipPath = null)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.Line(x1, y1, x2, y2, strokeStyle, clipPath),
                GfxFormat.Svg => new Svg.Line(x1, y1, x2, y2, strokeStyle, clipPath),
                GfxFormat.Eps => new Eps.Line(x1, y1, x2, y2, strokeStyle, clipPath),
                _ => new Line(x1, y1, x2, y2, strokeStyle, clipPath),
            };
        }

        public ICircle Circle(Point2D p, double radius, IStrokeAndFillStyle strokeAndFillStyle,
            IClipPath? clipPath = null)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.Circle(p, radius, strokeAndFillStyle, clipPath),
                GfxFormat.Svg => new Svg.Circle(p, radius, strokeAndFillStyle, clipPath),
                GfxFormat.Eps => new Eps.Circle(p, radius, strokeAndFillStyle, clipPath),
                _ => new Circle(p, radius, strokeAndFillStyle, clipPath),
            };
        }

        public ICircle Circle(double x, double y, double radius, IStrokeAndFillStyle strokeAndFillStyle,
            IClipPath? clipPath = null)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.Circle(x, y, radius, strokeAndFillStyle, clipPath),
                GfxFormat.Svg => new Svg.Circle(x, y, radius, strokeAndFillStyle, clipPath),
                GfxFormat.Eps => new Eps.Circle(x, y, radius, strokeAndFillStyle, clipPath),
                _ => new Circle(x, y, radius, strokeAndFillStyle, clipPath),
            };
        }

        /// <summary>
        /// Unpacks Size2D into width and height so every back end needs only the point, width and
        /// height constructor.
        /// </summary>
        public IRectangle Rectangle(Point2D p, Size2D size, IStrokeAndFillStyle strokeAndFillStyle,
            IClipPath? clipPath = null)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.Rectangle(p, size.Width, size.Height, strokeAndFillStyle, clipPath),
                GfxFormat.Svg => new Svg.Rectangle(p, size.Width, size.Height, strokeAndFillStyle, clipPath),
                GfxFormat.Eps => new Eps.Rectangle(p, size.Width, size.Height, strokeAndFillStyle, clipPath),
                _ => new Rectangle(p, size.Width, size.Height, strokeAndFillStyle, clipPath),
            };
        }

        public IRectangle Rectangle(Point2D p, double width, double height, IStrokeAndFillStyle strokeAndFillStyle,
            IClipPath? clipPath = null)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.Rectangle(p, width, height, strokeAndFillStyle, clipPath),
                GfxFormat.Svg => new Svg.Rectangle(p, width, height, strokeAndFillStyle, clipPath),
                GfxFormat.Eps => new Eps.Rectangle(p, width, height, strokeAndFillStyle, clipPath),
                _ => new Rectangle(p, width, height, strokeAndFillStyle, clipPath),
            };
        }

        public IRectangle Rectangle(double x, double y, double width, double height,
            IStrokeAndFillStyle strokeAndFillStyle, IClipPath? clipPath = null)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.Rectangle(x, y, width, height, strokeAndFillStyle, clipPath),
                GfxFormat.Svg => new Svg.Rectangle(x, y, width, height, strokeAndFillStyle, clipPath),
                GfxFormat.Eps => new Eps.Rectangle(x, y, width, height, strokeAndFillStyle, clipPath),
                _ => new Rectangle(x, y, width, height, strokeAndFillStyle, clipPath),
            };
        }

        public IViewport Viewport()
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.Viewport(),
                GfxFormat.Svg => new Svg.Viewport(),
                GfxFormat.Eps => new Eps.Viewport(),
                _ => new Viewport(),
            };
        }

        /// <summary>
        /// Takes the view box size first and its origin last, but the constructors expect origin
        /// first. For example, (800, 600, 400, 300, unit, 10, 20) becomes a view box at (10, 20) of
        /// 800 by 600 rendered at 400 by 300. The Xaml viewport is given no unit.
        /// </summary>
        public IViewport Viewport(double viewBoxWidth, double viewBoxHeight, double renderWidth, double renderHeight,
            RenderingUnit unit, double viewBoxX, double viewBoxY)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.Viewport(viewBoxX, viewBoxY, viewBoxWidth, viewBoxHeight, renderWidth,
                    renderHeight),
                GfxFormat.Svg => new Svg.Viewport(viewBoxX, viewBoxY, viewBoxWidth, viewBoxHeight, renderWidth,
                    renderHeight, unit),
                GfxFormat.Eps => new Eps.Viewport(viewBoxX, viewBoxY, viewBoxWidth, viewBoxHeight, renderWidth,
                    renderHeight, unit),
                _ => new Viewport(viewBoxX, viewBoxY, viewBoxWidth, viewBoxHeight, renderWidth, renderHeight, unit),
            };
        }

        /// <summary>
        /// Style factories have no bitmap arm: every format other than Xaml and Eps, bitmap formats
        /// included, receives the Svg style implementation.
        /// </summary>
        public IStrokeStyle StrokeStyle()
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.StrokeStyle(),
                GfxFormat.Eps => new Eps.StrokeStyle(),
                _ => new Svg.StrokeStyle(),
            };
        }

        public IStrokeAndFillStyle StrokeAndFillStyle()
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.StrokeAndFillStyle(),
                GfxFormat.Eps => new Eps.StrokeAndFillStyle(),
                _ => new Svg.StrokeAndFillStyle(),
            };
        }

        public IStrokeStyle StrokeStyle(double width, LandenoColorWrapper strokeColor)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.StrokeStyle(width, strokeColor),
                GfxFormat.Eps => new Eps.StrokeStyle(width, strokeColor),
                _ => new Svg.StrokeStyle(width, strokeColor),
            };
        }

        /// <summary>
        /// The dash array may be null; it is passed through unchanged to the chosen style
        /// constructor.
        /// </summary>
        public IStrokeStyle StrokeStyle(double width, LandenoColorWrapper strokeColor, IDashArray? dashArray)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.StrokeStyle(width, strokeColor, dashArray),
                GfxFormat.Eps => new Eps.StrokeStyle(width, strokeColor, dashArray),
                _ => new Svg.StrokeStyle(width, strokeColor, dashArray),
            };
        }

        public IStrokeAndFillStyle StrokeAndFillStyle(double width, LandenoColorWrapper strokeColor,
            LandenoColorWrapper fillColor)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.StrokeAndFillStyle(width, strokeColor, fillColor),
                GfxFormat.Eps => new Eps.StrokeAndFillStyle(width, strokeColor, fillColor),
                _ => new Svg.StrokeAndFillStyle(width, strokeColor, fillColor),
            };
        }

        /// <summary>
        /// Fills with a gradient instead of a flat color. The gradient should come from
        /// LinearGradient on a factory of the same format so its type matches the style's back end.
        /// </summary>
        public IStrokeAndFillStyle StrokeAndFillStyle(double width, LandenoColorWrapper strokeColor, ILinearGradient gradient)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.StrokeAndFillStyle(width, strokeColor, gradient),
                GfxFormat.Eps => new Eps.StrokeAndFillStyle(width, strokeColor, gradient),
                _ => new Svg.StrokeAndFillStyle(width, strokeColor, gradient),
            };
        }

        public IDashArray DashArray()
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.DashArray(),
                GfxFormat.Eps => new Eps.DashArray(),
                _ => new Svg.DashArray(),
            };
        }

        /// <summary>
        /// Solid and gap lengths are forwarded as given; the same Xaml, Eps or Svg selection
        /// applies as for stroke styles.
        /// </summary>
        public IDashArray DashArray(double solid, double gap)
        {
            return this.GfxFormat switch
            {
                GfxFormat.Xaml => new Xaml.DashArray(solid, gap),
                GfxFormat.Eps => new Eps.DashArray(solid, gap),
                _ => new Svg.DashArray(solid, gap),
            };
        }
    }

    /// <summary>
    /// Members are distinct powers of two, so values can be OR-combined. That is what the HasFlag
    /// checks in the string save methods rely on, while the create switches accept only single
    /// members.
    /// </summary>
    [Flags]
    public enum GfxFormat
    {
        Bmp = 1,
        Svg = 2,
        Png = 4,
        Xaml = 8,
        Jpeg = 16,
        Eps = 32,
    }
}
