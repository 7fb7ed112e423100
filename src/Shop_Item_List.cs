/*
 * Lists the shop's items and buys one through the server. Create_List builds one item for each
 * shop row whose item_shop_type is not 0, once until Reset_Data clears the flag. A tap checks the
 * price and opens a yes/no popup describing the first cost entry. Yes posts buyStorePage with the
 * selected id, and the reply's first reward fills the success popup.
 */
using UnityEngine;
using System.Collections.Generic;



public class Shop_Item_List : Shop_Base
{
	#region Respons
	[SerializeField]
	private Transform list_parent;
	
	
	/// <summary>
	/// Set on each tap and read when the confirm answer arrives, so it holds the item tapped last.
	/// </summary>
	private int Select_ItemID;
	#endregion
	
	#region FirstBannerData
	#endregion
	
	#region Main_Func
	public override void Create_List()
	{
		if(initialize)
			return;
		initialize = true;
		
		List<static_shop_item_item> Items = Singletone<DataTableManager>.Instance.shop_item_DataTable.List;
		
		
		for(int i=0;i< Items.Count;++i)
		{
			// Rows with item_shop_type 0 are not listed.
			if( Items[i].item_shop_type == 0 )
				continue;
			
			Item_Shop_Item item = Item_Shop_Item.Create_Item(Items[i], list_parent, Vector3.zero , Vector3.one);
			item.Btn_BuyEvent = new BaseItemFrame.Item_Event(Btn_BuyEvent);
		}
	}
	
	public override void Reset_Data()
	{
		Util.RemoveChildren(list_parent);
		initialize = false;
	}
	#endregion
	
	#region Detail_Event
	public void Btn_BuyEvent(BaseItemFrame item_obj)
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound( SOUND_INDEX.se_icon_common_touch );
		Select_ItemID = System.Convert.ToInt32(((Item_Shop_Item)item_obj).Get_ID());
		
		static_shop_item_item item_data  = Singletone<DataTableManager>.Instance.shop_item_DataTable.GetData(Select_ItemID);
		
		// Only the first buy entry is checked: coins or orbs, and any other type ends the
		// purchase with no popup.
		if(item_data.buy_type[0] == (int)COST_TYPE.COIN)
		{
			// coin
			if(!Util.Cost_Check(COST_TYPE.COIN, item_data.buy_count[0])) return;
		}
		else if(item_data.buy_type[0] == (int)COST_TYPE.GOLDEN_BALL)
		{
			//golden ball
			if(!Util.Cost_Check(COST_TYPE.GOLDEN_BALL, item_data.buy_count[0])) return;
		}
		else
		{
			return;
		}
		
		// The popup text comes from the first cost_type, cost_id and cost_amount entries, which
		// are separate fields from the buy_type and buy_count pair checked above.
		string needItemInfo = Util.TypeIdCountToLocale(new TypeIdCount(item_data.cost_type_list[0], item_data.cost_id_list[0], item_data.cost_amount_list[0]));
		
		string msg = string.Format(Util.Dial_Locale(LOCALE_INDEX.buy_item), needItemInfo);
		_popupId = SingletoneMonobehaviour<UIManager>.Instance.OpenYesNoPopUp(Util.Dial_Locale(LOCALE_INDEX.shop),msg,
		                                                      (e, obj) => ConfirmPopup_CallBack(e, obj));
	}
	
	private void ConfirmPopup_CallBack(int popupId, object obj)
	{
		// The popup is closed either way, and only Yes sends the request.
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp( popupId);
		
		if(!(bool)obj) return;
		
		
		QPacket Packet = new QPacket("buyStorePage", PACKET_TYPE.POST);
		Packet.Params.Add("buy_item_id", Select_ItemID.ToString());
		
		SingletoneMonobehaviour<TestServer>.Instance.Send(Packet,
		                                                  (obj2) =>	Buy_Shopitem(obj2));
	}
	
	private void Buy_Shopitem(object[] obj)
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound( SOUND_INDEX.se_item_buy );
		// obj[0] must be the reward list. Only its first reward is described, looked up by id in
		// the use-item table.
		List<RReward> rewardList = (List<RReward>)obj[0];
		
		static_item_item item_data = Singletone<DataTableManager>.Instance.useitem_table_DataTable.GetData(rewardList[0].id);
		string[] Values = Util.UseItem_Desc_Locale(item_data);
		
		SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(Util.Dial_Locale(LOCALE_INDEX.shop),
		                                                             string.Format(Util.Dial_Locale(LOCALE_INDEX.success_item), Values[0]));
	}

	private int _popupId = -1;
	
	private void Update()
	{
		// Escape closes the confirm popup only after the tutorial is done and while UIManager
		// still lists that popup id.
		if(OnBackButton() && Singletone<UserDataManager>.Instance.IsTutorialDone() && SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupID(_popupId)) 
		{
			SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(_popupId);
		}
		
		
	}
	private bool OnBackButton()
	{ 
		
		if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor )
		{
			return Input.GetKeyDown(KeyCode.Escape);
		}
		else return false;
	}
	#endregion
}
