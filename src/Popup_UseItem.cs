using System;
using UnityEngine;

/// <summary>
/// The use items during play: each one the user holds with its count; using one spends it and, for a potion
/// (ITEM_TYPE_HEAL), heals the ball in play by the item's value.
/// </summary>
public class Popup_UseItem : BasePopUpFrame
{
	[SerializeField]
	private Transform _content;

	public override void Open(int popupId, Action<int, object> onselectEvent)
	{
		base.Open(popupId, onselectEvent);
		Refresh();
	}

	private void Refresh()
	{
		foreach (Transform item in _content)
			Destroy(item.gameObject);
		int index = 0;
		foreach (TypeIdCount item in UserDataManager.UseItemInfos.GetItemList())
			if (item.Count > 0)
				Item_Using_Item.Create_Item(item, _content, new Vector3(0f, -100f * index++, 0f), Vector3.one).Btn_CallBack = OnUse;
	}

	private void OnUse(BaseItemFrame item)
	{
		int id = ((Item_Using_Item)item).Get_Id();
		int count = UserDataManager.UseItemInfos.GetData((int)COST_TYPE.USE_ITEM, id);
		static_item_item row = Singletone<DataTableManager>.Instance.useitem_table_DataTable.GetData(id);
		if (count <= 0 || row.item_type != static_item_item.ITEM_TYPE_HEAL)
			return;
		UserDataManager.UseItemInfos.Add(new TypeIdCount((int)COST_TYPE.USE_ITEM, id, count - 1));
		InGameManager.Instance.BallControllers[InGameManager.Instance.CurrentBallIndex].Ball.Heal(row.value);
		Refresh();
	}

	public void OnClickCloseButton()
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(PopupId);
	}
}
