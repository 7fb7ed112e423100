/*
 * Both Create_Item overloads reduce their source, a MonsterInfo or a room user's ball, to a ball
 * id and a level and pass them to Create. Create builds the prefab, fills it through Set_Data,
 * then parents, scales and places it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A ball's icon with its level.
/// </summary>
public class Item_Character : BaseItemFrame
{
	[SerializeField]
	private Image _icon;
	[SerializeField]
	private Text _levelLabel;

	public override void Set_Data(object[] item_data)
	{
		// The id in slot 0 picks the ball master row, whose resource name fills the monster image
		// path's format string.
		static_ball_item ball = Singletone<DataTableManager>.Instance.ball_master_DataTable.GetData((int)item_data[0]);
		_icon.sprite = Util.LoadTextureToSprite(string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.MONSTER), ball.resource_name));
		// The level is printed as given, so 5 shows "Lv.5".
		_levelLabel.text = string.Format("Lv.{0}", item_data[1]);
	}

	private static Item_Character Create(int ballId, int level, Transform parent, Vector3 position, Vector3 scale)
	{
		GameObject obj = ResourceManager.Instance.Prefab_Create("prefab_ui_item_character", false) as GameObject;
		Item_Character item = obj.GetComponent<Item_Character>();
		item.Set_Data(new object[] { ballId, level });
		Util.LinkTransform(parent, item.transform);
		obj.transform.localScale = scale;
		obj.transform.localPosition = position;
		return item;
	}

	public static Item_Character Create_Item(MonsterInfo info, ITEM_CHARACTER_TYPE type, Transform parent, Vector3 position, Vector3 scale)
	{
		return Create(info.Ball_Data.ball_id, info.level.Value, parent, position, scale);
	}

	public static Item_Character Create_Item(GAME_PACKET_DATA.RoomUserInfo.BallInfo ball, Transform parent, Vector3 position, Vector3 scale)
	{
		return Create(ball.Id, ball.Level, parent, position, scale);
	}
}
