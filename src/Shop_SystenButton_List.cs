/*
 * Opens the two text-scroll popups behind the shop's information buttons, each built from a pair
 * of ordinance locale entries, and closes them on confirm or on Escape. Both store their popup id
 * in _popupId, which Update checks before closing.
 */
using UnityEngine;

public class Shop_SystenButton_List : MonoBehaviour
{
	private int _popupId = -1;

	private void ClosePopUp(int popupid, object obj)
	{
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupid);
	}
	
	public void OpenSpecificBusiness()
	{
		// This popup uses name 7 with description 5, and OpenAccountSettlement uses the reverse
		// pair. Shop_GoldenBall_List opens the same two pairs in its age-check flow.
		string Title = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ordinance_name_locale , 7);
		string Desc = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ordinance_desc_locale, 5);
		
		_popupId = SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_text_scroll",new object[]{Title, Desc },
		                                                      (e, obj) => ClosePopUp(e, obj));
	}
	
	public void OpenAccountSettlement()
	{
		string Title = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ordinance_name_locale , 5);
		string Desc = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ordinance_desc_locale , 7);
		
		_popupId = SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_text_scroll",new object[]{Title, Desc },
		                                                      (e, obj) => ClosePopUp(e, obj));

	}

	public void OpenChargeLimit()
	{
	}	

	private void Update()
	{
		// Escape closes only after the tutorial is done and while _popupId is still listed. The
		// close call passes no id.
		if(OnBackButton() && Singletone<UserDataManager>.Instance.IsTutorialDone() && SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupID(_popupId)) 
		{
			SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp();
		}
	}
	
	private bool OnBackButton()
	{ 
		
		if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor )
		{
			return Input.GetKeyDown(KeyCode.Escape);
		}
		else  return false;
	}
}
