/*
 * Base class for text shapes. The main constructor copies every styling value from a TextStyle
 * into the object's own properties. Rotation and the clip come in as separate arguments. The
 * second constructor builds a TextStyle from loose font and System.Drawing colour arguments, with
 * height 0, and passes it to the first. Each back end's Draw reads only these copied properties,
 * and Transform yields null unless a back end overrides it.
 */
using Landeno.PhotometrySuite.Core.DataInterface;

namespace Landeno.PhotometrySuite.Gfx.Interface.Base
{
    /// <summary>
    /// A text at X, Y in a box of Width (and Height, 0 when the text sets it), styled from a
    /// TextStyle. The style's values are copied, so changing the style later does not change the text.
    /// </summary>
    public abstract class Text : IText
    {
        /// <summary>
        /// The style must be non-null, because each of its members is read here. Nothing keeps a
        /// reference to the style after construction.
        /// </summary>
        protected Text(string content, double x, double y, double width, double height, TextStyle style, bool rotate, IClipPath clipPath)
        {
            Content = content;
            X = x;
            Y = y;
            Width = width;
            Height = height;
            // Only FontName changes its name here: it becomes FontFamily. Every other style member
            // keeps its own name.
            FontSize = style.FontSize;
            FontFamily = style.FontName;
            // Colours are DialColorWrapper objects. For the GDI form, Color.Red arrives as 255, 0,
            // 0, 255, copied byte for byte into R, G, B and A.
            FontColor = style.FontColor;
            Background = style.Background;
            FrameColor = style.FrameColor;
            FontWeight = style.FontWeight;
            FontType = style.FontType;
            TextAlignment = style.TextAlignment;
            VerticalTextAlignment = style.VerticalTextAlignment;
            // For the GDI form, FrameColor, FontType, VerticalTextAlignment, DrawCellFrame,
            // FrameThickness and Padding get whatever a new TextStyle holds. Its object
            // initializer does not set them.
            BoxOrigin = style.BoxOrigin;
            DrawCellFrame = style.DrawCellFrame;
            FrameThickness = style.FrameThickness;
            Padding = style.Padding;
            // Rotation is not part of TextStyle, so it is always passed separately.
            Rotate = rotate;
            ClipPath = clipPath;
        }

        /// <summary>
        /// The form of the GDI back end: font and colours given one by one, no height.
        /// </summary>
        protected Text(string content, double x, double y, double width, double fontSize, string fontFamily,
            System.Drawing.Color background, System.Drawing.Color fontColor, FontWeight fontWeight,
            TextAlignment textAlignment, BoxOrigin origin, bool rotate, IClipPath clipPath)
            : this(content, x, y, width, 0, new TextStyle
            {
                FontSize = fontSize,
                FontName = fontFamily,
                Background = new DialColorWrapper(background.R, background.G, background.B, background.A),
                FontColor = new DialColorWrapper(fontColor.R, fontColor.G, fontColor.B, fontColor.A),
                FontWeight = fontWeight,
                TextAlignment = textAlignment,
                BoxOrigin = origin
            }, rotate, clipPath)
        {
        }

        public string Content { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        /// <summary>
        /// This is 0 whenever the GDI form of the constructor was used.
        /// </summary>
        public double Height { get; set; }
        public double FontSize { get; set; }
        public string FontFamily { get; set; }
        public DialColorWrapper FontColor { get; set; }
        public DialColorWrapper Background { get; set; }
        public DialColorWrapper FrameColor { get; set; }
        public FontWeight FontWeight { get; set; }
        public FontType FontType { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public VerticalTextAlignment VerticalTextAlignment { get; set; }
        public BoxOrigin BoxOrigin { get; set; }
        public DrawCellFrame DrawCellFrame { get; set; }
        public double FrameThickness { get; set; }
        public Padding Padding { get; set; }
        public bool Rotate { get; set; }
        public IClipPath ClipPath { get; set; }

        public abstract void Draw(IGfxDevice gfx);

        /// <summary>
        /// A text has no outline form, so by default it cannot serve as the shape of a clip path.
        /// </summary>
        public virtual object Transform()
        {
            return null;
        }
    }
}
