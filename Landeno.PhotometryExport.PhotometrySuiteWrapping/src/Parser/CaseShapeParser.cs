/*
 * Converts a Shape3D case shape into the ElxShape stored on the suite model, with several source
 * shapes sharing one target. SetCase in PhotometrySuiteWrapper calls it.
 */
using Landeno.PhotometryExport.Model.Enumerations;
using Landeno.PhotometryExport.PhotometrySuiteWrapping.Abstractions;
using Landeno.PhotometrySuite.Core.Enums;

namespace Landeno.PhotometryExport.PhotometrySuiteWrapping.Parser
{
    public class CaseShapeParser : ICaseShapeParser
    {
        public ElxShape Parse(Shape3D caseShape)
        {
            switch (caseShape)
            {
                case Shape3D.Rectangle:
                    return ElxShape.Rectangle;
                // All three wedged shapes collapse to Octagon.
                case Shape3D.WedgedOctagon:
                    return ElxShape.Octagon;
                case Shape3D.WedgedPentagon:
                    return ElxShape.Octagon;
                case Shape3D.WedgedHexagon:
                    return ElxShape.Octagon;
                case Shape3D.Square:
                    return ElxShape.Square;
                case Shape3D.Octagon:
                    return ElxShape.Square;
                case Shape3D.Triangle:
                    return ElxShape.Triangle;
                case Shape3D.Circle:
                    return ElxShape.Circle;

                // Any Shape3D value not listed above also becomes Octagon, so the method never
                // throws and never returns an unmapped value.
                default:
                    return ElxShape.Octagon;
            }
        }
    }
}
