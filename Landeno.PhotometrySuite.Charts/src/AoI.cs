/*
 * Describes a rectangular area from a size and an origin, which defaults to (0, 0). From these it
 * derives a centre, two outer corners and, when a frame is drawn, border corners inset by half the
 * frame thickness. All derived points are computed once in the constructors.
 */
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;

namespace Landeno.PhotometrySuite.Charts;

public class AoI
{
    public AoI(MutableSize2D extension, MutablePoint2D origin, double frameThickness, bool drawFrame)
    {
        Origin = origin;
        Extension = extension;
        Centre = new MutablePoint2D(Extension.Width / 2, Extension.Height / 2);
        Centre.X += origin.X;
        Centre.Y += origin.Y;
        LeftCorner = new MutablePoint2D(origin.X, origin.Y);
        RightCorner = new MutablePoint2D(extension.Width + origin.X, extension.Height + origin.Y);
        GetCornersForFrameBorder(frameThickness, drawFrame);
    }

    public AoI(MutableSize2D extension, double frameThickness, bool drawFrame)
    {
        Extension = extension;
        Origin = new MutablePoint2D(0, 0);
        Centre = new MutablePoint2D(Extension.Width / 2, Extension.Height / 2);
        Centre.X += Origin.X;
        Centre.Y += Origin.Y;
        LeftCorner = new MutablePoint2D(Origin.X, Origin.Y);
        RightCorner = new MutablePoint2D(Extension.Width + Origin.X, Extension.Height + Origin.Y);
        GetCornersForFrameBorder(frameThickness, drawFrame);
    }

    public MutablePoint2D Origin { get; }

    public MutablePoint2D Centre { get; }

    public MutableSize2D Extension { get; }

    public MutablePoint2D LeftCorner { get; }

    public MutablePoint2D RightCorner { get; }

    public MutablePoint2D LeftBorderCorner { get; private set; }

    public MutablePoint2D RightBorderCorner { get; private set ;}
    
    private void GetCornersForFrameBorder(double frameThickness, bool drawFrame)
    {
        // Without a frame the border corners are the same objects as the outer corners, so
        // mutating one mutates the other.
        LeftBorderCorner = LeftCorner;
        RightBorderCorner = RightCorner;

        if (!drawFrame)
        {
            return;
        }

        double border = frameThickness / 2;
        // The inset is half the thickness, at least 1; Convert.ToInt32 rounds halves to even, so
        // thickness 5 gives 2.5 and then 2.
        int iBorder = border < 1 ? 1 : Convert.ToInt32(border);

        LeftBorderCorner = new MutablePoint2D(LeftCorner.X + iBorder, LeftCorner.Y + iBorder);
        // Built from Extension alone, not offset by Origin: a 200 by 100 extension with inset 2
        // gives (196, 96).
        RightBorderCorner = new MutablePoint2D(Extension.Width - 2 * iBorder, Extension.Height - 2 * iBorder);
    }
}
