using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Abstract.Spectrum;

namespace UnifiedLuminaireDataTools.Abstract.Filter;

/// <summary>
/// A filter with its modifying spectrum.
/// </summary>
public interface IFilter : IUldItem, IContainer
{
    int Id { get; set; }
    string SpectrumName { get; set; }
    SpectrumDataSource? DataSource { get; set; }
    ISpectrumData SpectrumData { get; set; }
    SpectrumType SpectrumType { get; set; }
    double SpectrumColorTemperature { get; set; }
    IFilterTexts Texts { get; }
    List<IUldPicture> Pictures { get; }
}

/// <summary>
/// The filters of a product and the light-emitting objects they apply to.
/// </summary>
public interface IFilterController : IUldItem, IContainer
{
    List<IFilter> Filters { get; }
    List<IFilterRelationObject> FilterRelations { get; }
    IUldProduct Product { get; set; }
}

/// <summary>
/// The filters applied to one light-emitting object.
/// </summary>
public interface IFilterRelationObject : IUldItem, IContainer
{
    IFilterController Controller { get; set; }
    int Id { get; set; }
    int LeoId { get; set; }
    List<int> FilterIds { get; }
}

public interface IFilterTexts : IDictionary<ushort, IFilterTextContainer>, IItem
{
}

public interface IFilterTextContainer : IItem
{
    string ArticleNo { get; set; }
    string ArticleName { get; set; }
    string Description { get; set; }
}
