/*
 * Fills a tips panel from localized tip data: Set_Data looks up a tip by group and page, writes
 * its title and labels, and collapses the image area when the tip has no image. The two
 * Create_Item overloads instantiate the prefab and feed it; the longer one also records the page
 * shown and a confirm callback. The page label only refreshes through SetMaxPage, so
 * SetCurrentPage must come first.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item_Tips : BaseItemFrame
{
    [SerializeField]
    private RectTransform ImageField;
    [SerializeField]
    private Image img_tips;
    [SerializeField]
    private Text TipsTextTop;
    [SerializeField]
    private Text TipsHeader;
    [SerializeField]
    private Text TipsDescription; 
    [SerializeField]
    private Text TitleTips;
    [SerializeField]
    private Text Page;

    private int mPage;
    private int mMaxPage;

    /// <summary>
    /// Static, so it is shared by every tips panel: the last Create_Item call that passes a
    /// callback replaces it, and the page-less overload leaves any earlier one in place.
    /// </summary>
    private static System.Action mOnClickConfirmButton;


    public void SetCurrentPage(int iPage)
    {
        // Does not update the label; the value appears on the next SetMaxPage call.
        mPage = iPage;
    }

    public void SetMaxPage(int iMaxPage)
    {
        mMaxPage = iMaxPage;
        UpdatePages();
    }

    private void UpdatePages()
    {
        // Page 2 of 5 reads "2 / 5".
        Page.text = string.Format("{0} / {1}", mPage, mMaxPage);
    }

    public  override void Set_Data(object[] item_data)
    {
        // Needs two ints: the tip group and its page (the page-less Create_Item shows page 0).
        int iGroupNumber = (int)item_data[0];
        int iTipsNumber = (int)item_data[1];
        TipsData tipsData = Singletone<TemporaryLocalizeStrings>.Instance.GetTipsData(iGroupNumber, iTipsNumber);

        TitleTips.text = Singletone<TemporaryLocalizeStrings>.Instance.GetString(tipsData.GetTitleLabel());
        TipsTextTop.text = Singletone<TemporaryLocalizeStrings>.Instance.GetString(tipsData.GetLabelTop());
        TipsHeader.text = Singletone<TemporaryLocalizeStrings>.Instance.GetString(tipsData.GetLabelLeft());

        string tipsDescription = Singletone<TemporaryLocalizeStrings>.Instance.GetString(tipsData.GetLabelRight());
        // An empty description keeps whatever text the label already had instead of clearing it.
        if (tipsDescription != string.Empty)
        {
            TipsDescription.text = tipsDescription;
        }

        float newHeight = 0f;
        string imageName = tipsData.GetImageName();
        // With an image the field keeps its current height; without one the height is set to 0 so
        // the area collapses. Resources.Load gives a null sprite when no asset has that name.
        if( imageName != string.Empty)
        {
            Sprite tipImage = Resources.Load<Sprite>(imageName);

            img_tips.sprite = tipImage;
            newHeight = ImageField.sizeDelta.y;
        }
        ImageField.sizeDelta = new Vector2(ImageField.sizeDelta.x, newHeight);        
    }

    public static Item_Tips Create_Item(int tip_index, Transform parent, Vector3 position, Vector3 scale)
    {
        GameObject obj = ResourceManager.Instance.Prefab_Create("prefab_ui_item_tip", false) as GameObject;
        Item_Tips item = obj.GetComponent<Item_Tips>();
        item.Set_Data(new object[] { tip_index, 0 });

        Util.LinkTransform(parent, item.transform);
        obj.transform.localScale = scale;
        obj.transform.localPosition = position;

        return item;
    }

    public static Item_Tips Create_Item(int tip_index, int iTipPage, Transform parent, Vector3 position, Vector3 scale, int iCurrentPage, System.Action iOnClickConfirmButton)
    {
        GameObject obj = ResourceManager.Instance.Prefab_Create("prefab_ui_item_tip", false) as GameObject;
        Item_Tips item = obj.GetComponent<Item_Tips>();
        item.Set_Data(new object[] { tip_index, iTipPage });
        item.SetCurrentPage(iCurrentPage);
        Util.LinkTransform(parent, item.transform);
        obj.transform.localScale = scale;
        obj.transform.localPosition = position;
        
        mOnClickConfirmButton = iOnClickConfirmButton;

        return item;
    }

    public void OnClickConfirmButton()
    {
        if( mOnClickConfirmButton != null)
        {
            Util.Invoke(mOnClickConfirmButton);
        }
    }
}
