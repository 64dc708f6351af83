/*
 * Adds the read-only LeoIDs to the model contract. Every earlier member, including both
 * LoadSafeArray overloads, is declared again so the full set is reachable through this Guid.
 * Properties are redeclared without new and methods with it; either way, one public member on an
 * implementing class satisfies them all. Slot order is fixed by declaration order, so new members
 * go at the end.
 */
using System;
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.OblaNix {
    [ComVisible(true)]
    [Guid("55E62D6B-4D35-4FD6-ADF4-5283158367ED")]
    [ObsoleteAttribute("This interface is deprecated; Please remove OblaNixLegacy from your project and use OblaNix instead!")]
    public interface IM3DDescr3 : IM3DDescr2 {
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
        new void LoadSafeArray(ref object data);
        new void LoadSafeArray(byte[] data);
        new object SaveSafeArray();
        object LeoIDs { get; }
        
    }
}
