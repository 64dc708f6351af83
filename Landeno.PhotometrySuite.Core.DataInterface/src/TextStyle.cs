namespace Landeno.PhotometrySuite.Core.DataInterface;

public class TextStyle
{
    private Digits? _decimalPlaces;
    private DialColorWrapper? _frameColor;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextStyle"/> class.
    /// </summary>
    public TextStyle()
    {
        // Prefix and Suffix are not set here and stay null. FrameColor is stored as null and
        // resolves through its getter.
        FontName = "Tahoma";
        FontSize = 12d;
        FontColor = new DialColorWrapper(0, 0, 0);
        Background = new DialColorWrapper(255, 255, 255);
        FontWeight = FontWeight.Normal;
        TextAlignment = TextAlignment.Left;
        VerticalTextAlignment = VerticalTextAlignment.Center;
        BoxOrigin = BoxOrigin.Left;
        FontType = FontType.Normal;
        DrawCellFrame = DrawCellFrame.None;
        FrameColor = null;
        FrameThickness = 0d;
        Padding = new Padding();
        Digits = new Digits();
    }

    /// <summary>
    /// Padding is copied because AutoScale changes it in place. The colors and Digits are shared by
    /// reference, so changing a channel on one style changes the other. A null frame color or
    /// Digits comes back through the getters as a fresh default.
    /// </summary>
    public TextStyle(TextStyle textStyle)
    {
        FontName = textStyle.FontName;
        FontSize = textStyle.FontSize;
        FontColor = textStyle.FontColor;
        Background = textStyle.Background;
        FontWeight = textStyle.FontWeight;
        FontType = textStyle.FontType;
        TextAlignment = textStyle.TextAlignment;
        VerticalTextAlignment = textStyle.VerticalTextAlignment;
        BoxOrigin = textStyle.BoxOrigin;
        DrawCellFrame = textStyle.DrawCellFrame;
        FrameColor = textStyle.FrameColor;
        FrameThickness = textStyle.FrameThickness;
        Suffix = textStyle.Suffix;
        Prefix = textStyle.Prefix;
        Padding = new Padding(textStyle.Padding);
        Digits = textStyle.Digits;
    }

    /// <summary>
    /// Gets or sets the name of the font.
    /// </summary>
    public string FontName { get; set; }

    /// <summary>
    /// Gets or sets the size of the font.
    /// </summary>
    public double FontSize { get; set; }

    /// <summary>
    /// Gets or sets the color of the font.
    /// </summary>
    public DialColorWrapper FontColor { get; set; }

    /// <summary>
    /// Gets or sets the color of the background.
    /// </summary>
    public DialColorWrapper Background { get; set; }

    /// <summary>
    /// Gets or sets the font weight.
    /// </summary>
    public FontWeight FontWeight { get; set; }

    /// <summary>
    /// Gets or sets the type of the font.
    /// </summary>
    public FontType FontType { get; set; }

    /// <summary>
    /// Gets or sets the alignment of the text inside its box.
    /// </summary>
    public TextAlignment TextAlignment { get; set; }

    /// <summary>
    /// Gets or sets the vertical text position.
    /// </summary>
    public VerticalTextAlignment VerticalTextAlignment { get; set; }

    /// <summary>
    /// Gets or sets the origin of the text.
    /// </summary>
    public BoxOrigin BoxOrigin { get; set; }

    /// <summary>
    /// Gets or sets the cell frame drawing.
    /// </summary>
    public DrawCellFrame DrawCellFrame { get; set; }

    /// <summary>
    /// Gets or sets the amount of displayed decimals.
    /// </summary>
    public Digits Digits
    {
        // When nothing is set, each read returns a new Digits(0). That means a fixed zero decimals
        // rather than automatic, and calling CalculateDigits on that result changes nothing
        // stored.
        get => _decimalPlaces ?? new Digits(0);
        set => _decimalPlaces = value;
    }

    /// <summary>
    /// Gets or sets the color of the frame.
    /// </summary>
    public DialColorWrapper FrameColor
    {
        // This returns a copy so that callers who change the frame color do not alter the shared
        // DialColors.Transparent.
        get => _frameColor ?? new DialColorWrapper(DialColors.Transparent);
        set => _frameColor = value;
    }

    /// <summary>
    /// Gets or sets the thickness of the frame.
    /// </summary>
    public double FrameThickness { get; set; }

    /// <summary>
    /// Gets or sets the prefix.
    /// </summary>
    public string Prefix { get; set; }

    /// <summary>
    /// Gets or sets the suffix.
    /// </summary>
    public string Suffix { get; set; }

    public Padding Padding { get; set; }

    /// <summary>
    /// Automatically scales the style values to fit an image.
    /// </summary>
    /// <param name="scaleFactor">The scale factor.</param>
    public void AutoScale(double scaleFactor)
    {
        // Values are multiplied in place, so repeated calls compound. For example, a font size of
        // 12 scaled by 2 twice becomes 48. Colors and Digits are not affected.
        FontSize *= scaleFactor;
        FrameThickness *= scaleFactor;
        Padding.Left *= scaleFactor;
        Padding.Right *= scaleFactor;
        Padding.Top *= scaleFactor;
        Padding.Bottom *= scaleFactor;
    }
}
