namespace Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;

/// <summary>
/// Turns a chart into an output format: each call creates the chart and writes its canvas. The
/// Try forms return false where the Save forms throw.
/// </summary>
public interface IRenderer
{
    bool TrySaveToStream(IChart chart, Stream stream);

    bool TrySaveToByteArray(IChart chart, out byte[] byteArray);

    bool TrySaveToFile(IChart chart, string filepath, bool overrideFile);

    void SaveToStream(IChart chart, Stream stream);

    byte[] SaveToByteArray(IChart chart);

    void SaveToFile(IChart chart, string filepath, bool overrideFile);
}
