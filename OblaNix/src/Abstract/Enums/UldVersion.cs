namespace OblaNix.Abstract.Enums
{
    /// <summary>
    /// File versions, kept as hex strings under the "Version" attribute.
    /// </summary>
    public enum UldVersion
    {
        Version_18 = 0x00010000,

        Version_20 = 0x00020000
    }
}
