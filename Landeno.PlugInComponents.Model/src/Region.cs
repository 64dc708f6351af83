/*
 * A named region with the articles assigned to it.
 */
using System.Collections.Generic;

namespace Landeno.PlugInComponents.Model;

public class Region : BaseAttributes
{
    // Regions
    public string? Name { get; set; }      
    public List<Article>? UsedInArticles { get; set; }
}
