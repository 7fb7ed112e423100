/*
 * Create_Item builds the row from its prefab and passes the notice entry to Set_Data, which copies
 * its creation time, title and body into the labels.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the notice list: the notice's date, title and text.
/// </summary>
public class Item_Notice : BaseItemFrame
{
	[SerializeField]
	private Text _dateLabel;
	[SerializeField]
	private Text _titleLabel;
	[SerializeField]
	private Text _bodyLabel;

	public override void Set_Data(object[] item_data)
	{
		entry notice = (entry)item_data[0];
		// The time uses a 24-hour clock, so a quarter past two in the afternoon appears as 14:15.
		_dateLabel.text = notice.createAt.ToString("yyyy/MM/dd HH:mm");
		_titleLabel.text = notice.title;
		_bodyLabel.text = notice.body;
	}

	public static Item_Notice Create_Item(entry notice, Transform parent, Vector3 position, Vector3 scale)
	{
		GameObject obj = ResourceManager.Instance.Prefab_Create("prefab_ui_item_notice", false) as GameObject;
		Item_Notice item = obj.GetComponent<Item_Notice>();
		item.Set_Data(new object[] { notice });
		Util.LinkTransform(parent, item.transform);
		obj.transform.localScale = scale;
		obj.transform.localPosition = position;
		return item;
	}
}
