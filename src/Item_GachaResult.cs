using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of a draw's results: what was drawn, and what it came as when it came back as material.
/// </summary>
public class Item_GachaResult : BaseItemFrame
{
	[SerializeField]
	private Text _rewardLabel;

	public override void Set_Data(object[] item_data)
	{
		RReward reward = (RReward)item_data[0];
		string text = Util.TypeIdCountToLocale(new TypeIdCount(reward.base_type, reward.base_id, reward.amount));
		if (reward.type != reward.base_type)
			text += " > " + Util.TypeIdCountToLocale(new TypeIdCount(reward.type, reward.id, reward.amount));
		_rewardLabel.text = text;
	}

	public static Item_GachaResult Create_Item(RReward reward, Transform parent, Vector3 position, Vector3 scale)
	{
		GameObject obj = ResourceManager.Instance.Prefab_Create("prefab_ui_item_gacha_result", false) as GameObject;
		Item_GachaResult item = obj.GetComponent<Item_GachaResult>();
		item.Set_Data(new object[] { reward });
		Util.LinkTransform(parent, item.transform);
		obj.transform.localScale = scale;
		obj.transform.localPosition = position;
		return item;
	}
}
