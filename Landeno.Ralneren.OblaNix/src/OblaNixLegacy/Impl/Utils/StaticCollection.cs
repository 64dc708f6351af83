/*
 * An ArrayList whose items can be read through an object-typed index; the descriptor wrappers
 * return their LEO, texture and preview lists in it.
 */
using System;
using System.Collections;
using Landeno.Ralneren.OblaNix;

namespace OblaNixLegacy.Impl.Utils
{
    public class StaticCollection : ArrayList, IStaticCollection
    {
        public StaticCollection() : base()
        {            
        }

        public StaticCollection(ICollection collection) : base(collection)
        {            
        }

        public void Refresh()
        {
            throw new NotImplementedException();
        }

        public new object this[object index]
        {
            // The index must be a boxed int; a boxed short or double makes this unboxing cast
            // throw InvalidCastException.
            get { return base[(int)index]; }
        }
    }
}
