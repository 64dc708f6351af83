/*
 * Declares the contract for converting a three-dimensional case shape into an ElxShape.
 */
using Landeno.PhotometryExport.Model.Enumerations;
using Landeno.PhotometrySuite.Core.Enums;

namespace Landeno.PhotometryExport.PhotometrySuiteWrapping.Abstractions
{
    public interface ICaseShapeParser
    {
        ElxShape Parse(Shape3D caseShape);
    }
}
