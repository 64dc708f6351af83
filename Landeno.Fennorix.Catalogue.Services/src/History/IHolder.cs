/*
 * Declares two separate item stores, one for undo and one for redo, each with its own add, get,
 * count and clear operation.
 */
namespace Landeno.Fennorix.Catalogue.Services.History
{
    public interface IHolder<T> where T : IUndoable
    {
        void ClearUndoCache();
        void ClearRedoCache();
        void AddToUndoCache(T item);
        void AddToRedoCache(T item);
        T GetFromUndoCache();
        T GetFromRedoCache();
        int RedoCacheCount();
        int UndoCacheCount();
    }
}
