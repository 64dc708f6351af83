/*
 * Extends the data item contract with LoadSafeArray and SaveSafeArray, which take and return the
 * whole item as an object for COM. COM sees only the members an interface declares itself, not
 * inherited ones. For that reason every earlier member is declared again here, so the full set is
 * reachable through this Guid. The order of the declarations fixes the COM slot layout. New
 * members belong at the end, because reordering breaks clients built against this interface.
 */
using System;
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.OblaNix {
    [ComVisible(true)]
    [Guid("11F5F16B-B2A6-4e16-B08D-678E48429308")]
    [ObsoleteAttribute("This interface is deprecated; Please remove OblaNixLegacy from your project and use OblaNix instead!")]
    public interface IDataItemDescr2 : IDataItemDescr {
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
        void LoadSafeArray(ref object data);
        object SaveSafeArray();
    }
}
