using UnityEngine;

/// <summary>
/// Shows the results of a draw one at a time, each in its own result panel; after the last it reports that it
/// is done.
/// </summary>
public class GachaResultScene : BasePopUpFrame
{
	private const string RESULT_PANEL = "prefab_ui_gacha_result_panel";

	private UI_GachaResultPanel _panel;

	public override void Open(int popupId, System.Action<int, object> onselectEvent)
	{
		base.Open(popupId, onselectEvent);
		GachaRewardData.mGachaRewardData = new System.Collections.Generic.List<RReward>(Singletone<UserDataManager>.Instance.Get_Gacha_Info());
		ShowPanel();
	}

	private void ShowPanel()
	{
		GameObject obj = ResourceManager.Instance.Prefab_Create(RESULT_PANEL, false) as GameObject;
		Util.LinkTransform(transform, obj.transform);
		_panel = obj.GetComponent<UI_GachaResultPanel>();
		_panel.mGachaResultScene = this;
		_panel.mMainAnimator.Play(_panel.mLastAnimationKey);
		_panel.mOrihalconIcon.GetComponent<Animator>().Play(_panel.mMaterialAnimationKey);
	}

	/// <summary>
	/// The next result, or the end after the last.
	/// </summary>
	public void OnNextResult()
	{
		if (_panel == null)
			return;
		_panel.gameObject.SetActive(false);
		Destroy(_panel.gameObject);
		_panel = null;
		GachaRewardData.mGachaRewardData.RemoveAt(0);
		if (GachaRewardData.mGachaRewardData.Count > 0)
		{
			ShowPanel();
			return;
		}
		GachaRewardData.mGachaRewardData = null;
		Util.Invoke(_onSelectEvent, PopupId, null);
	}
}
