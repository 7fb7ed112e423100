using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the game knows of the player: the session, the account's values (each tells its listeners when it
/// changes), settings, counts of new things, and results waiting to be shown.
/// </summary>
public class UserDataManager : Singletone<UserDataManager>
{
	private const string TUTORIAL_DONE_KEY = "TutorialDone";

	public static GameConfig GameConfigData = new GameConfig();

	public static string UUID = string.Empty;
	public static string nativeSessionId = string.Empty;
	public static string sharedSecurityKey = string.Empty;
	public static string NativeTagName = string.Empty;
	public static ulong UserIndex;

	public static ObservableValue<string> Name = new ObservableValue<string>(string.Empty);
	public static ObservableValue<int> Level = new ObservableValue<int>(0);
	public static ObservableValue<int> Exp = new ObservableValue<int>(0);
	public static ObservableValue<int> Coin = new ObservableValue<int>(0);
	public static ObservableValue<int> GoldenBall = new ObservableValue<int>(0);
	public static ObservableValue<int> GiftGoldenBall = new ObservableValue<int>(0);
	public static ObservableValue<int> Stemina = new ObservableValue<int>(0);
	public static ObservableValue<int> MaxStemina = new ObservableValue<int>(0);
	public static ObservableValue<DateTime> LastChargeTime = new ObservableValue<DateTime>(DateTime.MinValue);
	public static ObservableValue<string> LeftChargeTime = new ObservableValue<string>(string.Empty);
	public static UseItemInfos UseItemInfos = new UseItemInfos();
	public static int Shop_Index;
	public static int EquipCount;
	public static MonsterInfos MonsterInfos = new MonsterInfos();
	public static MaterialInfos MaterialInfos = new MaterialInfos();
	public static PartyData PartyData = new PartyData();
	public static FriendInfos FriendInfos = new FriendInfos();
	public static Dictionary<int, StageClearInfo> stage_clearinfo = new Dictionary<int, StageClearInfo>();
	public static ObservableValue<int> FieldLevelID = new ObservableValue<int>(0);
	public static ObservableValue<string> GameKey = new ObservableValue<string>(string.Empty);
	public static ObservableValue<int> IngameBallSlot = new ObservableValue<int>(1);
	public static bool User_Regist_Birth;

	private List<RReward> _gachaInfo;

	private Dictionary<NEWCOUNT_TYPE, int> _newCounts = new Dictionary<NEWCOUNT_TYPE, int>();
	private Dictionary<ACHIVEMENT_PAGE_TYPE, List<static_achievement_master_item>> _resultAchivements = new Dictionary<ACHIVEMENT_PAGE_TYPE, List<static_achievement_master_item>>();

	public void Set_User_Data(UserBase userbase)
	{
		UUID = userbase.uuid;
		Name.Value = userbase.nickname ?? string.Empty;
		Level.Value = userbase.level;
		Exp.Value = userbase.exp;
		Coin.Value = userbase.coin;
		GoldenBall.Value = userbase.golden_ball;
		GiftGoldenBall.Value = userbase.gift_golden_ball;
		MaxStemina.Value = userbase.max_stamina;
		Stemina.Value = userbase.stamina;
		LastChargeTime.Value = DateTimeOffset.FromUnixTimeSeconds(userbase.last_charge_time).LocalDateTime;
		EquipCount = userbase.equip_count;
		UseItemInfos.Clear();
		UseItemInfos.Add(userbase.useitem_list);
		List<TypeIdCount> materials = new List<TypeIdCount>();
		foreach (RUseItem material in userbase.material_list)
			materials.Add(new TypeIdCount((int)COST_TYPE.MATERIAL, material.item_id, material.amount));
		MaterialInfos.Set(materials);
		MonsterInfos.Set(userbase.ball_list);
		PartyData.Set(userbase.party_list, userbase.current_party);
		FriendInfos.List.Clear();
		foreach (RFriendInfo friend in userbase.friend_list)
		{
			FriendInfo info = new FriendInfo();
			info.UId = friend.uid;
			info.UserName = friend.name;
			info.UserLevel.Value = friend.level;
			info.LeaderCharacter = new MonsterInfo(Singletone<DataTableManager>.Instance.ball_master_DataTable.GetData(friend.leader.ball_id), friend.leader.level);
			FriendInfos.List.Add(info);
		}
		stage_clearinfo.Clear();
		foreach (StageClearInfo clear in userbase.stage_clear_list)
			stage_clearinfo[clear.stage_id] = clear;
	}

	/// <summary>
	/// Whether a zone is open at a difficulty: the first zone is; another opens once the zone before it is
	/// cleared at that difficulty (its last stage); a harder difficulty also needs the one below cleared.
	/// </summary>
	public bool Check_Last_Zone_Clear(int zoneId, int difficulty)
	{
		stage_master stages = Singletone<DataTableManager>.Instance.stage_master_DataTable;
		if (difficulty > 1 && !IsZoneCleared(zoneId, difficulty - 1))
			return false;
		int previous = stages.GetPreviousZone(zoneId);
		return previous == 0 || IsZoneCleared(previous, difficulty);
	}

