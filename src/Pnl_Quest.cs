/// <summary>
/// Quest type menu. The back button or the device back event closes it, and the single quest button
/// switches to the single quest screen. The multiplayer and event buttons open a confirm popup
/// whose callback just closes it. The back event is subscribed in OnEnable and removed in
/// OnDisable.
/// </summary>
public class Pnl_Quest : BaseUIFrame
{
	public void OnClickBackButton()
	{
		GameSceneController.Instance.CloseUi(this);
	}

	public void OnClickSingleQuestButton()
	{
		GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_singlequest);
	}

	public void OnClickMultiQuestButton()
	{
		UIManager.Instance.OpenConfirmPopUp("MultiPlay", "MultiPlay", OnClosePopUp);
	}

	private void OnClosePopUp(int popupId, object value)
	{
		UIManager.Instance.ClosePopUp(popupId);
	}


	public void OnClickExplorerQuestButton()
	{
	}

	public void OnClickEventQuestButton()
	{
		UIManager.Instance.OpenConfirmPopUp("Event", "Event", OnClosePopUp);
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

	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
}
