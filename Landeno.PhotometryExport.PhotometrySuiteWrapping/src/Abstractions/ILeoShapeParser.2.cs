/*
 * Contract for mapping a Shape2D light-emitting object shape onto a LightEmittingObjectShape
 * value.
 */
using Landeno.PhotometryExport.Model.Enumerations;
using Landeno.PhotometrySuite.Core.BaseFormat;

namespace Landeno.PhotometryExport.PhotometrySuiteWrapping.Abstractions;

public interface ILeoShapeParser
{
    public LightEmittingObjectShape Parse( Shape2D leoShape );
}
