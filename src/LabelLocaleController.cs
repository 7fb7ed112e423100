/*
 * Localizes its own Text from ui_locale by the object's name when enabled and on every language
 * change, skipping the lookup when the language matches the last one applied.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LabelLocaleController : MonoBehaviour {
	Text _text;
	SystemLanguage _language;

	void Awake() {
		_text = GetComponent<Text>();
	}

	void OnEnable () {
		// Applied before subscribing, so the label is current even if the language changed while
		// it was disabled.
		SetLocaleData(UserDataManager.GameConfigData.Language );
		LocaleDataManager.OnChangeLanguage += SetLocaleData;
	}
	
	void OnDisable () {
		LocaleDataManager.OnChangeLanguage -= SetLocaleData;
	}

	void SetLocaleData(SystemLanguage language ) {
		// _language starts at the enum's default value, so if the first language equals that
		// default, the label keeps its authored text.
		if(_language == language) {
			return;
		}
		_language = language;
		
		_text.text =  LocaleDataManager.Instance.GetFirstString(LOCALE_DATA.ui_locale, _text.name);
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
