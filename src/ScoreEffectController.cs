/*
 * Shows a score number that moves across the UI and is added to the in-game score when it arrives.
 * Initialize sets the value and start position and plays the start or plus animation. It can be
 * called again on the same object to refresh the number. End starts the finish animation. Update
 * then moves the object toward the target, credits the score and destroys the object. Update and
 * End do nothing until Initialize has found the Animator.
 */
using UnityEngine;
using ST;

/// <summary>
/// 新スコアエフェクト.
/// </summary>
public class ScoreEffectController : EffectController
{
    /// <summary>
    /// 待機時間.
    /// </summary>
    private const float WAIT_TIME_MAX = 1.0f;
    /// <summary>
    /// スコアの最大数.
    /// </summary>
    private static ulong MAX_SCORE_VALUE = 9999999;

    /// <summary>
    /// Rectransform.
    /// </summary>
    private RectTransform mRectTransform;
    
    /// <summary>
    /// スコア.
    /// </summary>
    private ST_ImageString mScoreString;
    /// <summary>
    /// アニメーター.
    /// </summary>
	private Animator mAnimator;

    /// <summary>
    /// 終了エフェクトを再生しているか？.
    /// </summary>
    private bool mIsFinishEffect;
    /// <summary>
    /// 開始位置.
    /// </summary>
    private Vector2 mStartPosition;
    /// <summary>
    /// 終了位置.
    /// </summary>
    private Vector2 mTargetPosition;
    /// <summary>
    /// 再生中かどうか.
    /// </summary>
    private bool mIsPlaying;

    /// <summary>
    /// 待機した時間.
    /// </summary>
    private float mWaitTime;

    /// <summary>
    /// スコアのボーナス.
    /// </summary>
    private int mScoreBonus;

    /// <summary>
    /// Awake.
    /// </summary>
    private void Awake()
    {
        mIsPlaying = false;
        mScoreBonus = 1;
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="iValue">値.</param>
    /// <param name="iStartPosition">開始位置.</param>
    /// <param name="iTargetPosition">終了位置.</param>
    public void Initialize(ulong iValue, Vector2 iStartPosition, Vector2 iTargetPosition)
    {
        // If a finish was in flight, its credit is paid now, because the flag reset below stops
        // Update from ever paying it.
        if (mIsFinishEffect)
        {
            InGameManager.Instance.AddOneShotScore();
        }

        // The value is capped so at most seven digits are shown.
        if (iValue > MAX_SCORE_VALUE)
        {
            iValue = MAX_SCORE_VALUE;
        }

		this.mScoreString = this.gameObject.GetComponent<ST_ImageString>();
		this.mAnimator = this.gameObject.GetComponent<Animator>();

        // A repeat call plays the plus animation over the running effect instead of restarting the
        // start animation.
        if (mIsPlaying)
        {
		    this.mAnimator.Play("prefab_eff_ui_Score_ScorePlus", 0, 0.0f);
        }
        else
        {
            this.mAnimator.Play("prefab_eff_ui_Score_Start", 0, 0.0f);
        }

        mWaitTime = 0.0f;
		this.mIsFinishEffect = false;
        this.mScoreString.SetString(iValue.ToString());

        mStartPosition = iStartPosition;
        mTargetPosition = iTargetPosition;

        mRectTransform = this.gameObject.transform as RectTransform;

        mRectTransform.localPosition = mStartPosition;
        

        mIsPlaying = true;

    }

    /// <summary>
    /// Update.
    /// </summary>
    private void Update()
    {
        if (!mIsPlaying)
        {
            return;
        }

        if (this.mAnimator == null)
        {
            return;
        }

        if (this.mIsFinishEffect)
        {
            //スコアエフェクトをインゲームのスコアに加算
            mWaitTime += Time.deltaTime * 3.0f;

            // The time runs at triple speed, so it reaches WAIT_TIME_MAX of 1.0 after about a
            // third of a second. At 60 fps this is +0.05 per frame, or 20 frames. Lerp clamps t,
            // so the last frame lands on the target.
            mRectTransform.localPosition = Vector2.Lerp(mStartPosition, mTargetPosition, mWaitTime / WAIT_TIME_MAX);

            if (mWaitTime >= WAIT_TIME_MAX)
            {
                // The score is credited before Clear destroys this object.
                InGameManager.Instance.AddOneShotScore();
                this.Clear();
            }
        }
    }

    /// <summary>
    /// クリア.
    /// </summary>
    public void Clear()
    {
		GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// エフェクト終了.
    /// </summary>
    public void End()
    {
        if (this.mAnimator == null)
        {
            return;
        }

        // Repeat End calls are ignored so the animation and wait time are not restarted.
        if (this.mIsFinishEffect)
        {
            return;
        }

        this.mAnimator.Play("prefab_eff_ui_Score_Finish", 0, 0.0f);
        this.mIsFinishEffect = true;
        mWaitTime = 0.0f;
    }
}
