using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scenes: AwakeScene (start-up), GameScene (the lobby and its screens) and InGameScene (play). A scene
/// state that opens GameScene also tells which screen it shows first.
/// </summary>
public class SceneControl : SingletoneMonobehaviour<SceneControl>
{
	public enum eSCENE
	{
		AWAKE = 0,
		LOBBY = 1,
		INGAME = 2,
		SHOP = 8,
	}

	private GAME_UI_STATE _homeState = GAME_UI_STATE.prefab_ui_lobby_middle;
	private int _homeSceneState;

	public GAME_UI_STATE HomeState
	{
		get { return _homeState; }
	}

	/// <summary>
	/// The stage of the play set up last.
	/// </summary>
	public int GetCurrentStageID()
	{
		return SingletoneMonobehaviour<InGameDataManager>.Instance.StageId;
	}

	public void SceneState(int scene)
	{
		SceneState((eSCENE)scene);
	}

	public void SceneState(eSCENE scene)
	{
		// The screens of the scene left behind close with it; the next scene opens its own.
		foreach (BaseUIFrame ui in SingletoneMonobehaviour<UIManager>.Instance.UILayer.GetComponentsInChildren<BaseUIFrame>(true))
			Destroy(ui.gameObject);
		GameSceneController screens = FindObjectOfType<GameSceneController>();
		if (screens != null)
			Destroy(screens.gameObject);
		switch (scene)
		{
			case eSCENE.AWAKE:
				SceneManager.LoadScene("AwakeScene");
				break;
			case eSCENE.INGAME:
				SceneManager.LoadScene("InGameScene");
				break;
			default:
				_homeState = scene == eSCENE.SHOP ? GAME_UI_STATE.prefab_ui_shop : GAME_UI_STATE.prefab_ui_lobby_middle;
				SceneManager.LoadScene("GameScene");
				break;
		}
	}

	/// <summary>
	/// The home scene's object that a tutorial points at.
	/// </summary>
	public void SetHomeSceneState(int state)
	{
		_homeSceneState = state;
	}

	public void SetHomeSceneState(HOME_UI_SEQUENCE state)
	{
		SetHomeSceneState((int)state);
	}

	public void SetHomeSceneState(HOME_SCENE_STATE state)
	{
		SetHomeSceneState((int)state);
	}
}
