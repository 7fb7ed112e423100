/// <summary>
/// Base of the plain data managers: the one instance is made on first use.
/// </summary>
public class Singletone<T> where T : class, new()
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
				_instance = new T();
			return _instance;
		}
	}
}
