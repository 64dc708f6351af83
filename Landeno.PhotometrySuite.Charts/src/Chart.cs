/*
 * Base for charts that holds the settings, message handler and canvas size, and derives a frame
 * spacing from the canvas. It offers helpers that subclasses use to build a viewport, draw the
 * framing rectangle and measure text. Subclasses supply the availability check, validation, legend
 * and coordinate system. AoI and Canvas start unset, so a subclass must assign AoI and call an
 * InitializeCanvas overload before DrawFrame, which reads AoI's border corners and adds to
 * Canvas.Childrens.
 */
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Models;

using SFont = SixLabors.Fonts.Font;
using SFontFamily = SixLabors.Fonts.FontFamily;
using SFontRectangle = SixLabors.Fonts.FontRectangle;
using SFontStyle = SixLabors.Fonts.FontStyle;
using SSystemFonts = SixLabors.Fonts.SystemFonts;
using STextMeasurer = SixLabors.Fonts.TextMeasurer;
using STextOptions = SixLabors.Fonts.TextOptions;

namespace Landeno.PhotometrySuite.Charts;

public abstract class Chart : IChart
{
    protected Chart(IMessageHandler msgHandler, Settings settings)
    {
        Settings = settings;
        MsgHandler = msgHandler;
        CanvasWidth = settings.Dimensions.Width;
        CanvasHeight = settings.Dimensions.Height;
        // Runs last because it reads CanvasWidth and CanvasHeight, which are set just above.
        FrameDistance = GetFrameDistance();
    }

    public abstract bool IsAvailable();

    public abstract void ValidateAndThrow();

    public AoI AoI { get; set; } = null!;

    public int FrameDistance { get; }

    /// <summary>
    /// Half of FrameDistance, truncated by the int cast: a distance of 5 gives 2.
    /// </summary>
    public int HalfLineSpacing
    {
        get { return (int)(0.50 * FrameDistance); }
    }

    protected int CanvasWidth { get; }

    protected int CanvasHeight { get; }

    protected LandenoColor StdFontColor
    {
        get { return LandenoColors.Black; }
    }

    protected LandenoColor StdTransparent
    {
        get { return LandenoColors.Transparent; }
    }

    protected LandenoColor StdBackground
    {
        get { return Settings.FrameFillColor; }
    }

    // Measure for a maximum value
    protected string StdMeasureText
    {
        get { return "HHHHHH"; }
    }

    protected Settings Settings { get; }

    protected IMessageHandler MsgHandler { get; }

    protected StrokeAndFillStyle BackgroundBrush { get; private set; } = null!;

    public IViewport Canvas { get; set; } = null!;

    /// <summary>
    /// Only sets BackgroundBrush to a white fill with a transparent stroke and reports success;
    /// overrides can do more.
    /// </summary>
    public virtual bool Create()
    {
        BackgroundBrush = GfxFactory.StrokeAndFillStyle(0,
                                                        LandenoColors.Transparent,
                                                        LandenoColors.White);

        return true;
    }

    protected abstract void DrawLegend();

    /// <summary>
    /// Does nothing when the settings turn the frame off; otherwise it adds one rectangle with a
    /// transparent fill, stroked in the frame colour and width and placed by AoI's border corners.
    /// </summary>
    protected void DrawFrame()
    {
        if (!Settings.DrawFrame)
        {
            return;
        }

        StrokeAndFillStyle rectangleStyle = GfxFactory.StrokeAndFillStyle(Settings.FrameWidth,
                                                                          Settings.FrameColor,
                                                                          LandenoColors.Transparent);

        Canvas.Childrens.Add(GfxFactory.Rectangle(AoI.LeftBorderCorner.X,
                                                  AoI.LeftBorderCorner.Y,
                                                  AoI.RightBorderCorner.X,
                                                  AoI.RightBorderCorner.Y,
                                                  rectangleStyle));
    }

    protected abstract int GetLegendHeight();

    /// <summary>
    /// Receives a legend height, so that value has to be known before the coordinate system is set
    /// up.
    /// </summary>
    protected abstract void GetCoordinateSystem(int legendHeight);

