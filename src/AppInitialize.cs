using UnityEngine;

/// <summary>
/// Root of AwakeScene: holds the server settings, sets the managers going and runs the start-up: the download
/// panel, the loading panel, the title, the login, then GameScene.
/// </summary>
public class AppInitialize : SingletoneMonobehaviour<AppInitialize>
{
	private const string TITLE_POPUP = "prefab_ui_title";

	public string gameServerUrl;
	public string continue_url;
	public string bridge_url;

	[SerializeField]
	private Pnl_Bundle _bundlePanel;
	[SerializeField]
	private Pnl_Loading _loadingPanel;

	private int _titlePopupId;

	void Start()
	{
		SingletoneMonobehaviour<InputManager>.Instance.SetEnableBackButton(true);
		SingletoneMonobehaviour<Payment_Module>.Instance.Initialize();
		_bundlePanel.OnFinishBundleEvent = OnFinishBundle;
		_bundlePanel.Open(OnStartUpError, null);
	}

	private void OnFinishBundle()
	{
		_loadingPanel.OnFinishPatchEvent = OnFinishPatch;
		_loadingPanel.Open(OnStartUpError, null);
	}

	private void OnFinishPatch(bool isDone)
	{
		_loadingPanel.gameObject.SetActive(false);
		_titlePopupId = SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp(TITLE_POPUP, OnSelectTitle);
	}

	private void OnSelectTitle(int popupId, object value)
	{
		StartLogin();
	}

	/// <summary>
	/// Closes the title and logs in; once logged in, GameScene opens.
	/// </summary>
	public void StartLogin()
	{
		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(_titlePopupId);
		SingletoneMonobehaviour<TestServer>.Instance.Account(OnFinishLogin);
	}

	private void OnFinishLogin()
	{
		SingletoneMonobehaviour<SceneControl>.Instance.SceneState(SceneControl.eSCENE.LOBBY);
	}

	/// <summary>
	/// A failure during start-up: the game tells so and closes.
	/// </summary>
	private void OnStartUpError(int errorCode)
	{
		TemporaryLocalizeStrings strings = Singletone<TemporaryLocalizeStrings>.Instance;
		SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(strings.GetString("AWAKE_SCENE_NET_ERROR_TITLE"), strings.GetString("AWAKE_SCENE_NET_ERROR_TEXT"), strings.GetString("AWAKE_SCENE_OK_BUTTON_TEXT"), OnConfirmStartUpError);
	}

	private void OnConfirmStartUpError(int popupId, object value)
	{
		Util.QuitGame();
	}
}
