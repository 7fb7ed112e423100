/// <summary>
/// The device's settings the server is told of.
/// </summary>
public class BumperSettings
{
	private static BumperSettings _instance;

	public string CountryCode = "JP";
	public string Version = "1.0.0";

	public static BumperSettings GetInstance()
	{
		if (_instance == null)
			_instance = new BumperSettings();
		return _instance;
	}
}
