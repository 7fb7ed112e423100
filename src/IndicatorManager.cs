using System;
using System.Collections;

/// <summary>
/// Shows the loading indicator while a scene changes: it opens, runs what follows, and closes a frame later.
/// </summary>
public class IndicatorManager : SingletoneMonobehaviour<IndicatorManager>
{
	private const string LOADING_POPUP = "prefab_ui_dlg_network_loading";

	public void OpenLoadingPopUp(Action onShown)
	{
		StartCoroutine(LoadingPopUp(onShown));
	}

	private IEnumerator LoadingPopUp(Action onShown)
	{
		int popupId = SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp(LOADING_POPUP);
		Util.Invoke(onShown);
		yield return null;
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupId);
	}
}
