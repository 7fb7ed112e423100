/*
 * Lists the orb packs for sale by matching store products to the cash table, and runs a purchase
 * through Payment_Module. Create_List subscribes to the module's product-check and payment
 * callbacks and asks it for the product list. Selling_List_CallBack keys each matched payment by
 * cash_id and builds one item per key in ascending order. A tap stores Select_Cash_ID and opens a
 * yes/no popup, and Yes passes that id and its payment to RequestBilling. A finished payment shows
 * a success popup and requests the birthday data that the limit checks read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Shop_GoldenBall_List : Shop_Base
{
	#region Respons
	[SerializeField]
	private Transform list_parent;
	[SerializeField]
	private Shop_Menu ShopMenu;
	
	private int Select_GachaID;
	
	private bool BirthCheck;
	
	private int Select_Cash_ID;
	
	private getBirthDayPage BirthData;
	
	
	private bool TestCheck = true;
	#endregion

	#region FirstBannerData
	/// <summary>
	/// Payments keyed by cash_id. Payment_Start looks up Select_Cash_ID here, so only ids added by
	/// Selling_List_CallBack can be billed.
	/// </summary>
	private Dictionary<int, payment> goldenball_list = new Dictionary<int, payment>();
	#endregion
	
	
	#region Main_Func
	public override void Create_List()
	{
		BirthCheck = true;
		if(initialize)
			return;
		initialize = true;
		
		TestCheck = false;
        // This += pairs with the -= in Reset_Data. Removing a new delegate of the same method and
        // target removes the earlier one.
        SingletoneMonobehaviour<Payment_Module>.Instance.CheckPaymentsCallback += new System.Action<List<payment>>(Selling_List_CallBack);
        // Assignment replaces any handler set earlier, and Reset_Data sets it back to null.
        SingletoneMonobehaviour<Payment_Module>.Instance.PaymentCallback = new System.Action<int>(Payment_CallBack);
		if(!TestCheck)
		{
            SingletoneMonobehaviour<Payment_Module>.Instance.ExecuteCheckPayments();
		}
		else
			Selling_List_CallBack(null);
		// While the orb shop tutorial is unfinished, the home scene is switched to its cash object
		// and the tutorial boots.
		if (!SingletoneMonobehaviour<TutorialManager>.Instance.IsFinish(TutorialPhase.GB_SHOP))
        {
            SingletoneMonobehaviour<SceneControl>.Instance.SetHomeSceneState((int)HomeSceneActiveObjectManager.eObjectIndex.MENU_Cash);
          
			SingletoneMonobehaviour<TutorialManager>.Instance.BootTutorial();
        }
       
	}
	
	public override void Reset_Data()
	{
        SingletoneMonobehaviour<Payment_Module>.Instance.CheckPaymentsCallback -= new System.Action<List<payment>>(Selling_List_CallBack);
        SingletoneMonobehaviour<Payment_Module>.Instance.PaymentCallback = null;
		Util.RemoveChildren(list_parent);
		
		initialize = false;
	}

	public void Selling_List_CallBack(System.Collections.Generic.List<payment> list)
	{
		List<static_cash_item> Items = Singletone<DataTableManager>.Instance.cash_table_DataTable.List;
		if(!TestCheck)
		{
			// Clearing first stops a repeated product check from throwing in Add on cash_id keys
			// that already exist.
			goldenball_list.Clear();
			for(int i = 0; i < list.Count; i++)
			{
				for(int j = 0; j < Items.Count; j++)
				{
					// Products are matched on pid_aos. The first table row with that id wins, and
					// products with no matching row are dropped.
					if(list[i].productid == Items[j].pid_aos)
					{
						goldenball_list.Add(Items[j].cash_id, list[i]);
						break;
					}
				}
			}
			// Sorting puts the packs in cash_id order whatever order the store returned. Example:
			// matches for ids 3, 1 and 2 are built as 1, 2, 3.
			List<int> goldenball_dic_key = goldenball_list.Keys.ToList();
			goldenball_dic_key.Sort();
			foreach(int index in goldenball_dic_key)
			{
				static_cash_item data = Singletone<DataTableManager>.Instance.cash_table_DataTable.GetData(index);
				
				Item_Shop_Item item =  Item_Shop_Item.Create_Item(data, goldenball_list[index], list_parent, Vector3.zero , Vector3.one);
				item.Btn_BuyEvent = new BaseItemFrame.Item_Event(Btn_BuyEvent);
			}
		}
		else
		{
			payment data_t = new payment();
			
			for(int k = 0; k < Items.Count; k++)
			{
				Item_Shop_Item item =  Item_Shop_Item.Create_Item(Items[k], data_t, list_parent, Vector3.zero , Vector3.one);
				item.Btn_BuyEvent = new BaseItemFrame.Item_Event(Btn_BuyEvent);
				
			}
		}
	}
	#endregion
	
	#region Detail_Event
	public void Btn_BuyEvent(BaseItemFrame item_obj)
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound( SOUND_INDEX.se_icon_common_touch );
		
		// Get_ID is converted to int. For Payment_Start to find its payment, the id must be a key
		// in goldenball_list.
		Select_Cash_ID = System.Convert.ToInt32(((Item_Shop_Item)item_obj).Get_ID());
		
		static_cash_item data = Singletone<DataTableManager>.Instance.cash_table_DataTable.GetData(Select_Cash_ID);
		
		// Example: cash_quantity 100 and bonus_quantity 10 show as 110, a space, then the first
		// cash locale string.
		string item_msg = string.Format("{0} {1}",data.cash_quantity + data.bonus_quantity, Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.cash_locale, 1));
		string msg = string.Format(Util.Dial_Locale(LOCALE_INDEX.buy_item), item_msg);
		
		_popupId = SingletoneMonobehaviour<UIManager>.Instance.OpenYesNoPopUp(Util.Dial_Locale(LOCALE_INDEX.shop), msg, 
		                (e, obj) => Buy_Check_CallBack(e, obj));
	}
	
	public void Buy_Check_CallBack(int popupid, object obj)
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp( popupid);
		// Yes starts billing at once, and No only closes the popup.
		if((bool)obj)
		{
			Payment_Start();
		}
	}
	
	/// <summary>
	/// Shows this month's limit and charged amount from BirthData, then runs Check_Limit_Payment
	/// when the popup is confirmed. BirthData must have arrived before this runs.
	/// </summary>
	private void View_PaymentInfo(int type)
	{
		string msg = string.Format(Util.Dial_Locale(LOCALE_INDEX.month_limite_payment),BirthData.limit,BirthData.chargeMoneyThisMonth);
		SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(Util.Dial_Locale(LOCALE_INDEX.limite_payment), msg,
		                                                             	(e,obj) => PaymantInfo_CallBack(e ,obj));
	}
	
	private void PaymantInfo_CallBack(int popupid, object obj)
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp( popupid);
		
		Check_Limit_Payment();
	}
	
	private void Check_Limit_Payment()
	{
		// An equal amount counts as over the limit. With limit 5000 and 5000 charged, the
		// over-limit popup opens and billing does not start.
		if(BirthData.limit <= BirthData.chargeMoneyThisMonth)
		{
			//다음달에 가능
			SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(Util.Dial_Locale(LOCALE_INDEX.limite_payment), Util.Dial_Locale(LOCALE_INDEX.over_month_payment));
		}
		else
		{
			//결제 시작
			Payment_Start();
		}
	}
	
	private void Payment_Start()
	{
        SingletoneMonobehaviour<Payment_Module>.Instance.RequestBilling(Select_Cash_ID, goldenball_list[Select_Cash_ID]);
	}
	
	//실제 결제 진행
	private void Payment_CallBack(int golden_ball_count )
	{
		// Example: 30 orbs format as the orb label, a space, then 30 followed directly by the
		// amount label.
		string msg = string.Format("{0} {1}{2}", Util.Dial_Locale(LOCALE_INDEX.GoldenBall), golden_ball_count, Util.Dial_Locale(LOCALE_INDEX.amount));
		SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(string.Empty, string.Format(Util.Dial_Locale(LOCALE_INDEX.success_item),msg));
		// BirthData is requested again after each payment, and Check_BirthDay_CallBack stores the
		// reply.
		Get_BirthData();
	}
	//결재 내용 확인하기
	private void Check_Birth()
	{
		if(!UserDataManager.User_Regist_Birth)
		{
		}
		else
		{
			Get_BirthData();
		}
	}
	
	/// <summary>
	/// Id of an earlier popup that is closed along with the answered one when the age check is
	/// declined. -1 means none.
	/// </summary>
	private int mCheckAgePopupID = -1;
	
	private void Check_Age_CallBack(int popupid, object obj)
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp( popupid);
		if(!(bool)obj)
		{
			if(mCheckAgePopupID != -1)
			{
				SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(mCheckAgePopupID);
			}
			
			return;
		}
		
		// Yes opens two text-scroll popups in turn: ordinance name 7 with description 5, then name
		// 5 with description 7. Closing the second marks the birthday as registered, requests
		// BirthData and reports back to the tutorial.
		string title = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ordinance_name_locale, 7);
		string desc = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ordinance_desc_locale , 5);
		
		SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_text_scroll",new object[]{title, desc },(e ,obj1)=>
		                      {Check_Payment_1_CallBack(e, obj1);
		});
	}
	
	private void Check_Payment_1_CallBack(int popupid, object obj)
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp( popupid);
		
		string title = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ordinance_name_locale, 5);
		string desc = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ordinance_desc_locale , 7);
		
		SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_text_scroll",new object[]{title, desc },(e,obj1)=>
		                      {
			Check_Payment_2_CallBack(e,obj1);
		});
	}
	private void Check_Payment_2_CallBack(int popupid, object obj)
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp( popupid);
		
		UserDataManager.User_Regist_Birth = true;
		Get_BirthData();
		SingletoneMonobehaviour<TutorialManager>.Instance.FeedbackFromMenu();
	}
	
	private void Get_BirthData()
	{
		QPacket packet = new QPacket("getBirthDayPage",PACKET_TYPE.POST);
		packet.open_popup = false;
		SingletoneMonobehaviour<TestServer>.Instance.Send(packet, 
		                                                  (iObj) => Check_BirthDay_CallBack(iObj));
	}
	
	public void Check_BirthDay_CallBack(object[] obj)
	{
		BirthCheck = true;
		// as yields null when obj[0] is not a getBirthDayPage.
		BirthData = obj[0] as getBirthDayPage;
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
