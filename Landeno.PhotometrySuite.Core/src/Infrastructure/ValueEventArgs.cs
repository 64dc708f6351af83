using System;

namespace Landeno.PhotometrySuite.Core.Infrastructure;

/// <summary>
/// Event data holding one value.
/// </summary>
public class ValueEventArgs<T> : EventArgs
{
    public ValueEventArgs(T value)
    {
        Value = value;
    }

    public T Value { get; }
}

public static class ValueEventHandlerExtensions
{
    /// <summary>Raises the event, if anyone listens, with the value wrapped.</summary>
    public static void InvokeImpl<T>(this EventHandler<ValueEventArgs<T>> handler, object sender, T value) =>
        handler?.Invoke(sender, new ValueEventArgs<T>(value));
}
