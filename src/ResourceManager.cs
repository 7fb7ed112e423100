using UnityEngine;

/// <summary>
/// Creates the game's views from their prefabs and releases them.
/// </summary>
public class ResourceManager : SingletoneMonobehaviour<ResourceManager>
{
	/// <summary>
	/// A copy of the prefab; isKeep keeps it across scene loads.
	/// </summary>
	public object Prefab_Create(string name, bool isKeep)
	{
		GameObject prefab = Resources.Load<GameObject>(name);
		if (prefab == null)
		{
			JJDebug.LogError("No prefab " + name);
			return null;
		}
		GameObject obj = Instantiate(prefab);
		if (isKeep)
			DontDestroyOnLoad(obj);
		return obj;
	}

	/// <summary>
	/// A copy of the resource at a path.
	/// </summary>
	public object Create(string path, bool isKeep)
	{
		return Prefab_Create(path, isKeep);
	}

	public object Create(string path)
	{
		return Prefab_Create(path, false);
	}

	public void Release(GameObject obj)
	{
		Destroy(obj);
	}
}
