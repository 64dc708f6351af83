/*
 * Message carrying the sender, a name, a group element and a node id, all four set together by the
 * constructor and left publicly writable.
 */
namespace Landeno.Fennorix.Catalogue.Models
{
    using Landeno.PlugInComponents.Model;


    public class ProductAndFamilySelectedEvent
    {
        public object Sender { get; set; }

        public string Name { get; set; }

        public GroupElement RxGroup { get; set; }

        public int ArticleNodeId { get; set; }

        /// <summary>
        /// The family argument is stored in RxGroup, and the node id has no default, so every
        /// caller must supply one.
        /// </summary>
        public ProductAndFamilySelectedEvent(object sender, string name, GroupElement family, int articleNodeId)
        {
            this.Sender = sender;
            this.Name = name;
            this.RxGroup = family;
            this.ArticleNodeId = articleNodeId;
        }
    }
}
