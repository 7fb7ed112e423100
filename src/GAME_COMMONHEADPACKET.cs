namespace GAME_PACKET_DATA
{
	/// <summary>
	/// The co-op room's notices, each a packet from a member.
	/// </summary>
	public class GAME_COMMONHEADPACKET
	{
		public class PACKET_BASE
		{
			public ulong UserIndex;
		}
	}

	/// <summary>
	/// A member used a skill and did this much damage with it.
	/// </summary>
	public class GAME_PACKET_NT_SKILL : GAME_COMMONHEADPACKET.PACKET_BASE
	{
		public int SkillId;
		public int TotalDamage;
	}

	/// <summary>
	/// A member's balls were hurt; their HP left.
	/// </summary>
	public class GAME_PACKET_NT_DAMAGE : GAME_COMMONHEADPACKET.PACKET_BASE
	{
		public int TotalBallHp;
	}

	/// <summary>
	/// A member attacked and did this much damage.
	/// </summary>
	public class GAME_PACKET_NT_ATTACK : GAME_COMMONHEADPACKET.PACKET_BASE
	{
		public int TotalDamage;
	}
}
