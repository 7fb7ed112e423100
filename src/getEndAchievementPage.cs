/// <summary>
/// Reply of getEndAchievementPage.
/// </summary>
public class getEndAchievementPage
{
}
