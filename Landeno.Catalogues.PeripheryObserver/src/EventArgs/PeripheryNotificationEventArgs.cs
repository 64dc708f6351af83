/*
 * Event data that carries one PeripheryState, set on construction and read-only afterwards.
 */
namespace Landeno.Catalogues.PeripheryObserver.EventArgs
{
    public class PeripheryNotificationEventArgs : System.EventArgs
    {
        public PeripheryNotificationEventArgs(PeripheryState peripheryState)
        {
            PeripheryState = peripheryState;
        }

        public PeripheryState PeripheryState { get; }
    }
}
