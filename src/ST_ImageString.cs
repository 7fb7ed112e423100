using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A number drawn in picture digits; here the digits are kept as its text.
/// </summary>
[RequireComponent(typeof(Text))]
public class ST_ImageString : MonoBehaviour
{
	public void SetString(string text)
	{
		GetComponent<Text>().text = text;
	}
}
