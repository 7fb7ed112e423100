/// <summary>
/// The tutorial. Skipping it marks it done on this device and goes on with the login.
/// </summary>
public class TutorialManager : SingletoneMonobehaviour<TutorialManager>
{
	public void RequestSkip()
	{
		Singletone<UserDataManager>.Instance.Set_TutorialDone();
		SingletoneMonobehaviour<AppInitialize>.Instance.StartLogin();
	}
}
