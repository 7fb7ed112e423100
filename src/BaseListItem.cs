/*
 * List-entry base with the same label localization as the UI frames: Awake gathers child Text
 * objects named after ui_locale keys, fills them and records the config language. OnEnable
 * subscribes to language changes and catches up if the language moved while the item was disabled;
 * OnDisable unsubscribes. It also reports its size from its RectTransform, and visibility goes
 * through an overridable SetActive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaseListItem : MonoBehaviour {
	protected RectTransform _rectTransform;
	public RectTransform RectTransform { get { return _rectTransform; } }

    private SystemLanguage _eLastLanguage;

	protected List<Text> locale_text = new List<Text>();	//locale 텍스트

    public virtual void SetActive(bool isActive) {
        gameObject.SetActive( isActive );
    }

    /// <summary>
    /// Reads sizeDelta, which equals the drawn size only when the anchors do not stretch;
    /// _rectTransform is set in Awake, so calling this earlier throws. Being virtual, entries with
    /// sub items can return a larger size.
    /// </summary>
    public virtual float GetItemWidthWithSubItems() {
        return _rectTransform.sizeDelta.x;
    }
    public virtual float GetItemHeightWithSubItems() {
        return _rectTransform.sizeDelta.y;
    }

	/// <summary>
	/// Strings are looked up by each label's object name, not by eLanguage; the argument only
	/// updates the record used in OnEnable.
	/// </summary>
	public virtual void Convert_Locale(SystemLanguage eLanguage) {
		for(int i=0 ; i< locale_text.Count ; i++){
			string locale = LocaleDataManager.Instance.GetFirstString(LOCALE_DATA.ui_locale, locale_text[i].name);
			locale_text[i].text = locale;
		}

		_eLastLanguage = eLanguage;
	}

	protected virtual void OnEnable () {
		LocaleDataManager.OnChangeLanguage += OnChangeLanguage;

		// LocaleDataManager.OnChangeLanguage에 이벤트를 등록하기전에 셋팅이 변경되었으면, 적용해줍니다.
		if(_eLastLanguage != UserDataManager.GameConfigData.Language){
			Convert_Locale(UserDataManager.GameConfigData.Language);
		}
	}
	protected virtual void OnDisable () {
		LocaleDataManager.OnChangeLanguage -= OnChangeLanguage;
	}

	public virtual void OnChangeLanguage( SystemLanguage eLanguage ){
		Convert_Locale(eLanguage);
	}

	protected virtual void Awake() {
		_rectTransform = gameObject.GetComponent<RectTransform>();
		if( _rectTransform == null) {
			JJDebug.LogError("No RectTransform in " + name);
		}

		// Inactive children are included, so labels under hidden parts are collected too.
		Text[] texts = transform.GetComponentsInChildren<Text>(true);
		if( texts == null ) {
			return;
		}

		foreach( Text text in texts ) {
			if(LocaleDataManager.Instance.IsContain(LOCALE_DATA.ui_locale,text.name)){
				text.text = LocaleDataManager.Instance.GetFirstString(LOCALE_DATA.ui_locale, text.name);
				locale_text.Add(text);
			}
		}

		// 고용됐을때 셋팅이 변경되었으면, 적용해줍니다.
		_eLastLanguage = UserDataManager.GameConfigData.Language;
	}
}
