/*
 * Create_Item builds the row from its prefab and passes the ball and its rate to Set_Data, which
 * shows the ball's localized name and the rate as a percentage.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the drop rates: a ball and its chance.
/// </summary>
public class Item_Shop_Discharge : BaseItemFrame
{
	[SerializeField]
	private Text _nameLabel;
	[SerializeField]
	private Text _rateLabel;

	public override void Set_Data(object[] item_data)
	{
		static_ball_item ball = (static_ball_item)item_data[0];
		_nameLabel.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ball_name_locale, ball.ball_id);
		// The rate is taken as already in percent and shown with at most two decimals, so 12.5
		// gives 12.5% and 3.333 gives 3.33%.
		_rateLabel.text = string.Format("{0:0.##}%", item_data[1]);
	}

	public static Item_Shop_Discharge Create_Item(static_ball_item ball, float rate, Transform parent, Vector3 position, Vector3 scale)
	{
		GameObject obj = ResourceManager.Instance.Prefab_Create("prefab_ui_item_discharge", false) as GameObject;
		Item_Shop_Discharge item = obj.GetComponent<Item_Shop_Discharge>();
		item.Set_Data(new object[] { ball, rate });
		Util.LinkTransform(parent, item.transform);
		obj.transform.localScale = scale;
		obj.transform.localPosition = position;
		return item;
	}
}
