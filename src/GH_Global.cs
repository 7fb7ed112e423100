using System;

/// <summary>
/// Shared helpers of the device side.
/// </summary>
public static class GH_Global
{
	private const string GACHA_RESULT_SCENE = "prefab_ui_gacha_result_scene";

	/// <summary>
	/// Loads a movie: it plays full screen on the device's movie player (a stand-in here, which ends at once), and
	/// then the draw's results follow, one at a time, in the gacha result scene; when it closes the shop opens
	/// again on its tab.
	/// </summary>
	public static void LoadMovie(string movie, Action onStart, Action onEnd)
	{
		JJDebug.Log("[Movie] " + movie);
		Util.Invoke(onStart);
		Util.Invoke(onEnd);
		SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp(GACHA_RESULT_SCENE, OnCloseResults);
	}

	private static void OnCloseResults(int popupId, object value)
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupId);
		GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_shop, UserDataManager.Shop_Index);
	}
}
