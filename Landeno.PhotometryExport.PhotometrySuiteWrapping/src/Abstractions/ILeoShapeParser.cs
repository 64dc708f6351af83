/*
 * Declares the contract for converting a two-dimensional light-emitting object shape into a
 * LightEmittingObjectShape.
 */
using Landeno.PhotometryExport.Model.Enumerations;
using Landeno.PhotometrySuite.Core.Enums;

namespace Landeno.PhotometryExport.PhotometrySuiteWrapping.Abstractions
{
    public interface ILeoShapeParser
    {
        LightEmittingObjectShape Parse(Shape2D leoShape);
    }
}
