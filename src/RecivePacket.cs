using System;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Turns a server reply into the argument of its callback: the JSON reply read into the class named after the
/// packet (requestInformationPage gives informationData), handed on as the first element.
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
		if (packet.recive == null)
			return;
		string name = packet.packetinfo.packet_name;
		if (name == "requestInformationPage")
			name = "informationData";
		Type type = typeof(RecivePacket).Assembly.GetType(name);
		object reply = JsonSerializer.Deserialize(packet.recive_data, type, OPTIONS);
		packet.recive(new object[] { reply });
	}
}
