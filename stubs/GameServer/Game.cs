// The server stand-in's game: users kept in memory by UUID, and one handler a packet that computes its reply from
// the request, the users and the game's own data tables (Assets/Resources/DataTable).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class User
	{
		public string Uuid;
		public string Nickname = string.Empty;
		public int Level = 1;
		public int Exp;
		public int Coin = 3000;
		public int GoldenBall;
		public int GiftGoldenBall;
		public int Stamina;
		public long LastChargeTime;
		public Dictionary<int, int> Items = new Dictionary<int, int>();
		public List<Ball> Balls = new List<Ball>();
		public int EquipCount;
		public Dictionary<int, int> Materials = new Dictionary<int, int>();
		public Dictionary<string, int> Counters = new Dictionary<string, int>();
		public List<List<ulong>> Parties = new List<List<ulong>>();
		public int CurrentParty = 1;
		public Dictionary<int, StageClear> Clears = new Dictionary<int, StageClear>();
		public string GameKey;
		public int GameStage;
		public JsonArray GameDrops;
		public HashSet<string> Claimed = new HashSet<string>();
	}

	public class StageClear
	{
		public ulong HighScore;
		public List<int> Missions = new List<int>();
	}

	public class Ball
	{
		public ulong Key;
		public int BallId;
		public int Level = 1;
		public int SkillLevel = 1;
	}

	public partial class Game
	{
		readonly Dictionary<string, User> mUsers = new Dictionary<string, User>();
		readonly Dictionary<string, User> mSessions = new Dictionary<string, User>();
		readonly Dictionary<string, User> mKeys = new Dictionary<string, User>();
		readonly HashSet<string> mTokens = new HashSet<string>();
		readonly string mTables;
		long mTransactionId;

		// The notices and banners the server shows, newest last.
		public readonly JsonArray Notices = new JsonArray
		{
			new JsonObject { ["title"] = "Welcome!", ["body"] = "Thank you for playing.", ["createAt"] = "2026-11-01T10:00:00" },
			new JsonObject { ["title"] = "Maintenance", ["body"] = "The servers were updated.", ["createAt"] = "2026-12-05T09:30:00" },
			new JsonObject { ["title"] = "New monsters", ["body"] = "Three new balls joined the gacha.", ["createAt"] = "2026-11-20T12:00:00" },
		};
		public readonly JsonArray Banners = new JsonArray
		{
			new JsonObject { ["thumbnail_name"] = "banner_event_stage", ["event_type"] = 2 },
			new JsonObject { ["thumbnail_name"] = "banner_gacha", ["event_type"] = 3 },
			new JsonObject { ["thumbnail_name"] = "banner_notice", ["event_type"] = 1 },
		};

		public Game(string resources)
		{
			mTables = Path.Combine(resources, "DataTable");
		}

		// Assets/Resources beside the program, or the nearest one above the working folder.
		public static string FindResources()
		{
			string candidate = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
			for (string dir = Directory.GetCurrentDirectory(); !Directory.Exists(candidate) && dir != null; dir = Path.GetDirectoryName(dir))
				candidate = Path.Combine(dir, "Assets", "Resources");
			return candidate;
		}

		public void Register(Server server)
		{
			server.Handle("createNativeToken", CreateNativeToken);
			server.Handle("native/session", Bridge);
			server.Handle("getLoginPage", GetLoginPage);
			server.Handle("getPeoplePage", GetPeoplePage);
			server.Handle("joinUserPage", JoinUserPage);
			server.Handle("addStaminaPage", AddStaminaPage);
			server.Handle("useItemPage", UseItemPage);
			server.Handle("requestBillingPage", RequestBillingPage);
			server.Handle("checkBillingPage", CheckBillingPage);
			server.Handle("requestInformationPage", RequestInformationPage);
			RegisterShop(server);
			RegisterQuest(server);
			RegisterBalls(server);
		}

		public User FindUser(string uuid)
		{
			User user;
			return mUsers.TryGetValue(uuid, out user) ? user : null;
		}

		public JsonArray Table(string name)
		{
			return (JsonArray)JsonNode.Parse(File.ReadAllText(Path.Combine(mTables, name + ".json")));
		}

		public JsonNode Row(string table, string key, string value)
		{
			foreach (JsonNode row in Table(table))
				if (row[key].ToString() == value)
					return row;
			return null;
		}

		public static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		// The user whose shared key the request carries (or whose session it names), with the stamina that has
		// come back since.
		public User Caller(Request request)
		{
			User user;
			string key = request.Headers["sharedsecuritykey"];
			string session = request.Headers["nativesessionid"];
			if (!(key != null && mKeys.TryGetValue(key, out user)) && !(session != null && mSessions.TryGetValue(session, out user)))
				throw new InvalidOperationException("no session");
			Regen(user);
			return user;
		}

		// Stamina comes back one charge amount a charge time since the last charge, up to the maximum.
		void Regen(User user)
		{
			JsonNode config = Row("game_config", "config_type", "CONFIG_STAMIA");
			int chargeTime = int.Parse((string)config["chargeTime"]);
			int chargeAmount = int.Parse((string)config["chargeAmount"]);
			long periods = (Now() - user.LastChargeTime) / chargeTime;
			if (user.Stamina >= MaxStamina(user))
				user.LastChargeTime = Now();
			else if (periods > 0)
			{
				user.Stamina = (int)Math.Min(MaxStamina(user), user.Stamina + periods * chargeAmount);
				user.LastChargeTime += periods * chargeTime;
			}
		}

		public int MaxStamina(User user)
		{
			return (int)Row("user_exp_table", "level", user.Level.ToString())["stamina"];
		}

		public JsonObject UserBase(User user)
		{
			return new JsonObject
			{
				["uuid"] = user.Uuid,
				["nickname"] = user.Nickname,
				["level"] = user.Level,
				["exp"] = user.Exp,
				["coin"] = user.Coin,
				["golden_ball"] = user.GoldenBall,
				["gift_golden_ball"] = user.GiftGoldenBall,
				["stamina"] = user.Stamina,
				["max_stamina"] = MaxStamina(user),
				["last_charge_time"] = user.LastChargeTime,
				["useitem_list"] = UseItems(user),
				["equip_count"] = user.EquipCount,
				["material_list"] = Counts(user.Materials),
				["ball_list"] = BallList(user.Balls),
				["party_list"] = JsonNode.Parse(System.Text.Json.JsonSerializer.Serialize(user.Parties)),
				["current_party"] = user.CurrentParty,
				["friend_list"] = FriendList(),
				["stage_clear_list"] = ClearList(user),
			};
		}

		static JsonArray UseItems(User user)
		{
			return Counts(user.Items);
		}

		static JsonArray Counts(Dictionary<int, int> things)
		{
			JsonArray items = new JsonArray();
			foreach (KeyValuePair<int, int> item in things)
				items.Add(new JsonObject { ["item_id"] = item.Key, ["amount"] = item.Value });
			return items;
		}

		string RequestInformationPage(Request request)
		{
			return new JsonObject { ["entry"] = Notices.DeepClone(), ["banner"] = Banners.DeepClone() }.ToJsonString();
		}

		string CreateNativeToken(Request request)
		{
			string token = Guid.NewGuid().ToString("N");
			mTokens.Add(token);
			return new JsonObject { ["nativeToken"] = token }.ToJsonString();
		}

		// The session bridge: a token it gave out, for a UUID; a UUID it has not seen gets a new user.
		string Bridge(Request request)
		{
			JsonNode body = JsonNode.Parse(request.Body);
			string token = (string)body["nativeToken"];
			if (!mTokens.Remove(token))
				throw new InvalidOperationException("unknown token");
			string uuid = (string)body["UUID"];
			User user = FindUser(uuid);
			if (user == null)
			{
				user = new User();
				user.Uuid = uuid;
				user.Stamina = MaxStamina(user);
				user.LastChargeTime = Now();
				StarterParty(user);
				mUsers[uuid] = user;
			}
			string session = Guid.NewGuid().ToString("N");
			string key = Guid.NewGuid().ToString("N");
			mSessions[session] = user;
			mKeys[key] = user;
			return new JsonObject { ["nativeSessionId"] = session, ["sharedSecurityKey"] = key }.ToJsonString();
		}

		string GetLoginPage(Request request)
		{
			User user = Caller(request);
			Count(user, "login");
			return new JsonObject { ["userbase"] = UserBase(user) }.ToJsonString();
		}

		string GetPeoplePage(Request request)
		{
			User user = Caller(request);
			return new JsonObject { ["nativeTagName"] = "user" + Math.Abs(user.Uuid.GetHashCode()) }.ToJsonString();
		}

		string JoinUserPage(Request request)
		{
			User user = Caller(request);
			user.Nickname = request.Form["nickName"];
			return new JsonObject { ["userbase"] = UserBase(user) }.ToJsonString();
		}

		// The stamina comes back by itself (see Regen); the client only tells that it counted some.
		string AddStaminaPage(Request request)
		{
			return new JsonObject { ["stamina"] = Caller(request).Stamina }.ToJsonString();
		}

		// One of the user's stamina items is spent and its value added to the stamina; with none it is refused.
		string UseItemPage(Request request)
		{
			User user = Caller(request);
			JsonNode item = Row("useitem_table", "item_id", request.Form["item_id"]);
			int have;
			user.Items.TryGetValue((int)item["item_id"], out have);
			if (have <= 0 || (int)item["item_type"] != 1)
				return new JsonObject { ["retcode"] = -706, ["userbase"] = UserBase(user) }.ToJsonString();
			user.Items[(int)item["item_id"]] = have - 1;
			user.Stamina += (int)item["value"];
			return new JsonObject { ["retcode"] = 1, ["userbase"] = UserBase(user) }.ToJsonString();
		}

		string RequestBillingPage(Request request)
		{
			Caller(request);
			JsonNode cash = Row("cash_table", "cash_id", request.Form["cash_id"]);
			return new JsonObject { ["pid"] = (string)cash["pid_aos"], ["bridgeTransId"] = ++mTransactionId }.ToJsonString();
		}

		// The store's receipts can't be checked here, so no purchase is ever credited.
		string CheckBillingPage(Request request)
		{
			Caller(request);
			JsonNode purchase = JsonNode.Parse(request.Form["purchaseData"]);
			return new JsonObject { ["retcode"] = -1002, ["error_code"] = 1, ["pid"] = (string)purchase["productId"] }.ToJsonString();
		}
	}
}
