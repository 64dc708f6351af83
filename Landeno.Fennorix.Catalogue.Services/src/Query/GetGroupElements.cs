using Landeno.PlugInComponents.Model;


namespace Landeno.Fennorix.Catalogue.Services.Query
{
    /// <example>
    /// Gets a list of group elements
    /// <code>
    /// var query = new GetGroupElements(99);
    /// var elements = query.FindAll(articles);
    /// </code>
    /// </example>
    public class GetGroupElements : GroupQueryBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="groupName">the name of the group</param>
        public GetGroupElements(string groupName)
            : base(groupName, g => g)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="number">the number of <see cref="Groups"/> enries should be 1, 2 or 99</param>
        public GetGroupElements(int number)
            : base(number, g => g)
        {

        }
    }
}
