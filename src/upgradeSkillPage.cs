/// <summary>
/// Reply of upgradeSkillPage.
/// </summary>
public class upgradeSkillPage : upgradeBallPage
{
}
