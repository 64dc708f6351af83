using System.Linq;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Specifications
{
    /// <summary>
    /// An article that has an element in group "Group" + number; with a sort number given, the
    /// element must carry that sort number.
    /// </summary>
    public class GroupSortNumberSpecification : ISpecification<Article>
    {
        private readonly string _groupName;
        private readonly int? _sortNo;

        public GroupSortNumberSpecification(int number)
        {
            _groupName = "Group" + number;
        }

        public GroupSortNumberSpecification(int number, int sortNo)
            : this(number)
        {
            _sortNo = sortNo;
        }

        public bool IsSatisfiedBy(Article candidate)
        {
            return candidate.Groups != null
                && candidate.Groups.ContainsKey(_groupName)
                && candidate.Groups[_groupName].Elements.Values.Any(e => _sortNo == null || e.SortNo == _sortNo);
        }
    }
}
