/// <summary>
/// Reply of sellBallPage.
/// </summary>
public class sellBallPage : upgradeBallPage
{
}
