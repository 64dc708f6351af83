/*
 * One element of a group, with name, description, pictures, sort order and the info and file
 * dictionaries required by IHaveAdditionalInfos. UsedInArticles is typed as BaseArticle, so it can
 * hold both articles and lamps.
 */
using System.Collections.Generic;

namespace Landeno.PlugInComponents.Model;

public class GroupElement : BaseAttributes, IHaveAdditionalInfos
{
    public string? Name { get; set; }
    public string? DescriptionText { get; set; }
    public int Picture { get; set; }
    public int Picture2 { get; set; }
    public int DescriptionId { get; set; }
    public int SortNo { get; set; }

    // AdditionalInfos
    public Dictionary<string, string>? AdditionalInfos { get; set; }

    // Additional Filenames
    public Dictionary<int, AdditionalFile>? AdditionalFiles { get; set; }

    // Additional Pdfs
    public Dictionary<int, AdditionalFile>? AdditionalPdfs { get; set; }

    // Additional Pictures
    public Dictionary<int, AdditionalFile>? AdditionalPictures { get; set; }

    // List of Articles in which this group element is used
    public List<BaseArticle>? UsedInArticles { get; set; }

    /// <summary>
    /// The source database, as on Article.
    /// </summary>
    public Database? Database { get; set; }
}
