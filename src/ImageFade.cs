using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades its Image in (to opaque) or out (to clear) over a time; without a time the speed set last decides it.
/// </summary>
[RequireComponent(typeof(Image))]
public class ImageFade : MonoBehaviour
{
	private float _speed = 1f;
	private float _duration;
	private float _elapsed;
	private bool _isIn;
	private bool _isFading;

	public void SetColor(Color color)
	{
		GetComponent<Image>().color = color;
	}

	public void SetSpeed(float speed)
	{
		_speed = speed;
	}

	public void SetFade(bool isIn)
	{
		SetFade(isIn, 1f / _speed);
	}

	public void SetFade(bool isIn, float time)
	{
		_isIn = isIn;
		_duration = time;
		_elapsed = 0f;
		_isFading = true;
		SetAlpha(isIn ? 0f : 1f);
	}

	public void SetFade(bool isIn, float time, Color color)
	{
		SetColor(color);
		SetFade(isIn, time);
	}

	public bool IsFading()
	{
		return _isFading;
	}

	void Update()
	{
		if (!_isFading)
			return;
		_elapsed += Time.deltaTime;
		float t = _duration > 0f ? Mathf.Clamp01(_elapsed / _duration) : 1f;
		SetAlpha(_isIn ? t : 1f - t);
		_isFading = t < 1f;
	}

	private void SetAlpha(float alpha)
	{
		Image image = GetComponent<Image>();
		Color color = image.color;
		color.a = alpha;
		image.color = color;
	}
}
