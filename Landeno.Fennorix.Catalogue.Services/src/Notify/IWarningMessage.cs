namespace Landeno.Fennorix.Catalogue.Services.Notify
{
    /// <summary>
    /// A warning box.
    /// </summary>
    public interface IWarningMessage : ICanSayOk<IWarningMessage>
    {
    }
}
