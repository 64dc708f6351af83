/*
 * Manufacturer presentation data: five picture ids, a URL, and two slots each for email, telephone
 * and mobile numbers, all kept as plain properties with no logic.
 */
namespace Landeno.PlugInComponents.Model;

public class ManufacturerInfos
{
    public int ManufacturerPicture1 { get; set; }
    public int ManufacturerPicture2 { get; set; }
    public int ManufacturerPicture3 { get; set; }
    public int ManufacturerPicture4 { get; set; }
    public int ManufacturerPicture5 { get; set; }
    public string? Url { get; set; }
    public string? Email { get; set; }
    public string? Email2 { get; set; }
    public string? Telephone { get; set; }
    public string? Telephone2 { get; set; }
    public string? MobilePhone { get; set; }
    public string? MobilePhone2 { get; set; }
}