    protected abstract void DrawCoordinateSystem();

    /// <summary>
    /// Replaces any existing Canvas with a viewport of the canvas size and adds a background
    /// rectangle in the frame fill colour, reaching from -1 to one past the width and height so it
    /// covers the full canvas edge.
    /// </summary>
    protected void InitializeCanvas()
    {
        StrokeAndFillStyle canvasBorderStyle = GfxFactory.StrokeAndFillStyle(1,
                                                                             LandenoColors.Transparent,
                                                                             Settings.FrameFillColor);

        Canvas = GfxFactory.Viewport(CanvasWidth, CanvasHeight, CanvasWidth, CanvasHeight, Settings.Unit);

        Canvas.Childrens.Add(GfxFactory.Rectangle(-1, -1, CanvasWidth + 1, CanvasHeight + 1, canvasBorderStyle));
    }

    /// <summary>
    /// Like the other overload, but with an explicit size and a view-box origin; the background
    /// rectangle is shifted by that origin so it still covers the visible area.
    /// </summary>
    protected void InitializeCanvas(int canvasWidth, int canvasHeight, double viewBoxX = 0, double viewBoxY = 0)
    {
        StrokeAndFillStyle canvasBorderStyle = GfxFactory.StrokeAndFillStyle(1,
                                                                             LandenoColors.Transparent,
                                                                             Settings.FrameFillColor);

        Canvas = GfxFactory.Viewport(canvasWidth, canvasHeight, canvasWidth, canvasHeight, Settings.Unit, viewBoxX,
                                     viewBoxY);

        Canvas.Childrens.Add(GfxFactory.Rectangle(viewBoxX - 1,
                                                  viewBoxY - 1,
                                                  canvasWidth + 1,
                                                  canvasHeight + 1,
                                                  canvasBorderStyle));
    }

    public static Size2D MeasureText(string text, string fontFamily, double fontSize, FontType fontType = FontType.Normal, FontWeight fontWeight = FontWeight.Normal)
    {
        SFontStyle fontStyle = SFontStyle.Regular;

        // Bold and italic are OR-ed onto Regular, so both can apply together.
        if (fontWeight == FontWeight.Bold)
        {
            fontStyle |= SFontStyle.Bold;
        }

        if (fontType == FontType.Italic)
        {
            fontStyle |= SFontStyle.Italic;
        }

        // A family that is not installed is measured with DejaVu Sans, else the first installed family.
        if (!SSystemFonts.TryGet(fontFamily, out SFontFamily family) && !SSystemFonts.TryGet("DejaVu Sans", out family)) family = SSystemFonts.Families.First();
        // Families.First() on the line above throws InvalidOperationException when no font family
        // is installed at all.
        SFont font = family.CreateFont((float)fontSize, fontStyle);

        STextOptions textOptions = new STextOptions(font) { };

        // Measure actual ink bounds
        SFontRectangle inkBounds = STextMeasurer.MeasureBounds(text, textOptions);

        // MeasureAdvance gives the total pen advance for the string
        SFontRectangle advance = STextMeasurer.MeasureAdvance(text, textOptions);

        // Width is the pen advance of the whole string, while height is twice the ink height, so
        // text whose glyphs span 10 units reports a height of 20.
        return new Size2D(advance.Width, inkBounds.Height * 2);
    }

    public static Size2D MeasureText(string text, TextStyle textStyle)
    {
        return MeasureText(text, textStyle.FontName, textStyle.FontSize, textStyle.FontType, textStyle.FontWeight);
    }

    private int GetFrameDistance()
    {
        // Takes the smaller canvas side and returns 1% of it, rounding halves up: 800 by 450 gives
        // 4.5 and then 5, and any side under 50 gives 0.
        int min = CanvasHeight;
        if (CanvasWidth < CanvasHeight)
        {
            min = CanvasWidth;
        }

        return (int)Math.Round(min / 100.0, MidpointRounding.AwayFromZero);
    }
}
