/*
 * Declares the contract for turning lamp type text into an ElxLampType.
 */
using Landeno.PhotometrySuite.Core.Enums;

namespace Landeno.PhotometryExport.PhotometrySuiteWrapping.Abstractions
{
    public interface ILampTypeParser
    {
        ElxLampType Parse(string lampType);
    }
}
