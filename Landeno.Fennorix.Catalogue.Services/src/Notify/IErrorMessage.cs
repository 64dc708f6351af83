namespace Landeno.Fennorix.Catalogue.Services.Notify
{
    /// <summary>
    /// An error box.
    /// </summary>
    public interface IErrorMessage : ICanSayOk<IErrorMessage>
    {
    }
}
