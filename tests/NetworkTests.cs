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
		server.Send(new QPacket("getPeoplePage", PACKET_TYPE.POST), obj => replies.Add(((getPeoplePage)obj[0]).nativeTagName));
		server.Send(new QPacket("getPeoplePage", PACKET_TYPE.POST), obj => replies.Add("dropped"));
		server.Send(new QPacket("getPeoplePage", PACKET_TYPE.POST), obj => replies.Add(((getPeoplePage)obj[0]).nativeTagName), true);
		server.Send(new QPacket("getPeoplePage", PACKET_TYPE.POST), null, true);
		game.Frames(1);
		Assert.True(Game.Exists("prefab_ui_dlg_network_loading(Clone)"));
		game.WaitFor(() => calls == 3 && !Game.Exists("prefab_ui_dlg_network_loading(Clone)"));
		Assert.Equal(new string[] { "tag1", "tag2" }, replies.ToArray());
		Assert.Equal(new string[] { "key1", "key1", "key1" }, headers.ToArray());
	}

	[Fact]
	public void NoticesComeBackAsInformationData()
	{
		game.Server.Handle("requestInformationPage", request => "{\"entry\":[{\"title\":\"Hello\",\"body\":\"b\",\"createAt\":\"2026-12-01T10:00:00\"}]}");
		informationData data = null;
		SingletoneMonobehaviour<TestServer>.Instance.Send(new QPacket("requestInformationPage", PACKET_TYPE.POST), obj => data = (informationData)obj[0]);
		game.WaitFor(() => data != null);
		Assert.Equal("Hello", data.entry[0].title);
		Assert.Equal(new DateTime(2026, 12, 1, 10, 0, 0), data.entry[0].createAt);
	}
}
