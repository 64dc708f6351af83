using System.Data;
using Structure;

namespace EcrionReporter.Structure
{
    /// <summary>The article a data sheet is being filled for, and the search table of its catalogue.</summary>
    public static class ArticleInfo
    {
        public static Article SelectedArticle { get; set; }

        public static DataTable ArticleSearchTable { get; set; }
    }

    /// <summary>The lamp a lamp data sheet is being filled for.</summary>
    public static class ArticleInfoLamp
    {
        public static LampGeometry SelectedArticle { get; set; }
    }
}
