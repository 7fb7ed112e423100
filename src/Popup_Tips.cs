/*
 * Builds a swipeable set of tip pages once, one for each tip label whose localized text is not
 * empty. The first Open creates an Item_Tips page per such label inside Drag_Tips, initialises the
 * drag module and gives every page the total count. Later opens skip all of this because is_load
 * stays true. Confirm and the back key close the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Popup_Tips : BasePopUpFrame
{
	private const string TIPS_IMAGE_COMMON_NAME = "Tip_";
	public static string TIPS_NAME_FORMAT = "Tip_{0:000}";

	[SerializeField]
	Drag_Module Drag_Tips;
	
	bool is_load = false;
	int max_count = 0;
    public void OnClickConfirmButton()
    { 
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_cancel);
        SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(PopupId);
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
        if (is_load)
            return;

		List<TipsData[]> tipslist = Singletone<TemporaryLocalizeStrings>.Instance.GetTips();

        for (int i = 0; i < tipslist.Count; ++i)
        {
            for (int j = 0; j < tipslist[i].Length; ++j)
            {
                string Label = tipslist[i][j].GetLabelLeft();
                string Label_Text = Singletone<TemporaryLocalizeStrings>.Instance.GetString(Label);
                
				// Empty labels are skipped before counting, so at creation max_count is each
				// page's 1-based position and by the end it is the page total.
				if(Label_Text == string.Empty) continue;
                max_count++;
                Item_Tips.Create_Item(i, j, Drag_Tips.transform, Vector3.zero, Vector3.one, max_count, OnClickConfirmButton);
            }
        }

        is_load = true;
        Drag_Tips.Initialize();

        Drag_Tips.End_Scroll = End_Scroll;

		// Pages receive the total only after the loop, because only then is max_count final.
		foreach(Transform trans in Drag_Tips.transform)
		{
			Item_Tips item_tips = trans.GetComponent<Item_Tips>();
			if(item_tips != null)
				item_tips.SetMaxPage(max_count);
		}
    }

	private void End_Scroll(int page)
	{
	}
   
	void Update()
	{
		if(OnBackButton() && Singletone<UserDataManager>.Instance.IsTutorialDone())
		{
			SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp();
		}
	}

	bool OnBackButton()
	{
		if(Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.WindowsEditor )
			return Input.GetKeyDown(KeyCode.Escape);
		return false;
	}
    
}
