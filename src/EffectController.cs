using System;
using UnityEngine;

/// <summary>
/// An effect on screen: it plays for its life time and then finishes, telling whoever asked; Finish ends it at
/// once.
/// </summary>
public class EffectController : MonoBehaviour
{
	[SerializeField]
	private float _lifeTime = 1f;

	private float _elapsed;
	private Action _onFinish;

	public void Set_Finish(Action onFinish)
	{
		_onFinish = onFinish;
	}

	void Update()
	{
		_elapsed += Time.deltaTime;
		if (_elapsed >= _lifeTime)
			Finish();
	}

	public virtual void Finish()
	{
		Action onFinish = _onFinish;
		_onFinish = null;
		Util.Invoke(onFinish);
		Destroy(gameObject);
	}
}
