namespace UnifiedLuminaireDataTools.Abstract.Sld;

using Common;

/// <summary>
/// Named attributes of an SLD container.
/// </summary>
public interface ISldAttributes : IDictionary<string, string>, IItem
{
}
