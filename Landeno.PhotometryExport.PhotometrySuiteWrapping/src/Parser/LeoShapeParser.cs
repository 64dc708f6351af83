/*
 * Converts a Shape2D light-emitting object shape into a LightEmittingObjectShape for the suite's
 * first leo. Only Rectangle and Line have explicit targets.
 */
using Landeno.PhotometryExport.Model.Enumerations;
using Landeno.PhotometryExport.PhotometrySuiteWrapping.Abstractions;
using Landeno.PhotometrySuite.Core.Enums;

namespace Landeno.PhotometryExport.PhotometrySuiteWrapping.Parser
{
    public class LeoShapeParser : ILeoShapeParser
    {
        public LightEmittingObjectShape Parse(Shape2D leoShape)
        {
            switch (leoShape)
            {
                case Shape2D.Rectangle:
                    return LightEmittingObjectShape.Rectangle;
                case Shape2D.Line:
                    return LightEmittingObjectShape.LinearSource;
                // Every other value, including Point, yields the enum's default. SetLeo never
                // passes Point here, because it skips the whole shape block for Point.
                default:
                    return default(LightEmittingObjectShape);
            }
        }
    }
}
