/*
 * Contract for mapping a suite Shape3D case shape onto an ElxShape value.
 */
using Landeno.PhotometryExport.Model.Enumerations;
using Landeno.PhotometrySuite.Core.BaseFormat;

namespace Landeno.PhotometryExport.PhotometrySuiteWrapping.Abstractions;

public interface ICaseShapeParser
{
    public ElxShape Parse( Shape3D caseShape );
}
