namespace Landeno.Catalogues.PeripheryObserver
{
    /// <summary>
    /// Tells the current state of one program beside the catalogue.
    /// </summary>
    public interface IPeripheryWatcher
    {
        PeripheryState GetState();
    }
}
