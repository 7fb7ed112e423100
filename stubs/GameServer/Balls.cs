// The server stand-in's ball box: a ball's upgrade (the materials and coin of its synthesis row), its skill upgrade
// and its sale (half the upgrade's coin; not a ball in a party), each answered with the user.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Game
	{
		const int BALL_DONE = 1, BALL_IN_PARTY = -707, BALL_UPGRADE_REFUSED = -708, SKILL_AT_MAX = -709;

		void RegisterBalls(Server server)
		{
			server.Handle("upgradeBallPage", request => BallReply(request, UpgradeBall));
			server.Handle("upgradeSkillPage", request => BallReply(request, UpgradeSkill));
			server.Handle("sellBallPage", request => BallReply(request, SellBall));
		}

		string BallReply(Request request, Func<User, Ball, int> act)
		{
			User user = Caller(request);
			Ball ball = user.Balls.Find(b => b.Key == ulong.Parse(request.Form["ball_key"]));
			return new JsonObject { ["retcode"] = act(user, ball), ["userbase"] = UserBase(user) }.ToJsonString();
		}

		int UpgradeBall(User user, Ball ball)
		{
			JsonNode cost = Row("synthesis_table", "ball_id", ball.BallId.ToString());
			bool enough = ball.Level < (int)Row("ball_master", "ball_id", ball.BallId.ToString())["max_level"] && user.Coin >= (int)cost["coin_price"];
			for (int i = 0; i < cost["cost_id_list"].AsArray().Count; i++)
			{
				int have;
				user.Materials.TryGetValue((int)cost["cost_id_list"][i], out have);
				enough &= (int)cost["cost_type_list"][i] == MATERIAL && have >= (int)cost["cost_amount_list"][i];
			}
			if (!enough)
				return BALL_UPGRADE_REFUSED;
			for (int i = 0; i < cost["cost_id_list"].AsArray().Count; i++)
				user.Materials[(int)cost["cost_id_list"][i]] -= (int)cost["cost_amount_list"][i];
			user.Coin -= (int)cost["coin_price"];
			ball.Level++;
			return BALL_DONE;
		}

		int UpgradeSkill(User user, Ball ball)
		{
			if (ball.SkillLevel >= int.Parse((string)Row("game_config", "config_type", "CONFIG_BALL")["max_skill_level"]))
				return SKILL_AT_MAX;
			ball.SkillLevel++;
			return BALL_DONE;
		}

		int SellBall(User user, Ball ball)
		{
			foreach (List<ulong> party in user.Parties)
				if (party.Contains(ball.Key))
					return BALL_IN_PARTY;
			user.Balls.Remove(ball);
			user.Coin += (int)Row("synthesis_table", "ball_id", ball.BallId.ToString())["coin_price"] / 2;
			return BALL_DONE;
		}
	}
}
