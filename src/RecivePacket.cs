using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

/// <summary>
/// Turns a server reply into the argument of its callback: the JSON reply read into the class named after the
/// packet (requestInformationPage gives informationData), handed on as the first element; gachaPage gives the
/// result code and the rewards, buyStorePage the rewards. A reply that carries the account (userbase) updates it
/// first.
/// </summary>
public class RecivePacket : SingletoneMonobehaviour<RecivePacket>
{
	private static readonly JsonSerializerOptions OPTIONS = new JsonSerializerOptions
	{
		IncludeFields = true,
		NumberHandling = JsonNumberHandling.AllowReadingFromString,
	};

	public void Server_CallBack(packet_info packet)
	{
		JsonNode reply = JsonNode.Parse(packet.recive_data);
		JsonNode userbase = reply is JsonObject ? reply["userbase"] : null;
		if (userbase != null)
			Singletone<UserDataManager>.Instance.Set_User_Data(userbase.Deserialize<UserBase>(OPTIONS));
		if (packet.recive == null)
			return;
		string name = packet.packetinfo.packet_name;
		switch (name)
		{
			case "gachaPage":
				packet.recive(new object[] { (int)reply["result"], Rewards(reply) });
				return;
			case "buyStorePage":
				packet.recive(new object[] { Rewards(reply) });
				return;
			case "requestInformationPage":
				name = "informationData";
				break;
		}
		Type type = typeof(RecivePacket).Assembly.GetType(name);
		packet.recive(new object[] { reply.Deserialize(type, OPTIONS) });
	}

	private static List<RReward> Rewards(JsonNode reply)
	{
		return reply["reward_list"].Deserialize<List<RReward>>(OPTIONS);
	}
}
