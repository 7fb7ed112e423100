/*
 * Checks TestServer's send queue against a handler registered on the harness server. While a send
 * is busy, a further plain send is dropped, while sends flagged true are reserved and go out
 * afterwards. Replies come back in order, and every request carries the current sharedSecurityKey
 * header.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class NetworkTests : IDisposable
{
	readonly Game game = new Game();

	public NetworkTests()
	{
		game.StartServer();
		game.StartGame();
		game.WaitFor(() => Game.Exists("prefab_ui_title(Clone)"));
	}

	public void Dispose()
	{
		game.Dispose();
	}

	[Fact]
	public void ABusySendDropsAPacketUnlessReservedAndRepliesComeInOrder()
	{
		int calls = 0;
		List<string> headers = new List<string>();
		game.Server.Handle("getPeoplePage", delegate(GameServer.Request request)
		{
			headers.Add(request.Headers["sharedsecuritykey"]);
			return "{\"nativeTagName\":\"tag" + (++calls) + "\"}";
		});
		UserDataManager.sharedSecurityKey = "key1";
		TestServer server = SingletoneMonobehaviour<TestServer>.Instance;
		List<string> replies = new List<string>();
		// Only the second send lacks the reserve flag and is dropped, so three requests reach the
		// handler. The fourth has no callback, so the recorded replies are tag1 and then tag2.
		server.Send(new QPacket("getPeoplePage", PACKET_TYPE.POST), obj => replies.Add(((getPeoplePage)obj[0]).nativeTagName));
		server.Send(new QPacket("getPeoplePage", PACKET_TYPE.POST), obj => replies.Add("dropped"));
		server.Send(new QPacket("getPeoplePage", PACKET_TYPE.POST), obj => replies.Add(((getPeoplePage)obj[0]).nativeTagName), true);
		server.Send(new QPacket("getPeoplePage", PACKET_TYPE.POST), null, true);
		game.Frames(1);
		// The loading dialog is up after one frame and gone once all three requests finish.
		Assert.True(Game.Exists("prefab_ui_dlg_network_loading(Clone)"));
		game.WaitFor(() => calls == 3 && !Game.Exists("prefab_ui_dlg_network_loading(Clone)"));
		Assert.Equal(new string[] { "tag1", "tag2" }, replies.ToArray());
		Assert.Equal(new string[] { "key1", "key1", "key1" }, headers.ToArray());
	}

}
