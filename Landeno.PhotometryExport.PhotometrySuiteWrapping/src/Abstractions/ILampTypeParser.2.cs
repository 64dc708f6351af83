/*
 * Contract for turning a lamp type name into an ElxLampType value.
 */
using Landeno.PhotometrySuite.Core.BaseFormat;

namespace Landeno.PhotometryExport.PhotometrySuiteWrapping.Abstractions;

public interface ILampTypeParser
{
    public ElxLampType Parse(string lampType);
}
