/// <summary>
/// A ball as the server describes another user's ball.
/// </summary>
public class RBallInfo
{
	public ulong ball_key;
	public int ball_id;
	public int level;
	public int skill_level;
}
