using UnityEngine;

/// <summary>
/// Plays a frame's open and close tween. Nothing moves here: a tween ends on the next frame, and the end of a
/// reverse tween calls Revserse.
/// </summary>
public class TweenPlayer : MonoBehaviour
{
	public enum direction
	{
		Forward,
		Reverse,
	}

	public System.Action Revserse;

	private bool _isPlaying;
	private direction _direction;

	public void Play_Tween(direction dir)
	{
		_direction = dir;
		_isPlaying = true;
	}

	void Update()
	{
		if (!_isPlaying)
			return;
		_isPlaying = false;
		if (_direction == direction.Reverse)
			Util.Invoke(Revserse);
	}
}
