/*
 * Gives native code sequentially laid out structs: NativeHandler resolves a GCHandle stored as an
 * IntPtr and forwards rejection and disconnection events to the managed handler it roots, while
 * MessageHolder pairs a native message pointer with a second pointer.
 */
#pragma warning disable 109



namespace Landeno.Communication.Net
{
    // Native-side handler that forwards communicator events to a managed handler.
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential)]
    public unsafe struct NativeHandler
    {
        /// <summary>
        /// Sequential layout keeps fields in declaration order, so vftable sits first.
        /// </summary>
        public void* vftable;
        public global::System.IntPtr handler;

        private Landeno.Communication.Net.ICommunicationHandler Handler
        {
            get
            {
                // handler must come from GCHandle.ToIntPtr; the getter re-resolves it on every
                // access.
                global::System.Runtime.InteropServices.GCHandle root = global::System.Runtime.InteropServices.GCHandle.FromIntPtr(handler);
                return (Landeno.Communication.Net.ICommunicationHandler)root.Target;
            }
        }

        public void OnRejected()
        {
            // A null target skips forwarding; the property is read twice, resolving the handle
            // each time.
            if (Handler != null)
            {
                Handler.OnRejected();
            }
        }

        public void OnDisconnected()
        {
            if (Handler != null)
            {
                Handler.OnDisconnected();
            }
        }
    }

    // Keeps a shared reference to a native message.
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential)]
    public unsafe struct MessageHolder
    {
        public Landeno.Communication.Message* message;
        public void* rc;
    }
}
#pragma warning restore 109
