// The server stand-in's quests: a new user's starter balls and party, the helpers any user can pick, the stage
// clears, event stage dates, explorations, the start of a play (which spends the stage's stamina), its continue and
// its clear.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Game
	{
		// Helpers: friends every user has, each leading with one ball.
		public readonly List<KeyValuePair<ulong, string>> Helpers = new List<KeyValuePair<ulong, string>>
		{
			new KeyValuePair<ulong, string>(90001, "Hana"),
			new KeyValuePair<ulong, string>(90002, "Ken"),
		};
		readonly Dictionary<ulong, Ball> mHelperLeaders = new Dictionary<ulong, Ball>
		{
			{ 90001, new Ball { Key = 900011, BallId = 7599, Level = 10 } },
			{ 90002, new Ball { Key = 900021, BallId = 7699, Level = 12 } },
		};

		static readonly int[] STARTER_BALLS = { 7199, 7299, 7399 };

		void RegisterQuest(Server server)
		{
			server.Handle("getFriendInfoPage", GetFriendInfoPage);
			server.Handle("getEventStageDateCheck", GetEventStageDateCheck);
			server.Handle("setLastUserPage", request => { Caller(request); return "{}"; });
			server.Handle("gameStartPage", GameStartPage);
			server.Handle("requestAdventureList", RequestAdventureList);
			server.Handle("continuePage", ContinuePage);
			server.Handle("gameClearPage", GameClearPage);
		}

		// Three balls in the first party; the other two parties start empty.
		void StarterParty(User user)
		{
			List<ulong> first = new List<ulong>();
			foreach (int id in STARTER_BALLS)
			{
				Ball ball = new Ball { Key = ++mNextBallKey, BallId = id };
				user.Balls.Add(ball);
				first.Add(ball.Key);
			}
			user.Parties.Add(first);
			user.Parties.Add(new List<ulong> { 0, 0, 0 });
			user.Parties.Add(new List<ulong> { 0, 0, 0 });
		}

		static JsonObject BallInfo(Ball ball)
		{
			return new JsonObject { ["ball_key"] = ball.Key, ["ball_id"] = ball.BallId, ["level"] = ball.Level, ["skill_level"] = ball.SkillLevel };
		}

		static JsonArray BallList(List<Ball> balls)
		{
			JsonArray list = new JsonArray();
			foreach (Ball ball in balls)
				list.Add(BallInfo(ball));
			return list;
		}

		JsonArray FriendList()
		{
			JsonArray list = new JsonArray();
			foreach (KeyValuePair<ulong, string> helper in Helpers)
				list.Add(new JsonObject { ["uid"] = helper.Key, ["name"] = helper.Value, ["level"] = 20, ["leader"] = BallInfo(mHelperLeaders[helper.Key]) });
			return list;
		}

		static JsonArray ClearList(User user)
		{
			JsonArray list = new JsonArray();
			foreach (KeyValuePair<int, StageClear> clear in user.Clears)
			{
				JsonArray missions = new JsonArray();
				foreach (int mission in clear.Value.Missions)
					missions.Add(mission);
				list.Add(new JsonObject { ["stage_id"] = clear.Key, ["high_score"] = clear.Value.HighScore, ["clear_mission"] = missions });
			}
			return list;
		}

		string GetFriendInfoPage(Request request)
		{
			Caller(request);
			Ball leader = mHelperLeaders[ulong.Parse(request.Form["friendIdx"])];
			return new JsonObject { ["ball_list"] = new JsonArray { BallInfo(leader) }, ["leader_ball_key"] = leader.Key }.ToJsonString();
		}

		string GetEventStageDateCheck(Request request)
		{
			Caller(request);
			JsonNode stage = Row("stage_master", "stage_id", request.Form["StaticStageEventID"]);
			DateTime now = DateTime.Now;
			bool open = DateTime.Parse((string)stage["event_start"]) <= now && now <= DateTime.Parse((string)stage["event_end"]);
			return new JsonObject { ["retcode"] = open ? 1 : -702 }.ToJsonString();
		}

		// The stage's stamina is spent (refused with too little), and the play gets a key and what it drops: a
		// coin reward for each mission of the stage.
		string GameStartPage(Request request)
		{
			User user = Caller(request);
			JsonNode stage = Row("stage_master", "stage_id", request.Form["stage_id"]);
			int cost = (int)stage["use_stamina"];
			if (user.Stamina < cost)
				return new JsonObject { ["retcode"] = -704, ["retAction_force"] = user.Stamina, ["retLast_charge_time"] = DateTimeOffset.FromUnixTimeSeconds(user.LastChargeTime).LocalDateTime.ToString("s") }.ToJsonString();
			if (user.Stamina >= MaxStamina(user))
				user.LastChargeTime = Now();
			user.Stamina -= cost;
			user.CurrentParty = int.Parse(request.Form["select_deck_idx"]);
			user.GameKey = Guid.NewGuid().ToString("N");
			user.GameStage = (int)stage["stage_id"];
			user.GameDrops = new JsonArray();
			foreach (JsonNode mission in stage["stage_mission"].AsArray())
			{
				JsonNode achievement = Row("achivement_master", "achievement_id", mission.ToString());
				user.GameDrops.Add(Reward((int)achievement["cost_type_list"][0], (int)achievement["cost_id_list"][0], (int)achievement["cost_type_list"][0], (int)achievement["cost_id_list"][0], (int)achievement["cost_amount_list"][0], 0));
			}
			return new JsonObject
			{
				["fieldlevel_id"] = 1,
				["retAction_force"] = user.Stamina,
				["retLast_charge_time"] = DateTimeOffset.FromUnixTimeSeconds(user.LastChargeTime).LocalDateTime.ToString("s"),
				["gamekey"] = user.GameKey,
				["drop_item_list"] = user.GameDrops.DeepClone(),
			}.ToJsonString();
		}

		// A continue of the play (its key in the gamekey header) costs two golden balls; with too few it is refused.
		string ContinuePage(Request request)
		{
			User user = Caller(request);
			if (request.Headers["gamekey"] != user.GameKey || !Charge(user, GOLDEN_BALL, 2))
				return new JsonObject { ["retcode"] = -703 }.ToJsonString();
			return new JsonObject { ["retcode"] = 1, ["userbase"] = UserBase(user) }.ToJsonString();
		}

		// The play's key (in the gamekey header) is good once: the clear gets the drops chosen at the start and the
		// stage's experience (ten a point of its stamina), and is recorded with its high score and missions.
		string GameClearPage(Request request)
		{
			User user = Caller(request);
			if (user.GameKey == null || request.Headers["gamekey"] != user.GameKey)
				return new JsonObject { ["retcode"] = -705, ["userbase"] = UserBase(user) }.ToJsonString();
			user.GameKey = null;
			foreach (JsonNode drop in user.GameDrops)
				Grant(user, (int)drop["type"], (int)drop["id"], (int)drop["amount"]);
			JsonNode stage = Row("stage_master", "stage_id", user.GameStage.ToString());
			user.Exp += (int)stage["use_stamina"] * 10;
			JsonNode next;
			while ((next = Row("user_exp_table", "level", (user.Level + 1).ToString())) != null && user.Exp >= (int)next["exp"])
				user.Level++;
			StageClear clear;
			if (!user.Clears.TryGetValue(user.GameStage, out clear))
				user.Clears[user.GameStage] = clear = new StageClear();
			clear.HighScore = Math.Max(clear.HighScore, ulong.Parse(request.Form["score"]));
			foreach (string mission in request.Form["clear_mission"].Split(',', StringSplitOptions.RemoveEmptyEntries))
				if (!clear.Missions.Contains(int.Parse(mission)))
					clear.Missions.Add(int.Parse(mission));
			return new JsonObject { ["retcode"] = 1, ["userbase"] = UserBase(user) }.ToJsonString();
		}

		string RequestAdventureList(Request request)
		{
			Caller(request);
			JsonArray list = new JsonArray();
			foreach (JsonNode zone in Table("zone_table"))
				list.Add(new JsonObject { ["id"] = list.Count + 1, ["zone_id"] = (int)zone["zone_id"], ["minutes"] = 30 * (list.Count + 1) });
			return new JsonObject { ["adventure_list"] = list }.ToJsonString();
		}
	}
}
