// The server stand-in's shop, gacha and achievements: prices are checked and charged, draws pick by the gacha
// table's weights, and achievements clear from what the user has done (counted all along and this week).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Game
	{
		public const int GOLDEN_BALL = 1, COIN = 3, MATERIAL = 6, BALL = 8, EQUIP = 9, USE_ITEM = 10;
		const int ORICHALCUM = 1;

		readonly Random mRandom = new Random();
		ulong mNextBallKey = 1000;

		void RegisterShop(Server server)
		{
			server.Handle("buyStorePage", BuyStorePage);
			server.Handle("gachaPage", GachaPage);
			server.Handle("getGachaInfoList", GetGachaInfoList);
			server.Handle("getBirthDayPage", request => new JsonObject { ["limit"] = 10000, ["chargeMoneyThisMonth"] = 0 }.ToJsonString());
			server.Handle("getEndAchievementPage", request => "{}");
			server.Handle("getDataAchievementPage", GetDataAchievementPage);
			server.Handle("getRewardAchievementPage", GetRewardAchievementPage);
			server.Handle("getTotalLobbyCallPage", GetTotalLobbyCallPage);
		}

		static string Week()
		{
			return ISOWeek.GetWeekOfYear(DateTime.Now).ToString();
		}

		// A thing the user did, counted in all and in this week.
		void Count(User user, string what)
		{
			foreach (string key in new string[] { what, what + "@" + Week() })
			{
				int n;
				user.Counters.TryGetValue(key, out n);
				user.Counters[key] = n + 1;
			}
		}

		static int Counter(User user, string key)
		{
			int n;
			return user.Counters.TryGetValue(key, out n) ? n : 0;
		}

		// Takes the price if the user has it.
		static bool Charge(User user, int type, int amount)
		{
			if (type == COIN && user.Coin >= amount)
				user.Coin -= amount;
			else if (type == GOLDEN_BALL && user.GoldenBall + user.GiftGoldenBall >= amount)
			{
				int gift = Math.Min(user.GiftGoldenBall, amount);
				user.GiftGoldenBall -= gift;
				user.GoldenBall -= amount - gift;
			}
			else
				return false;
			return true;
		}

		static JsonObject Reward(int type, int id, int baseType, int baseId, int amount, ulong key)
		{
			return new JsonObject { ["id"] = id, ["key"] = key, ["type"] = type, ["base_type"] = baseType, ["base_id"] = baseId, ["amount"] = amount };
		}

		// Gives the user a thing and tells what was given.
		JsonObject Grant(User user, int type, int id, int amount)
		{
			switch (type)
			{
				case COIN:
					user.Coin += amount;
					break;
				case GOLDEN_BALL:
					user.GiftGoldenBall += amount;
					break;
				case USE_ITEM:
					int have;
					user.Items.TryGetValue(id, out have);
					user.Items[id] = have + amount;
					break;
				case EQUIP:
					user.EquipCount += amount;
					break;
				case MATERIAL:
					user.Materials.TryGetValue(id, out have);
					user.Materials[id] = have + amount;
					break;
			}
			return Reward(type, id, type, id, amount, 0);
		}

		string BuyStorePage(Request request)
		{
			User user = Caller(request);
			JsonNode item = Row("shop_item", "id", request.Form["buy_item_id"]);
			JsonArray rewards = new JsonArray();
			if (Charge(user, (int)item["buy_type"][0], (int)item["buy_count"][0]))
			{
				for (int i = 0; i < item["cost_type_list"].AsArray().Count; i++)
					rewards.Add(Grant(user, (int)item["cost_type_list"][i], (int)item["cost_id_list"][i], (int)item["cost_amount_list"][i]));
				Count(user, "buy");
			}
			return new JsonObject { ["reward_list"] = rewards, ["userbase"] = UserBase(user) }.ToJsonString();
		}

		static bool Offered(JsonNode gacha)
		{
			DateTime now = DateTime.Now;
			return DateTime.Parse((string)gacha["start_date"]) <= now && now <= DateTime.Parse((string)gacha["end_date"]);
		}

		static readonly string[] RARITY_WEIGHTS = { "common", "uncommon", "rare", "legend", "ultimate_legend" };
		static readonly string[] RARITY_GROUPS = { "common_gid", "uncommon_gid", "rare_gid", "legend_gid", "ultimate_gid" };

		// Each rarity's weight and the rows of its group.
		List<KeyValuePair<int, List<JsonNode>>> Tiers(JsonNode gacha)
		{
			JsonArray groups = Table("gacha_group");
			List<KeyValuePair<int, List<JsonNode>>> tiers = new List<KeyValuePair<int, List<JsonNode>>>();
			for (int r = 0; r < RARITY_WEIGHTS.Length; r++)
			{
				List<JsonNode> rows = new List<JsonNode>();
				foreach (JsonNode row in groups)
					if ((int)row["gacha_id"] == (int)gacha[RARITY_GROUPS[r]])
						rows.Add(row);
				if ((int)gacha[RARITY_WEIGHTS[r]] > 0 && rows.Count > 0)
					tiers.Add(new KeyValuePair<int, List<JsonNode>>((int)gacha[RARITY_WEIGHTS[r]], rows));
			}
			return tiers;
		}

		static T Pick<T>(Random random, List<T> rows, Func<T, int> weight)
		{
			int total = 0;
			foreach (T row in rows)
				total += weight(row);
			int roll = random.Next(total);
			foreach (T row in rows)
			{
				roll -= weight(row);
				if (roll < 0)
					return row;
			}
			return rows[rows.Count - 1];
		}

		// One result: a rarity by its weight, then a content of its group by its rate. A ball the user has comes
		// back as material.
		JsonObject Draw(User user, JsonNode gacha)
		{
			List<JsonNode> rows = Pick(mRandom, Tiers(gacha), tier => tier.Key).Value;
			JsonNode content = Pick(mRandom, rows, row => (int)row["rate"]);
			int id = (int)content["content_id"];
			if ((int)gacha["cost_type"] == EQUIP)
			{
				user.EquipCount++;
				return Reward(EQUIP, id, EQUIP, id, 1, 0);
			}
			if (user.Balls.Exists(ball => ball.BallId == id))
			{
				int have;
				user.Materials.TryGetValue(ORICHALCUM, out have);
				user.Materials[ORICHALCUM] = have + 1;
				return Reward(MATERIAL, ORICHALCUM, BALL, id, 1, 0);
			}
			Ball got = new Ball { Key = ++mNextBallKey, BallId = id };
			user.Balls.Add(got);
			return Reward(BALL, id, BALL, id, 1, got.Key);
		}

		string GachaPage(Request request)
		{
			User user = Caller(request);
			JsonNode gacha = Row("get_gacha", "get_id", request.Form["get_id"]);
			JsonArray rewards = new JsonArray();
			int result = 1;
			if (!Offered(gacha))
				result = -702;
			else if (!Charge(user, (int)gacha["price_type"] == 1 ? GOLDEN_BALL : COIN, (int)gacha["buy_price"]))
				result = -703;
			else
			{
				for (int i = 0; i < (int)gacha["get_count"]; i++)
					rewards.Add(Draw(user, gacha));
				Count(user, "gacha");
			}
			return new JsonObject { ["result"] = result, ["reward_list"] = rewards, ["userbase"] = UserBase(user) }.ToJsonString();
		}

		// Each content's chance in percent: its rarity's share times its share of the group.
		string GetGachaInfoList(Request request)
		{
			Caller(request);
			JsonNode gacha = Row("get_gacha", "get_id", request.Form["get_id"]);
			if (!Offered(gacha))
				return new JsonObject { ["retcode"] = -702 }.ToJsonString();
			List<KeyValuePair<int, List<JsonNode>>> tiers = Tiers(gacha);
			int total = 0;
			foreach (KeyValuePair<int, List<JsonNode>> tier in tiers)
				total += tier.Key;
			JsonArray rates = new JsonArray();
			foreach (KeyValuePair<int, List<JsonNode>> tier in tiers)
			{
				int group = 0;
				foreach (JsonNode row in tier.Value)
					group += (int)row["rate"];
				foreach (JsonNode row in tier.Value)
					rates.Add(new JsonObject { ["content_id"] = (int)row["content_id"], ["percentage"] = 100.0 * tier.Key / total * (int)row["rate"] / group });
			}
			double legend = 100.0 * ((int)gacha["legend"] + (int)gacha["ultimate_legend"]) / total;
			return new JsonObject { ["retcode"] = 1, ["gachaRarityRate"] = new JsonObject { ["legend"] = legend }, ["disCharges"] = rates }.ToJsonString();
		}

		// Whether an achievement is cleared: its count (this week's for a weekly one) has reached its value.
		bool Cleared(User user, JsonNode achievement, string week)
		{
			string key = (string)achievement["condition"] + (week == null ? string.Empty : "@" + week);
			return Counter(user, key) >= (int)achievement["achievement_value"];
		}

		static string ClaimKey(JsonNode achievement, string week)
		{
			return (int)achievement["achievement_id"] + "/" + (week ?? "0");
		}

		// Base and weekly achievements; the rest of the table are stage missions.
		static bool IsAchievement(JsonNode achievement)
		{
			return (int)achievement["achievement_type"] == 1 || IsWeekly(achievement);
		}

		static bool IsWeekly(JsonNode achievement)
		{
			return (int)achievement["achievement_type"] == 3;
		}

		string GetDataAchievementPage(Request request)
		{
			User user = Caller(request);
			string week = Week();
			JsonArray clear = new JsonArray(), notClearWeek = new JsonArray(), clearWeek = new JsonArray();
			foreach (JsonNode achievement in Table("achivement_master"))
			{
				if (!IsAchievement(achievement))
					continue;
				int id = (int)achievement["achievement_id"];
				if (!IsWeekly(achievement))
				{
					if (Cleared(user, achievement, null))
						clear.Add(new JsonObject { ["id"] = id, ["is_reward_clear"] = user.Claimed.Contains(ClaimKey(achievement, null)) ? "y" : "n" });
				}
				else if (Cleared(user, achievement, week))
					clearWeek.Add(new JsonObject { ["id"] = id, ["week_id"] = int.Parse(week), ["is_reward_clear"] = user.Claimed.Contains(ClaimKey(achievement, week)) ? "y" : "n" });
				else
					notClearWeek.Add(new JsonObject { ["id"] = id, ["week_id"] = int.Parse(week) });
			}
			return new JsonObject { ["clear_achivement"] = clear, ["not_clear_week_achivement"] = notClearWeek, ["clear_week_achivement"] = clearWeek }.ToJsonString();
		}

		// A cleared achievement's reward, once; anything else gets nothing.
		string GetRewardAchievementPage(Request request)
		{
			User user = Caller(request);
			JsonNode achievement = Row("achivement_master", "achievement_id", request.Form["id"]);
			string week = IsWeekly(achievement) ? request.Form["week_id"] : null;
			JsonArray rewards = new JsonArray();
			if (week == null || week == Week())
				if (Cleared(user, achievement, week) && user.Claimed.Add(ClaimKey(achievement, week)))
					rewards.Add(Grant(user, (int)achievement["cost_type_list"][0], (int)achievement["cost_id_list"][0], (int)achievement["cost_amount_list"][0]));
			return new JsonObject { ["reward_list"] = rewards }.ToJsonString();
		}

		string GetTotalLobbyCallPage(Request request)
		{
			User user = Caller(request);
			string week = Week();
			int achievements = 0, weekly = 0;
			foreach (JsonNode achievement in Table("achivement_master"))
			{
				if (!IsAchievement(achievement))
					continue;
				string w = IsWeekly(achievement) ? week : null;
				if (Cleared(user, achievement, w) && !user.Claimed.Contains(ClaimKey(achievement, w)))
				{
					if (w == null)
						achievements++;
					else
						weekly++;
				}
			}
			return new JsonObject { ["achievement"] = achievements, ["week_achievement"] = weekly }.ToJsonString();
		}
	}
}
