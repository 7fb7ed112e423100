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
	public long last_charge_time;
	public int equip_count;
	public List<RUseItem> useitem_list = new List<RUseItem>();
}
