using OblaNix.CompoundFile;

namespace UnifiedLuminaireDataTools.Impl.Common;

/// <summary>
/// Checks whether data is a compound file whose root item names pass a test.
/// </summary>
public static class CompoundFileHelpers
{
    /// <summary>
    /// False for a missing file, a file that is not a compound file, or root names the test rejects.
    /// </summary>
    public static bool IsFileReadable(string fileName, Func<string[], bool> areItemsCorrect)
    {
        if (!File.Exists(fileName)) return false;
        return IsFileReadable(File.ReadAllBytes(fileName), areItemsCorrect);
    }

    public static bool IsFileReadable(byte[] data, Func<string[], bool> areItemsCorrect)
    {
        try
        {
            using var stream = new MemoryStream(data, false);
            using var cf = CompoundFile.OpenStream(stream);
            return areItemsCorrect(cf.RootStorage.GetItems().Select(x => x.Name).ToArray());
        }
        catch (Exception)
        {
            return false;
        }
    }
}
