using System;
using System.Collections.Generic;

/// <summary>
/// Reply of gameStartPage: the retcode (-704: too little stamina), the play's key, the stamina left after paying for the stage, and what the stage drops.
/// </summary>
public class gameStartPage
{
	public int retcode;
	public int fieldlevel_id;
	public int retAction_force;
	public DateTime retLast_charge_time;
	public string gamekey;
	public List<RReward> drop_item_list = new List<RReward>();
}
