using UnityEngine;

/// <summary>
/// An effect on screen; Finish ends it.
/// </summary>
public class EffectController : MonoBehaviour
{
	public virtual void Finish()
	{
		Destroy(gameObject);
	}
}
