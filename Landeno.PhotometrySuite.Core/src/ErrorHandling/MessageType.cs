namespace Landeno.PhotometrySuite.ErrorHandling.Public;

/// <summary>
/// Weight of a message sent through an <see cref="IMessageHandler"/>.
/// </summary>
public enum MessageType
{
    Info = 0,
    Information = Info,
    Warning = 1,
    Error = 2,
    ERROR = Error,
    Failure = Error,
}

/// <summary>
/// The answer of a receiver to a message.
/// </summary>
public enum MessageResult
{
    None = 0,
    Yes = 1,
    OK_IgnoreFurtherErrorsAndWarnings = Yes,
    No = 2,
}
