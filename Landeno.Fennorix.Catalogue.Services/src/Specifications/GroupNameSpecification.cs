using System.Collections.Generic;
using System.Linq;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Specifications
{
    /// <summary>
    /// Gruppenzuordnung
    /// </summary>
    /// <see cref="GroupElement"/>
    public class GroupNameSpecification : ISpecification<Article>
    {
        private readonly string _groupName;
        private readonly IEnumerable<string> _searchValues;


        /// <summary>Konstruktor</summary>
        /// <param name="number">Gruppenzahl wie im Groups-Element angegeben (1, 2 oder 99)</param>
        /// <param name="searchValue">Suchbegriff</param>
        public GroupNameSpecification(int number, string searchValue)
        {
            // Builds the key into the Groups dictionary, e.g. number 2 gives "Group2".
            _groupName = "Group" + number;
            _searchValues = new[] { searchValue };
        }


        /// <summary>Konstruktor</summary> 
        /// <param name="number">Gruppenzahl wie im Groups-Element angegeben (1, 2 oder 99)</param>
        /// <param name="searchValues">Suchbegriffe</param>
        public GroupNameSpecification(int number, IEnumerable<string> searchValues)
        {
            _groupName = "Group" + number;
            _searchValues = searchValues;
        }


        /// <summary>Prueft ob die Spezikation erfuellt wird</summary>
        public bool IsSatisfiedBy(Article candidate)
        {
            // No usable search term means no filter. Null, empty and whitespace-only terms accept
            // every article, and so does an empty list, since All on an empty sequence is true.
            if (_searchValues.All(string.IsNullOrWhiteSpace))
                return true;

            // While a term is set, an article without this group never matches.
            return candidate.Groups.ContainsKey(_groupName)
                && candidate.Groups[_groupName].Elements.Any(e => IsSatisfiedBy(e.Value));
        }


        /// <summary>Prueft ob die Spezikation erfuellt wird</summary>
        public bool IsSatisfiedBy(GroupElement candidate)
        {
            // Exact, case-sensitive name comparison; a match on any one term is enough.
            return _searchValues.Any(v => candidate.Name.Equals(v));
        }
    }
}
