namespace Landeno.PhotometryExport.Model.Enumerations
{
    /// <summary>
    /// Photometry file formats chosen for an export; flags, so both can be chosen at once.
    /// </summary>
    [Flags]
    public enum FileType
    {
        Ldt = 1,
        Ies = 2
    }
}
