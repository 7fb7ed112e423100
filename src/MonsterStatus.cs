using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A monster's element and level, shown by its HP gauge.
/// </summary>
public class MonsterStatus : MonoBehaviour
{
	[SerializeField]
	private Image _element;
	[SerializeField]
	private Text _level;

	public void Set(int elementalId, int level)
	{
		_element.sprite = Util.LoadTextureToSprite(string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.ELEMENTAL), elementalId));
		_level.text = string.Format("Lv.{0}", level);
	}
}
