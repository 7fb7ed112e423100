/// <summary>
/// Reply of checkBillingPage.
/// </summary>
public class checkBillingPage
{
	public int retcode;
	public int error_code;
	public string pid;
	public int golden_ball;
	public int bonus_golden_ball;
}
