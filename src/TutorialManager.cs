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
}
