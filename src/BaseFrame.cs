/*
 * Base for UI frames that translate their own child Text labels. Awake collects every child Text,
 * inactive ones included, whose object name is a key in the ui_locale table, fills it at once and
 * records the config language. OnEnable subscribes to the language-change event and OnDisable
 * unsubscribes. A language change made while the frame was disabled is therefore caught on the
 * next enable, by comparing against the last language applied.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(RectTransform))]
public class BaseFrame : MonoBehaviour {
	protected RectTransform _rectTransform;
	public RectTransform RectTransform { get { return _rectTransform; } }

	private SystemLanguage _eLastLanguage;
	protected List<Text> locale_text = new List<Text>();	//locale 텍스트

	/// <summary>
	/// Each collected label is looked up again by its object name; the string comes from
	/// LocaleDataManager's current data, and eLanguage is only recorded for the next OnEnable
	/// comparison.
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

		// Passing true includes inactive children, so labels under hidden sub-panels are localized
		// too.
		Text[] texts = transform.GetComponentsInChildren<Text>(true);
		if( texts == null ) {
			return;
		}

		foreach( Text text in texts ) {
			// Labels whose names are not keys keep their authored text and are never touched
			// again.
			if(LocaleDataManager.Instance.IsContain(LOCALE_DATA.ui_locale,text.name)){
				text.text = LocaleDataManager.Instance.GetFirstString(LOCALE_DATA.ui_locale, text.name);
				locale_text.Add(text);
			}
		}

		// 고용됐을때 셋팅이 변경되었으면, 적용해줍니다.
		_eLastLanguage = UserDataManager.GameConfigData.Language;
	}

}
