/*
 * Create_Item builds a row from its prefab and fills it through Set_Data, which reads the state,
 * week id and master entry from a three-slot array. The claim button calls the parent
 * Achivement_Main's GetReward, and OnFinishReward sets the row to claimed and disables the button.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the achievements screen. Its state is 0 while not cleared, 1 when cleared and not claimed, 2 once
/// claimed; only a cleared one's claim button asks the screen for its reward.
/// </summary>
public class Item_Achivement : BaseItemFrame
{
	[SerializeField]
	private Text _descLabel;
	[SerializeField]
	private Text _rewardLabel;
	[SerializeField]
	private Button _claimButton;

	private int _state;
	private int _weekId;
	private static_achievement_master_item _achivement;

	public override void Set_Data(object[] item_data)
	{
		// The slot order (state, week id, master entry) must match what Create_Item packs, or the
		// casts throw.
		_state = (int)item_data[0];
		_weekId = (int)item_data[1];
		_achivement = (static_achievement_master_item)item_data[2];
		// The localized text is a format string whose {0} takes the achievement's target value.
		_descLabel.text = string.Format(Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.achivement_locale, _achivement.achievement_list_id), _achivement.achievement_value);
		// Only the first cost entry is shown, so a reward with several entries displays just its
		// first.
		_rewardLabel.text = Util.TypeIdCountToLocale(new TypeIdCount(_achivement.cost_type_list[0], _achivement.cost_id_list[0], _achivement.cost_amount_list[0]));
		_claimButton.interactable = _state == 1;
	}

	public static_achievement_master_item GetAchivement()
	{
		return _achivement;
	}

	public int GetWeekID()
	{
		return _weekId;
	}

	public void OnClickClaimButton()
	{
		if (_state != 1)
			return;
		// The screen is found up the hierarchy; without an Achivement_Main above the row, this
		// throws.
		GetComponentInParent<Achivement_Main>().GetReward(this);
	}

	public void OnFinishReward()
	{
		_state = 2;
		_claimButton.interactable = false;
	}

	public static Item_Achivement Create_Item(int state, int week_id, static_achievement_master_item achivement, Transform parent, Vector3 position)
	{
		GameObject obj = ResourceManager.Instance.Prefab_Create("prefab_ui_item_achivement", false) as GameObject;
		Item_Achivement item = obj.GetComponent<Item_Achivement>();
		item.Set_Data(new object[] { state, week_id, achivement });
		Util.LinkTransform(parent, item.transform);
		obj.transform.localPosition = position;
		return item;
	}
}
