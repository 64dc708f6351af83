/*
 * Adds whole-model load and save through memory: LoadSafeArray takes either a COM variant by ref
 * or a byte array, and SaveSafeArray returns the data as an object. COM has no overloading, so
 * type library export gives the second LoadSafeArray a decorated name such as LoadSafeArray_2. All
 * earlier members are redeclared because COM sees only what each interface declares itself. Their
 * order fixes the slot layout, so new members may only be appended.
 */
using System;
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.OblaNix {
    [ComVisible(true)]
    [Guid("2C823F0D-EBF0-4B70-9B7B-1817195202E6")]
    [ObsoleteAttribute("This interface is deprecated; Please remove OblaNixLegacy from your project and use OblaNix instead!")]
    public interface IM3DDescr2 : IM3DDescr {
        object LEODescrs { get; }

        object TextureDescrs { get; }

        object Previews { get; }

        int Version { get; }

        object Size { set; get; }

        object Attributes { get; }

        int GeometryType { get; }

        object UsedTextures { get; }
        new void LoadFile(string filename);
        new void SaveFile(string filename);
        new object GetAttribute(string attributeName);
        new void SetAttribute(string attributeName, ref object value);
        new object SaveVolumeToSafearray();
        new object AddLEODescr();
        new void RemoveLEODescrByIndex(int index);
        new void RemoveLEODescrByObject(object leoDescr);
        new object AddTextureDescr();
        new void RemoveTextureDescrByIndex(int index);
        new void RemoveTextureDescrByObject(object textureDescr);
        new object AddPreview();
        new void RemovePreviewByIndex(int index);
        new void RemovePreviewByObject(object preview);
        new void ImportFile(string filename);
        new string Name { get; set; }

        void LoadSafeArray(ref object data);
        void LoadSafeArray(byte[] data);
        object SaveSafeArray();
    }
}
