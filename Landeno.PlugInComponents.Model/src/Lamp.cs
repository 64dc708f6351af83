using System.Collections.Generic;

namespace Landeno.PlugInComponents.Model;

/// <summary>
/// A lamp is itself a BaseArticle, so it has its own Ldc and can supply the photometry for
/// equipment that sets UseLampPhotometry. UsedInArticles and UsedInEquipment point back to the
/// owners that list this lamp.
/// </summary>
public class Lamp : BaseArticle, IHaveAdditionalInfos
{
    public double Power { get; set; }
    public string? DCLampType { get; set; }
    public double Flux { get; set; }
    public string? ILCOS { get; set; }
    public string? Manufacturer { get; set; }
    public double Efficacy { get; set; }
    public string? Socket { get; set; }
    public string? Color { get; set; }
    public string? ColorTemperature { get; set; }
    public int ColorIndex { get; set; }
    public double HalfSpreadDivergence { get; set; }
    public string? UtilityFrequency { get; set; }
    public int IntegratedBallast { get; set; }
    public int RequiredBallast { get; set; }
    public int ProductPictureID { get; set; }
    public double Length { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
    public double LifeTime { get; set; }
    public double Voltage { get; set; }
    public string? Zvei { get; set; }
    public string? EanGtin { get; set; }
    public bool IsAbsolutePhotometry { get; set; }

    // The List of Articles in which this lamp is used as a member
    public List<Article>? UsedInArticles { get; set; }

    // The List of equipments in which this lamp is used (as member/bulb)
    public List<Equipment>? UsedInEquipment { get; set; }
}
