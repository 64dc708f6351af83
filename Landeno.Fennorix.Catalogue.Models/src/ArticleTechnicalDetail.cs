/*
 * Pairs a display label with a value string; both are set by the constructor and stay public
 * writable fields.
 */
namespace Landeno.Fennorix.Catalogue.Models
{

    public class ArticleTechnicalDetail
    {
		public string DisplayName;
        public string Value;

        public ArticleTechnicalDetail(string displayName, string value)
        {
			DisplayName = displayName;
			Value = value;
        }
    }
}
