/*
 * Create_Item builds the row from its prefab and hands the RAdventure to Set_Data, which splits
 * the zone id into a label and a name and formats the duration.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the exploration list: where it goes and how long it takes.
/// </summary>
public class Item_ExploreList : BaseItemFrame
{
	[SerializeField]
	private Text _zoneLabel;
	[SerializeField]
	private Text _timeLabel;

	public override void Set_Data(object[] item_data)
	{
		RAdventure adventure = (RAdventure)item_data[0];
		string label = string.Empty;
		string name = string.Empty;
		// Only the name part of the split zone is shown; the label is discarded.
		Util.SplitZoneName(adventure.zone_id, ref label, ref name);
		_zoneLabel.text = name;
		// Minutes become hours and zero-padded minutes: 135 gives 2:15, and 59 gives 0:59.
		_timeLabel.text = string.Format("{0}:{1:00}", adventure.minutes / 60, adventure.minutes % 60);
	}

	public static Item_ExploreList Create_Item(RAdventure adventure, Transform parent, Vector3 position, Vector3 scale)
	{
		GameObject obj = ResourceManager.Instance.Prefab_Create("prefab_ui_item_explore", false) as GameObject;
		Item_ExploreList item = obj.GetComponent<Item_ExploreList>();
		item.Set_Data(new object[] { adventure });
		Util.LinkTransform(parent, item.transform);
		obj.transform.localScale = scale;
		obj.transform.localPosition = position;
		return item;
	}
}
