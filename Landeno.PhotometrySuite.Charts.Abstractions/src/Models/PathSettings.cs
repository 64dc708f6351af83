using Landeno.PhotometrySuite.Charts.Abstractions.Enums;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Models;

/// <summary>
/// The dash lengths of a plane's line: Solid drawn, Gap left out.
/// </summary>
public class DashStyle
{
    public DashStyle(double solid, double gap)
    {
        Solid = solid;
        Gap = gap;
    }

    public double Solid { get; set; }
    public double Gap { get; set; }
}

/// <summary>
/// A plane to draw: its C angle (the opposite plane C + 180 goes with it), line width, colours and
/// dash. A plane given a dash style without a line type is dashed.
/// </summary>
public class PathSettings
{
    public PathSettings(double angle, double width, LandenoColor pathColor, LandenoColor fillColor, DashStyle dashStyle, LineType lineType = LineType.Dashed)
    {
        Angle = angle;
        Width = width;
        PathColor = pathColor;
        FillColor = fillColor;
        DashStyle = dashStyle;
        LineType = lineType;
    }

    public double Angle { get; set; }
    public double Width { get; set; }
    public LandenoColor PathColor { get; set; }
    public LandenoColor FillColor { get; set; }
    public DashStyle DashStyle { get; set; }
    public LineType LineType { get; set; }
}
