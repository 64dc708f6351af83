using System.Collections.Generic;

namespace Landeno.PhotometrySuite.ErrorHandling.Public;

public delegate MessageResult MessageEventHandler(object sender, MessageEventArgs e);

/// <summary>
/// Collects the messages of a reader or chart and hands each to the subscribed receivers.
/// </summary>
public interface IMessageHandler
{
    event MessageEventHandler MessageReceived;

    IReadOnlyList<MessageEventArgs> Messages { get; }

    MessageResult SendMessage(object sender, MessageEventArgs e);
}

public class MessageHandler : IMessageHandler
{
    private readonly List<MessageEventArgs> _messages = new();

    public event MessageEventHandler MessageReceived;

    public IReadOnlyList<MessageEventArgs> Messages => _messages;

    /// <summary>
    /// Keeps the message and returns the answer of the last receiver (None without one).
    /// </summary>
    public MessageResult SendMessage(object sender, MessageEventArgs e)
    {
        _messages.Add(e);
        var result = MessageResult.None;
        if (MessageReceived == null)
        {
            return result;
        }

        foreach (MessageEventHandler receiver in MessageReceived.GetInvocationList())
        {
            result = receiver(sender, e);
        }

        return result;
    }
}
