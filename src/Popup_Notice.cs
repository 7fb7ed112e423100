/*
 * Lists notices newest first and rotates banners above them. Open creates one Item_Notice row per
 * entry and starts ReadyBanner. That coroutine polls once a second until the lobby middle panel
 * exists and returns a non-null banner list, then passes the list to Set_Banner. A non-empty list
 * starts Change_Banner, which swaps the sprite every ten seconds. OnClickBanner acts on whichever
 * banner is showing, and confirm destroys the notice rows before reporting to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Popup_Notice : BaseTextPopUpFrame
{
	[SerializeField]
	Image _bannerImage;
	[SerializeField]
	Transform Grid_parent;

	informationData information = null;
	List<banner> banner_list = new List<banner>();
	List<GameObject> Item_List = new List<GameObject>();
	int current_banner_idx = 0;
    
    /// <summary>
    /// Holds the id of the notice-list popup opened from a banner and stays -1 until then; both
    /// back-key paths ignore the key while IsTharePopupID reports true for it.
    /// </summary>
    private int _popupId = -1;    

	Pnl_Middle mPnl_Middle = null;
	BaseUIFrame mBaseUIFrame = null;

	public void OnClickConfirmButton()
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		for (int i = 0; i < Item_List.Count; ++i)
		{
			DestroyObject(Item_List[i]);
		}
		Item_List.Clear();

		// This method does not close the popup; it hands the popup itself to the caller's select
		// event.
		_onSelectEvent(PopupId, this);
	}

	void OnEnable()
	{
		InputManager.OnClickBackButtonEvent += OnClickBackButton;
	}

	void OnDisable()
	{
		InputManager.OnClickBackButtonEvent -= OnClickBackButton;
	}

	// The back key from InputManager takes the same checks as the key read in Update.
	void OnClickBackButton()
	{
		if(Singletone<UserDataManager>.Instance.IsTutorialDone() && !SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupID(_popupId))
			OnClickConfirmButton();
	}

	public override void Open(int popupId, object[] param, Action<int, object> onselectEvent)
	{
		base.Open(popupId, param, onselectEvent);
        information = param[0] as informationData;        
		// Sorting ascending by createAt and then reversing puts the newest first, so entries
		// created at 1, 3 and 2 end up in the order 3, 2, 1.
		information.entry.Sort(delegate(entry x, entry y)
		{
            return x.createAt.CompareTo(y.createAt);
		});
		information.entry.Reverse();
		for (int i = 0; i < information.entry.Count; ++i)
		{
			Item_Notice item = Item_Notice.Create_Item(information.entry[i], Grid_parent, Vector3.zero, Vector3.one);
			Item_List.Add(item.gameObject);
		}
            
        StartCoroutine("ReadyBanner");
	}

	IEnumerator ReadyBanner()
	{
		while (true)
		{
			// Each piece is cached once it is found, so later passes only wait for the banner
			// list.
			if (mBaseUIFrame == null)
			{
				mBaseUIFrame = SingletoneMonobehaviour<UIManager>.Instance.GetUi("prefab_ui_lobby_middle");

				if (mBaseUIFrame == null)
				{
					yield return new WaitForSeconds(1f);
					continue;
				}
			}


			if (mPnl_Middle == null)
			{
				mPnl_Middle = mBaseUIFrame.GetComponent<Pnl_Middle>();

				if (mPnl_Middle == null)
				{
					yield return new WaitForSeconds(1f);
					continue;
				}
			}
			if (mPnl_Middle.GetBanners() != null)
			{
				Set_Banner(mPnl_Middle.GetBanners());
				break;
			}
			yield return new WaitForSeconds(1f);
		}
	}
	public void Set_Banner(List<banner> info)
	{
		// A null or empty list hides the banner image and stops rotation by name, which works
		// because Change_Banner is also started by its string name.
		if (info == null || info.Count == 0)
		{
			_bannerImage.gameObject.SetActive(false);
            StopCoroutine("Change_Banner");
		}
		else
		{
			banner_list = info;
			StartCoroutine("Change_Banner");
		}
	}
    
    IEnumerator Change_Banner()
    {
        while (true)
        {
            // The index wraps to 0 at the end of the list, so with three banners the order runs 0,
            // 1, 2, 0.
            if (current_banner_idx >= banner_list.Count)
            {
                current_banner_idx = 0;
            }
            string thumbnail = banner_list[current_banner_idx].thumbnail_name;

			_bannerImage.gameObject.SetActive(true);
			_bannerImage.sprite = Util.LoadTextureToSprite(string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.BANNER), thumbnail));
            yield return new WaitForSeconds(10.0f);
            // The index moves on only after the wait, so during the wait current_banner_idx still
            // names the banner on screen, which OnClickBanner reads.
            ++current_banner_idx;
        }
    }

	public void OnClickBanner()
	{
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		// Any event_type outside the four cases below does nothing beyond the click sound.
		switch ((BANNER_MOVE_TYPE)banner_list[current_banner_idx].event_type)
		{
			case BANNER_MOVE_TYPE.NOTICE :
				QPacket packet = new QPacket("requestInformationPage", PACKET_TYPE.POST);
				packet.InsertParam("country_code", BumperSettings.GetInstance().CountryCode);
				SingletoneMonobehaviour<TestServer>.Instance.Send(packet, RequestInfomation_CallBack, false);
				break;
			case BANNER_MOVE_TYPE.EVENT_STAGE :
				GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_eventquest);
				break;
			case BANNER_MOVE_TYPE.EVENT_GACHA :
				GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_shop, 0);
				break;
			case BANNER_MOVE_TYPE.SERIAL_CODE:
				GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_serialcode);
				break;

		}

	}
    private void RequestInfomation_CallBack(object[] obj)
    {
		informationData idata = obj[0] as informationData;

		// An empty notice list opens nothing and leaves _popupId unchanged.
		if(idata.entry.Count != 0)
			_popupId = SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_notice_list", new object[] { idata }, OnClick_Webview);
    }
	private void OnClick_Webview(int popupid, object obj)
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupid);
	}

	void Update()
	{
		// The back key closes this popup only after the tutorial, and only while the notice list
		// it opened is not showing; the key is used up so that InputManager does not hand it on.
		if(OnBackButton() && Singletone<UserDataManager>.Instance.IsTutorialDone() && !SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupID(_popupId))
		{
			OnClickConfirmButton();
			Input.ResetInputAxes();
		}
	}

	bool OnBackButton()
	{
		// Escape is read only on Android and in the Windows editor; every other platform returns
		// false.
		if(Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.WindowsEditor )
			return Input.GetKeyDown(KeyCode.Escape);
		return false;
	}

   
}
