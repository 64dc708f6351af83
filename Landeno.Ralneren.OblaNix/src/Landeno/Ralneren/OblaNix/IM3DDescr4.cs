/*
 * Adds two LoadVolumeFromSafearray overloads, one taking the data by ref and one by value,
 * matching the existing SaveVolumeToSafearray. From this version on, every redeclared member
 * carries new. The full member list is repeated because COM exposes only the members an interface
 * declares itself. Under COM export the second overload receives a decorated name, and appending
 * is the only change that keeps the slot layout intact for existing clients.
 */
using System;
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.OblaNix {
    [ComVisible(true)]
    [Guid("FCE8DF91-E460-4CC2-8A25-3670209DA077")]
    [ObsoleteAttribute("This interface is deprecated; Please remove OblaNixLegacy from your project and use OblaNix instead!")]
    public interface IM3DDescr4 : IM3DDescr3 {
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
        void LoadVolumeFromSafearray(ref object data);
        void LoadVolumeFromSafearray(object data);
    }
}
