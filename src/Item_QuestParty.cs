/*
 * Each setter fills its label with the localized name of the ball's active skill through
 * SkillName, or clears the label when there is no ball.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The skills a party brings: its leader's and its helper's.
/// </summary>
public class Item_QuestParty : MonoBehaviour
{
	[SerializeField]
	private Text _leaderSkillLabel;
	[SerializeField]
	private Text _helperSkillLabel;

	public void SetLeaderSkill(ulong uid)
	{
		// The leader is looked up among the user's own balls by key; an unknown key leaves the
		// label empty.
		MonsterInfo info = UserDataManager.MonsterInfos.GetData(uid);
		_leaderSkillLabel.text = info != null ? SkillName(info.Ball_Data.active_skill_id) : string.Empty;
	}

	public void SetHelperSkill(RBallInfo helper)
	{
		static_ball_item ball = helper != null ? Singletone<DataTableManager>.Instance.ball_master_DataTable.GetData(helper.ball_id) : null;
		_helperSkillLabel.text = ball != null ? SkillName(ball.active_skill_id) : string.Empty;
	}

	private static string SkillName(int skillId)
	{
		return Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.active_skill_name_locale, skillId);
	}
}
