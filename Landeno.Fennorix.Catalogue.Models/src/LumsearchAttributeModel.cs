/*
 * Plain pair of string properties with no constructor, so both start as null until assigned.
 */
namespace Landeno.Fennorix.Catalogue.Models
{
    public class LumsearchAttributeModel
    {
        public string Name { get; set; }

        public string ReplicationId { get; set; }
    }
}
