using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The score gauge of a stage: it fills toward the top target and lights a star at each target.
/// </summary>
public class ScoreGauge : MonoBehaviour
{
	[SerializeField]
	private Image _fill;
	[SerializeField]
	private GameObject[] _stars;

	private ulong[] _targets = new ulong[0];

	public void Initialize(ulong[] targets)
	{
		_targets = targets;
		SetScore(0);
	}

	public void SetScore(ulong score)
	{
		ulong top = _targets.Length > 0 ? _targets[_targets.Length - 1] : 0;
		_fill.fillAmount = top == 0 ? 0f : (float)score / top;
		for (int i = 0; i < _stars.Length && i < _targets.Length; i++)
			_stars[i].SetActive(score >= _targets[i]);
	}
}
