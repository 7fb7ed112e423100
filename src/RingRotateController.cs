using UnityEngine;

/// <summary>
/// Spins a ball's ring with the ball's motion.
/// </summary>
public class RingRotateController : MonoBehaviour
{
	private Vector3 _force;

	public void SetForce(Vector3 force)
	{
		_force = force;
	}

	void Update()
	{
		transform.Rotate(0f, 0f, -_force.x * Time.deltaTime * 10f);
	}
}
