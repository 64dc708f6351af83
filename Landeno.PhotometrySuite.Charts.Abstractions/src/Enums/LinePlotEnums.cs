namespace Landeno.PhotometrySuite.Charts.Abstractions.Enums;

/// <summary>
/// How a line plot marks a sample point. DoNotShow leaves it unmarked; the crosses draw a circle or
/// a small cross; the other marks draw guide lines through the point to the axes.
/// </summary>
public enum SampleVisualisation
{
    DoNotShow = 0,
    None = DoNotShow,
    ShowAsBigCross = 1,
    ShowAsSmallCross = 2,
    Encircled = 3,
    Plankscher = 4,
    Diamond = 5,
    AsStar = 6,
    Point = 7,
}
