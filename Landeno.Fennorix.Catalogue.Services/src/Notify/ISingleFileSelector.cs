namespace Landeno.Fennorix.Catalogue.Services.Notify
{
    /// <summary>
    /// A chooser of one file.
    /// </summary>
    public interface ISingleFileSelector : IHaveSinglePath<ISingleFileSelector>, ICanBeCanceled<ISingleFileSelector>
    {
    }
}
