// Stands in for WPF's Microsoft.Win32.SaveFileDialog (PresentationFramework, with its bases
// FileDialog and CommonDialog) without a screen: the user accepts the proposed name, so ShowDialog
// gives true for a non-empty FileName, made a full path (relative to the current directory) with the
// filter's first extension added when AddExtension is set and the name has none.
using System.IO;

namespace Microsoft.Win32
{
    public abstract class CommonDialog
    {
        public abstract bool? ShowDialog();
    }

    public abstract class FileDialog : CommonDialog
    {
        public string FileName { get; set; } = string.Empty;

        public bool AddExtension { get; set; } = true;

        public string Filter { get; set; } = string.Empty;
    }

    public class SaveFileDialog : FileDialog
    {
        public override bool? ShowDialog()
        {
            if (string.IsNullOrEmpty(FileName))
                return false;

            var parts = Filter.Split('|');
            if (AddExtension && !Path.HasExtension(FileName) && parts.Length > 1)
                FileName += Path.GetExtension(parts[1].Split(';')[0]);
            FileName = Path.GetFullPath(FileName);
            return true;
        }
    }
}
