/// <summary>
/// Reply of upgradeBallPage (and, through the classes that extend it, of upgradeSkillPage and sellBallPage): 1 when
/// the server did it, otherwise the error_locale id of why not.
/// </summary>
public class upgradeBallPage
{
	public int retcode;
}
