using UnityEngine;

/// <summary>
/// A boss's weak point: a ball that touches it takes aim at the boss, so its next hit there snipes.
/// </summary>
public class WeakpointController : MonoBehaviour
{
	private MonsterController _monster;

	public void Init(MonsterController monster)
	{
		_monster = monster;
	}

	public void Play(Vector3 localOffset)
	{
		transform.localPosition = localOffset;
		gameObject.SetActive(true);
	}

	public void OnHitEnd()
	{
		Destroy(gameObject);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		Ball ball = other.GetComponent<Ball>();
		if (ball != null)
			ball.WeakPointTarget = _monster;
	}
}
