/// <summary>
/// Reply of gameClearPage: 1 when the play's key was the server's and the clear was granted, -705 when it was not.
/// </summary>
public class gameClearPage
{
	public int retcode;
}
