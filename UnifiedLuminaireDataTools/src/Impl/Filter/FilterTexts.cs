/*
 * Adapts the text dictionary base to filter text containers. An empty entry is a new
 * FilterTextContainer, and each stored value is read by creating one and calling its Load. Only
 * the non-extended base is used, so there is no second section.
 */
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Filter
{
    public class FilterTexts : TextDictionaryBase<IFilterTextContainer>, IFilterTexts
    {
        
        protected override IFilterTextContainer CreateEmpty() { return new FilterTextContainer();}

        protected override IFilterTextContainer ReadValue(BinaryReader reader)
        {
            var container = new FilterTextContainer();
            container.Load(reader);
            return container;
        }
    }
}
