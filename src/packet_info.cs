using System;

/// <summary>
/// A packet on its way: what was sent, who gets the reply, and the reply's text once it came.
/// </summary>
public class packet_info
{
	public QPacket packetinfo;
	public Action<object[]> recive;
	public bool socketError;
	public string recive_data;
}
