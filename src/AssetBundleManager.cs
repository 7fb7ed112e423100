using System;
using UnityEngine;

/// <summary>
/// Loads the game's content packs, one a frame: the packs are the Resources that Resources/bundles lists, a line
/// each. A pack that cannot be loaded stops the download and reports an error.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
	public const int ERROR_MISSING_BUNDLE = 1;

	public event Action OnAssetBundleLoadComplete;
	public event Action<string> OnAssetBundleLoaded;
	public Action<int> _onException;

	public int LoadCount;
	public int TotalCount;

	private string[] _bundles;

	void Start()
	{
		_bundles = Resources.Load<TextAsset>("bundles").text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		TotalCount = _bundles.Length;
		LoadCount = 0;
	}

	void Update()
	{
		if (_bundles == null || LoadCount >= TotalCount)
			return;
		string bundle = _bundles[LoadCount].Trim();
		if (Resources.Load(bundle) == null)
		{
			JJDebug.LogError("Can't load bundle " + bundle);
			_bundles = null;
			Util.Invoke(_onException, ERROR_MISSING_BUNDLE);
			return;
		}
		LoadCount++;
		if (OnAssetBundleLoaded != null)
			OnAssetBundleLoaded(bundle);
		if (LoadCount == TotalCount && OnAssetBundleLoadComplete != null)
			OnAssetBundleLoadComplete();
	}
}
