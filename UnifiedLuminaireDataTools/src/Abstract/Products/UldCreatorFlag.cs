namespace UnifiedLuminaireDataTools.Abstract.Products;

/// <summary>
/// The program that wrote a product; products of these creators are taken as complete.
/// </summary>
public enum UldCreatorFlag
{
    ULD,
    ALDuo,
    TalsalioCatalog,
    TalsalioSample,
    Melvera
}
