/// <summary>
/// The tutorial. Skipping it marks it done on this device and goes on with the login; until it is done, the
/// screens that teach something boot it when the player first meets them.
/// </summary>
public class TutorialManager : SingletoneMonobehaviour<TutorialManager>
{
	private bool _isBoot;

	public void RequestSkip()
	{
		Singletone<UserDataManager>.Instance.Set_TutorialDone();
		SingletoneMonobehaviour<AppInitialize>.Instance.StartLogin();
	}

	public bool IsFinish(TutorialPhase phase)
	{
		return Singletone<UserDataManager>.Instance.IsTutorialDone();
	}

	public bool IsBoot()
	{
		return _isBoot;
	}

	public void BootTutorial()
	{
		_isBoot = true;
	}

	/// <summary>
	/// The player did what the booted tutorial asked.
	/// </summary>
	public void FeedbackFromMenu()
	{
		_isBoot = false;
	}

	public void FeedbackFromMenu(string step)
	{
		FeedbackFromMenu();
	}

	/// <summary>
	/// The tutorial's three parties, of the tutorial's own balls (keys 1 to 3).
	/// </summary>
	public System.Collections.Generic.List<ulong>[] CreateDummyPartySlots()
	{
		System.Collections.Generic.List<ulong>[] parties = new System.Collections.Generic.List<ulong>[3];
		for (int i = 0; i < parties.Length; i++)
			parties[i] = new System.Collections.Generic.List<ulong> { 1, 2, 3 };
		return parties;
	}

	/// <summary>
	/// The tutorial's quest: the stage chosen, with the helper, and no drops.
	/// </summary>
	public void QuestStart(RBallInfo helper)
	{
		InGameDataManager game = SingletoneMonobehaviour<InGameDataManager>.Instance;
		game.InitGameData(QuestType.Single, game.StageId, 1, helper, new System.Collections.Generic.List<RReward>());
		SingletoneMonobehaviour<SceneControl>.Instance.SceneState(SceneControl.eSCENE.INGAME);
	}
}
