/*
 * Shows an item icon from a TypeIdCount: Set_Data loads the thumbnail and writes the count,
 * Refresh replaces that count with the amount the user holds, and Get_Data hands the same
 * TypeIdCount back. Click and press handlers are registered in Awake but have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An item icon with its count; coins show no count.
/// </summary>
public class Item_Use_Item : BaseItemFrame
{
    [SerializeField]
    private Image Img_Thumbnail;
    [SerializeField]
    private Text Lb_Count;

    private TypeIdCount Cost_Info;
    private string thumbnail_path;

    protected override void Awake()
    {
        base.Awake();

        // Matches the prefab name Create_Item spawns.
        str_prefab_name = "prefab_ui_item_item";
        Set_Event_CallBack(Default_ClickEvent, Default_PressEvent);
    }

    public override void Set_Data(object[] item_data)
    {
        Cost_Info = (TypeIdCount)item_data[0];

        thumbnail_path = Util.TypeIdCountToThumbnail(Cost_Info);
        Img_Thumbnail.sprite = Util.LoadTextureToSprite(thumbnail_path);

        if (Cost_Info.Type != (int)COST_TYPE.COIN)
        {
            Lb_Count.text = string.Format("X{0}", Cost_Info.Count);
        }
        else
        {
            Lb_Count.gameObject.SetActive(false);
        }
    }

    public void Refresh()
    {
        // Reads the held amount from UserDataManager rather than Cost_Info.Count, and does not
        // re-show a label that Set_Data hid for coins.
        int count = UserDataManager.UseItemInfos.GetData(Cost_Info.Type, Cost_Info.Id);
        Lb_Count.text = string.Format("X{0}", count);
    }

    public override object[] Get_Data()
    {
        return new object[] { Cost_Info };
    }

    public static Item_Use_Item Create_Item(TypeIdCount info, Transform parent, Vector3 position, Vector3 scale)
    {
        GameObject obj = ResourceManager.Instance.Prefab_Create("prefab_ui_item_item",false) as GameObject;
        Item_Use_Item item = obj.GetComponent<Item_Use_Item>();
        // Names the object by zero-padded type and id: type 3, id 7 gives "item_03_07"; values of
        // 100 or more print in full.
        item.name = string.Format("item_{0:00}_{1:00}", info.Type, info.Id);
        item.Set_Data(new object[1] { info });

        Util.LinkTransform(parent, item.transform);
        obj.transform.localScale = scale;
        obj.transform.localPosition = position;

        return item;
    }

    public override void Default_ClickEvent(BaseItemFrame item_obj)
    {

    }

    public override void Default_PressEvent(BaseItemFrame item_obj)
    {

    }

}
