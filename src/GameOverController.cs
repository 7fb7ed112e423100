/*
 * Runs the game-over screen. Boot plays its animation and wires the touch button. Update turns on
 * touch after a two-second wait, and a touch then leaves the game and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;
using GAME_PACKET_DATA;

public class GameOverController : MonoBehaviour
{
	private	static float	mWaitTime			= 2f;			// 터치 대기 시간

	private bool			mIsBoot;							// 부팅 완료 여부
	private	bool			mActiveTouch;						// 터치 활성화
	private	Animator		mAnimator;							// 애니메이터
	private	Button			mTouchArea;							// 터치했을 때 반응해야 하는 영역
	private float mAnimationCounter;

	void Start()
	{
		this.Boot();
	}


	public void Boot()
	{
		if (null == this.mAnimator)
		{
			this.mAnimator = this.GetComponent<Animator>();
			if (null == this.mAnimator)
			{
				// Without an Animator or a Button on this object, mIsBoot stays false and touch is
				// never turned on.
				return;
			}
		}

		if (null == this.mTouchArea)
		{
			this.mTouchArea = this.GetComponent<Button>();
			if (null == this.mTouchArea)
			{
				return;
			}
			// The listener is added only when the button is first found, so calling Boot again
			// restarts the timer without adding a second listener.
			this.mTouchArea.onClick.AddListener(this.OnTouchEvent);
		}

		this.mIsBoot				= true;
		this.mActiveTouch			= false;
		this.mAnimationCounter		= 0f;
		// Resetting the counter and the touch flag here means every Boot call waits the full two
		// seconds again.
		this.mAnimator.Play("prefab_eff_ui_GameOver", 0, 0f);
	}



	void Update()
	{
		if (false == this.mIsBoot)
		{
			return;
		}

		this.mAnimationCounter += Time.deltaTime;
		if (this.mAnimationCounter >= GameOverController.mWaitTime)
		{
			this.mActiveTouch = true;
		}
	}


	// 터치 했을 때
	public void OnTouchEvent()
	{
		if (false == this.mActiveTouch)
		{
			return;
		}

		InGameScene.Instance.QuitInGame();
		Destroy(this.gameObject);
	}
}
