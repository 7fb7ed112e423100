using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches the screens. SetState pushes the open screen, keeping what its Push returns, and opens the screen of
/// the new state with its param (the open screen's own state opens it again); CloseUi closes a screen and reopens
/// the one before it with what it kept.
/// </summary>
public class GameSceneController : SingletoneMonobehaviour<GameSceneController>
{
	private GAME_UI_STATE _currentState;
	private BaseUIFrame _currentUI;
	private Stack<KeyValuePair<GAME_UI_STATE, object>> _history = new Stack<KeyValuePair<GAME_UI_STATE, object>>();

	public GAME_UI_STATE CurrentState
	{
		get { return _currentState; }
	}

	public BaseUIFrame CurrentUI()
	{
		return _currentUI;
	}

	public void SetState(GAME_UI_STATE state)
	{
		SetState(state, null);
	}

	public void SetState(GAME_UI_STATE state, object param)
	{
		if (_currentUI != null && state != _currentState)
			_history.Push(new KeyValuePair<GAME_UI_STATE, object>(_currentState, _currentUI.Push()));
		Show(state, param);
	}

	/// <summary>
	/// Brings the lobby header's counts of new things up to date.
	/// </summary>
	public void Refresh_NewInfo()
	{
		Pnl_ProfileBG header = FindObjectOfType<Pnl_ProfileBG>();
		if (header != null)
			header.Refresh_NewCount();
	}

	public void CloseUi(BaseUIFrame ui)
	{
		UIManager.Instance.CloseUi(ui);
		if (ui != _currentUI)
			return;
		_currentUI = null;
		if (_history.Count > 0)
		{
			KeyValuePair<GAME_UI_STATE, object> previous = _history.Pop();
			Show(previous.Key, previous.Value);
		}
	}

	private void Show(GAME_UI_STATE state, object param)
	{
		string prefab = state.ToString();
		BaseUIFrame ui = UIManager.Instance.GetUi(prefab);
		if (ui == null)
		{
			GameObject obj = ResourceManager.Instance.Prefab_Create(prefab, false) as GameObject;
			Util.LinkTransform(UIManager.Instance.UILayer, obj.transform);
			ui = obj.GetComponent<BaseUIFrame>();
		}
		_currentState = state;
		_currentUI = ui;
		ui.Open(param);
	}
}
