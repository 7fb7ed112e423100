/*
 * Popup that lists the balls a gacha can give and the odds of each. Open takes the gacha id from
 * param[0] and calls Discharge, which asks the server; Discharge_CallBack adds one row per entry
 * under list_parent and fills the super rare rate label. Create_List builds the same kind of list
 * from the static tables instead, working out each ball's rate from the tier weights and
 * Shop_DisChargeData's group rows. Rows stay until the back button removes them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shop_Discharge_List : BasePopUpFrame
{
    private const string LOCALE_DISCHARGE_RATE_LABEL = "lb_DischargeRate";
    private const string LOCALE_DISCHARGE_COMMENTS_LABEL = "lb_DischargeComments";
    private const string LOCALE_CLOSE_LABEL = "lb_Close";
    /// <summary>
    /// Error_locale keys shown for retcodes -701 and -702 in Discharge_CallBack.
    /// </summary>
    private const int LOCALE_NETWORK_ERROR_LABEL = 2;
    private const int LOCALE_OUT_OF_TERM_LABEL = 3;
    #region Main Box
    [SerializeField]
    private Transform list_parent;
    #endregion

    [SerializeField]
    private Text SupperRare_Rate;

    [SerializeField]
    private Text DischargeComments;

    int Select_GachaID;
    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Sends the gacha id as get_id; the reply arrives in Discharge_CallBack.
    /// </summary>
    public void Discharge(int iGachaId)
    {
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
        QPacket packet = new QPacket("getGachaInfoList", PACKET_TYPE.POST);
        packet.Params.Add("get_id", iGachaId.ToString());
        SingletoneMonobehaviour<TestServer>.Instance.Send(packet, Discharge_CallBack, false);
    }

    private void Discharge_CallBack(object[] iObject)
    {
        getGachaInfoList getgachainfolist = (getGachaInfoList)iObject[0];
        // Both error codes open a confirm popup whose close handler shuts all popups, and no rows
        // are added.
        if (getgachainfolist.retcode == -701)
        {
            SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(string.Empty, Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.error_locale, LOCALE_NETWORK_ERROR_LABEL), Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, LOCALE_CLOSE_LABEL), OnErrorCallBack);
            return;
        }
        if (getgachainfolist.retcode == -702)
        {
            SingletoneMonobehaviour<UIManager>.Instance.OpenConfirmPopUp(string.Empty, Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.error_locale, LOCALE_OUT_OF_TERM_LABEL), Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, LOCALE_CLOSE_LABEL), OnErrorCallBack);
            return;
        }
        GachaRarityRate gachaRarityRate = getgachainfolist.gachaRarityRate;
        List<DisCharge> list = getgachainfolist.disCharges;
        // Each entry's content_id is looked up in ball_master and its server percentage is shown
        // unchanged.
        foreach (DisCharge current in list)
        {
            static_ball_item data = Singletone<DataTableManager>.Instance.ball_master_DataTable.GetData(current.content_id);
            float rate = current.percentage;
            Item_Shop_Discharge.Create_Item(data, rate, this.list_parent, Vector3.zero, Vector3.one);
        }
        // The label text is a format string whose {0} takes the legend rate from the reply.
        string text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, LOCALE_DISCHARGE_RATE_LABEL);
        float legend = gachaRarityRate.legend;
        this.SupperRare_Rate.text = string.Format(text, legend);
    }

    /// <summary>
    /// Tags each matching group row with its tier (0 common up to 4 ultimate) and a weight of tier
    /// weight times row rate, and sums row rates per tier. It then shows tiers from 4 down to 0,
    /// each row's rate being its weight divided by the tier sum. Example: tier weight 300 and three
    /// rows of rate 100 give 30000 each against a sum of 300, so each shows 100.
    /// </summary>
    public void Create_List(int iGachaId)
    {
        // Keyed by content_id; value[0] holds the tier and value[1] the weighted rate.
        Dictionary<int, int[]> dictionary = new Dictionary<int, int[]>();
        static_gacha_item data = Singletone<DataTableManager>.Instance.get_gacha_DataTable.GetData(iGachaId);
        // In all three arrays, index 0 to 4 follow common, uncommon, rare, legend and ultimate.
        int[] tierTotals = new int[]
        {
            0,0,0,0,0
        };
        int[] tierGroupIds = new int[]
        {
             data.common_gid,data.uncommon_gid,data.rare_gid,data.legend_gid,data.ultimate_gid
        };
        int[] tierWeights = new int[]
        {
            data.common,data.uncommon,data.rare,data.legend,data.ultimate_legend
        };
        List<static_gacha_group_item> groupData = Shop_DisChargeData.GetGroupData();
        for (int i = 0; i < groupData.Count; i++)
        {
            int[] value = new int[2];
            if (groupData[i].gacha_id == tierGroupIds[0])
            {
                value[0] = 0;
                value[1] = tierWeights[0] * groupData[i].rate;
                dictionary.Add(groupData[i].content_id, value);
                tierTotals[0] += groupData[i].rate;
            }
            if (groupData[i].gacha_id == tierGroupIds[1])
            {
                value[0] = 1;
                value[1] = tierWeights[1] * groupData[i].rate;
                dictionary.Add(groupData[i].content_id, value);
                tierTotals[1] += groupData[i].rate;
            }
            if (groupData[i].gacha_id == tierGroupIds[2])
            {
                value[0] = 2;
                value[1] = tierWeights[2] * groupData[i].rate;
                dictionary.Add(groupData[i].content_id, value);
                tierTotals[2] += groupData[i].rate;
            }
            if (groupData[i].gacha_id == tierGroupIds[3])
            {
                value[0] = 3;
                value[1] = tierWeights[3] * groupData[i].rate;
                dictionary.Add(groupData[i].content_id, value);
                tierTotals[3] += groupData[i].rate;
            }
            if (groupData[i].gacha_id == tierGroupIds[4])
            {
                value[0] = 4;
                value[1] = tierWeights[4] * groupData[i].rate;
                dictionary.Add(groupData[i].content_id, value);
                tierTotals[4] += groupData[i].rate;
            }
        }
        for (int j = 4; j >= 0; j--)
        {
            // Within a tier, rows come out in the dictionary's enumeration order.
            foreach (int current in dictionary.Keys)
            {
                if (dictionary[current][0] == j)
                {
                    static_ball_item ballData = Singletone<DataTableManager>.Instance.ball_master_DataTable.GetData(current);
                    // Integer division drops the remainder: a weight of 1000 against a sum of 300
                    // shows 3.
                    int rate = dictionary[current][1] / tierTotals[j];
                    Item_Shop_Discharge.Create_Item(ballData, rate, this.list_parent, Vector3.zero, Vector3.one);
                }
            }
        }
        string text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ui_locale, LOCALE_DISCHARGE_RATE_LABEL);
        // data.legend is scaled by 0.001, so legend 50 puts 0.05 in the label.
        float legendRate = 0.001f * data.legend;
        // Falls back to a built-in format when the locale has no string for the key.
        if (text == string.Empty)
        {
            text = "SUPPER RARE {0}%";
        }
        this.SupperRare_Rate.text = string.Format(text, legendRate);
    }

    /// <summary>
    /// param[0] must be a boxed int gacha id, or the cast throws.
    /// </summary>
    public override void Open(int popupId, object[] param, System.Action<int, object> onselectEvent)
    {
        base.Open(popupId, param, onselectEvent);
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_window_slide);
        Discharge(((int)param[0]));
    }

    public void OnClickBackButton()
    {
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_cancel);
        // Rows are removed before the select event fires, so the next opening starts with an empty
        // list; false is passed as the result.
        Util.RemoveChildren(this.list_parent);
        Util.Invoke(this._onSelectEvent, this.PopupId, false);
    }

    /// <summary>
    /// Closes every popup, not just this one.
    /// </summary>
    public void OnErrorCallBack(int iData, object iObject)
    {
        SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_cancel);
        SingletoneMonobehaviour<UIManager>.Instance.CloseAllPopUp();
    }

    private void Update()
    {
        // Escape closes the popup only once the tutorial is done.
        if (OnBackButton() && Singletone<UserDataManager>.Instance.IsTutorialDone())
        {
            OnClickBackButton();
        }
    }

    private bool OnBackButton()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            return Input.GetKeyDown(KeyCode.Escape);
        }
        return false;
    }
}
