/*
 * Create_Item fills the icon and the count label directly rather than through Set_Data, then
 * parents, scales and places the item.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A material's icon with a count ("held/needed").
/// </summary>
public class Item_Material : BaseItemFrame
{
	[SerializeField]
	private Image _icon;
	[SerializeField]
	private Text _countLabel;

	public static Item_Material Create_Item(int materialId, string count, Transform parent, Vector3 position, Vector3 scale, bool showCount)
	{
		GameObject obj = ResourceManager.Instance.Prefab_Create("prefab_ui_item_material", false) as GameObject;
		Item_Material item = obj.GetComponent<Item_Material>();
		// The icon is the thumbnail of one unit of the material, found by the MATERIAL cost type
		// and the id.
		item._icon.sprite = Util.LoadTextureToSprite(Util.TypeIdCountToThumbnail(new TypeIdCount((int)COST_TYPE.MATERIAL, materialId, 1)));
		item._countLabel.text = count;
		// With showCount false, the text is still set but its label is hidden.
		item._countLabel.gameObject.SetActive(showCount);
		Util.LinkTransform(parent, item.transform);
		obj.transform.localScale = scale;
		obj.transform.localPosition = position;
		return item;
	}
}
