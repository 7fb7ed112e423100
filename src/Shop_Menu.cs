/*
 * Shop screen with tabbed lists. Btn_Menu builds the chosen Shop_Base list, shows only its scroll
 * parent, disables its tab button and saves the index in UserDataManager.Shop_Index, which Push
 * returns so the screen can reopen on the same tab. Open sets the titles and labels. It also shows
 * the stored gacha result popup when more than one reward is waiting, and clears the stored info
 * either way. Close resets every list so it is rebuilt on the next visit. SystemInfomations is
 * hidden unless the language is Japanese.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shop_Menu : BaseUIFrame
{
	
	[SerializeField]
	private Transform[] Scroll_Parent;
	[SerializeField]
	private UnityEngine.UI.Button[] Shop_Button;
	[SerializeField]
	private UnityEngine.UI.Button[] Shop_Infomation_Button;
	[SerializeField]
	private Shop_Base[] Shop_Base;
    [SerializeField]
	private GameObject SystemInfomations;
	[SerializeField]
	private UnityEngine.UI.Text ShopTitleText;
	[SerializeField]
	private UnityEngine.UI.Text MonsterGachaText;
	[SerializeField]
	private UnityEngine.UI.Text BuyGoldenBallText;
	[SerializeField]
	private UnityEngine.UI.Text BuyItemText;
	[SerializeField]
	private UnityEngine.UI.Text SpecificBusinessText;
	[SerializeField]
	private UnityEngine.UI.Text AccountSettlementText;


	public void OnClickCloseButton()
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound( SOUND_INDEX.se_icon_common_cancel );
		GameSceneController.Instance.CloseUi(this);
	}
	public override object Push()
	{
		return UserDataManager.Shop_Index;
	}
	public override void Open(object param)
	{
		base.Open(param);
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound( SOUND_INDEX.se_window_slide );
		titles[0] = Util.Dial_Locale(LOCALE_INDEX.goldenball_gacha);
		titles[1] = Util.Dial_Locale(LOCALE_INDEX.coin_gacha);
		titles[2] = Util.Dial_Locale(LOCALE_INDEX.GoldenBall);
		titles[3] = Util.Dial_Locale(LOCALE_INDEX.use_item);
		// param must be an int tab index. Btn_Menu indexes Shop_Base with it and also plays the
		// touch sound.
		Btn_Menu((int)param);
		
		List<RReward> gachaResultList = Singletone<UserDataManager>.Instance.Get_Gacha_Info();
		
		if(gachaResultList != null && gachaResultList.Count != 0)
		{
            // A single stored reward opens no result popup but is still cleared below.
            if (gachaResultList.Count > 1)
            {
                SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_popup_gacha_result_New", new object[] { gachaResultList }, (e, obj) => GachaResult_CallBack(e, obj));
            }

			// Clearing at once keeps the next Open from showing the same results again.
			Singletone<UserDataManager>.Instance.Set_Gacha_Info(null);
		}

		// ~~ Set Text ~~~~~~
		ShopTitleText.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, LOCALE_SHOP_TITLE_LABEL);
		MonsterGachaText.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, LOCALE_MONSTER_GACHA_LABEL);
		BuyGoldenBallText.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, LOCALE_BUY_GOLDENBALL_LABEL);
		BuyItemText.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, LOCALE_BUY_ITEM_LABEL);
		SpecificBusinessText.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, LOCALE_SPECIFICBUNINESS_LABEL);
		AccountSettlementText.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, LOCALE_AccountSettlemment_LABEL);
        // ~~ End ~~~~~~~~~~~

        // ~~ 국가별 숨김 처리 ~~~~~~~~~~~~~~~
        if (!Singletone<LocaleDataManager>.Instance.IsLanguage(SystemLanguage.Japanese))
        {
            SystemInfomations.SetActive(false);
        }
        // ~~/국가별 숨김 처리 ~~~~~~~~~~~~~~~
		
	}

	private void GachaResult_CallBack(int popupid, object obj)
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupid);
		GameSceneController.Instance.Refresh_NewInfo();
	}

	private const string LOCALE_SHOP_TITLE_LABEL = "lb_shop_item_title";
	private const string LOCALE_MONSTER_GACHA_LABEL = "lb_golden_gacha";
	private const string LOCALE_BUY_GOLDENBALL_LABEL = "lb_Golden Orbs";
	private const string LOCALE_BUY_ITEM_LABEL = "lb_Items";
	private const string LOCALE_SPECIFICBUNINESS_LABEL = "lb_Fund_settlement_method";
	private const string LOCALE_AccountSettlemment_LABEL = "lb_Specific_trade_law";
    /// <summary>
    /// Filled on each Open: indexes 0 to 3 hold the orb gacha, coin gacha, orb and use-item titles.
    /// </summary>
    private string[] titles = new string[4] { string.Empty, string.Empty, string.Empty, string.Empty};

    
	
	public override void Close()
	{
		base.Close();
		// Each list removes its children and clears its initialize flag, so the next Btn_Menu call
		// rebuilds it.
		for(int i = 0; i < Shop_Base.Length; i++)
			Shop_Base[i].Reset_Data();
	}
	
	
	protected override void OnEnable()
	{
		base.OnEnable();
        // The back button event closes the shop while it is enabled. OnDisable removes the handler
        // so a hidden shop does not react.
        InputManager.OnClickBackButtonEvent += OnClickCloseButton;
	}
	protected override void OnDisable()
	{
		base.OnDisable();
		InputManager.OnClickBackButtonEvent -= OnClickCloseButton;
	}
	
	public void Btn_Menu(int index)
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound( SOUND_INDEX.se_icon_common_touch );
		Shop_Base[index].Create_List();
		// Scroll_Parent, Shop_Button and Shop_Base are parallel, so index i is the same tab in
		// each. Shop_Button needs at least as many entries as Scroll_Parent.
		for(int i = 0; i < Scroll_Parent.Length; i++)
		{
			Scroll_Parent[i].gameObject.SetActive(i == index);
			Shop_Button[i].interactable = i != index;
		}
		
		UserDataManager.Shop_Index = index;
	}
	public void OnClickGiftButton()
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound( SOUND_INDEX.se_icon_common_touch );
        GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_lobby_mailbox);
	}
    
    private void Update()
    {
		// Escape returns to the lobby only when no popup is open. Open popups are left to the list
		// screens' own Escape handling.
		if (OnBackButton() && Singletone<UserDataManager>.Instance.IsTutorialDone() && !SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupUI() )
        {
			SingletoneMonobehaviour<SoundManager>.Instance.PlaySound( SOUND_INDEX.se_icon_common_touch );
            GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_lobby_middle);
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
}
