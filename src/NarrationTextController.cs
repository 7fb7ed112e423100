using UnityEngine;

/// <summary>
/// The narration line of the first download, typed out by its TextAlphaSending.
/// </summary>
public class NarrationTextController : MonoBehaviour
{
	public TextAlphaSending TextAlphaSending;

	public void SetDescription(string description)
	{
		TextAlphaSending.Send(description);
	}

	public bool GetIsCompleteTyping()
	{
		return TextAlphaSending.IsComplete();
	}
}
