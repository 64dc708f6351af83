/*
 * Flat, settable record of an item's id, name, image file id, badge flag and group number, plus a
 * group element; the numbers start at zero and the references at null.
 */
namespace Landeno.Fennorix.Catalogue.Models
{
    using Landeno.PlugInComponents.Model;


    public class PictureSearchItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int ImageFileId { get; set; }

        public bool ShowBadge { get; set; }

        public int CurrendGroup { get; set; }

        public GroupElement RxGroup { get; set; }
    }
}
