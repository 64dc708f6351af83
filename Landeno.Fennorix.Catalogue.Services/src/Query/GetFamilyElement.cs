using Landeno.PlugInComponents.Model;


namespace Landeno.Fennorix.Catalogue.Services.Query
{
    /// <example>
    /// Gets a list of family elements
    /// <code>
    /// var query = new GetFamilyElement();
    /// var families = query.FindAll(articles);
    /// </code>
    /// </example>
    public class GetFamilyElement : GetGroupElements
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public GetFamilyElement()
            : base(1)
        {
        }
    }
}
