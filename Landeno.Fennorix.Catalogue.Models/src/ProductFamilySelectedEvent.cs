/*
 * Message carrying a sender, a name and a group element; it matches ProductAndFamilySelectedEvent
 * without the node id.
 */
namespace Landeno.Fennorix.Catalogue.Models
{
    using Landeno.PlugInComponents.Model;

    public class ProductFamilySelectedEvent
    {
        public object Sender { get; set; }

        public string Name { get; set; }

        public GroupElement RxGroup { get; set; }

        /// <summary>
        /// The family parameter is stored in the RxGroup property.
        /// </summary>
        public ProductFamilySelectedEvent(object sender, string name, GroupElement family)
        {
            this.Sender = sender;
            this.Name = name;
            this.RxGroup = family;
        }
    }
}
