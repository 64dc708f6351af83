/*
 * Links a modified Ldc file id to its accessory combi and article. It also links to the geometry
 * node that uses it, which can be any BaseAttributes node.
 */
namespace Landeno.PlugInComponents.Model;

public class ModifiedLdc
{
    public AccessoryCombi? AccessoryCombi { get; set; }
    public int ModifiedLdcFileId { get; set; }
    public BaseAttributes? UsedInGeometry { get; set; }
    public Article? UsedInArticle { get; set; }
}
