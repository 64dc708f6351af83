using Landeno.PlugInComponents.Model;


namespace Landeno.Fennorix.Catalogue.Services.Query
{
    /// <example>
    /// Gets a list of assortment elements
    /// <code>
    /// var query = new GetAssortmentElements();
    /// var assortments = query.FindAll(articles);
    /// </code>
    /// </example>
    public class GetAssortmentElements : GetGroupElements
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public GetAssortmentElements()
            : base(2)
        {
        }
    }
}
