/*
 * In-game HUD. It forwards skill-button clicks as OnClickSkillEvent, exposes per-button setters
 * for lock, gauges and ball, and runs the pause and quit flow through a pause popup. LateUpdate
 * hides the skill title after its view time and counts the shown score up to InGameManager's
 * score. Open switches between the single and multi layouts, and Awake caches the skill button and
 * party slot transforms that other code reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GAME_PACKET_DATA;
using jsonMessages;
using System.Collections.ObjectModel;

public class InGameUi : BaseUIFrame
{
	/// <summary>
	/// Amount added to the shown score each frame while it counts up.
	/// </summary>
	const ulong			mAdditionPoint		=	96;

	[SerializeField]
	private List<SkillButtonController>	_skillButtonControllers = new List<SkillButtonController>();

	[SerializeField]
	private Animator	_bossHpController;
	[SerializeField]
	private GameObject	_pauseButton;
	[SerializeField]
	private InGameMultiStageUi	_inGameMultiStageUi;

	[SerializeField]
	private ST_ImageString BoxCount;
	[SerializeField]
	private ST_ImageString CoinCount;

	[SerializeField]
	private LogText _stateMessage;
	[SerializeField]
	private LogEffect _stateEffect;
	[SerializeField]
	private Button ResetButton;

	[SerializeField]
	private GameObject skillTitle;
	[SerializeField]
	private Text skillTitleLabel;
	[SerializeField]
	private float skillTitleViewTime;


	[SerializeField]
	private Animator ScoreAnimator;
	[SerializeField]
	private ST_ImageString ScoreString;

	[SerializeField]
	private ScoreGauge ScoreGauge;

	[SerializeField]
	private ST_ImageString TimeString;

	public event Action<int> OnClickSkillEvent;

	private float remainSkillTitleInvisibleTime;

	/// <summary>
	/// Filled in Awake and exposed read-only below.
	/// </summary>
	private List<Transform> _memberSkillButtonPos = new List<Transform>();
	private List<Transform> _partyMemberPos = new List<Transform>();
	/// <summary>
	/// iIs true unlocks the button; false locks it.
	/// </summary>
	public void SetSkillButton( int iBallIndex , bool iIs ){ _skillButtonControllers[ iBallIndex ].IsLock = !iIs; }
	public void SetSkillButtonAll( bool iIs )
	{
		for( int i = 0; i < _skillButtonControllers.Count; i++ )
		{
			_skillButtonControllers[i].IsLock = !iIs;
		}
	}
	/// <summary>
	/// With iIs true, only iBallIndex is unlocked and all others are locked; false does the
	/// reverse.
	/// </summary>
	public void SetSkillButtonOnly( int iBallIndex , bool iIs )
	{
		for (int i = 0; i < _skillButtonControllers.Count; i++)
		{
			if (i != iBallIndex)
			{
				_skillButtonControllers[i].IsLock = iIs;
			}
			else
			{
				_skillButtonControllers[i].IsLock = !iIs;
			}
		}
	}

	/// <summary>
	/// Cap for the shown score, the largest value that fits the seven-digit score format.
	/// </summary>
	private static ulong MAX_SCORE_VALUE = 9999999;
	private static int MAX_TIME_VALUE = 999;

	/// <summary>
	/// Set while the pause popup is open, so OnApplicationPause does not open a second one.
	/// </summary>
	private bool mIsPausePopup;
	public bool isPausePopup { get { return mIsPausePopup; } set { mIsPausePopup = value; } }

	private ulong mAddtionalScore;
	
	public ReadOnlyCollection<Transform> MemberSkillButtonPos
	{
		get { return this._memberSkillButtonPos.AsReadOnly(); }
	}
	public ReadOnlyCollection<Transform> PartyMemberPos
	{
		get	{ return this._partyMemberPos.AsReadOnly(); }
	}

	public RectTransform GetScoreUITransform()
	{
		return ScoreAnimator.gameObject.transform as RectTransform;
	}
	

	// 일시정지 버튼
	public void OnClickPauseButton()
	{
		// OnSelectQuit clears both this flag and the game pause when the popup returns.
		mIsPausePopup = true;
		InGameManager.Instance.pauseGame = true;
		SingletoneMonobehaviour<SoundManager>.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		SingletoneMonobehaviour<UIManager>.Instance.OpenPopUp("prefab_ui_dlg_pause", OnSelectQuit, null);
	}
	
	public void SetTreasureBoxCount(int count)
	{
		if (this.BoxCount != null)
		{
			this.BoxCount.SetString(count.ToString());
		}
	}
	public void SetTreasureCoinCount(int iCount)
	{
		if (this.CoinCount != null)
		{
			this.CoinCount.SetString(iCount.ToString());
		}
	}

	// 포기버튼
	private void OnSelectQuit(int popupId, object value)
	{
		mIsPausePopup = false;
		InGameManager.Instance.pauseGame = false;

		SingletoneMonobehaviour<UIManager>.Instance.ClosePopUp(popupId);

		// Quit 선택 시
		if ((bool)value)
		{
			InGameManager.Instance.RemoveAllBall();
			InGameManager.Instance.RemoveStage();

			SingletoneMonobehaviour<EffectManager>.Instance.DeactiveAllEffect();

			if(IndicatorManager.Instance != null )
			{
				// The switch to the lobby runs from the loading popup's callback. Without an
				// IndicatorManager, no scene switch happens.
				IndicatorManager.Instance.OpenLoadingPopUp(() =>
				{
					SingletoneMonobehaviour<SceneControl>.Instance.SceneState( (int)GAME_SCENE.LOBBY );
				});
			}
		}
	}
	
	public void SetActiveBossHpBar(bool isActive)
	{
		if (null != this._bossHpController)
		{
			this._bossHpController.gameObject.SetActive(isActive);
		}
	}

	public void OnClickBackButton()
	{
		this.OnClickPauseButton();
	}

	public float AddSkillGauge(int index, float value)
	{
		// An out-of-range index returns 0 and changes nothing. The other index-taking setters
		// below do no range check.
		if (index < 0 || index >= this._skillButtonControllers.Count)
		{
			return 0f;
		}

		return this._skillButtonControllers[index].AddSkillGauge(value);
	}

	public float SetSkillGauge(int index, float value)
	{
		if (index < 0 || index >= this._skillButtonControllers.Count)
		{
			return 0f;
		}

		return this._skillButtonControllers[index].SetSkillGauge(value);
	}

	private void Awake()
	{
		this._memberSkillButtonPos.Clear();
		foreach (var button in this._skillButtonControllers)
		{
			this._memberSkillButtonPos.Add(button.GetButtonTransform());
		}

		this._partyMemberPos.Clear();
		// Needs _inGameMultiStageUi assigned with three viewers. The positions are cached even
		// when the party panel stays hidden.
		for (var i = 0; i < 3; i++)
		{
			this._partyMemberPos.Add(_inGameMultiStageUi.GetPos(i));
		}
	}


	public override void Open(object param)
	{
		base.Open(param);

		// Multi-play shows the party panel and hides the pause button and box count; single-play
		// does the opposite.
		if (SingletoneMonobehaviour<InGameDataManager>.Instance.isMulti)
		{
			this._inGameMultiStageUi.SetActive(true);
			this._pauseButton.SetActive(false);
			Util.NullCheckSetActive(this.BoxCount.gameObject, false);
		}
		else
		{
			this._inGameMultiStageUi.SetActive(false);
			this._pauseButton.SetActive(true);
			Util.NullCheckSetActive(this.BoxCount.gameObject, true);
		}
	}

	public void ButtonEventTrigger(string evt)
	{
		InGameManager.Instance.flipperController.Button_EventTrigeer(evt);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// These subscriptions are removed in OnDisable, so a disabled HUD gets no back or skill
		// clicks.
		InputManager.OnClickBackButtonEvent += this.OnClickBackButton;
		foreach (var btn in this._skillButtonControllers)
		{
			btn.OnClickSkillButtonEvent += this.OnClickSkill;
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		InputManager.OnClickBackButtonEvent -= this.OnClickBackButton;
		foreach (var btn in this._skillButtonControllers)
		{
			btn.OnClickSkillButtonEvent -= this.OnClickSkill;
		}
	}

	private void OnClickSkill(int index)
	{
		Util.Invoke(this.OnClickSkillEvent, index);
	}

	public void ClearSkillGaugeAll()
	{
		foreach (var skill in this._skillButtonControllers)
		{
			skill.ClearSkillGuage();
		}
	}

	public void ClearSkillGauge(int index)
	{
		this._skillButtonControllers[index].ClearSkillGuage();
	}

	/// <summary>
	/// This overload differs by argument type: it sets the ball shown, not the lock.
	/// </summary>
	public void SetSkillButton(int index, int ballId)
	{
		this._skillButtonControllers[index].Set(ballId);
	}

	public void SetLockSkillButton(int index, bool isLock)
	{
		this._skillButtonControllers[index].IsLock = isLock;
	}

	public void SetHpGauge(int index, float value)
	{
		this._skillButtonControllers[index].SetHpGauge(value);
	}

	public void ClearHpGuage(int index)
	{
		this._skillButtonControllers[index].ClearHpGuage();
	}

	public void SetActiveSkillButton(int index, bool isActive)
	{
		this._skillButtonControllers[index].SetActive(isActive);
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// Auto-pauses when the app goes to the background, but only in single-play, with a stage
		// loaded and no pause popup already open.
		if(pauseStatus && InGameManager.Instance.StageMapController != null && !this.isPausePopup && !SingletoneMonobehaviour<InGameDataManager>.Instance.isMulti)
		{
			this.OnClickPauseButton();
		}
	}


	public Transform BossHpBarPos()
	{
		return this._bossHpController.transform;
	}

	public void AddStateMessage(string message)
	{
		if (null != this._stateMessage)
		{
			this._stateMessage.AddText(message);
		}
	}

	public void AddStateEffect(EffectController effect)
	{
		if (null != this._stateEffect)
		{
			this._stateEffect.AddEffect(effect);
		}
	}

	public void SetVisibleUseImage(int index , bool blVisible)
	{
		_skillButtonControllers[index].SetVisibleUseImaege(blVisible);
	}

	public void showSkilTitle(string skillTitle)
	{
		// A null or empty title leaves the current title as it is.
		if(string.IsNullOrEmpty(skillTitle))
		{
			return;
		}
		this.skillTitle.SetActive(true);
		skillTitleLabel.text = skillTitle;
		remainSkillTitleInvisibleTime = skillTitleViewTime;
	}


	private void LateUpdate()
	{
		updateSkillTitleInvisible();
		ScoreUpdate();
	}

	private void updateSkillTitleInvisible()
	{
		if(null == this.skillTitle || false == this.skillTitle.activeInHierarchy)
		{
			return;
		}

		// Counts down with TimeManager's delta rather than Time.deltaTime.
		remainSkillTitleInvisibleTime -= TimeManager.deltaTime;
		if(0 < remainSkillTitleInvisibleTime)
		{
			return;
		}

		this.skillTitle.SetActive(false);
	}
	
	private bool mIsScoreAddition;
	public void InitializeScoreUI(int iStageID)
	{
		static_stage_item stageItemData = Singletone<DataTableManager>.Instance.stage_master_DataTable.GetData(iStageID);

		// Thresholds are passed in low, mid, high order.
		this.ScoreGauge.Initialize(new ulong[] { (uint)(stageItemData.score_target_low)
			, (uint)(stageItemData.score_target_mid)
			, (uint)(stageItemData.score_target_high) });

		// The count-up starts from whatever value the shown score already holds.
		SetScoreAddition();
	}
	
	private void ScoreUpdate()
	{
		if( mIsScoreAddition == false )
		{
			return;
		}

		ulong nowScore = InGameManager.Instance.GetScore();
		// Example: shown 0 and score 200. Frames show 96, then 192, then 288, which clamps to 200
		// and stops the count; the label reads 0000200.
		mAddtionalScore += mAdditionPoint;

		if( mAddtionalScore > MAX_SCORE_VALUE )
		{
			mAddtionalScore = MAX_SCORE_VALUE;
			mIsScoreAddition = false;
		}
		
		// This also lowers the shown value if the score is now below it.
		if( mAddtionalScore >= nowScore )
		{
			mAddtionalScore = nowScore;
			mIsScoreAddition = false;
		}
		
		ScoreString.SetString( string.Format("{0:0000000}" , mAddtionalScore) );
		this.ScoreGauge.SetScore( mAddtionalScore );
	}

	public void SetScoreAddition()
	{
		mIsScoreAddition = true;
		ScoreAnimator.Play("prefab_eff_ui_Score" , 0 , 0f );
	}

	public bool IsScoreAddition()
	{
		return mIsScoreAddition;
	}

	public void SetTime(int iTime)
	{
		if( iTime > MAX_TIME_VALUE )
		{
			iTime = MAX_TIME_VALUE;
		}

		// A negative time hides the label. This method never shows it again.
		if( iTime < 0 )
		{
			TimeString.gameObject.SetActive( false );
		}
		else
		{
			TimeString.SetString( string.Format("{0:0}" , iTime ) );
		}
	}

	// 좌측 설치되는 리셋 버튼
	public void ActiveResetButton( bool iIsActive )
	{
		// Cached and wired only on the first call, so the listener is added once.
		if( mResetButton == null )
		{
			mResetButton = ResetButton;
			mResetButton.onClick.AddListener( InGameManager.Instance.ResetBallPosition );
		}

		mResetButton.gameObject.SetActive( iIsActive );
	}

	private Button mResetButton;
	
	private void Update()
	{
		// 백 버튼 처리
		if (OnBackButton())
		{
			// The back key opens pause only after the tutorial is done and only when no popup is
			// open.
			if (Singletone<UserDataManager>.Instance.IsTutorialDone()==true)
			{
				if (SingletoneMonobehaviour<UIManager>.Instance.IsTharePopupUI() == true)
				{
					return;
				}

				this.OnClickPauseButton();
			}
		}
	}

	// 뒤로가는 백 버튼 처리
	bool OnBackButton()
	{
		// Escape is read only on Android and in the Windows editor; on other platforms this
		// returns false.
		if( UnityEngine.Application.platform == RuntimePlatform.Android ||
				UnityEngine.Application.platform == RuntimePlatform.WindowsEditor )
		{
			return Input.GetKeyDown( KeyCode.Escape );
		}
		return false;
	}
}
