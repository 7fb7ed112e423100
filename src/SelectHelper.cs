using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Helper choice screen; remembers the quest it was opened with and passes it on with the chosen
/// friend.
/// </summary>
public class SelectHelper : BaseUIFrame
{

	[SerializeField]
	private ScrollViewHelper _scrollViewHelper;

	UiQuestInfo _questInfo;

	public void OnClickBackButton()
	{
		GameSceneController.Instance.CloseUi(this);
	}

	public void OnClickRefreshButton()
	{
		JJDebug.Log("Click Refresah");
		UIManager.Instance.OpenYesNoPopUp("Refresh Friend's Info", "Use 2000 Coin", OnRefreshFriendInfo);

	}

	public override void Open(object param)
	{
		base.Open(param);

		// The quest chosen on the zone list, handed on with the helper.
		_questInfo = param as UiQuestInfo;
	}

	public override object Push()
	{
		// Returns the quest so it can be restored when this screen comes back.
		return _questInfo;
	}

	private void OnRefreshFriendInfo(int popUpId, object value)
	{
		JJDebug.Log("Refresh Friend's Info : " + (bool)value);

		// A true value is "yes"; only "no" closes this popup here.
		if ((bool)value)
		{
			// The refresh costs 2000 coins; with less, the player is asked to go buy coins.
			if (UserDataManager.Coin.Value >= 2000)
			{
				UserDataManager.Coin.Value -= 2000;
			}
			else
			{
				UIManager.Instance.OpenYesNoPopUp("Not enough Coin", "Do you want to buy coin ?", OnBuyCoin);
			}
		}
		else
		{
			UIManager.Instance.ClosePopUp(popUpId);
		}
	}

	private void OnBuyCoin(int popUpId, object value)
	{
		JJDebug.Log("Go to shop : " + (bool)value);

		if ((bool)value)
		{
			GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_shop, 3);
		}
	}

	private void AddItem(ulong friendUid, string userName, int userLv, MonsterInfo leadercharacter, TimeSpan coolTime, int getPoint)
	{
		GameObject listItemObject = ResourceManager.Instance.Prefab_Create("HelperLIstItem", false) as GameObject;
		if (listItemObject == null)
		{
			return;
		}
		
		HelperListItem listItem = listItemObject.GetComponent<HelperListItem>();
		if (listItem == null)
		{
			return;
		}
		
		_scrollViewHelper.AddItem(listItem);

		listItem.Set(friendUid, leadercharacter.level.Value, userName, userLv, leadercharacter.att.Value, leadercharacter.def.Value, coolTime, getPoint, OnClickHelperListItem);
	}

	private void OnClickHelperListItem(ulong friendUid)
	{
		JJDebug.Log("Click Friend : " + friendUid);

		_questInfo.HelperUid = friendUid;
		GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_quest_select_party, _questInfo);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		
		InputManager.OnClickBackButtonEvent += OnClickBackButton;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		
		InputManager.OnClickBackButtonEvent -= OnClickBackButton;
	}

	// Use this for initialization
	void Start()
	{
		foreach (FriendInfo info in UserDataManager.FriendInfos.List)
		{
			// Every friend gets zero cool time and 1000 points.
			AddItem(info.UId, info.UserName, info.UserLevel.Value, info.LeaderCharacter, TimeSpan.Zero, 1000);
		}

		// Content size is measured once, after all items are added.
		_scrollViewHelper.CalcurateContentSize();
	}

	// Update is called once per frame
	void Update()
	{
	
	}
}
