using System;

namespace Landeno.Communication.Net;

/// <summary>
/// Wraps a native communicator pointer that this class never frees.
/// </summary>
public class Communicator: CommunicatorBase
{
    public Communicator(nint ptr)
    {
        Ptr = ptr;
    }

    public override nint Ptr { get; }

    public override void Dispose()
    {
        // In general don't dispose anything on the unmanaged side.
        // This is just needed to override the abstract method.
    }
}
