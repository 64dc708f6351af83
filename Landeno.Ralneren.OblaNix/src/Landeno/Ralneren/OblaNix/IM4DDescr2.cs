/*
 * Adds loading from a by-ref COM variant or a byte array, and saving to an object, for the
 * top-level descriptor. Every earlier member is redeclared with new so COM reaches it through this
 * Guid in a fixed slot order. In M4DDescr, both LoadSafeArray forms start from a fresh descriptor
 * before reading.
 */
using System;
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.OblaNix {
    [ComVisible(true)]
    [Guid("72B70A27-1AF4-4e71-AB68-5162261F765C")]
    [ObsoleteAttribute("This interface is deprecated; Please remove OblaNixLegacy from your project and use OblaNix instead!")]
    public interface IM4DDescr2 : IM4DDescr {
        new object DataItemDescrs { get; }

        new object Previews { get; }

        new int Version { get; }

        new object Attributes { get; }
        new void LoadFile(string filename);
        new void SaveFile(string filename);
        new object GetAttribute(string attributeName);
        new void SetAttribute(string attributeName, ref object value);
        new object AddDataItemDescr();
        new void RemoveDataItemDescrByIndex(int index);
        new void RemoveDataItemDescrByObject(object dataItemDescr);
        new object AddPreview();
        new void RemovePreviewByIndex(int index);
        new void RemovePreviewByObject(object preview);
        new void ImportFile(string filename);

        void LoadSafeArray(ref object data);
        void LoadSafeArray(byte[] data);
        object SaveSafeArray();
    }
}
