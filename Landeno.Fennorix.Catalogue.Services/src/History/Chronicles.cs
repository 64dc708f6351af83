using System;

namespace Landeno.Fennorix.Catalogue.Services.History
{
    /// <summary>
    /// Undo- Redo-Funktionalität gemeinsam mit <see cref="IUndoable"/> und <see cref="IHolder"/> Interfaces
    /// </summary>
    public class Chronicles : Chronicles<IUndoable>
    {
        /// <param name="holder"> Räumlichkeit zum technischen Speicher </param>
        public Chronicles(IHolder<IUndoable> holder)
            : base(holder)
        {
        }
    }

    /// <summary>
    /// Undo- Redo-Funktionalität gemeinsam mit <see cref="IUndoable"/> und <see cref="IHolder"/> Interfaces
    /// </summary>
    public class Chronicles<T> : IChronicle<T> where T : IUndoable
    {
        /// <summary>
        /// The storage strategy. The holder decides what the counts mean.
        /// </summary>
        private readonly IHolder<T> _holder;

        /// <summary>
        /// Aktuelles Element
        /// </summary>
        public T CurrentItem { get; set; }

        public event Action<T> UndoHappened;

        public event Action<T> RedoHappened;

        /// <param name="holder"> Räumlichkeit zum technischen Speicher </param>
        public Chronicles(IHolder<T> holder)
        {
            _holder = holder;
        }

        /// <summary>
        /// Löscht alles
        /// </summary>
        public void Clear()
        {
            _holder.ClearUndoCache();
            _holder.ClearRedoCache();
            CurrentItem = default(T);
        }


        /// <summary>
        /// Neue Objekt wird in Datenstruktur geschoben
        /// </summary>
        public void AddItem(T item)
        {
            // Null items are not stored. They still become current and still clear redo, so adding
            // null drops the redo history.
            if (item != null)
                _holder.AddToUndoCache(item);

            CurrentItem = item;
            // A new item starts a new branch, so redo entries of the old branch are discarded.
            _holder.ClearRedoCache();
        }


        /// <summary>
        /// Gehe einen Schritt zurück
        /// </summary>
        public void Undo()
        {
            // Throws HistoryException instead of returning, so callers check CanUndo first.
            if (!CanUndo())
                throw new HistoryException();

            // The current item moves onto redo before the previous one is restored, so Redo can
            // return to it.
            _holder.AddToRedoCache(CurrentItem);
            CurrentItem = _holder.GetFromUndoCache();

            UndoHappened?.Invoke(CurrentItem);
        }

        /// <summary>
        /// Gehe zurück zur urspruenglichen Position
        /// </summary>
        public void Reset()
        {
            // Steps back until the holder reports no undo left, ending on the oldest reachable
            // item.
            while (CanUndo())
                CurrentItem = _holder.GetFromUndoCache();

            _holder.ClearUndoCache();
            _holder.ClearRedoCache();
            // Reset raises UndoHappened; it has no event of its own.
            UndoHappened?.Invoke(CurrentItem);  
        }

        /// <summary>
        /// Gehe einen Schritt nach vorne
        /// </summary>
        public void Redo()
        {
            if (!CanRedo())
                throw new HistoryException();

            // Mirror of Undo: the current item goes to undo before the redo item is restored.
            _holder.AddToUndoCache(CurrentItem);
            CurrentItem = _holder.GetFromRedoCache();

            RedoHappened?.Invoke(CurrentItem);
        }

        /// <summary>
        /// Gibt true wenn Undo moeglich ist und false sonst.
        /// </summary>
        public bool CanUndo()
        {
            return _holder.UndoCacheCount() > 0;
        }

        /// <summary>
        /// Gibt true wenn Redoo moeglich ist und false sonst.
        /// </summary>
        public bool CanRedo()
        {
            return _holder.RedoCacheCount() > 0;
        }
    }
}
