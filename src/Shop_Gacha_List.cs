/*
 * Builds the gacha shop lists from the gacha table and takes a purchase from tap to movie.
 * Create_List pairs each 1-draw row with its 11-draw row and keeps the groups whose first id
 * passes Check_EventGacha. It places each kept group under the monster or the equip parent
 * according to gacha_type. A tap records Select_GachaID and opens a yes/no popup, and Yes checks
 * the price and posts the request. The reply stores the rewards in UserDataManager and plays the
 * start movie. Select_GachaID is shared by these steps, so each later step reads the row chosen by
 * the most recent tap.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shop_Gacha_List : Shop_Base
{
	private enum GachaType
	{
		NONE = 0,
		MONSTER_SPIN,
		EQUIP_SPIN,
	}
	
	/// <summary>
	/// Index into the error locale table for the message shown on a -702 reply.
	/// </summary>
	private const int LOCALE_OUT_OF_TERM_LABEL = 3;
	private const string LOCALE_CLOSE_LABEL = "lb_Close";

	#region Respons
	[SerializeField]
	private Transform Gacha_parent;
	[SerializeField]
	private Transform	Equip_Gacha_parent;
	/// <summary>
	/// Id of the gacha row tapped last. The confirm callback and the server reply each look it up
	/// again instead of carrying it along.
	/// </summary>
	private int Select_GachaID;
	/// <summary>
	/// Id of the open confirm popup, -1 until one is opened. Update closes it on Escape.
	/// </summary>
	private int _popupId = -1;
	#endregion

	#region Main_Func
	public override void Create_List()
	{
		// Repeated tab switches reuse the list already built. Reset_Data clears the flag.
		if(initialize)
			return;
		initialize = true;
		//열린 가챠를 만든다.
		List<static_gacha_item> Gachas = Singletone<DataTableManager>.Instance.get_gacha_DataTable.List;
		// Groups table rows into entries: a row with get_count 1 opens a new group under the current key,
		// and the next row with get_count 11 joins it and advances the key. Table order must
		// therefore be 1 then 11 for each pair; an 11 without a preceding 1 throws on the missing
		// key.
		Dictionary<int, List<int>> OpenList = new Dictionary<int, List<int>>();
		int groupIndex =0;
		foreach(static_gacha_item data in Gachas)
		{
			if(data.get_count == 1)
			{
				OpenList.Add(groupIndex, new List<int>());
				OpenList[groupIndex].Add(data.get_id);
			}
			if(data.get_count == 11)
			{
				OpenList[groupIndex].Add(data.get_id);
				groupIndex++;
			}
		}
		
		// The keys run from 0 to Count-1 because groupIndex only counts up, so indexing by i finds
		// every group.
		for(int i = 0; i< OpenList.Count; i++)
		{
			Item_Gacha item = null;
			// A group whose first row fails Check_EventGacha is skipped. gacha_type 1 goes under
			// Gacha_parent, 2 under Equip_Gacha_parent, and any other type creates nothing.
			if(!Singletone<DataTableManager>.Instance.get_gacha_DataTable.Check_EventGacha(OpenList[i][0]))
				continue;
			if(Singletone<DataTableManager>.Instance.get_gacha_DataTable.GetData(OpenList[i][0]).gacha_type == 1)
				item = Item_Gacha.Create_Item(OpenList[i],Gacha_parent, Vector3.zero, Vector3.one);
			
			if(Singletone<DataTableManager>.Instance.get_gacha_DataTable.GetData(OpenList[i][0]).gacha_type == 2)
				item = Item_Gacha.Create_Item(OpenList[i],Equip_Gacha_parent,Vector3.zero, Vector3.one);
			
			if(item != null)
			{
				// The item reports the chosen row id through Action_Gacha, which lands in
				// Btn_BuyEvent.
				item.Action_Gacha += new System.Action<int>(Btn_BuyEvent);
			}
			
		}


		// While the gacha tutorial is unfinished, the home scene is switched to its gacha object
		// and the tutorial boots after the list exists.
		if (!SingletoneMonobehaviour<TutorialManager>.Instance.IsFinish(TutorialPhase.GACHA))
        {
            SingletoneMonobehaviour<SceneControl>.Instance.SetHomeSceneState((int)HomeSceneActiveObjectManager.eObjectIndex.MENU_Gacha);
			
			SingletoneMonobehaviour<TutorialManager>.Instance.BootTutorial();
        }
       
	}
	
	/// <summary>
	/// Empties both lists, so the next Create_List builds them anew.
	/// </summary>
	public override void Reset_Data()
	{
		Util.RemoveChildren(Gacha_parent);
		Util.RemoveChildren(Equip_Gacha_parent);
		
		Select_GachaID = 0;
		initialize = false;
	}
	#endregion
	
	#region Detail_Event
	public void Btn_BuyEvent(int gachaId)
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound( SOUND_INDEX.se_icon_common_touch );
		Select_GachaID = gachaId;
		
		static_gacha_item Gacha = Singletone<DataTableManager>.Instance.get_gacha_DataTable.GetData(Select_GachaID);

		// For an equip draw the inventory check uses get_count, so a draw of 11 needs room for 11
		// results before the popup opens.
		if(Gacha.cost_type == (int)COST_TYPE.EQUIP)
		{
			if(!Util.Check_Inven(Gacha.get_count)) return;
		}
		
		string msg;
		// An orb price uses the orb wording; every other price type falls back to the coin
		// wording.
		if(Gacha.price_type == (int)COST_TYPE.GOLDEN_BALL)
			msg = string.Format(Util.Dial_Locale(LOCALE_INDEX.buy_golden_gacha_msg),Gacha.buy_price, Gacha.get_count);
		else
			msg = string.Format(Util.Dial_Locale(LOCALE_INDEX.buy_coin_gacha_msg), Gacha.buy_price, Gacha.get_count);
		
		
		// The popup's answer arrives as a bool in obj, and the two-argument BuyGacha_CallBack
		// overload handles it.
		_popupId = SingletoneMonobehaviour<UIManager>.Instance.OpenYesNoPopUp(string.Empty, msg,
		                                                      (e, obj) => BuyGacha_CallBack(e,obj));
	}
    
	private void BuyGacha_CallBack(int popupId,object obj)
	{
		// The popup is closed whatever the answer, and only Yes continues.
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp( popupId);
		if(!(bool)obj)return;

        // Back stays off for the whole purchase. It comes back on after a failed cost check, on a
        // -702 reply, or at the end of the reply handler.
        SingletoneMonobehaviour<InputManager>.Instance.SetEnableBackButton(false);
		
		static_gacha_item Gacha = Singletone<DataTableManager>.Instance.get_gacha_DataTable.GetData(Select_GachaID);
		// An orb price is charged in orbs, any other value in coins.
		if(!Util.Cost_Check(Gacha.price_type == (int)COST_TYPE.GOLDEN_BALL? COST_TYPE.GOLDEN_BALL: COST_TYPE.COIN ,Gacha.buy_price))
		{
			SingletoneMonobehaviour<InputManager>.Instance.SetEnableBackButton(true);
			return;
		}
		
		// The request carries only the selected gacha row id.
		QPacket Packet = new QPacket("gachaPage", PACKET_TYPE.POST);
		Packet.Params.Add("get_id", Select_GachaID.ToString());
		
		SingletoneMonobehaviour<TestServer>.Instance.Send(Packet,
		                                                  (obj2) =>	BuyGacha_CallBack(obj2));
        
	}

    /// <summary>
    /// Confirm handler of the -702 popup: closes every popup and returns to the lobby middle
    /// screen.
    /// </summary>
    public void OnErrorCallBack(int iData, object iObject)
    {
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_cancel);
        SingletoneMonobehaviour<UIManager>.Instance.CloseAllPopUp();
        GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_lobby_middle);
    }
	
	private void BuyGacha_CallBack(object[] obj)
	{
		// obj[0] is the result code and obj[1] the reward list. The rewards are stored before the
		// result is checked, and Shop_Menu.Open later reads them to show the result popup.
		int result = (int)obj[0];
		List<RReward> rewardList = obj[1] as List<RReward>;
		
        Singletone<UserDataManager>.Instance.Set_Gacha_Info(rewardList);

		static_gacha_item Gacha = Singletone<DataTableManager>.Instance.get_gacha_DataTable.GetData(Select_GachaID);
		
		switch(result)
		{
		// -702 shows the out-of-term error; OnErrorCallBack then leaves for the lobby.
		case -702:
			SingletoneMonobehaviour<InputManager>.Instance.SetEnableBackButton(true);
			SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp("", Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.error_locale, LOCALE_OUT_OF_TERM_LABEL), 
			                                                             Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, LOCALE_CLOSE_LABEL), new System.Action<int, object>(OnErrorCallBack));
			return;
		}
		
		string hero_video = string.Empty;
		string result_video = string.Empty;
		// Movies play only for orb or coin prices. cost_type BALL picks the monster movies and
		// anything else the equip ones. get_count 1 selects the single-draw start movie, and any
		// other count selects the 11-draw one.
		if(Gacha.price_type == (int)COST_TYPE.GOLDEN_BALL || Gacha.price_type == (int)COST_TYPE.COIN)
		{
			if(Gacha.cost_type == (int)COST_TYPE.BALL)//몬스터
			{
				if(Gacha.get_count == 1)
					hero_video = "ball_gacha_start_1.mp4";
				else
					hero_video = "ball_gacha_start_11.mp4";
				
				// Tracks the highest rarity among ball and equip rewards to pick the
				// reveal movie: at most 2 gives 01, 3 gives 02, 4 gives 03, and 5 or more gives
				// 04.
				int maxRarity = 0;
				for(int ii = 0; ii < rewardList.Count; ii++)
				{
					int rare = 0;
					if(rewardList[ii].base_type == (int)IMG_BASE_TYPE.BALL)
					{
						rare = Singletone<DataTableManager>.Instance.ball_master_DataTable.GetData(rewardList[ii].base_id).rarity_id;
						maxRarity = rare >= maxRarity ? rare : maxRarity; 
					}
					else if(rewardList[ii].base_type == (int)IMG_BASE_TYPE.EQUIP)
					{
						rare = Singletone<DataTableManager>.Instance.equip_master_DataTable.GetData(rewardList[ii].base_id).rarity_id;
						maxRarity = rare >= maxRarity ? rare : maxRarity; 
					}
				}
				// Rewards that are neither ball nor equip leave maxRarity unchanged. Example:
				// rarities 2, 4 and 3 give maxRarity 4 and ball_gacha_03.mp4.
				if(maxRarity <= 2)
					result_video = "ball_gacha_01.mp4";
				else if(maxRarity == 3)
					result_video = "ball_gacha_02.mp4";
				else if(maxRarity == 4)
					result_video = "ball_gacha_03.mp4";
				else
					result_video = "ball_gacha_04.mp4";
				
				
				GH_Global.LoadMovie(hero_video,null,null);
			}
			else
			{
				if(Gacha.get_count == 1)
					hero_video = "equip_gacha_start_1.mp4";
				else
					hero_video = "equip_gacha_start_11.mp4";
				
				GH_Global.LoadMovie(hero_video,null,null);
			}
		}

        // Back is turned on again on every path that reaches here, including prices that play no
        // movie.
        SingletoneMonobehaviour<InputManager>.Instance.SetEnableBackButton(true);
	}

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

		// Only Android and the Windows editor read the back key, as Escape. Every other platform
		// returns false.
		if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor )
		{
			return Input.GetKeyDown(KeyCode.Escape);
		}
		else return false;
	}
	#endregion
}
