using UnityEngine;

/// <summary>
/// The use items the user holds, a row each with its count; using a stamina item asks the server, which spends it
/// and adds its value to the stamina. The back key closes the screen.
/// </summary>
public class Pnl_ItemList : BaseUIFrame
{
	[SerializeField]
	private Transform _content;

	public override void Open(object param)
	{
		base.Open(param);
		Refresh();
	}

	private void Refresh()
	{
		Util.RemoveChildren(_content);
		int index = 0;
		foreach (TypeIdCount item in UserDataManager.UseItemInfos.GetItemList())
			Item_Using_Item.Create_Item(item, _content, new Vector3(0f, -100f * index++, 0f), Vector3.one).Btn_CallBack = OnUse;
	}

	private void OnUse(BaseItemFrame item)
	{
		int id = ((Item_Using_Item)item).Get_Id();
		static_item_item row = Singletone<DataTableManager>.Instance.useitem_table_DataTable.GetData(id);
		if (UserDataManager.UseItemInfos.GetData((int)COST_TYPE.USE_ITEM, id) <= 0 || row.item_type != static_item_item.ITEM_TYPE_STAMINA)
			return;
		QPacket packet = new QPacket("useItemPage", PACKET_TYPE.POST);
		packet.Params.Add("item_id", id.ToString());
		SingletoneMonobehaviour<TestServer>.Instance.Send(packet, delegate { Refresh(); });
	}

	public void OnClickCloseButton()
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_cancel);
		GameSceneController.Instance.CloseUi(this);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		InputManager.OnClickBackButtonEvent += OnClickCloseButton;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		InputManager.OnClickBackButtonEvent -= OnClickCloseButton;
	}
}
