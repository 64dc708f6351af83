/*
 * Extends the read-only collection contract with Append and with deletion by index or by object.
 * Count, enumeration, Refresh and the indexer are redeclared so COM reaches them through this
 * interface's own Guid.
 */
using System.Runtime.InteropServices;
using System.Collections;
using System;

namespace Landeno.Ralneren.OblaNix {
    [ComVisible(true)]
    [Guid("89F8B02C-A6DA-43eb-BEA7-A0FF7075728F")]
    public interface IDynamicCollection : IStaticCollection {
        new int Count { get; }

        new IEnumerator GetEnumerator();
        new void Refresh();
        new object this[object index] { get; }

        void Append(object value);
        void DeleteByIndex(int index);
        void DeleteByObject(object value);
    }
}
