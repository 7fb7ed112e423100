/*
 * Screen-level frame that adds open and close state to the localized base frame. Open activates
 * it, moves it last among siblings, plays a forward tween when a TweenPlayer is on the object and,
 * outside the loading state, checks for a pending point pop-up. Closing is split: Start_Close only
 * sets _isClose, at once or when the reverse tween ends, while Close and Push deactivate the
 * object. Co_Achivement_Popup shows finished achievements one confirmation at a time, waiting for
 * each to be dismissed before the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class BaseUIFrame : BaseFrame {
    private bool _isOpen;
    public bool _isClose;
    public string TagName { get; set; }
    
    public new RectTransform RectTransform { get { return _rectTransform; } }

    public bool IsOpen {
        get { return _isOpen; }
    }

    [SerializeField]
    protected TweenPlayer tween_player;	// 여는 트윈

    public virtual void Open(object param) {
        if(param != null)
            JJDebug.Log(name + " UI Open : " + param);

        // _isClose is reset here so a flag left from the previous close does not carry over.
        _isOpen = true;
        _isClose = false;

        gameObject.SetActive(true);
        transform.SetAsLastSibling();

		// The serialized field is overwritten with this object's own TweenPlayer, so one assigned
		// elsewhere is replaced, or cleared to null if none is attached.
		tween_player = this.GetComponent<TweenPlayer>();
		if(tween_player != null)
		{
			tween_player.enabled = true;
			tween_player.Play_Tween(TweenPlayer.direction.Forward);	// 여는 트윈			
		}

		// Skipped in the loading state; elsewhere the point popup check runs (it shows in the lobby
		// middle).
		if( GameSceneController.Instance != null && 
			   GameSceneController.Instance.CurrentState != GAME_UI_STATE.prefab_ui_lobby_Loading ) {
			Open_Achivement_Popup();
		}
    }

	public virtual bool Check_Close()
	{
		return true;
	}

	public virtual void Start_Close()
	{
		// With no tween, closing is ready at once; otherwise End_Tween sets the flag when the
		// reverse tween reports its end.
		if(tween_player == null)
		{
			_isClose = true;
		}
		else
		{
			tween_player.Play_Tween(TweenPlayer.direction.Reverse);	// 닫는 트윈
			tween_player.Revserse = End_Tween;	
		}

	}

	private void End_Tween()
	{
		_isClose = true;
	}

    public virtual void Close() {
        _isOpen = false;
        gameObject.SetActive(false);
    }

    public virtual object Push() {
        // Deactivates like Close but returns a value; this base returns null.
        _isOpen = false;

		gameObject.SetActive(false);

        return null;
    }

	
    protected void Open_Achivement_Popup() {
		// 몬핀 팝업 체크.
		Get_MonPin_Popup();
	}

    bool is_Popup;		// 팝업이 활성화 되었는지 체크 합니다.

	/// <summary>
	/// Each entry's message is formatted with its value, given a localized second line, shown, and
	/// removed from the pending results; the loop then yields frame by frame until
	/// Achivement_CallBack clears is_Popup. The point pop-up check runs after the last one.
	/// </summary>
	IEnumerator Co_Achivement_Popup(ACHIVEMENT_PAGE_TYPE type)
    {
		List<static_achievement_master_item> result_achivementlist = UserDataManager.Instance.Get_Result_AchivementList(type);
		int i = 0;
		while(i < result_achivementlist.Count)
		{
			string achivement_msg = LocaleDataManager.Instance.GetFirstString(LOCALE_DATA.achivement_locale , result_achivementlist[i].achievement_list_id);
			achivement_msg = string.Format(achivement_msg, result_achivementlist[i].achievement_value );
			achivement_msg = string.Format("{0}\n{1}",achivement_msg, Util.Dial_Locale(LOCALE_INDEX.result_achivement) );
			
			UIManager.Instance.OpenConfirmPopUp(string.Empty, achivement_msg, Achivement_CallBack);
			// Set after opening; the callback cannot fire before the coroutine yields, so the wait
			// below always sees true first.
			is_Popup = true;

			// 완료한 업적 팝업체크 제거.
			UserDataManager.Instance.Remove_Result_Achivement(type, result_achivementlist[i].achievement_id);
			
			while(is_Popup)
			{
				yield return null;
			}

			i++;
		}

		Get_MonPin_Popup();

		yield break;
	}

	void Get_MonPin_Popup()
	{
		// Only in the lobby middle state; the count is reset to zero after showing, so the same
		// points are reported once.
		if(GameSceneController.Instance.CurrentState == GAME_UI_STATE.prefab_ui_lobby_middle)
		{
			int NewCountValue = UserDataManager.Instance.Get_NewCount(NEWCOUNT_TYPE.MONPINPOINT);
			if(NewCountValue != 0)
			{
				UIManager.Instance.OpenConfirmPopUp(string.Empty, string.Format(Util.Dial_Locale(LOCALE_INDEX.get_monpin_msg), NewCountValue) );
				UserDataManager.Instance.Set_NewCount(NEWCOUNT_TYPE.MONPINPOINT, 0);
			}
		}
	}
	
	/// <summary>
	/// Closing the pop-up and clearing is_Popup releases the waiting coroutine to the next
	/// achievement.
	/// </summary>
	void Achivement_CallBack(int popupid, object obj)
	{
		UIManager.Instance.ClosePopUp(popupid);
		is_Popup = false;
	}
}
