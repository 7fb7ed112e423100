using UnityEngine;

/// <summary>
/// Base of the managers: Instance finds the live one or creates a GameObject named after T with T on it, kept
/// across scene loads, and calls Init once.
/// </summary>
public class SingletoneMonobehaviour<T> : MonoBehaviour where T : SingletoneMonobehaviour<T>
{
	private static T _instance;
	private bool _isInit;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null)
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			if (!_instance._isInit)
			{
				_instance._isInit = true;
				_instance.Init();
			}
			return _instance;
		}
	}

	public virtual void Init()
	{
	}
}
