/*
 * Builds a screen layer and a popup layer under the manager on Init, each with its own camera
 * under it. Every popup is made from a prefab under the popup layer, takes the next id from a
 * counter and is kept in an ordered list. The OpenPopUp variants differ only in what they hand to
 * the frame's Open. Closing drops the list entry before closing and destroying the object, and
 * ClosePopUp with no id takes the newest entry, so CloseAllPopUp empties the list newest first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the UI: screens go under "UI Layer" and popups under "PopUp Layer", each layer with its camera. Every
/// popup opened gets an id above 0; closing an unknown or closed id does nothing.
/// </summary>
public class UIManager : SingletoneMonobehaviour<UIManager>
{
	private const string CONFIRM_POPUP = "prefab_ui_dlg_confirm";
	private const string YESNO_POPUP = "prefab_ui_dlg_yesno";

	private Transform _uiLayer;
	private Transform _popupLayer;
	/// <summary>
	/// Only grows, so an id is never handed out twice while this manager lives.
	/// </summary>
	private int _lastPopupId;
	/// <summary>
	/// Kept in opening order: the last entry is the newest popup, which ClosePopUp() relies on.
	/// </summary>
	private List<KeyValuePair<int, BasePopUpFrame>> _popups = new List<KeyValuePair<int, BasePopUpFrame>>();

	public Transform UILayer
	{
		get { return _uiLayer; }
	}

	/// <summary>
	/// Runs on first use of Instance; every open and GetUi read the layers made here.
	/// </summary>
	public override void Init()
	{
		_uiLayer = CreateLayer("UI Layer", "UI Camera");
		_popupLayer = CreateLayer("PopUp Layer", "PopUp Camera");
	}

	private Transform CreateLayer(string name, string cameraName)
	{
		GameObject layer = new GameObject(name, typeof(RectTransform));
		Util.LinkTransform(transform, layer.transform);
		GameObject camera = new GameObject(cameraName, typeof(Camera));
		Util.LinkTransform(layer.transform, camera.transform);
		return layer.transform;
	}

	private BasePopUpFrame CreatePopUp(string prefab, out int popupId)
	{
		GameObject obj = ResourceManager.Instance.Prefab_Create(prefab, false) as GameObject;
		Util.LinkTransform(_popupLayer, obj.transform);
		BasePopUpFrame popup = obj.GetComponent<BasePopUpFrame>();
		// Pre-increment from 0, so the first popup gets 1, the next 2, and so on.
		popupId = ++_lastPopupId;
		_popups.Add(new KeyValuePair<int, BasePopUpFrame>(popupId, popup));
		return popup;
	}

	public int OpenPopUp(string prefab)
	{
		return OpenPopUp(prefab, (Action<int, object>)null);
	}

	public int OpenPopUp(string prefab, Action<int, object> onSelectEvent)
	{
		int popupId;
		CreatePopUp(prefab, out popupId).Open(popupId, onSelectEvent);
		return popupId;
	}

	public int OpenPopUp(string prefab, Action<int, object> onSelectEvent, object[] param)
	{
		// Same as the param-first overload, with the arguments in the other order.
		return OpenPopUp(prefab, param, onSelectEvent);
	}

	public int OpenPopUp(string prefab, object[] param, Action<int, object> onSelectEvent)
	{
		int popupId;
		CreatePopUp(prefab, out popupId).Open(popupId, param, onSelectEvent);
		return popupId;
	}

	public int OpenPopUp(string prefab, string title, string comment, Action<int, object> onSelectEvent)
	{
		int popupId;
		// The prefab's frame must be a BaseTextPopUpFrame; otherwise the as cast gives null here.
		BaseTextPopUpFrame popup = CreatePopUp(prefab, out popupId) as BaseTextPopUpFrame;
		popup.Open(popupId, title, comment, onSelectEvent);
		return popupId;
	}

	/// <summary>
	/// A confirm popup that closes itself when answered.
	/// </summary>
	public int OpenConfirmPopUp(string title, string comment)
	{
		// The handler closes the id it is given, which is the id this call returns.
		return OpenConfirmPopUp(title, comment, (popupId, obj) => ClosePopUp(popupId));
	}

	public int OpenConfirmPopUp(string title, string comment, Action<int, object> onSelectEvent)
	{
		return OpenPopUp(CONFIRM_POPUP, title, comment, onSelectEvent);
	}

	public int OpenConfirmPopUp(string title, string comment, string buttonLabel, Action<int, object> onSelectEvent)
	{
		int popupId;
		BaseTextPopUpFrame popup = CreatePopUp(CONFIRM_POPUP, out popupId) as BaseTextPopUpFrame;
		popup.Open(popupId, title, comment, buttonLabel, null, onSelectEvent);
		return popupId;
	}

	public int OpenYesNoPopUp(string title, string comment, Action<int, object> onSelectEvent)
	{
		return OpenPopUp(YESNO_POPUP, title, comment, onSelectEvent);
	}

	public int OpenStageMissionPopUp(int stageId, Action<int, object> onSelectEvent)
	{
		int popupId;
		StageMissionPopUp popup = CreatePopUp("prefab_ui_dlg_stage_mission", out popupId) as StageMissionPopUp;
		popup.Open(popupId, stageId, onSelectEvent);
		return popupId;
	}

	public int OpenZoneMissionPopUp(int clearedMissionCount, int totalMissionCount, Action<int, object> onSelectEvent)
	{
		int popupId;
		ZoneMissionPopUp popup = CreatePopUp("prefab_ui_dlg_zone_mission", out popupId) as ZoneMissionPopUp;
		popup.Open(popupId, clearedMissionCount, totalMissionCount, onSelectEvent);
		return popupId;
	}

	public bool IsTharePopupID(int popupId)
	{
		// Linear search; a closed id is no longer found because ClosePopUp removes it.
		return _popups.FindIndex(pair => pair.Key == popupId) >= 0;
	}

	public bool IsTharePopupUI()
	{
		return _popups.Count > 0;
	}

	public void ClosePopUp(int popupId)
	{
		int index = _popups.FindIndex(pair => pair.Key == popupId);
		if (index < 0)
			return;
		BasePopUpFrame popup = _popups[index].Value;
		// Removed before Close runs, so another ClosePopUp for this id, even one made from inside
		// Close, finds nothing and returns.
		_popups.RemoveAt(index);
		popup.Close();
		Destroy(popup.gameObject);
	}

	/// <summary>
	/// Closes the popup opened last.
	/// </summary>
	public void ClosePopUp()
	{
		if (_popups.Count > 0)
			ClosePopUp(_popups[_popups.Count - 1].Key);
	}

	public void CloseAllPopUp()
	{
		// Each pass removes one entry, so the loop ends once the list is empty.
		while (_popups.Count > 0)
			ClosePopUp();
	}

	/// <summary>
	/// Turns the screens' buttons on or off; popups keep theirs.
	/// </summary>
	public void SetIsEnable(bool isEnable)
	{
		// The true also reaches inactive buttons; only the screen layer is searched.
		foreach (UnityEngine.UI.Button button in _uiLayer.GetComponentsInChildren<UnityEngine.UI.Button>(true))
			button.interactable = isEnable;
	}

	/// <summary>
	/// The open screen of that view, or null.
	/// </summary>
	public BaseUIFrame GetUi(string prefab)
	{
		// Transform.Find without a slash looks only at direct children, by the name Unity gives an
		// instantiated copy: the prefab's name with "(Clone)".
		Transform ui = _uiLayer.Find(prefab + "(Clone)");
		return ui != null ? ui.GetComponent<BaseUIFrame>() : null;
	}

	public void CloseUi(BaseUIFrame ui)
	{
		// Only asks the frame to close; this does not destroy it.
		ui.Close();
	}
}
