using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a text on its Text a character at a time; the alpha speed is how many characters a second it shows,
/// in tens.
/// </summary>
[RequireComponent(typeof(Text))]
public class TextAlphaSending : MonoBehaviour
{
	private float _alphaSpeed = 1f;
	private string _text = string.Empty;
	private float _shown;

	public void SetAlphaSpeed(float speed)
	{
		_alphaSpeed = speed;
	}

	public void Send(string text)
	{
		_text = text;
		_shown = 0f;
		GetComponent<Text>().text = string.Empty;
	}

	public bool IsComplete()
	{
		return _shown >= _text.Length;
	}

	void Update()
	{
		if (IsComplete())
			return;
		_shown = Mathf.Min(_shown + Time.deltaTime * _alphaSpeed * 10f, _text.Length);
		GetComponent<Text>().text = _text.Substring(0, (int)_shown);
	}
}
