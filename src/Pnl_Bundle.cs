/*
 * Shows progress while asset bundles download, in one of two modes that Open picks. When
 * Util.Get_UUID() is empty it plays a scripted narration; otherwise it rotates tips every five
 * seconds. Awake adds an AssetBundleManager and subscribes to its events. Start hands the error
 * callback stored by Open to the server and the manager, so Open must run before the object's
 * first activation for Start to see it. Update refreshes the progress bar in both modes. When the
 * manager reports completion, the handler unsubscribes, raises OnFinishBundleEvent and hides the
 * panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;

public class Pnl_Bundle : MonoBehaviour
{
    #region Field
    /// <summary>
    /// Indexes into Heroes and Lights used by the narration, so both arrays need at least five
    /// entries.
    /// </summary>
    private const int HappyBomb = 0;
    private const int CoolPurine = 1;
    private const int PureLamia = 2;
    private const int CoeurlAce = 3;
    private const int GargoylePrince = 4;
    /// <summary>
    /// Raised once from the load-complete handler, just before the panel deactivates itself.
    /// </summary>
    public Action OnFinishBundleEvent;
    [SerializeField]
    private Text TipsTextTop;
    [SerializeField]
    private Text TipsTextLeft;
    [SerializeField]
    private Text TipsTextRight;
    [SerializeField]
    private Image Tips_Image;

    public RectTransform Tip;
    public Image NarrationProgressBar;
    public Text NarrationProgressText;
    public Text NarrationProgressPercentage;
    public Text NarrationTextNowDownloading;
    public GameObject Narration;
    public NarrationTextController NarrationText;
    public ImageFade FleetBahamut;
    public ImageFade[] Heroes;
    public ImageFade[] Lights;
    public GameObject LastCut;
    public ImageFade Fade;

    private bool isLoadComplete = false;
    /// <summary>
    /// Starts at zero, so the first Update in tip mode shows a tip at once.
    /// </summary>
    private float _remainChangeTipsCoolTime = 0.0f;
    Action<int> callback;
    private int mFrameCount = 0;
    private List<string> Tips_List;
    private AssetBundleManager mAssetBundleManager;
    private int mToolTipIndex = 0;
    /// <summary>
    /// Page within the current tip; mMaxPage is that tip's page count and decides when paging ends.
    /// </summary>
    private int mCurrentPage = 0;
    private int mMaxPage = 0;
    /// <summary>
    /// Tip field height captured in Open; a tip with an image gets this height and one without gets
    /// zero.
    /// </summary>
    private float mDefaultTipsFieldHeight = 0.0f;
    private string mIndexKey = string.Empty;
    private bool mIsPaging = false;
    private bool mIsNarrationStart = false;
    private Coroutine mNarrationCoroutine;
    private bool mIsFirstDownload = false;
    #endregion

    #region Open
    /// <summary>
    /// The error callback is only stored here and is forwarded by Start. Start runs once per
    /// component, so a callback passed to a later Open is not forwarded.
    /// </summary>
    public void Open(Action<int> errorcallBack, List<string> tip)
    {
        callback = errorcallBack;
        gameObject.SetActive(true);

        // An empty UUID is taken as the first download and selects the narration mode.
        mIsFirstDownload = string.IsNullOrEmpty(Util.Get_UUID());
        if (mIsFirstDownload == true)
        {
            Tip.gameObject.SetActive(false);
            Narration.SetActive(true);
        }
        else
        {
            Tip.gameObject.SetActive(true);
            Narration.SetActive(false);
            mIsPaging = false;
            mIndexKey = string.Empty;
            // The height must be read before Update starts shrinking the field for imageless tips.
            mDefaultTipsFieldHeight = Tip.sizeDelta.y;
        }

        NarrationTextNowDownloading.text = Singletone<TemporaryLocalizeStrings>.Instance.GetString("FIRST_DOWNLOAD_DOWNLOADING");
    }
    #endregion

    #region Lifecycle methods

    public void Awake()
    {
        // The manager is created at runtime on this same object, so it lives and is deactivated
        // with the panel.
        mAssetBundleManager = gameObject.AddComponent<AssetBundleManager>();
        mAssetBundleManager.OnAssetBundleLoadComplete += assetbundleLoadCompleteHandler;
        mAssetBundleManager.OnAssetBundleLoaded += OnAssetBundleLoaded;
    }

    private void Start()
    {
        isLoadComplete = false;
        mFrameCount = 0;

        // Both the server and the bundle manager report errors through the same callback.
        SingletoneMonobehaviour<TestServer>.Instance.Set_Exception_CallBack(callback);
        mAssetBundleManager._onException = callback;
    }

    /// <summary>
    /// Assetbundle Loadcomplete Handler
    /// </summary>
    private void assetbundleLoadCompleteHandler()
    {
        isLoadComplete = true;

        // Unsubscribing keeps a later completion or load event from reaching this panel again.
        mAssetBundleManager.OnAssetBundleLoaded -= OnAssetBundleLoaded;
        mAssetBundleManager.OnAssetBundleLoadComplete -= assetbundleLoadCompleteHandler;

        if (OnFinishBundleEvent != null)
        {
            OnFinishBundleEvent();
        }

        // Deactivating the object also stops any narration coroutine still running on it.
        gameObject.SetActive(false);
    }

    private void OnAssetBundleLoaded(string assetbundleName)
    {
        // Shows counts such as "3 / 12" each time one bundle finishes loading.
        NarrationProgressText.text = string.Format("{0} / {1}", mAssetBundleManager.LoadCount, mAssetBundleManager.TotalCount);
    }

    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
        if (mIsFirstDownload == true)
        {
            if (mIsNarrationStart == false)
            {
                FleetBahamut.gameObject.SetActive(false);
                LastCut.SetActive(false);

                // Hides every hero and light before the coroutine fades them in. Lights is indexed
                // with Heroes' indices, so it must be at least as long.
                for (int i = 0; i < Heroes.Length; ++i)
                {
                    Heroes[i].gameObject.SetActive(false);
                    Lights[i].gameObject.SetActive(false);
                }    
                
                StartCoroutine(NarrationCoroutine());
                // The flag keeps the coroutine from restarting every frame. The coroutine clears
                // it at the end, so the narration replays from the start if the download is still
                // running.
                mIsNarrationStart = true;
            }
        }
        else
        {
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

                // Ends paging on the last page so a new random tip is picked. Example: with 3
                // pages, page 1 advances to page 2, and at page 2 the check 3 >= 3 holds.
                if (mCurrentPage + 1 >= mMaxPage)
                {
                    mIsPaging = false;
                }

                if (!mIsPaging)
                {
                    // Random.Range with ints excludes the maximum, so the index is 0 to Count-1.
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
                    // The page is fetched by tip index and page number; the page count comes from
                    // the array in TipList.
                    tipData = Singletone<TemporaryLocalizeStrings>.Instance.GetTipsData(mToolTipIndex, mCurrentPage);


                    string indexKey = Singletone<TemporaryLocalizeStrings>.Instance.GetString(tipData.GetLabelLeft());

                    // More than one page turns paging on, so the next tick advances a page instead
                    // of picking a new tip.
                    mMaxPage = TipsArray.Length;
                    if (mMaxPage > 1)
                    {
                        mIsPaging = true;
                    }

                    // An empty localized left label skips this tip. The cooldown stays at or below
                    // zero, so the next frame tries another one.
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
                // With no image, Height stays zero and the tip field collapses vertically.
                if (imageName != string.Empty)
                {
                    Sprite sprite = Resources.Load<Sprite>(imageName);

                    Tips_Image.sprite = sprite;
                    Height = mDefaultTipsFieldHeight;
                }

                Tip.sizeDelta = new Vector2(Tip.sizeDelta.x, Height);

                // Next tip or page in five seconds.
                _remainChangeTipsCoolTime = 5.0f;
            }
        }

        // The progress display is updated in both narration and tip mode.
        if (mAssetBundleManager != null)
        {
            float loadCount = mAssetBundleManager.LoadCount;
            float Percent = 0;

            // LoadCount is taken as a float so the division is not integer division. Example: 3 of
            // 12 gives 0.25, shown as "25％"; zero loaded shows 0.
            if (loadCount != 0)
                Percent = Mathf.Clamp((loadCount / mAssetBundleManager.TotalCount), 0, 1);

            NarrationProgressBar.fillAmount = Percent;
            NarrationProgressPercentage.text = ((int)Mathf.Clamp(Percent * 100, 0, 100)).ToString() + "％";
        }
    }

    /// <summary>
    /// Plays the narration as a chain of steps, each waiting for a screen fade or for the text to
    /// finish typing before the next one starts.
    /// </summary>
    private IEnumerator NarrationCoroutine()
    {
        var strings = Singletone<TemporaryLocalizeStrings>.Instance;

        // Covers the screen in black before anything is shown.
        Fade.SetColor(Color.black);
        Fade.SetFade(true, 0.1f);
        while (Fade.IsFading())
            yield return null;

        NarrationText.SetDescription(string.Empty);
        NarrationText.TextAlphaSending.SetAlphaSpeed(0.7f);

        Fade.SetSpeed(3.0f);
        Fade.SetFade(false);
        while (Fade.IsFading())
            yield return null;

        NarrationText.SetDescription(strings.GetString("FIRST_DOWNLOAD_NARRATION_1"));

        // Typing must finish before the three-second pause that follows.
        while (NarrationText.GetIsCompleteTyping() == false)
            yield return null;

        yield return new WaitForSeconds(3);

        NarrationText.SetDescription(strings.GetString("FIRST_DOWNLOAD_NARRATION_2"));
        FleetBahamut.gameObject.SetActive(true);
        FleetBahamut.SetFade(true, 2, Color.white);
        while (FleetBahamut.IsFading())
            yield return null;

        while (NarrationText.GetIsCompleteTyping() == false)
            yield return null;

        yield return new WaitForSeconds(0.5f);

        // The screen goes to black so the ship image can be hidden unseen before fading back in.
        Fade.SetFade(true, 2);
        while (Fade.IsFading())
            yield return null;

        FleetBahamut.gameObject.SetActive(false);

        Fade.SetFade(false, 1.5f);
        while (Fade.IsFading())
            yield return null;

        NarrationText.SetDescription(strings.GetString("FIRST_DOWNLOAD_NARRATION_3"));
        // All four heroes and their lights are started in the same frame with differing fade
        // arguments. Only the typing of the third line is waited on, not these fades.
        Lights[CoeurlAce].gameObject.SetActive(true);
        Heroes[CoeurlAce].gameObject.SetActive(true);
        Lights[CoeurlAce].SetFade(true, 4, Color.white);
        Heroes[CoeurlAce].SetFade(true, 2);

        Lights[PureLamia].gameObject.SetActive(true);
        Heroes[PureLamia].gameObject.SetActive(true);
        Lights[PureLamia].SetFade(true, 6, Color.white);
        Heroes[PureLamia].SetFade(true, 6);

        Lights[CoolPurine].gameObject.SetActive(true);
        Heroes[CoolPurine].gameObject.SetActive(true);
        Lights[CoolPurine].SetFade(true, 8, Color.white);
        Heroes[CoolPurine].SetFade(true, 7);

        Lights[HappyBomb].gameObject.SetActive(true);
        Heroes[HappyBomb].gameObject.SetActive(true);
        Lights[HappyBomb].SetFade(true, 10, Color.white);
        Heroes[HappyBomb].SetFade(true, 6);

        while (NarrationText.GetIsCompleteTyping() == false)
            yield return null;

        yield return new WaitForSeconds(1);

        NarrationText.SetDescription(strings.GetString("FIRST_DOWNLOAD_NARRATION_4"));

        while (NarrationText.GetIsCompleteTyping() == false)
            yield return null;

        // The white fade is started and runs while the next line types. It is only waited for
        // afterwards, before the scene is swapped.
        Fade.SetFade(true, 6, Color.white);
        yield return new WaitForSeconds(3);
        NarrationText.SetDescription(strings.GetString("FIRST_DOWNLOAD_NARRATION_5"));

        while (NarrationText.GetIsCompleteTyping() == false)
            yield return null;

        yield return new WaitForSeconds(2);

        while (Fade.IsFading())
            yield return null;

        // The heroes are replaced by the last cut while the screen is covered.
        for (int i = 0; i < Heroes.Length; ++i)
        {
            Heroes[i].gameObject.SetActive(false);
            Lights[i].gameObject.SetActive(false);
        }

        LastCut.SetActive(true);
        Fade.SetFade(false, 1);

        NarrationText.SetDescription(strings.GetString("FIRST_DOWNLOAD_NARRATION_6"));

        while (NarrationText.GetIsCompleteTyping() == false)
            yield return null;

        yield return new WaitForSeconds(3);

        while (Fade.IsFading())
            yield return null;

        Fade.SetFade(true, 5, Color.black);
        while (Fade.IsFading())
            yield return null;

        // Lets Update start the narration again on its next frame.
        mIsNarrationStart = false;
    }

    #endregion
}
