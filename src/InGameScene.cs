using UnityEngine;

/// <summary>
/// Root of the play scene: opens the HUD and starts the stage; QuitInGame leaves the stage for the lobby.
/// </summary>
public class InGameScene : MonoBehaviour
{
	public static InGameScene Instance;

	[SerializeField]
	private InGameUi _inGameUi;

	public InGameUi InGameUi { get { return _inGameUi; } }

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		_inGameUi.Open(null);
		InGameManager.Instance.StartStage();
	}

	public void QuitInGame()
	{
		InGameManager.Instance.RemoveAllBall();
		InGameManager.Instance.RemoveStage();
		SingletoneMonobehaviour<EffectManager>.Instance.DeactiveAllEffect();
		SingletoneMonobehaviour<SceneControl>.Instance.SceneState((int)GAME_SCENE.LOBBY);
	}
}
