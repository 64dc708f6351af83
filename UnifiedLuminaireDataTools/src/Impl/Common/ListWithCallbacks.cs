/*
 * Wraps a List<T> and invokes optional owner callbacks after each change, so an owner can keep
 * state in step with the list, such as setting a back reference on every added entry. Reads and
 * enumeration go straight to the inner list and trigger no callback.
 */
using System.Collections;
using System.Diagnostics;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Impl.Common;

/// <summary>
/// A list that reports added and removed entries to its owner.
/// </summary>
[DebuggerTypeProxy(typeof(CollectionDebugView<>))]
[DebuggerDisplay("Count = {Count}")]
public class ListWithCallbacks<T> : IList<T>
{
    public delegate void AddDelegate(T item);

    public delegate void RemoveDelegate(T item);

    public delegate void RemoveAtDelegate(int index);

    private readonly List<T> _items = [];
    private readonly AddDelegate? _add;
    private readonly RemoveDelegate? _remove;
    private readonly RemoveAtDelegate? _removeAt;

    /// <summary>
    /// Each callback is optional; a null one means that kind of change is not reported.
    /// </summary>
    public ListWithCallbacks(AddDelegate? add = null, RemoveDelegate? remove = null, RemoveAtDelegate? removeAt = null)
    {
        _add = add;
        _remove = remove;
        _removeAt = removeAt;
    }

    public T this[int index]
    {
        get => _items[index];
        // The old entry is reported as removed before the new one is reported as added, and both
        // only after the slot has been replaced.
        set
        {
            var old = _items[index];
            _items[index] = value;
            _remove?.Invoke(old);
            _add?.Invoke(value);
        }
    }

    public int Count => _items.Count;

    public bool IsReadOnly => false;

    public void Add(T item)
    {
        _items.Add(item);
        _add?.Invoke(item);
    }

    public void Insert(int index, T item)
    {
        _items.Insert(index, item);
        _add?.Invoke(item);
    }

    public bool Remove(T item)
    {
        // Only the first equal entry is removed; if none is found nothing is reported and false is
        // returned.
        if (!_items.Remove(item)) return false;
        _remove?.Invoke(item);
        return true;
    }

    /// <summary>
    /// Only the index is reported, after the entry is gone, so the callback cannot see the removed
    /// item; the remove callback is not invoked here.
    /// </summary>
    public void RemoveAt(int index)
    {
        _items.RemoveAt(index);
        _removeAt?.Invoke(index);
    }

    /// <summary>
    /// Removes every entry, reporting each one as removed.
    /// </summary>
    public void Clear()
    {
        // The copy lets each former entry be reported in its old order while the list is already
        // empty.
        var items = _items.ToArray();
        _items.Clear();
        foreach (var item in items) _remove?.Invoke(item);
    }

    public bool Contains(T item) => _items.Contains(item);

    public int IndexOf(T item) => _items.IndexOf(item);

    public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);

    public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
