using System.Collections.Generic;

namespace Landeno.Communication.Net;

/// <summary>
/// What a communicator offers its client: sending to the service, to other clients and to all of
/// them, and asking about the clients.
/// </summary>
public interface ICommunicator
{
    bool Send(Message message, out Message reply);
    bool Send(string destination, Message message, out Message reply);
    bool Send(IEnumerable<string> destinations, Message message);
    bool SendAsync(string destination, Message message, out long asyncId, AsyncMessageReplyHandler replyHandler);
    bool SendBroadcast(Message message, IEnumerable<string> flags);
    bool SendBroadcast(Message message, string flag);
    bool SendBroadcast(Message message);
    bool GetClientInformation(string clientId, int langId, out Message reply);
    IEnumerable<string> GetClientsFromProcessId(int processId);
    bool IsSet(string flag);
}
