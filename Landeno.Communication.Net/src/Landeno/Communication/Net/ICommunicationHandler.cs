using System;
using System.Collections.Generic;

namespace Landeno.Communication.Net;

/// <summary>
/// A client's side of the communication: what it tells about itself and how it takes the service's
/// events and the messages other clients send it.
/// </summary>
public interface ICommunicationHandler
{
    string GetName(int langId);
    string GetDescription(int langId);
    byte[] GetIcon(int langId);
    byte[] GetLogo(int langId);

    void OnConnected(IEnumerable<string> acceptedFlags, Version serverVersion);
    void OnDisconnected();
    void OnRejected();

    void OnMessageReceived(string source, Message message);
    void OnMessageReceived(string source, Message message, out Message reply);
}
