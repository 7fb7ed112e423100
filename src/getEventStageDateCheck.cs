/// <summary>
/// Reply of getEventStageDateCheck: -702 when the event stage is no longer offered.
/// </summary>
public class getEventStageDateCheck
{
	public int retcode;
}
