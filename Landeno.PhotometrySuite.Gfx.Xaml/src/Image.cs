/*
 * Writes a raster image as a XAML Image element. Its Source is an inline base64 data URI built
 * from the byte array.
 */
namespace Landeno.PhotometrySuite.Gfx.Xaml;

public class Image(int x, int y, int width, int height, byte[] stream, IClipPath? clipPath = null)
    : Base.Image(x, y, width, height, stream, clipPath)
{
    public override void Draw(IGfxDevice gfx)
    {
        // A null byte array is rejected before any markup is written.
        if (Stream == null) throw new ArgumentNullException(nameof(Stream));

        if (ClipPath == null)
        {
            var builder = (StringBuilder)gfx.Device;
            // The coordinates and sizes are integers, so no culture-specific decimal separator can
            // appear, even though no invariant culture is passed.
            builder.AppendLine(string.Format(
                "<Image Canvas.Left='{0}' Canvas.Top='{1}' Width='{2}' Height='{3}' Source='data:image/png;base64,{4}' />",
                X, Y, Width, Height, Convert.ToBase64String(Stream)));
        }
        else
        {
            var builder = (StringBuilder)gfx.Device;
            builder.AppendLine(string.Format(
                "<Image Canvas.Left='{0}' Canvas.Top='{1}' Width='{2}' Height='{3}' Source='data:image/png;base64,{4}' />",
                X, Y, Width, Height, Convert.ToBase64String(Stream)));
        }
    }
}
