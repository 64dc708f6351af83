/*
 * Adds LoadVolumeFromSafearray, taking its data by ref, as the counterpart of
 * SaveVolumeToSafearray. LeoIDs is now redeclared with new, while the older properties are
 * redeclared without it. Every earlier member appears again because COM exposes only what each
 * interface declares itself. The declaration order fixes the COM slot layout, so members may only
 * be appended, never inserted or moved.
 */
using System;
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.OblaNix {
    [ComVisible(true)]
    [Guid("9449B94E-665C-417B-BC9F-C665B4091E95")]
    [ObsoleteAttribute("This interface is deprecated; Please remove OblaNixLegacy from your project and use OblaNix instead!")]
    public interface IDataItemDescr4 : IDataItemDescr3 {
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

        new void LoadFile(string fileName);
        new void SaveFile(string fileName);
        new object GetAttribute(string attributeName);
        new void SetAttribute(string attributeName, object value);
        new object SaveVolumeToSafearray();
        new object AddLEODescr();
        new void RemoveLEODescrByIndex(int index);
        new void RemoveLEODescrByObject(object leoDescr);
        new object AddTextureDescr();
        new void RemoveTextureDescrByIndex(int index);
        new void RemoveTextureDescrByObject(object textureDescrs);
        new void LoadSafeArray(ref object data);
        new object SaveSafeArray();
        new object LeoIDs { get; }
        void LoadVolumeFromSafearray(ref object data);
    }
}
