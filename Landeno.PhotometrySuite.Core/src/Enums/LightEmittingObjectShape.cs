namespace Landeno.PhotometrySuite.Core.Enums;

/// <summary>
/// Shape of the luminous opening, as IES LM-63 encodes it in the signs of width, length and
/// height (negative = round in that direction).
/// </summary>
public enum LightEmittingObjectShape
{
    Point = 0,
    None = Point,
    Rectangle = 1,
    Rectangular = Rectangle,
    Box = 2,
    Cuboid = Box,
    Circle = 3,
    Round = Circle,
    Ellipse = 4,
    Elliptical = Ellipse,
    Cylinder = 5,
    EllipseCylinder = 6,
    Cigar = EllipseCylinder,
    Sphere = 7,
    Ellipsoid = 8,
    HalfSphere = 9,
    Cone = HalfSphere,
    HalfEllipsoidLD = 10,
    SegmentedCone = HalfEllipsoidLD,
    QuarterSphere = 11,
    Disk = QuarterSphere,
    QuarterEllipsoidLD = 12,
    SegmentedDisk = QuarterEllipsoidLD,
    VerticalCircle = 13,
    ConeBottom = VerticalCircle,
    VerticalEllipse = 14,
    SegmentedConeBottom = VerticalEllipse,
    Line = 15,
    LinearSource = Line,
}
