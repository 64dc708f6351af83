/*
 * Declares an undo/redo history of IUndoable items with a settable current item, Clear and Reset,
 * CanUndo and CanRedo checks, and events whose handlers receive one item.
 */
using System;

namespace Landeno.Fennorix.Catalogue.Services.History
{
    public interface IChronicle<T> where T : IUndoable
    {
        T CurrentItem { get; set; }

        event Action<T> UndoHappened;
        event Action<T> RedoHappened;

        void Clear();
        void AddItem(T item);
        void Redo();
        void Undo();
        void Reset();
        bool CanUndo();
        bool CanRedo();
    }
}
