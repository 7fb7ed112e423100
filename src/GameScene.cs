using UnityEngine;

/// <summary>
/// Root of GameScene. A user with no nickname yet is asked for one first; then the scene's first screen opens.
/// </summary>
public class GameScene : MonoBehaviour
{
	public static GameScene Instance;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		// The stamina timer starts here, once the tables it reads are loaded.
		SingletoneMonobehaviour<StaminaTimer>.Instance.enabled = true;
		if (string.IsNullOrEmpty(UserDataManager.Name.Value))
			SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_popup_nickname", null);
		else
			FinishWebLogin();
	}

	public void FinishWebLogin()
	{
		// The shop is reached from play for golden balls, so it opens on their tab.
		GAME_UI_STATE home = SingletoneMonobehaviour<SceneControl>.Instance.HomeState;
		GameSceneController.Instance.SetState(home, home == GAME_UI_STATE.prefab_ui_shop ? (object)2 : null);
	}
}
