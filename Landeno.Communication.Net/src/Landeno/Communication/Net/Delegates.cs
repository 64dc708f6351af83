namespace Landeno.Communication.Net;

/// <summary> Takes the reply to a message sent with SendAsync, and the client that sent it. </summary>
public delegate void AsyncMessageReplyHandler(Message message, string source);

/// <summary> Runs with the framework's communicator, see Framework.Communicate. </summary>
public delegate void CommunicateDelegate(Communicator communicator);
