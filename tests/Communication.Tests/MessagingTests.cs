/*
 * Runs two Framework instances in one process, one of them given an EchoClient handler, and sends
 * typed messages between them inside Communicate, both with a direct reply and with a reply
 * callback. The echo handler returns each request as its reply, so every part read from the reply
 * shows that its type survives a round trip. Other tests check Message on its own: part lists,
 * numbered parts, copies, and the client information a framework builds from its handler.
 */
using Landeno.Communication.Net;
using Xunit;
using Flags = Landeno.Communication.Net.FlagTypes.FlagTypes;

namespace Landeno.Tests.Communication;

public class MessagingTests
{
	/// <summary> A client that answers every request with the message it got, and tells its name and icon. </summary>
	private sealed class EchoClient : ICommunicationHandler
	{
		/// <summary>
		/// Set by OnConnected, so a test can compare it with Framework.Version.
		/// </summary>
		public Version ServerVersion;
		public string GetName(int langId) => "Echo " + langId;
		/// <summary>
		/// Description and logo are null, and the client information then has no Logo part, as
		/// asserted below.
		/// </summary>
		public string GetDescription(int langId) => null;
		public byte[] GetIcon(int langId) => new byte[] { 9, 8, 7 };
		public byte[] GetLogo(int langId) => null;
		public void OnConnected(IEnumerable<string> acceptedFlags, Version serverVersion) => ServerVersion = serverVersion;
		public void OnDisconnected() { }
		public void OnRejected() { }
		public void OnMessageReceived(string source, Message message) { }
		/// <summary>
		/// The reply is the received message itself, so the sender gets back exactly what it sent.
		/// </summary>
		public void OnMessageReceived(string source, Message message, out Message reply) => reply = message;
	}

	[Fact]
	public void J63_MessageWithPartsOfEachTypeCrossesToAnotherClientAndBack()
	{
		using var echo = new Framework("J63.Echo", "key", Flags.All, new EchoClient());
		using var sender = new Framework("J63.Sender", "key", Flags.All);
		Message reply = null;
		var sent = sender.Communicate(comm =>
		{
			var msg = new Message(MessageTypes.ManufFeaturesRequest);
			msg.AddPart("Name", "Luminaire Ä");
			msg.AddPart("Count", -7);
			msg.AddPart("Id", 7u);
			// 2^40 is too large for Int32, so this part has to come back as a 64-bit value.
			msg.AddPart("Big", 1L << 40);
			// The largest unsigned 64-bit value, which no Int64 can hold.
			msg.AddPart("Huge", ulong.MaxValue);
			msg.AddPart("On", true);
			msg.AddPart("Flux", 1234.5);
			msg.AddPart("Curve", new[] { 0.5, 1.5 });
			// The trailing 4 is the part number, and GetPart(4) below finds this part by it.
			msg.AddPart("Data", new byte[] { 1, 2, 3 }, 4);
			// AddEmptyPart returns a container, and the two parts added to it are its children,
			// not parts of the message.
			var group = msg.AddEmptyPart("Group");
			group.AddPart("Child", false);
			group.AddPart("Text", "x", 2);
			comm.Send("J63.Echo", msg, out reply);
		});

		Assert.True(sent);
		Assert.Equal("ManufFeaturesRequest", reply.Type.Name);
		// Ten top-level parts: the group counts once and its children are not included.
		Assert.Equal(10, reply.PartCount);
		Assert.Equal("Luminaire Ä", reply.GetPart("Name").String());
		Assert.Equal(-7, reply.GetPart("Count").Int32());
		Assert.Equal(7u, reply.GetPart("Id").UInt32());
		Assert.Equal(1L << 40, reply.GetPart("Big").Long());
		Assert.Equal(ulong.MaxValue, reply.GetPart("Huge").ULong());
		Assert.True(reply.GetPart("On").Boolean());
		Assert.Equal(1234.5, reply.GetPart("Flux").Double());
		Assert.Equal(new[] { 0.5, 1.5 }, reply.GetPart("Curve").Doubles());
		Assert.Equal(new byte[] { 1, 2, 3 }, reply.GetPart(4).Data);
		Assert.Equal(DataType.ByteArray, reply.GetPart("Data").DataType);
		var child = reply.GetPart("Group").Parts;
		Assert.False(child[0].Boolean());
		Assert.Equal(("Text", 2, "x"), (child[1].Name, child[1].Number, child[1].String()));
	}

	[Fact]
	public void Parts_AreReadAgainAfterAnAddAndKeepTheirWrappers()
	{
		var msg = new Message(MessageTypes.ValidManufsRequest);
		msg.AddPart("a", 1);
		var first = msg.Parts[0];
		msg.AddPart("b", 2.5);
		Assert.Equal(2, msg.Parts.Count);
		Assert.Same(first, msg.Parts[0]);
		// Parts added without a number carry number 0, so b is found with 0, but no part has
		// number 1.
		Assert.True(msg.HasPart("b", 0));
		Assert.False(msg.HasPart(1));
	}

	[Fact]
	public void Clone_HasItsOwnParts()
	{
		var msg = new Message(MessageTypes.ValidManufsRequest);
		msg.AddPart("a", "x");
		var clone = new Message(msg);
		// Same name with number 1, added to the copy only, so the original keeps one part.
		clone.AddPart("a", "y", 1);
		Assert.Equal(1, msg.PartCount);
		Assert.Equal("y", clone.GetPartEx("a", 1).String());
		Assert.Null(clone.GetPartEx("a", 2));
		Assert.Equal(MessageTypes.ValidManufsRequest, clone.Type);
	}

	[Fact]
	public void SendAsync_ReplyReachesItsHandlerWhenCommunicateReturns()
	{
		using var echo = new Framework("Async.Echo", "key", Flags.All, new EchoClient());
		using var sender = new Framework("Async.Sender", "key", Flags.All);
		string answeredBy = null;
		long id = 0;
		sender.Communicate(comm =>
		{
			var msg = new Message(MessageTypes.ManufFeaturesRequest);
			msg.AddPart("ManufName", "Fennorix");
			Assert.True(comm.SendAsync("Async.Echo", msg, out id, (reply, source) => answeredBy = source + ":" + reply.GetPart("ManufName").String()));
			// The reply callback has not run while the Communicate callback is still executing.
			Assert.Null(answeredBy);
		});
		Assert.True(id > 0);
		Assert.Equal("Async.Echo:Fennorix", answeredBy);
	}

	[Fact]
	public void ClientInformation_ComesFromThatClientsHandler()
	{
		var client = new EchoClient();
		using var echo = new Framework("Info.Echo", "key", Flags.All, client);
		using var asker = new Framework("Info.Asker", "key", Flags.All);
		Message info = null;
		asker.Communicate(comm => Assert.True(comm.GetClientInformation("Info.Echo", 7, out info)));
		Assert.Equal("Echo 7", info.GetPart("Name").String());
		Assert.Equal(new byte[] { 9, 8, 7 }, info.GetPart("Icon").Data);
		Assert.False(info.HasPart("Logo"));
		Assert.Equal(Framework.Version, client.ServerVersion);
		// Registered with Flags.All, the echo client is also listed for the Lamp flag.
		Assert.Contains("Info.Echo", asker.GetClientIDsForFlag(Flags.Lamp));
	}
}
