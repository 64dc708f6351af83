namespace Landeno.Catalogues.PeripheryObserver
{
    /// <summary>
    /// How a catalogue sees a program beside it (the lighting design host).
    /// </summary>
    public enum PeripheryState
    {
        NotExisting,
        Connected,
        Error
    }
}
