/*
 * Backs the undo and redo history with two plain stacks that push on add and pop on get, so both
 * directions are last-in-first-out with no size limit. It keeps no index of its own, and counts
 * come straight from the stacks.
 */
using System.Collections.Generic;

namespace Landeno.Fennorix.Catalogue.Services.History
{
    internal class StackHolder : StackHolder<IUndoable>
    {
    }

    internal class StackHolder<T> : IHolder<T> where T : IUndoable
    {
        private readonly Stack<T> _undoStack;
        private readonly Stack<T> _redoStack;

        public StackHolder()
        {
            _undoStack = new Stack<T>();
            _redoStack = new Stack<T>();
        }

        public void ClearUndoCache()
        {
            _undoStack.Clear();
        }

        public void ClearRedoCache()
        {
            _redoStack.Clear();
        }

        public void AddToUndoCache(T item)
        {
            _undoStack.Push(item);
        }

        public void AddToRedoCache(T item)
        {
            _redoStack.Push(item);
        }

        public T GetFromUndoCache()
        {
            // Stack.Pop throws InvalidOperationException when the stack is empty.
            return _undoStack.Pop();
        }

        public T GetFromRedoCache()
        {
            return _redoStack.Pop();
        }

        public int RedoCacheCount()
        {
            return _redoStack.Count;
        }

        public int UndoCacheCount()
        {
            // Reports one less than the stack holds, so a single stacked item counts as nothing to
            // undo and an empty stack gives -1.
            return _undoStack.Count - 1;
        }
    }
}
