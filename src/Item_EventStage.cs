/*
 * Create_Item builds the row from its prefab, passes the stage to Set_Data in a one-slot array,
 * then parents, scales and places it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the event quests: the event stage's name.
/// </summary>
public class Item_EventStage : BaseItemFrame
{
	[SerializeField]
	private Text _nameLabel;

	public override void Set_Data(object[] item_data)
	{
		// The name is looked up in the stage-name locale by stage id; slot 0 must hold a
		// static_stage_item or the cast throws.
		_nameLabel.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.stage_name_locale, ((static_stage_item)item_data[0]).stage_id);
	}

	public static Item_EventStage Create_Item(static_stage_item stage, Transform parent, Vector3 position, Vector3 scale)
	{
		GameObject obj = ResourceManager.Instance.Prefab_Create("prefab_ui_item_event_stage", false) as GameObject;
		Item_EventStage item = obj.GetComponent<Item_EventStage>();
		item.Set_Data(new object[] { stage });
		Util.LinkTransform(parent, item.transform);
		obj.transform.localScale = scale;
		obj.transform.localPosition = position;
		return item;
	}
}
