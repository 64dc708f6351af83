namespace Landeno.Fennorix.Catalogue.Services.Notify
{
    /// <summary>
    /// A chooser of several files.
    /// </summary>
    public interface IMultipleFileSelector : IHaveMultiplePaths<IMultipleFileSelector>, ICanBeCanceled<IMultipleFileSelector>
    {
    }
}
