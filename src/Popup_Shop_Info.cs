/*
 * Shows a shop information text with a title image chosen from the title string passed in. Open
 * takes the title from param[0] and the body from param[1]. Confirm and the back key report null
 * to the caller's select event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Popup_Shop_Info :BaseTextPopUpFrame
{
    [SerializeField]
    ScrollRect scroll;

	[SerializeField]
	private Image mTitle;
	private string[] mTitleNames = {"Shop_TitleSpecificBusiness", "Shop_TitleAccountSettlement"};

    public void OnClickConfirmButton()
    {   
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
        Util.Invoke(_onSelectEvent, PopupId, null);
    }

	void OnEnable()
	{
		InputManager.OnClickBackButtonEvent += OnClickConfirmButton;
	}

	void OnDisable()
	{
		InputManager.OnClickBackButtonEvent -= OnClickConfirmButton;
	}

    public override void Open(int popupId, object[] param, Action<int, object> onselectEvent)
    {
        base.Open(popupId, param, onselectEvent);

        string Title_Name = param[0].ToString();
        _commentLabel.text = param[1].ToString();

		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_window_slide);

		// The title string is compared with the current locale text for ordinance_name_locale ids
		// 5 and 7; any other title leaves the sprite as it was.
		if(Title_Name == Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ordinance_name_locale, 5))
		{
			mTitle.sprite = Util.LoadTextureToSprite(string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.IMG_FONT), mTitleNames[0]));
		}
		if(Title_Name == Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ordinance_name_locale, 7))
		{
			mTitle.sprite = Util.LoadTextureToSprite(string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.IMG_FONT), mTitleNames[1]));
		}
		
    }
}
