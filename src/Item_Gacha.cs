using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A gacha of the shop with its draws (a 1-draw and an 11-draw): a draw button hands its id to Action_Gacha,
/// and the rates button shows what the gacha can give.
/// </summary>
public class Item_Gacha : BaseItemFrame
{
	[SerializeField]
	private Text[] _drawLabels;
	[SerializeField]
	private GameObject _rateButton;

	public Action<int> Action_Gacha;

	private List<int> _ids;

	public override void Set_Data(object[] item_data)
	{
		_ids = (List<int>)item_data[0];
		// The drop rates name balls, so only a ball gacha offers them.
		_rateButton.SetActive(Singletone<DataTableManager>.Instance.get_gacha_DataTable.GetData(_ids[0]).gacha_type == 1);
		for (int i = 0; i < _drawLabels.Length; i++)
		{
			_drawLabels[i].gameObject.SetActive(i < _ids.Count);
			if (i < _ids.Count)
			{
				static_gacha_item gacha = Singletone<DataTableManager>.Instance.get_gacha_DataTable.GetData(_ids[i]);
				_drawLabels[i].text = string.Format("x{0} : {1}", gacha.get_count, Util.TypeIdCountToLocale(new TypeIdCount(gacha.price_type == 1 ? (int)COST_TYPE.GOLDEN_BALL : (int)COST_TYPE.COIN, 0, gacha.buy_price)));
			}
		}
	}

	/// <summary>
	/// index 0 is the 1-draw, 1 the 11-draw.
	/// </summary>
	public void OnClickDrawButton(int index)
	{
		if (Action_Gacha != null && index < _ids.Count)
			Action_Gacha(_ids[index]);
	}

	public void OnClickRateButton()
	{
		if (!_rateButton.activeSelf)
			return;
		SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_discharge", new object[] { _ids[0] }, OnCloseRates);
	}

	private void OnCloseRates(int popupId, object value)
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupId);
	}

	public static Item_Gacha Create_Item(List<int> ids, Transform parent, Vector3 position, Vector3 scale)
	{
		GameObject obj = ResourceManager.Instance.Prefab_Create("prefab_ui_item_gacha", false) as GameObject;
		Item_Gacha item = obj.GetComponent<Item_Gacha>();
		item.Set_Data(new object[] { ids });
		Util.LinkTransform(parent, item.transform);
		obj.transform.localScale = scale;
		obj.transform.localPosition = position;
		return item;
	}
}
