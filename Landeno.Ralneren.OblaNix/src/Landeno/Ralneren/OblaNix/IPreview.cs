/*
 * COM contract for a preview picture: its owner, its raw bytes and size, the same bytes again as
 * an object for COM, and file import and export of the picture.
 */
using System.Runtime.InteropServices;
using System;

namespace Landeno.Ralneren.OblaNix {
    [ComVisible(true)]
    [Guid("BEF5A6E8-185C-4eba-9990-94BE7345EC13")]
    [ObsoleteAttribute("This interface is deprecated; Please remove OblaNixLegacy from your project and use OblaNix instead!")]
    public interface IPreview {
        object Parent { get; }


        byte[] Picture { get; }

        int Size { get; }
        object SavePictureToSafearray();
        void ImportFile(string filename);
        void ExportFile(string filename);
    }
}
