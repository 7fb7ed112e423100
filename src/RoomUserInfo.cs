namespace GAME_PACKET_DATA
{
	/// <summary>
	/// A member of a co-op room: who it is and the balls they bring.
	/// </summary>
	public class RoomUserInfo
	{
		public class BallInfo
		{
			public int Id;
			public int Level;
		}

		public ulong UserIndex;
		public string NickName;
		public int Level;
		public BallInfo[] BallInfos = new BallInfo[0];
		public int TotalHp { get; set; }
	}
}
