/*
 * COM contract for a 3D model descriptor holding LEO and texture descriptor lists, previews,
 * version, size, attributes and used textures. It offers file load, save and import, and adding or
 * removing each list entry by index or by object. Unlike IDataItemDescr.SetAttribute, SetAttribute
 * here takes its value by ref, which COM passes as a by-reference variant. Name is declared last,
 * so it takes the final slot of this interface.
 */
using System.Runtime.InteropServices;
using System;

namespace Landeno.Ralneren.OblaNix {
    [ComVisible(true)]
    [Guid("409FBECD-D2E3-4980-B289-F7380B9BD709")]
    [ObsoleteAttribute("This interface is deprecated; Please remove OblaNixLegacy from your project and use OblaNix instead!")]
    public interface IM3DDescr {
        object LEODescrs { get; }

        object TextureDescrs { get; }

        object Previews { get; }

        int Version { get; }

        object Size { set; get; }

        object Attributes { get; }

        int GeometryType { get; }

        object UsedTextures { get; }
        void LoadFile(string filename);
        void SaveFile(string filename);
        object GetAttribute(string attributeName);
        void SetAttribute(string attributeName, ref object value);
        object SaveVolumeToSafearray();
        object AddLEODescr();
        void RemoveLEODescrByIndex(int index);
        void RemoveLEODescrByObject(object leoDescr);
        object AddTextureDescr();
        void RemoveTextureDescrByIndex(int index);
        void RemoveTextureDescrByObject(object textureDescr);
        object AddPreview();
        void RemovePreviewByIndex(int index);
        void RemovePreviewByObject(object preview);
        void ImportFile(string filename);
        string Name { get; set; }
    }
}
