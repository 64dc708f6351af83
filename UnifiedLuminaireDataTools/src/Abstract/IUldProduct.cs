/*
 * Declares the contract for a ULD product, which loads and saves itself through IContainer and
 * exposes its scalar fields, default mounting parameters, language-keyed texts, user properties,
 * data items and filter controller. It also declares the product text types, which carry an
 * extended record besides the base one through IItemExtended.
 */
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Abstract.Mountings;
using UnifiedLuminaireDataTools.Abstract.Products;
using UnifiedLuminaireDataTools.Abstract.UserProperty;

namespace UnifiedLuminaireDataTools.Abstract;

/// <summary>
/// A ULD product: its data, its data items and its filters.
/// </summary>
public interface IUldProduct : IUldItem, IContainer
{
    string GlobalId { get; set; }
    string Manufacturer { get; set; }
    string Currency { get; set; }
    int ArticleId { get; set; }
    UldCreatorFlag CreatorFlag { get; set; }
    bool UseAdvancedJointMode { get; set; }
    IMountingParameters DefaultMountingParams { get; }
    IProductTexts Texts { get; }
    IUserProperties UserProperties { get; }
    /// <summary>
    /// In UldProduct, adding an item to this list sets that item's Product to the owning product.
    /// </summary>
    IList<IUldDataItem> DataItems { get; }
    IFilterController FilterController { get; }
}

/// <summary>
/// Texts of a product, keyed by language id.
/// </summary>
public interface IProductTexts : IDictionary<ushort, IProductTextContainer>, IItemExtended
{
}

/// <summary>
/// One language's text record: ProductTextContainer reads and writes the first six strings as the
/// base record and ExtraRef and TenderText as the extended record.
/// </summary>
public interface IProductTextContainer : IItemExtended
{
    string Description { get; set; }
    string Family { get; set; }
    string Assortment { get; set; }
    string OrderNo { get; set; }
    string ArticleNo { get; set; }
    string ArticleName { get; set; }
    string ExtraRef { get; set; }
    string TenderText { get; set; }
}
