namespace Landeno.Fennorix.Catalogue.Services.Query
{
    /// <summary>
    /// A query whose values are of one type, so a handler's Get and GetAll can be called without
    /// the type argument (see QueryHandlerExtensions).
    /// </summary>
    public interface IQuery<in TEntity, out TResult> : IQuery<TEntity>
    {
    }
}
