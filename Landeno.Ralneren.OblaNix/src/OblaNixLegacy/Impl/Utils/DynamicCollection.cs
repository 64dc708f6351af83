using System.Collections;
using Landeno.Ralneren.OblaNix;

namespace OblaNixLegacy.Impl.Utils
{
   /// <summary>
    /// Dynamisches Array
    /// </summary>
    public class DynamicCollection : StaticCollection, IDynamicCollection
    {
        public DynamicCollection(ICollection collection) : base(collection)
        {
        }

        /// <summary>
        /// Anfügen
        /// </summary>
        /// <param name="value"></param>
        public void Append(object value)
        {
            // Append, DeleteByIndex and DeleteByObject map onto ArrayList, so duplicates are
            // allowed and a bad index throws ArgumentOutOfRangeException.
            Add(value);
        }

        /// <summary>
        /// Löschen anhand des Index
        /// </summary>
        /// <param name="index"></param>
        public void DeleteByIndex(int index)
        {
            RemoveAt(index);
        }

        /// <summary>
        /// Löschen anhand der Instanz
        /// </summary>
        /// <param name="value"></param>
        public void DeleteByObject(object value)
        {
            // ArrayList.Remove drops only the first equal element and does nothing if the value is
            // absent.
            Remove(value);
        }
    }
}
