using System.Collections.Generic;

/// <summary>
/// What the game knows of the player: settings, counts of new things, and results waiting to be shown.
/// </summary>
public class UserDataManager : Singletone<UserDataManager>
{
	public static GameConfig GameConfigData = new GameConfig();

	private Dictionary<NEWCOUNT_TYPE, int> _newCounts = new Dictionary<NEWCOUNT_TYPE, int>();
	private Dictionary<ACHIVEMENT_PAGE_TYPE, List<static_achievement_master_item>> _resultAchivements = new Dictionary<ACHIVEMENT_PAGE_TYPE, List<static_achievement_master_item>>();
	private bool _isTutorialDone;

	public bool IsTutorialDone()
	{
		return _isTutorialDone;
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
