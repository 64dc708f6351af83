/*
 * A file name paired with the NodeId of its node, both set through the constructor.
 */
namespace Landeno.PlugInComponents;

public class AdditionalFile
{
    public string Filename { get; set; }
    public int NodeId { get; set; }

    public AdditionalFile(string filename, int nodeId)
    {
        Filename = filename;
        NodeId = nodeId;
    }
}
