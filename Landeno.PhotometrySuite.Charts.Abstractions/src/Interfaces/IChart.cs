using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;

/// <summary>
/// A chart: IsAvailable tells (and reports through the message handler) whether it can be drawn,
/// ValidateAndThrow throws the chart's rendering exception where it cannot, and Create draws it
/// onto a new Canvas.
/// </summary>
public interface IChart
{
    IViewport Canvas { get; }

    bool Create();

    bool IsAvailable();

    void ValidateAndThrow();
}

/// <summary>
/// A chart drawn from photometry data.
/// </summary>
public interface IPhotometryChart : IChart
{
}

public interface IPolarLdcChart : IPhotometryChart
{
}

public interface ICartesianLdcChart : IPhotometryChart
{
}
