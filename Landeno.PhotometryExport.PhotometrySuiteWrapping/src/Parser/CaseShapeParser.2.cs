/*
 * Translates a Shape3D case shape into an ElxShape through a fixed switch with no failure path.
 */
using Landeno.PhotometryExport.Model.Enumerations;
using Landeno.PhotometryExport.PhotometrySuiteWrapping.Abstractions;
using Landeno.PhotometrySuite.Core.BaseFormat;

namespace Landeno.PhotometryExport.PhotometrySuiteWrapping.Parser;

public class CaseShapeParser : ICaseShapeParser
{
    public ElxShape Parse( Shape3D caseShape )
    {
        // Trapezoid and octagon are treated as square. Hexagon, cone, ellipsoid and any unlisted
        // value yield Unknown, so a new Shape3D member still maps without throwing.
        return caseShape switch
        {
            Shape3D.Circle => ElxShape.Circular,
            Shape3D.Hexagon => ElxShape.Unknown,
            Shape3D.Cone => ElxShape.Unknown,
            Shape3D.Ellipsoid => ElxShape.Unknown,
            Shape3D.Trapezoid => ElxShape.Square,
            Shape3D.Octagon => ElxShape.Square,
            Shape3D.Rectangle => ElxShape.Rectangular,
            Shape3D.Cylinder => ElxShape.Cylindrical,
            _ => ElxShape.Unknown,
        };
    }
}
