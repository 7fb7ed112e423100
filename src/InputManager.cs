using System;
using UnityEngine;

/// <summary>
/// Raises OnClickBackButtonEvent when the device's back key is pressed, while the back button is enabled.
/// </summary>
public class InputManager : SingletoneMonobehaviour<InputManager>
{
	public static event Action OnClickBackButtonEvent;

	private bool _isEnableBackButton = true;

	public void SetEnableBackButton(bool isEnable)
	{
		_isEnableBackButton = isEnable;
	}

	void Update()
	{
		if (_isEnableBackButton && Input.GetKeyDown(KeyCode.Escape) && OnClickBackButtonEvent != null)
			OnClickBackButtonEvent();
	}
}
