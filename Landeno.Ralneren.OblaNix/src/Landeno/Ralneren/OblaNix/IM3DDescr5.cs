/*
 * Adds ChangeColor, which takes the old and new colour as uint values, the same type ITextureDescr
 * uses for BaseColor. The rest of the model contract is redeclared, all with new, so COM clients
 * using this Guid see every member in a fixed slot order. That order covers both LoadSafeArray and
 * both LoadVolumeFromSafearray overloads. As with the earlier versions, only appending members
 * keeps existing COM clients working.
 */
namespace Landeno.Ralneren.OblaNix {
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("D2F12605-7C5E-440B-A62C-C8E19399F2A2")]
    [ObsoleteAttribute("This interface is deprecated; Please remove OblaNixLegacy from your project and use OblaNix instead!")]
    public interface IM3DDescr5 : IM3DDescr4 {
        new object LEODescrs { get; }

        new object TextureDescrs { get; }

        new object Previews { get; }

        new int Version { get; }

        new object Size { set; get; }

        new object Attributes { get; }

        new int GeometryType { get; }

        new object UsedTextures { get; }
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
        new void LoadSafeArray(ref object data);
        new void LoadSafeArray(byte[] data);
        new object SaveSafeArray();
        new object LeoIDs { get; }
        new void LoadVolumeFromSafearray(ref object data);
        new void LoadVolumeFromSafearray(object data);
        void ChangeColor(uint oldColor, uint newColor);
    }
}
