/*
 * COM contract for the top-level descriptor that holds data item descriptors and previews, along
 * with a version and string-keyed attributes. It offers load, save and import through files, and
 * adding or removing items and previews by index or by object. SetAttribute takes its value by
 * ref. M4DDescr implements this through IM4DDescr2.
 */
using System;
using System.Runtime.InteropServices;

namespace Landeno.Ralneren.OblaNix {
    [ComVisible(true)]
    [Guid("87CF12F6-BC87-4a86-93FC-089DC4DEFE11")]
    [ObsoleteAttribute("This interface is deprecated; Please remove OblaNixLegacy from your project and use OblaNix instead!")]
    public interface IM4DDescr {
        object DataItemDescrs { get; }

        object Previews { get; }

        int Version { get; }

        object Attributes { get; }
        void LoadFile(string filename);
        void SaveFile(string filename);
        object GetAttribute(string attributeName);
        void SetAttribute(string attributeName, ref object value);
        object AddDataItemDescr();
        void RemoveDataItemDescrByIndex(int index);
        void RemoveDataItemDescrByObject(object dataItemDescr);
        object AddPreview();
        void RemovePreviewByIndex(int index);
        void RemovePreviewByObject(object preview);
        void ImportFile(string filename);
    }
}
