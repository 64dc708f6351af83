/*
 * Maps a Shape2D onto LightEmittingObjectShape. Ellipse and LineX have direct counterparts, and
 * every other value, including Point, becomes Point.
 */
using Landeno.PhotometryExport.Model.Enumerations;
using Landeno.PhotometryExport.PhotometrySuiteWrapping.Abstractions;
using Landeno.PhotometrySuite.Core.BaseFormat;

namespace Landeno.PhotometryExport.PhotometrySuiteWrapping.Parser;

public class LeoShapeParser : ILeoShapeParser
{
    public LightEmittingObjectShape Parse( Shape2D leoShape )
    {
        return leoShape switch
        {
            Shape2D.Ellipse => LightEmittingObjectShape.Ellipse,
            Shape2D.LineX => LightEmittingObjectShape.Line,
            _ => LightEmittingObjectShape.Point,
        };
    }
}
