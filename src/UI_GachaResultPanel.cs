/*
 * Plays the result of one gacha reward, the first entry of GachaRewardData. Start resolves the
 * reward's name and rarity, loads the rarity icon and material sprite, and hides the reveal
 * objects. Update waits for the main animator to pass a set point in mLastAnimationKey, then shows
 * rarity text, effects and icons. Rewards delivered as material also wait for an animation on the
 * Orihalcon icon before the reveal ends. With several rewards, such items then move to the next
 * result without a button press.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class UI_GachaResultPanel : MonoBehaviour {

	public Animator mMainAnimator;
	public string mLastAnimationKey;
	public float mGetRarityFontStartTime;
	public AnimatorStateInfo mAnimStateInfo;

	public GameObject mNewIcon;
	public GameObject mRarityIcon;
	
	public GameObject mRarerityTextMain;
	public List<GameObject> mRarerityText;
	public List<GameObject> mRarerityBackEffect;
	public Text mMonsterName;

	public GameObject mLightEffect;
	
	public GameObject mOrihalconIcon;
	public Image mMaterialImage;

	public string mMaterialAnimationKey;
	public float mGetFontStartTime;
	public GameObject mNextButton;

	public MeshRenderer mMonsterMesh;

	public GachaResultScene mGachaResultScene;

	/// <summary>
	/// Seconds to wait after the reveal ends before moving to the next result.
	/// </summary>
	float DELAY_COUNT = 0.75f;

	private bool IsProductionEnd = false;

	private RReward mReward;
	private int mRarity;
	private bool mIsMultiple;
	private bool mIsAlreadyGet;

	/// <summary>
	/// Indexed by rarity 1 to 5. Index 0 is used for materials, whose rarity stays 0.
	/// </summary>
	private string[] RarityIconFileName = { "NONE", "Gacha_CommonIcon", "Gacha_UnCommonIcon"
									,   "Gacha_RareIcon", "Gacha_SuperRareIcon", "Gacha_LegendIcon" };

	private string[] RarityOrihalconFileName = { "NONE", "Gacha_CommonOrihalconIcon", "Gacha_UnCommonOrihalconIcon"
										, "Gacha_RareOrihalconIcon", "Gacha_SuperRareOrihalconIcon", "Gacha_SuperRareOrihalconIcon" };

	
	void Start()
	{
		mRarerityTextMain.SetActive(false);

		mNewIcon.SetActive(false);

		foreach (GameObject obj in mRarerityText)
		{
			obj.SetActive(false);
		}

		foreach (GameObject obj in mRarerityBackEffect)
		{
			obj.SetActive(false);
		}

		mLightEffect.SetActive( false );

		
		if (GachaRewardData.mGachaRewardData == null)
		{
			// Loaded from user data only when no list exists yet. The list must not be empty.
			GachaRewardData.mGachaRewardData = new List<RReward>(Singletone<UserDataManager>.Instance.Get_Gacha_Info());
		}

		mReward = GachaRewardData.mGachaRewardData[0];


		mRarity = 0;

		switch (mReward.base_type)
		{
		case (int)IMG_BASE_TYPE.BALL:
			mMonsterName.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.ball_name_locale, mReward.base_id);
			mRarity = Singletone<DataTableManager>.Instance.ball_master_DataTable.GetData(mReward.base_id).rarity_id;
			break;
		case (int)IMG_BASE_TYPE.EQUIP:
			mMonsterName.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.equip_name_locale, mReward.base_id);
			mRarity = Singletone<DataTableManager>.Instance.equip_master_DataTable.GetData(mReward.base_id).rarity_id;
			break;
		case (int)IMG_BASE_TYPE.MATERIAL:
			// Material names are looked up by reward id rather than base_id, and rarity stays 0.
			mMonsterName.text = Singletone<LocaleDataManager>.Instance.GetFirstString(LOCALE_DATA.materials_name_locale, (int)mReward.id );
			break;
		}

		
		string fileName = string.Empty;

		fileName = RarityIconFileName[mRarity];
		fileName = string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.IMG_FONT), fileName);
		mRarityIcon.GetComponent<Image>().sprite = Util.LoadTextureToSprite(fileName);
		mRarityIcon.GetComponent<Image>().SetNativeSize();

		fileName = RarityOrihalconFileName[mRarity];
		fileName = string.Format(Util.Get_ImgPath(IMG_PATH_TYPE.MATERIAL), fileName);
		// Keeps the current sprite when no sprite loads from the path.
		if (Util.LoadTextureToSprite(fileName) != null)
		{
			mMaterialImage.sprite = Util.LoadTextureToSprite(fileName);

		}

		mIsMultiple = GachaRewardData.mGachaRewardData != null && GachaRewardData.mGachaRewardData.Count > 1;
		
		// True for a ball or equip reward that was delivered as material.
		mIsAlreadyGet = ( mReward.base_type != (int)IMG_BASE_TYPE.MATERIAL )
					 && ( mReward.type == (int)IMG_BASE_TYPE.MATERIAL );

		
	}
	
	void Update()
	{

		mAnimStateInfo = this.mMainAnimator.GetCurrentAnimatorStateInfo(0);

		if (IsProductionEnd == true)
		{
			DELAY_COUNT -= Time.deltaTime;

			if (DELAY_COUNT <= 0f)
			{
				////// 가챠가 여러 개라 중복이 있으면 스킵해줘야 함
				////// 따로 버튼을 안 누르고 스킵될 것임
				if( mIsMultiple && mIsAlreadyGet )
				{
					mGachaResultScene.OnNextResult();
				}
			}

			return;
		}
		
		
		// This runs every frame while the state condition holds, so the activations below repeat
		// until the reveal ends.
		if (mAnimStateInfo.IsName(mLastAnimationKey) && mAnimStateInfo.normalizedTime >= mGetRarityFontStartTime)
		{

			mLightEffect.SetActive(true );

			mRarerityTextMain.SetActive(true);

			uint GachaID = (uint)mReward.key;

			switch (mReward.base_type)
			{
			case (int)IMG_BASE_TYPE.BALL:

				if (GachaID != 0u)
				{
					mNewIcon.SetActive(true);
				}

				// Rarity 1 to 5 maps to list entries 0 to 4, so ball and equip rewards need a
				// rarity of at least 1.
				mRarerityText[mRarity-1].SetActive(true);
				mRarerityBackEffect[mRarity - 1].SetActive(true);

				break;
			case (int)IMG_BASE_TYPE.EQUIP:

				mRarerityText[mRarity - 1].SetActive(true);
				mRarerityBackEffect[mRarity - 1].SetActive(true);

				break;
			case (int)IMG_BASE_TYPE.MATERIAL:
				mRarerityBackEffect[0].SetActive(true);
				break;
			}

			if (mReward.type == (int)IMG_BASE_TYPE.MATERIAL)
			{
				mOrihalconIcon.SetActive(true);
				this.mMaterialImage.enabled = true;
				// Greys the monster model of a reward that was delivered as material.
				mMonsterMesh.material.color = Color.gray;

				var animState = mOrihalconIcon.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);

				// The reveal ends only after the Orihalcon animation passes mGetFontStartTime. No
				// other path sets IsProductionEnd.
				if (animState.IsName(mMaterialAnimationKey) && animState.normalizedTime >= mGetFontStartTime)
				{
					// A material reward has no rarity (0), so it shows no rarity text.
					if (mRarity > 0)
					{
						mRarerityText[mRarity - 1].SetActive(true);
						mRarerityBackEffect[mRarity - 1].SetActive(true);
					}
					IsProductionEnd = true;
					// With several rewards, no next button is shown here.
					if (mIsMultiple == false)
					{
						mNextButton.SetActive(true);
					}
				}
			}
			else
			{
				mNextButton.SetActive(true);
			}


			// Turns on every direct child except the new icon, the Orihalcon icon and the next
			// button, matched by name, since the logic above controls those three.
			foreach (Transform child in this.gameObject.transform)
			{
				if (child.name == mNewIcon.name)
				{
					continue;
				}

				else if (child.name == mOrihalconIcon.name)
				{
					continue;
				}

				else if (child.name == mNextButton.name)
				{
					continue;
				}

				child.gameObject.SetActive( true );
			}

		}
	}
}
