/*
 * Applies downloaded data tables and then locale tables while showing per-sheet progress and
 * rotating tips. Open records the tip field height, registers the error callback and asks
 * DataTableManager to load, with Get_DataCallBack as the reply. That reply starts two coroutines,
 * and the locale one waits on Datatable_Load_Check, so the data tables are always applied first.
 * After the locale tables are stored, DataTableManager.Load_Check is set and
 * OnFinishPatchEvent(true) is raised. Update cycles tips on a five-second timer, independent of
 * loading.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.UI;

public class Pnl_Loading : MonoBehaviour
{
    #region Field
    public Action<bool> OnFinishPatchEvent;
    [SerializeField]
    private RectTransform TipsField;
    [SerializeField]
    private Text TipsTextTop;
    [SerializeField]
    private Text TipsTextLeft;
    [SerializeField]
    private Text TipsTextRight;
    [SerializeField]
    private Image Tips_Image;
    [SerializeField]
    private Image progress_bar;
    [SerializeField]
    private Text progress_text;
    [SerializeField]
    private Text ProgressPercentage;
    [SerializeField]
    private Text TextNowChecking;
    
    /// <summary>
    /// Set by the data-table coroutine when it finishes; the locale coroutine polls it to run
    /// strictly afterwards.
    /// </summary>
    private bool Datatable_Load_Check = false;
    Action<int> callback;

    private float _remainChangeTipsCoolTime = 0.0f;
    private int mToolTipIndex = 0;
    private int mCurrentPage = 0;
    private int mMaxPage = 0;
    private float mDefaultTipsFieldHeight = 0.0f;
    private string mIndexKey = string.Empty;
    private bool mIsPaging = false;
    private List<string> Tips_List;

    #endregion

    #region Open
    public void Open(Action<int> errorcallBack, List<string> tip)
    {
        // Captured before Update starts resizing the field.
        mDefaultTipsFieldHeight = TipsField.sizeDelta.y;
        Tips_List = tip;
        callback = errorcallBack;

        gameObject.SetActive(true);
        SingletoneMonobehaviour<TestServer>.Instance.Set_Exception_CallBack(callback);

        Singletone<DataTableManager>.Instance.Load_DataTable(Get_DataCallBack, 0);
        TextNowChecking.text = Singletone<TemporaryLocalizeStrings>.Instance.GetString("AWAKE_SCENE_DATA_CHECK");
    }
    #endregion

    #region Data Load method

    /// <summary>
    /// obj[0] must hold the data tables and obj[1] the locale tables. The flag is cleared first so
    /// the locale coroutine waits even if this callback runs again.
    /// </summary>
    public void Get_DataCallBack(object[] obj)
    {
        Datatable_Load_Check = false;
        StartCoroutine("Start_LoadDataTable", (Dictionary<string, List<JSONNode>>)obj[0]);
        StartCoroutine("Start_LoadLocaleTable", (Dictionary<string, List<JSONNode>>)obj[1]);
    }

    IEnumerator Start_LoadDataTable(Dictionary<string, List<JSONNode>> table)
    {
        // Overwritten for each sheet, so the bar and counter show progress within the current
        // sheet and restart at zero for the next.
        int max_count = table.Count;
        int cur_count = 0;
        progress_bar.fillAmount = 0;
        foreach (KeyValuePair<string, List<JSONNode>> pair in table)
        {
            progress_bar.fillAmount = 0;
            cur_count = 0;
            max_count = pair.Value.Count;

            for (int i = 0; i < pair.Value.Count; ++i)
            {
                Singletone<DataTableManager>.Instance.Set_DataTable(pair.Key, pair.Value[i]);
                cur_count++;

                // Example: row 50 of a 120-row sheet gives 0.4166, shown as "50 / 120" and "41％".
                // An empty sheet never enters the loop, so there is no division by zero.
                float aDownloadProgress = (float)cur_count / max_count;
                progress_bar.fillAmount = aDownloadProgress;

                progress_text.text = string.Format("{0} / {1}", cur_count, max_count);
                ProgressPercentage.text = ((int)Mathf.Clamp(aDownloadProgress * 100, 0, 100)).ToString() + "％";

                // Yields a frame every 50 rows; a 120-row sheet is spread over three frames.
                if (cur_count % 50 == 0)
                    yield return null;
            }
        }

        Datatable_Load_Check = true;
    }

    IEnumerator Start_LoadLocaleTable(Dictionary<string, List<JSONNode>> table)
    {
        // Polls once per frame until every data table has been applied.
        while (Datatable_Load_Check == false)
            yield return null;

        int max_count = table.Count;
        int cur_count = 0;
        progress_bar.fillAmount = 0;
        foreach (KeyValuePair<string, List<JSONNode>> pair in table)
        {
            progress_bar.fillAmount = 0;
            cur_count = 0;
            max_count = pair.Value.Count;

            locale_data_sheet locale_sheet = new locale_data_sheet();
            // Each key must name a LOCALE_DATA member; any other key makes Enum.Parse throw and
            // ends the coroutine.
            locale_sheet.Type = (LOCALE_DATA)Enum.Parse(typeof(LOCALE_DATA), pair.Key);
            // Every sheet except ui_locale is keyed by integer ids.
            locale_sheet.IsIntId = locale_sheet.Type != LOCALE_DATA.ui_locale;
            for (int i = 0; i < pair.Value.Count; ++i)
            {
                var item = new locale_data_Item(locale_sheet.IsIntId, pair.Value[i]);
                locale_sheet.List.Add(item);

                cur_count++;

                float aDownloadProgress = (float)cur_count / max_count;
                progress_bar.fillAmount = aDownloadProgress;

                progress_text.text = string.Format("{0} / {1}", cur_count, max_count);
                ProgressPercentage.text = ((int)Mathf.Clamp(aDownloadProgress * 100, 0, 100)).ToString() + "％";

                if (cur_count % 50 == 0)
                    yield return null;
            }

            // The sheet is handed over only after all its rows are added.
            Singletone<LocaleDataManager>.Instance.Set_LocaleTable(locale_sheet);
        }
        
        // Load_Check is set only when a listener is attached; with no listener, neither step
        // happens.
        if (OnFinishPatchEvent != null)
        {
            Singletone<DataTableManager>.Instance.Load_Check = true;
            OnFinishPatchEvent(true);
        }
    }

    /// <summary>
    /// Waits five seconds, then raises the finish event the same way the locale coroutine does.
    /// </summary>
    IEnumerator DelayShow()
    {
        yield return new WaitForSeconds(5.0f);

        if (OnFinishPatchEvent != null)
        {
            OnFinishPatchEvent(true);
        }
    }
    #endregion

    #region Lifecycle methods
    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
        // Runs the same tip rotation as the bundle panel and can show tips while tables are still
        // loading.
        _remainChangeTipsCoolTime -= Time.deltaTime;

        if (_remainChangeTipsCoolTime <= 0.0f)
        {
            List<TipsData[]> TipList = Singletone<TemporaryLocalizeStrings>.Instance.GetTips();
            TipsData[] TipsArray = null;
            TipsData tipData = null;

            // With no tips there is nothing to show.
            if (TipList == null || TipList.Count == 0)
            {
                mIsPaging = false;
                return;
            }

            // On the last page paging stops. Example: with two pages, page 1 gives 1 + 1 >= 2, so
            // a new random tip follows.
            if (mCurrentPage + 1 >= mMaxPage)
            {
                mIsPaging = false;
            }

            if (!mIsPaging)
            {
                mToolTipIndex = UnityEngine.Random.Range(0, TipList.Count);
                mCurrentPage = 0;
            }                
            else
            {
                ++mCurrentPage;
            }

            TipsArray = TipList[mToolTipIndex];

            if (TipList != null)
            {
                tipData = Singletone<TemporaryLocalizeStrings>.Instance.GetTipsData(mToolTipIndex, mCurrentPage);


                string indexKey = Singletone<TemporaryLocalizeStrings>.Instance.GetString(tipData.GetLabelLeft());

                mMaxPage = TipsArray.Length;
                if (mMaxPage > 1)
                {
                    mIsPaging = true;
                }

                // An untranslated left label skips the tip; the timer is not reset, so another tip
                // is tried next frame.
                if (indexKey == string.Empty)
                {
                    mIsPaging = false;
                    return;
                }
            }
            else
            {
                mIsPaging = false;
                return;
            }

            TipsTextTop.text = Singletone<TemporaryLocalizeStrings>.Instance.GetString(tipData.GetLabelTop());
            TipsTextLeft.text = Singletone<TemporaryLocalizeStrings>.Instance.GetString(tipData.GetLabelLeft());
            TipsTextRight.text = Singletone<TemporaryLocalizeStrings>.Instance.GetString(tipData.GetLabelRight());

            // Resource를 불러오는 로직 수행.
            float Height = 0.0f;
            string imageName = tipData.GetImageName();
            // A tip without an image leaves Height at zero, hiding the field.
            if (imageName != string.Empty)
            {
                Sprite sprite = Resources.Load<Sprite>(imageName);

                Tips_Image.sprite = sprite;
                Height = mDefaultTipsFieldHeight;
            }

            TipsField.sizeDelta = new Vector2(TipsField.sizeDelta.x, Height);

            _remainChangeTipsCoolTime = 5.0f;
        }
    }

    #endregion
}
