namespace Landeno.Communication.Net;

/// <summary>
/// The message types clients send to the service. The ids are the ones the native library knows
/// the types by.
/// </summary>
public static class MessageTypes
{
    /// <summary> Asks for the licence flags of the manufacturer named in the part "ManufName". </summary>
    public static readonly MessageType ManufFeaturesRequest = new MessageType(1);

    /// <summary> Asks for the manufacturers with a valid licence and their licence countries. </summary>
    public static readonly MessageType ValidManufsRequest = new MessageType(3);
}
