/*
 * Declares a sink that accepts text lines and can be emptied.
 */
namespace PhotometryExport
{
    public interface ILoggingContainer
    {
        void AddString(string line);
        void Clear();
    }
}
