/*
 * Read-only collection contract for COM with a count, enumeration, an indexer keyed by object, and
 * Refresh. GetEnumerator is redeclared with new so it has a slot on this interface and not only on
 * IEnumerable.
 */
using System.Runtime.InteropServices;
using System.Collections;
using System;

namespace Landeno.Ralneren.OblaNix {
    [ComVisible(true)]
    [Guid("83651984-8B47-462d-B651-FCCB95BF4E26")]
    [ObsoleteAttribute("This interface is deprecated; Please remove OblaNixLegacy from your project and use OblaNix instead!")]
    public interface IStaticCollection : IEnumerable {
        int Count { get; }

        new IEnumerator GetEnumerator();
        void Refresh();
        object this[object index] { get; }
    }
}
