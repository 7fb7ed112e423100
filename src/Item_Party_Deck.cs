using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A party on the party-select screen: its places (the user's balls by key, 0 for none, and the helper's ball
/// last), each shown by the ball's name.
/// </summary>
public class Item_Party_Deck : MonoBehaviour
{
	[SerializeField]
	private Text[] _slotLabels;

	private ulong[] _uids;

	public static Item_Party_Deck Create_Quest_Item(int slotCount, Transform parent, Vector3 position, Vector3 scale)
	{
		GameObject obj = ResourceManager.Instance.Prefab_Create("prefab_ui_item_party_deck", false) as GameObject;
		Item_Party_Deck deck = obj.GetComponent<Item_Party_Deck>();
		deck._uids = new ulong[slotCount];
		Util.LinkTransform(parent, deck.transform);
		obj.transform.localScale = scale;
		obj.transform.localPosition = position;
		return deck;
	}

	public void In_Regist(int slot, ulong uid, bool isHelper)
	{
		_uids[slot] = uid;
		MonsterInfo info = UserDataManager.MonsterInfos.GetData(uid);
		_slotLabels[slot].text = info != null ? Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ball_name_locale, info.Ball_Data.ball_id) : string.Empty;
	}

	public void In_Regist(int slot, RBallInfo helper)
	{
		_uids[slot] = helper != null ? helper.ball_key : 0;
		_slotLabels[slot].text = helper != null ? Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ball_name_locale, helper.ball_id) : string.Empty;
	}

	/// <summary>
	/// A party can go once its leader's place holds a ball.
	/// </summary>
	public bool Check_Regist_Deck()
	{
		return _uids[0] != 0;
	}
}
