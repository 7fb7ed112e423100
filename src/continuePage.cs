/// <summary>
/// Reply of continuePage: 1 when the continue was paid, -703 when the golden balls were too few.
/// </summary>
public class continuePage
{
	public int retcode;
}
