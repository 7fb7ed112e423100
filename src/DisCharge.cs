/// <summary>
/// A ball a draw can give and its chance in percent.
/// </summary>
public class DisCharge
{
	public int content_id;
	public float percentage;
}
