namespace Landeno.Fennorix.Catalogue.Services.Notify
{
    /// <summary>
    /// A folder chooser; Ok runs with the chosen folder.
    /// </summary>
    public interface IFolderSelector : IHaveSinglePath<IFolderSelector>, ICanBeCanceled<IFolderSelector>
    {
    }
}
