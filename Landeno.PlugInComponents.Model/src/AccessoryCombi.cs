/*
 * Holds a combination of accessories with optional overriding name, number, description, picture
 * and photometry files, plus the articles that use it.
 */
using System.Collections.Generic;

namespace Landeno.PlugInComponents.Model;

public class AccessoryCombi : BaseAttributes
{
    public string? ModifiedName { get; set; }
    public string? ModifiedNumber { get; set; }
    public string? ModifiedDescription { get; set; }
    public int ModifiedPicture { get; set; }
    public List<ModifiedLdc>? ModifiedLdcs { get; set; }
    public List<Accessory>? Accessories { get; set; }

    public List<Article>? UsedInArticles { get; set; }
}
