/*
 * Shows fixed text from the ordinance locale tables. Open fills the title and the three entries
 * from ordinance_name_locale ids 1 to 4, fills the comment from ordinance_desc_locale id 1, and
 * then plays the creation sound. Confirm and the back key both close the top popup through
 * UIManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Popup_Ordinance : BasePopUpFrame
{
	[SerializeField]
	Text title;
	[SerializeField]
	Text comment;
	[SerializeField]
	Text Ordinance_1;
	[SerializeField]
	Text Ordinance_2;
	[SerializeField]
	Text Ordinance_3;

	public void OnClickConfirmButton()
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp();		
	}
	
	void OnEnable()
	{
		InputManager.OnClickBackButtonEvent += OnClickConfirmButton;
	}

	void OnDisable()
	{
		InputManager.OnClickBackButtonEvent -= OnClickConfirmButton;
	}

	public override void Open(int popupId, Action<int, object> onselectEvent)
	{
		base.Open(popupId, onselectEvent);
		title.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ordinance_name_locale, 1);
		comment.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ordinance_desc_locale, 1);
		Ordinance_1.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ordinance_name_locale, 2);
		Ordinance_2.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ordinance_name_locale, 3);
		Ordinance_3.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ordinance_name_locale, 4);
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_popup_creation);
	}
    
	public void Btn_Ordinance(int index)
	{
	}
}
