/*
 * Shows one usable item row: Set_Data loads the thumbnail, the localized name and description, and
 * a count capped for display at the configured maximum. Btn_Use, when a callback is set, plays the
 * touch sound and hands this row to Btn_CallBack, which can read the item through Get_Id.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item_Using_Item : BaseItemFrame
{
    [SerializeField]
    private Image Img_Thumbnail;
    [SerializeField]
    private Text Lb_Item_name;
    [SerializeField]
    private Text Lb_Item_info;
    [SerializeField]
    private Text Lb_Item_Count;

    private TypeIdCount Cost_Info;

    public Item_Event Btn_CallBack;

    public override void Set_Data(object[] item_data)
    {
        Cost_Info = (TypeIdCount)item_data[0];

        Img_Thumbnail.sprite = Util.LoadTextureToSprite(Util.TypeIdCountToThumbnail(Cost_Info));
        // The use-item table is keyed by Cost_Info.Id alone; Type is only used for the thumbnail.
        static_item_item itemInfo = Singletone<DataTableManager>.Instance.useitem_table_DataTable.GetData(Cost_Info.Id);

        // The localized result gives the name at [0] and the description at [1].
        string[] str_out = Util.UseItem_Desc_Locale(itemInfo);
        int maxcount = Singletone<DataTableManager>.Instance.game_config_DataTable.GetData(CONFIG_TYPE.CONFIG_ITEM)["max_item_amount"].AsInt;
        // At or above the max_item_amount setting the count shows in red as the cap with a plus,
        // e.g. max 999 and count 1200 give "999+"; below it, the real count in white.
        Lb_Item_Count.text = (Cost_Info.Count >= maxcount) ?
            string.Format("<color=#ff0000>{0}+</color>", maxcount) : string.Format("<color=#ffffff>{0}</color>", Cost_Info.Count);

        // The small X is prefixed after the color markup is built, so it sits outside the colored
        // part.
        Lb_Item_Count.text = string.Format("<size=20>X</size>{0}",Lb_Item_Count.text);

        Lb_Item_name.text = str_out[0];
        Lb_Item_info.text = str_out[1];
    }

    public static Item_Using_Item Create_Item(TypeIdCount info, Transform parent, Vector3 position, Vector3 scale)
    {
        GameObject obj = ResourceManager.Instance.Prefab_Create("prefab_ui_item_Use_Item", false) as GameObject;
        Item_Using_Item item = obj.GetComponent<Item_Using_Item>();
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

    public int Get_Id()
    {
        return Cost_Info.Id;
    }

    public void Btn_Use()
    {
        if (Btn_CallBack != null)
        {
            SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
            Btn_CallBack(this);
        }
    }
}