	private bool IsZoneCleared(int zoneId, int difficulty)
	{
		Dictionary<int, static_stage_item> stages = Singletone<DataTableManager>.Instance.stage_master_DataTable.GetStages(zoneId, difficulty);
		if (stages == null)
			return false;
		foreach (static_stage_item stage in stages.Values)
			if (!stage_clearinfo.ContainsKey(stage.stage_id))
				return false;
		return true;
	}

	/// <summary>
	/// Whether a stage can be played: the first of its zone at its difficulty can, any other once the one before
	/// it is cleared.
	/// </summary>
	public bool Check_Last_Stage_Clear(int stageId, int difficulty)
	{
		static_stage_item stage = Singletone<DataTableManager>.Instance.stage_master_DataTable.GetData(stageId);
		int previous = 0;
		foreach (static_stage_item other in Singletone<DataTableManager>.Instance.stage_master_DataTable.GetStages(stage.zone_id, difficulty).Values)
		{
			if (other.stage_id == stageId)
				break;
			previous = other.stage_id;
		}
		return previous == 0 || stage_clearinfo.ContainsKey(previous);
	}

	/// <summary>
	/// Adds a reward the server granted to what the user has.
	/// </summary>
	public void Get_Reward(RReward reward)
	{
		switch ((COST_TYPE)reward.type)
		{
			case COST_TYPE.COIN:
				Coin.Value += reward.amount;
				break;
			case COST_TYPE.GOLDEN_BALL:
				GiftGoldenBall.Value += reward.amount;
				break;
			case COST_TYPE.USE_ITEM:
				UseItemInfos.Add(new TypeIdCount(reward.type, reward.id, UseItemInfos.GetData(reward.type, reward.id) + reward.amount));
				break;
			case COST_TYPE.EQUIP:
				EquipCount += reward.amount;
				break;
		}
	}

	public void Set_NewCount(getTotalLobbyCallPage counts)
	{
		Set_NewCount(NEWCOUNT_TYPE.ACHIEVEMENT, counts.achievement);
		Set_NewCount(NEWCOUNT_TYPE.WEEKACHIEVEMENT, counts.week_achievement);
	}

	/// <summary>
	/// Tells every listener of the account's values their current value.
	/// </summary>
	public void Refresh()
	{
		Name.Notify();
		Level.Notify();
		Exp.Notify();
		Coin.Notify();
		GoldenBall.Notify();
		GiftGoldenBall.Notify();
		MaxStemina.Notify();
		Stemina.Notify();
		LeftChargeTime.Notify();
	}

	/// <summary>
	/// How far the experience has come from this level's start to the next level's, from 0 to 1.
	/// </summary>
	public float Next_ExpBar_Vale()
	{
		user_exp_table table = Singletone<DataTableManager>.Instance.user_exp_table_DataTable;
		static_user_exp_item current = table.GetData(Level.Value);
		static_user_exp_item next = table.GetData(Level.Value + 1);
		if (current == null || next == null || next.exp <= current.exp)
			return 1f;
		return Mathf.Clamp01((float)(Exp.Value - current.exp) / (next.exp - current.exp));
	}

	/// <summary>
	/// The rewards of the last draw, to be shown when the shop opens.
	/// </summary>
	public List<RReward> Get_Gacha_Info()
	{
		return _gachaInfo;
	}

	public void Set_Gacha_Info(List<RReward> rewards)
	{
		_gachaInfo = rewards;
	}

	public void Set_NativeTagName(string nativeTagName)
	{
		NativeTagName = nativeTagName;
	}

	/// <summary>
	/// Kept on the device, so the title knows it before the login.
	/// </summary>
	public bool IsTutorialDone()
	{
		return PlayerPrefs.GetInt(TUTORIAL_DONE_KEY, 0) == 1;
	}

	public void Set_TutorialDone()
	{
		PlayerPrefs.SetInt(TUTORIAL_DONE_KEY, 1);
		PlayerPrefs.Save();
	}

	public int Get_NewCount(NEWCOUNT_TYPE type)
	{
		int count;
		return _newCounts.TryGetValue(type, out count) ? count : 0;
	}

	public void Set_NewCount(NEWCOUNT_TYPE type, int count)
	{
		_newCounts[type] = count;
	}

	public List<static_achievement_master_item> Get_Result_AchivementList(ACHIVEMENT_PAGE_TYPE type)
	{
		if (!_resultAchivements.ContainsKey(type))
			_resultAchivements[type] = new List<static_achievement_master_item>();
		return _resultAchivements[type];
	}

	public void Remove_Result_Achivement(ACHIVEMENT_PAGE_TYPE type, int achievement_id)
	{
		Get_Result_AchivementList(type).RemoveAll(item => item.achievement_id == achievement_id);
	}
}
