/*
 * Declares an internal contract that returns a cut-out image for a given passepartout size.
 */
using System.Drawing;

namespace Landeno.Graphics.ImageResizing.Resizers
{
    internal interface ICutter
    {
        Image GetCutOut(Image image, Size passepartoutSize);
    }
}
