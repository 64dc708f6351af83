/*
 * Declares the COM contract for one data item descriptor under a fixed Guid. It covers the item's
 * name, position, rotation, size and per-axis rotation settings, plus read-only parent,
 * attributes, geometry type and texture lists. It also offers file load and save, string-keyed
 * attributes, and adding or removing LEO and texture descriptors by index or by object. Most
 * values travel as object, so COM clients receive them as variants. COM identifies the interface
 * by its Guid, so the Guid must not change while clients use it.
 */
using System.Runtime.InteropServices;
using System;

namespace Landeno.Ralneren.OblaNix {
    [ComVisible(true)]
    [Guid("4DC9E2EE-8ADD-44A7-BAF9-32532F7AFE3E")]
    [ObsoleteAttribute("This interface is deprecated; Please remove OblaNixLegacy from your project and use OblaNix instead!")]
    public interface IDataItemDescr {
        object Parent { get; }

        object LEODescrs { get; }

        object TextureDescrs { get; }

        string Name { set; get; }

        object Position { set; get; }

        object Rotation { set; get; }

        object Size { set; get; }

        object XAxisRotateParams { set; get; }

        object YAxisRotateParams { set; get; }

        object ZAxisRotateParams { set; get; }

        object Attributes { get; }

        int GeometryType { get; }

        bool Rotatable { get; }

        object UsedTextures { get; }

        void LoadFile(string fileName);
        void SaveFile(string fileName);
        object GetAttribute(string attributeName);
        void SetAttribute(string attributeName, object value);
        object SaveVolumeToSafearray();
        object AddLEODescr();
        void RemoveLEODescrByIndex(int index);
        void RemoveLEODescrByObject(object leoDescr);
        object AddTextureDescr();
        void RemoveTextureDescrByIndex(int index);
        void RemoveTextureDescrByObject(object textureDescrs);
    }
}
