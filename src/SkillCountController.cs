using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The count a monster shows over its head before a skill.
/// </summary>
public class SkillCountController : MonoBehaviour
{
	public void ClearNum()
	{
		Text label = GetComponent<Text>();
		if (label != null)
			label.text = string.Empty;
	}
}
