using UnityEngine;

/// <summary>
/// The effects a unit uses, by kind.
/// </summary>
public class EffectList : MonoBehaviour
{
	[SerializeField]
	private string _hitEffect = "prefab_eff_hit";

	public string GetEffectName(EEffectType type)
	{
		return _hitEffect;
	}
}
