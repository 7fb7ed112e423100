/// <summary>
/// Answers a popup hands its callback as an int.
/// </summary>
public enum POPUP_EVENT
{
	YES,
	NO,
	CANCEL,
}
