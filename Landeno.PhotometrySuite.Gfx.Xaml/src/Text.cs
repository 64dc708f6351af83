/*
 * Writes a text box as a XAML TextBlock. It first converts the anchor point into the block's
 * top-left corner using the box-origin flags. It then emits either a plain block or one rotated
 * 270 degrees about its centre. Content is XML-encoded before it is inserted, and the font weight
 * and alignment enums are mapped to XAML names.
 */
namespace Landeno.PhotometrySuite.Gfx.Xaml;

public class Text(
    string content,
    double x,
    double y,
    double width,
    double height,
    TextStyle? style,
    bool rotate,
    IClipPath? clipPath)
    : Base.Text(content, x, y, width, height, style, rotate, clipPath)
{
    /// <summary>
    /// Converts points to pixels at 96 px and 72 pt per inch, truncating toward zero. For example,
    /// 12 pt gives 16 px, and 10 pt gives 13 px (13.33 truncated).
    /// </summary>
    public static int TransformFontHeightToPixels(double fontHeightInPt)
    {
        // 1 pt = 0.013889 in
        // 1 in = 96 px
        // => 1 pt = 0.013889 * 96 = 1.333 px
        return (int)(96.0 * (fontHeightInPt / 72.0));
    }

    public override void Draw(IGfxDevice gfx)
    {
        //  compute X coordinate
        var xSpace = double.NaN;
        var ySpace = double.NaN;
        // A rotated block keeps the raw anchor and ignores the box-origin flags.
        if (Rotate)
        {
            xSpace = X;
            ySpace = Y;
        }
        else
        {
            // Left is tested first, so it wins when both Left and Right are set; anything else
            // centres the block. For example, X 100 with width 40 gives 100 for Left, 60 for Right
            // and 80 for centred.
            if (BoxOrigin.HasFlag(BoxOrigin.Left))
                xSpace = X;
            else if (BoxOrigin.HasFlag(BoxOrigin.Right))
                xSpace = X - Width;
            else
                xSpace = X - Width / 2.0;

            // Only Bottom keeps Y unchanged. Otherwise Top is raised by half the font height in
            // pixels, so 12 pt moves it up 8.
            if (BoxOrigin.HasFlag(BoxOrigin.Bottom))
                ySpace = Y;
            else
                ySpace = Y - TransformFontHeightToPixels(FontSize) / 2.0;
        }

        if (Rotate)
        {
            var builder = (StringBuilder)gfx.Device;
            // Shifting Left back by half the width puts the block's horizontal centre on X. The
            // block is then turned about that centre because RenderTransformOrigin is 0.5, 0.5.
            builder.AppendLine(string.Format(CultureInfo.InvariantCulture, @"<TextBlock Canvas.Left='{0}' Canvas.Top='{1}' Width='{2}' Text='{3}' FontSize='{4}pt' FontFamily='{5}' FontWeight='{6}' TextAlignment='{7}' 
                                 Background='{8}' Foreground='{9}' RenderTransformOrigin='0.5, 0.5'>
                          <TextBlock.RenderTransform>
                              <RotateTransform Angle='270'/>
                          </TextBlock.RenderTransform>
                      </TextBlock>",
                xSpace - Width / 2, ySpace, Width, XmlTextEncoder.Encode(Content), FontSize, FontFamily,
                TransformFontWeight(FontWeight), TransformAlignment(TextAlignment), ColorTransformation.Color2Hex(Background),
                ColorTransformation.Color2Hex(FontColor)));
        }
        else
        {
            var builder = (StringBuilder)gfx.Device;
            builder.AppendLine(string.Format(CultureInfo.InvariantCulture,
                "<TextBlock Canvas.Left='{0}' Canvas.Top='{1}' Width='{2}' Text='{3}' FontSize='{4}pt' FontFamily='{5}' FontWeight='{6}' TextAlignment='{7}' Background='{8}' Foreground='{9}' />",
                xSpace, ySpace, Width, XmlTextEncoder.Encode(Content), FontSize, FontFamily,
                TransformFontWeight(FontWeight), TransformAlignment(TextAlignment), ColorTransformation.Color2Hex(Background), ColorTransformation.Color2Hex(FontColor)));
        }
    }

    /// <summary>
    /// Any weight other than Normal is written as Bold.
    /// </summary>
    private string TransformFontWeight(FontWeight weight)
    {
        return weight switch
        {
            FontWeight.Normal => "Normal",
            _ => "Bold"
        };
    }

    /// <summary>
    /// Any alignment other than Left or Right falls back to Center.
    /// </summary>
    private string TransformAlignment(TextAlignment textAlignment)
    {
        return textAlignment switch
        {
            TextAlignment.Left => "Left",
            TextAlignment.Right => "Right",
            _ => "Center"
        };
    }
}
