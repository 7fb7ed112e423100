using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands the device's back key, while the back button is enabled, to the newest listener of OnClickBackButtonEvent
/// and uses the key up, so that nothing else takes the same press. While a popup is open only a popup's listener
/// takes it; a popup that does not listen reads the key itself.
/// </summary>
public class InputManager : SingletoneMonobehaviour<InputManager>
{
	private static List<Action> _listeners = new List<Action>();

	public static event Action OnClickBackButtonEvent
	{
		add { _listeners.Add(value); }
		remove
		{
			int index = _listeners.LastIndexOf(value);
			if (index >= 0)
				_listeners.RemoveAt(index);
		}
	}

	private bool _isEnableBackButton = true;

	public void SetEnableBackButton(bool isEnable)
	{
		_isEnableBackButton = isEnable;
	}

	void Update()
	{
		if (!_isEnableBackButton || !Input.GetKeyDown(KeyCode.Escape) || _listeners.Count == 0)
			return;
		Action newest = _listeners[_listeners.Count - 1];
		if (SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupUI() && !(newest.Target is BasePopUpFrame))
			return;
		newest();
		Input.ResetInputAxes();
	}
}
