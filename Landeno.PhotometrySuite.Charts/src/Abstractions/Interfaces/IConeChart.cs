using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;

/// <summary>
/// Interface for a chart that represents cone distributions related to illumination.
/// </summary>
public interface IConeChart : IChart
{
}
