/*
 * Empty marker interfaces, one per spectral or colour chart kind, that let charts be told apart by
 * type. All extend IPhotometryChart except the hemispherical transmission chart, which extends
 * IChart.
 */
namespace Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;

public interface ISpectrumChart : IPhotometryChart
{
}

public interface ICieXyzChart : IPhotometryChart
{
}

public interface ICieUcs1960Chart : IPhotometryChart
{
}

public interface ICieUcsLuv1967Chart : IPhotometryChart
{
}

public interface IAnsiBinningChart : IPhotometryChart
{
}

public interface IColourVectorChart : IPhotometryChart
{
}

public interface IRfRgChart : IPhotometryChart
{
}

public interface IHemisphericalTransmissionChart : IChart
{
}
