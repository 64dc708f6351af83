namespace Landeno.Fennorix.Catalogue.Services.Notify
{
    /// <summary>
    /// An information box.
    /// </summary>
    public interface IInfoMessage : ICanSayOk<IInfoMessage>
    {
    }
}
