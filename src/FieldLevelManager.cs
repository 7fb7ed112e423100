using UnityEngine;

/// <summary>
/// The field's level display: the gauge ramp, the label shown while a charged shot is on its way, and the field's
/// animation (a combo plays Combo).
/// </summary>
public class FieldLevelManager : MonoBehaviour
{
	public enum AnimationState
	{
		Combo = 1,
	}

	[SerializeField]
	private FieldLevelRampController _ramp;
	[SerializeField]
	private GameObject _chargeLabel;
	[SerializeField]
	private Animator _animator;

	public FieldLevelRampController Ramp { get { return _ramp; } }

	public void StartChargeLabel()
	{
		_chargeLabel.SetActive(true);
	}

	public void EndChargeLabel()
	{
		_chargeLabel.SetActive(false);
	}

	public void ChangeAnimetion(AnimationState state)
	{
		_animator.Play(state.ToString(), 0, 0f);
	}
}
