using System.Collections.Generic;

namespace Landeno.PlugInComponents.Model;

/// <summary>
/// An accessory item. UsedInCombis and UsedInArticles point back to the combis and articles that
/// reference it.
/// </summary>
public class Accessory : BaseAttributes
{
    /// <summary>
    /// Name, Number and Description are required, so object initializers must set all three.
    /// </summary>
    public required string Name { get; set; }
    public required string Number { get; set; }
    public required string Description { get; set; }
    public string? Ean { get; set; }

    // The accessory type (catalogueItemType), e.g. "CLA02" etc.
    public string? AccessoryType { get; set; }

    // FluxCorrectionFactor
    public double FluxCorrectionFactor { get; set; }

    // Picture
    public int Picture { get; set; }

    // Picture2
    public int Picture2 { get; set; }

    // AdditionalInfos
    public Dictionary<string, string>? AdditionalInfos { get; set; }

    // Additional Filenames
    public Dictionary<int, AdditionalFile>? AdditionalFiles { get; set; }

    // Additional Pdfs
    public Dictionary<int, AdditionalFile>? AdditionalPdfs { get; set; }

    // Additional Pictures
    public Dictionary<int, AdditionalFile>? AdditionalPictures { get; set; }

    // A List of all combis in which this accessory is used
    public List<AccessoryCombi>? UsedInCombis { get; set; }

    // A List of all articles in which this accessory is used
    public List<Article>? UsedInArticles { get; set; }
}
