/*
 * Carries the ids, part and category pairs, language ids and flag that a build passes to its
 * background worker through RunWorkerAsync.
 */
using System.Collections.Generic;
using SearchTableWorksEnums;

namespace SearchTableWorks
{
    /// <summary>
    /// What the background worker of a search table build works on.
    /// </summary>
    public class BwArgument
    {
        /// <summary>
        /// The lists are kept as given, not copied, so later changes by the caller show through.
        /// </summary>
        public BwArgument(List<int> idList, List<KeyValuePair<ProductParts, SearchCategories>> infoList, List<int> langIdList, bool nagMode)
        {
            IDList = idList;
            InfoList = infoList;
            LangIdList = langIdList;
            NagMode = nagMode;
        }

        public List<int> IDList { get; }
        public List<KeyValuePair<ProductParts, SearchCategories>> InfoList { get; }
        public List<int> LangIdList { get; }
        public bool NagMode { get; }
    }
}
