using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GameServer;
using Player;
using SimpleJSON;
using UnityEngine;
using UnityEngine.StandIn;

// Starts each test from an empty world, with the player's command host writing to a string, a device store of
// its own, and (where asked) the server stand-in on a free loopback port.
public class Game : IDisposable
{
	public readonly StringWriter Output = new StringWriter();
	public readonly Host Host;
	public Server Server;
	public GameServer.Game ServerGame;
	public bool Quit;

	public Game()
	{
		PlayerLoop.Reset();
		PlayerPrefs.FilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ballrpg-test-" + Guid.NewGuid().ToString("N"), "prefs.txt");
		UserDataManager.GameConfigData.Language = SystemLanguage.English;
		UserDataManager.sharedSecurityKey = string.Empty;
		UserDataManager.Name.Value = string.Empty;
		Host = new Host(Output, false);
		Application.OnQuit = delegate { Quit = true; };
	}

	public void StartServer()
	{
		Server = new Server(Server.FreePort());
		ServerGame = new GameServer.Game(GameServer.Game.FindResources());
		ServerGame.Register(Server);
		Server.Start();
	}

	// The server goes away and comes back on the same port with the same users.
	public void StopServer()
	{
		Server.Stop();
	}

	public void RestartServer()
	{
		Server = new Server(Server.Port);
		ServerGame.Register(Server);
		Server.Start();
	}

	public void Dispose()
	{
		if (Server != null)
			Server.Stop();
	}

	// Loads AwakeScene as the player does, pointed at the test's server.
	public void StartGame()
	{
		Host.Start("AwakeScene");
		AppInitialize app = SingletoneMonobehaviour<AppInitialize>.Instance;
		app.gameServerUrl = Server.Url;
		app.bridge_url = Server.Url + "native/session";
	}

	// From the start to the account choice, skipping the tutorial, as a new player does.
	public void StartToAccountChoice()
	{
		StartGame();
		WaitFor(() => Exists("prefab_ui_title(Clone)"));
		Run("call prefab_ui_title(Clone) OnClickTitle");
		Run("call prefab_ui_dlg_confirm(Clone) OnClickConfirmButton");
		WaitFor(() => Exists("prefab_ui_dlg_yesno(Clone)"));
		Run("call prefab_ui_dlg_yesno(Clone) OnClickYesButton");
		Frames(1);
	}

	public void Join(string name)
	{
		WaitFor(() => Exists("prefab_ui_popup_nickname(Clone)"));
		Run("text prefab_ui_popup_nickname(Clone)/Input_Nickname " + name);
		Run("call prefab_ui_popup_nickname(Clone) Btn_Join");
		WaitFor(() => Exists("prefab_ui_lobby_middle(Clone)"));
	}

	// A new user, from the start to the lobby; the server's user is handed to prepare before the login.
	public GameServer.User LoginNewUser(string name, Action<GameServer.User> prepare)
	{
		StartToAccountChoice();
		Run("call prefab_ui_popup_accountchoice(Clone) OnClickYesButton");
		WaitFor(() => Exists("prefab_ui_popup_nickname(Clone)"));
		GameServer.User user = ServerGame.FindUser(UserDataManager.UUID);
		if (prepare != null)
			prepare(user);
		Join(name);
		WaitFor(() => Find("prefab_ui_lobby_middle(Clone)").GetComponent<Pnl_Middle>().GetBanners() != null && !Exists("prefab_ui_dlg_network_loading(Clone)"));
		return user;
	}

	// The locale tables, loaded as the loading panel loads them.
	public void LoadLocale()
	{
		Singletone<DataTableManager>.Instance.Load_DataTable(delegate(object[] tables)
		{
			foreach (KeyValuePair<string, List<JSONNode>> pair in (Dictionary<string, List<JSONNode>>)tables[1])
			{
				locale_data_sheet sheet = new locale_data_sheet();
				sheet.Type = (LOCALE_DATA)System.Enum.Parse(typeof(LOCALE_DATA), pair.Key);
				sheet.IsIntId = sheet.Type != LOCALE_DATA.ui_locale;
				foreach (JSONNode row in pair.Value)
					sheet.List.Add(new locale_data_Item(sheet.IsIntId, row));
				Singletone<LocaleDataManager>.Instance.Set_LocaleTable(sheet);
			}
		}, 0);
	}

	public string Run(string command)
	{
		Output.GetStringBuilder().Clear();
		Host.Run(command);
		return Output.ToString();
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Host.Frame(1f / Host.FramesPerSecond);
	}

	// Runs frames until the condition holds (server replies take real time).
	public void WaitFor(Func<bool> condition)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition())
		{
			if (clock.Elapsed.TotalSeconds > 10)
				throw new TimeoutException("condition not met; output: " + Output);
			Frames(1);
			Thread.Sleep(2);
		}
	}

	public static bool Exists(string path)
	{
		try
		{
			return Host.Find(path).activeInHierarchy;
		}
		catch (ArgumentException)
		{
			return false;
		}
	}

	public static GameObject Find(string path)
	{
		return Host.Find(path);
	}

	public static string TextOf(string path)
	{
		return Find(path).GetComponent<UnityEngine.UI.Text>().text;
	}

	// The object's path as tree shows it.
	public static string Path(Transform t)
	{
		string path = null;
		for (; t != null; t = t.parent)
		{
			int same = 0;
			for (int i = 0; t.parent != null && i < t.GetSiblingIndex(); i++)
				if (t.parent.GetChild(i).name == t.name)
					same++;
			string name = same == 0 ? t.name : t.name + "#" + same;
			path = path == null ? name : name + "/" + path;
		}
		return "\"" + path + "\"";
	}

	public static Transform Content()
	{
		return Find("prefab_ui_singlequest(Clone)/_scrollViewHelper/_content").transform;
	}

	public static Transform Zone(int index)
	{
		return Content().GetChild(index);
	}

	public void OpenSingleQuests()
	{
		Run("call GameSceneController SetState prefab_ui_quest");
		Run("call prefab_ui_quest(Clone) OnClickSingleQuestButton");
	}

	// Through a zone's first stage, the helper and the party screen, to the start.
	public void ToParty(Transform zone)
	{
		Run("call " + Path(zone) + " OnClickZoneItem");
		Transform stage = zone.Find("_substage").GetChild(0);
		Run("call " + Path(stage) + " OnClickStageItem");
		Frames(1);
		Run("call prefab_ui_quest_helper(Clone)/_scrollViewHelper/_content/HelperLIstItem(Clone) OnClickItem");
		Frames(1);
		WaitFor(() => !Exists("prefab_ui_dlg_network_loading(Clone)"));
	}

	// From the lobby through the first zone's first stage to the start of play.
	public void StartQuest()
	{
		OpenSingleQuests();
		ToParty(Zone(0));
		Run("call prefab_ui_quest_select_party(Clone) Btn_Start");
		WaitFor(() => InGameScene.Instance != null && InGameManager.Instance.BallControllers.Count > 0);
	}
}
