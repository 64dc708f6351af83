using System.Collections.Generic;
using Structure.LumSearchDataAccess.DataStructure;

namespace Structure.LumSearchDataAccess
{
    /// <summary>Storage of the LumSearch attributes: their groups, texts and the values of the articles.</summary>
    public interface IAttributeDataAccess
    {
        void SaveAttributeGroups(List<AttributeGroup> groups);

        IEnumerable<ArticleAttribute> GetAttributesByArticleId(int articleId);
    }
}
