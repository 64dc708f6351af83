/*
 * Carries one message to event subscribers together with its MessageType. It can hold either plain
 * text or a ParsingError whose ToString becomes the text.
 */
using System;

namespace Landeno.PhotometrySuite.ErrorHandling.Public;

/// <summary>
/// A message (text or parsing error) with its weight.
/// </summary>
public class MessageEventArgs : EventArgs
{
    public MessageEventArgs(MessageType messageType, string message)
    {
        MessageType = messageType;
        Message = message;
    }

    /// <summary>
    /// When parsingError is null, both Message and ParsingError stay null.
    /// </summary>
    public MessageEventArgs(MessageType messageType, ParsingError parsingError)
        : this(messageType, parsingError?.ToString())
    {
        ParsingError = parsingError;
    }

    public MessageType MessageType { get; }

    public string Message { get; }

    public ParsingError ParsingError { get; }

    /// <summary>
    /// Formats as the type name, a colon and the text, for example "Error: Missing tags!".
    /// </summary>
    public override string ToString() => $"{MessageType}: {Message}";
}
