/*
 * Account values as the server sends them; UserDataManager.Set_User_Data copies each into its
 * observable values and collections. The lists start empty rather than null.
 */
using System.Collections.Generic;

/// <summary>
/// The user's account as the server keeps it.
/// </summary>
public class UserBase
{
	public string uuid;
	public string nickname;
	public int level;
	public int exp;
	public int coin;
	public int golden_ball;
	public int gift_golden_ball;
	public int stamina;
	public int max_stamina;
	/// <summary>
	/// Unix seconds, turned into local time by Set_User_Data.
	/// </summary>
	public long last_charge_time;
	public int equip_count;
	public List<RUseItem> useitem_list = new List<RUseItem>();
	public List<RUseItem> material_list = new List<RUseItem>();
	public List<RBallInfo> ball_list = new List<RBallInfo>();
	public List<List<ulong>> party_list = new List<List<ulong>>();
	public int current_party = 1;
	public List<RFriendInfo> friend_list = new List<RFriendInfo>();
	public List<StageClearInfo> stage_clear_list = new List<StageClearInfo>();
}
