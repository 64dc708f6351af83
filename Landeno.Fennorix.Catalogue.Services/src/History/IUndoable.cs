namespace Landeno.Fennorix.Catalogue.Services.History
{
    /// <summary>
    /// Marks a state that the chronicles can keep for undo and redo.
    /// </summary>
    public interface IUndoable
    {
    }
}
