/*
 * Keeps the profile header in step with the user's data. While enabled, it hooks a handler to each
 * change event of UserDataManager's stamina, maximum stamina, recharge time, coin, golden ball,
 * gift golden ball, exp, name and level values, and each handler rewrites a label, a fill bar or
 * the stamina animation. OnEnable attaches the handlers before asking the manager to refresh, and
 * OnDisable detaches the same set. The button handlers play a touch sound and route through
 * UIManager or GameSceneController, and the setters let other code lock the header's buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Pnl_ProfileBG : BaseUIFrame
{
	[SerializeField]
	private Text _stemina_Label;

	[SerializeField]
	private Text _steminatime_Label;

	[SerializeField]
	private Image _stemina_Progress;

	[SerializeField]
	private Text _coinLabel;

	[SerializeField]
	private Text _goldenBallLabel;

	[SerializeField]
	private Text _userNameFieldLabel;

	[SerializeField]
	private Text _level_Label;

	[SerializeField]
	private Text _nextlevel_Label;

	[SerializeField]
	private Image _exp_Progress;

	[SerializeField]
	private Text menu_newcount;

	[SerializeField]
	private Animator stamina_ani;

	[SerializeField]
	private Button Menu;
	[SerializeField]
	private Button StaminaShop;
	[SerializeField]
	private Button GBShop;

	/// <summary>
	/// Locks or unlocks the menu button from outside; the next two setters do the same for the
	/// stamina shop and golden ball shop buttons.
	/// </summary>
	public void SetMenu(bool iIs)
	{
		Menu.interactable = iIs;
	}
	public void SetStaminaShop(bool iIs)
	{
		StaminaShop.interactable = iIs;
	}
	public void SetGBShop(bool iIs)
	{
		GBShop.interactable = iIs;
	}
	public Transform GetStaminaLabel()
	{
		return stamina_ani.transform;
	}

	public void OnClickMenuButton()
	{
		SoundManager.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		UIManager.Instance.OpenPopUp("prefab_ui_dig_mainmenu", OnCloseMenu, null);
	}

	public void OnClickSteminaButton()
	{
		SoundManager.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);

		// With a stamina item in stock the item list opens; otherwise the shop state opens with
		// argument 3, the same argument SelectHelper passes when coin runs short.
		if (Util.IsStockSteminaItem())
		{
			GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_Itemlist);
		}
		else
		{
			GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_shop, 3);
		}
	}

	public void OnClickCoinButton()
	{
		
	}

	public void OnClickGoldenBallButton()
	{
		SoundManager.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		// If the shop is already current, its tab is switched in place through Btn_Menu(2) instead
		// of setting the shop state again; otherwise the shop opens with argument 2.
		if (GameSceneController.Instance.CurrentState == GAME_UI_STATE.prefab_ui_shop)
		{
			Shop_Menu menu = (Shop_Menu)GameSceneController.Instance.CurrentUI();
			menu.Btn_Menu(2);
		}
		else
		{
			GameSceneController.Instance.SetState(GAME_UI_STATE.prefab_ui_shop, 2);
		}

	}

	private void OnCloseMenu(int popUpId, object value)
	{
		UIManager.Instance.ClosePopUp(popUpId);
	}

	void OnChangeStemina(int stemina)
	{
		if (_stemina_Label != null)
		{
			_stemina_Label.text = string.Format("{0}/{1}", stemina, UserDataManager.MaxStemina.Value);
		}

		if (_steminatime_Label != null)
		{
			// At or above the maximum, the recharge timer is hidden and the swap animation is
			// turned off. For example, 30/30 hides the timer and 29/30 shows it.
			if (stemina >= UserDataManager.MaxStemina.Value)
			{
				stamina_ani.SetBool("is_swap", false);
				_steminatime_Label.gameObject.SetActive(false);
			}
			else
			{
				stamina_ani.SetBool("is_swap", true);
				_steminatime_Label.gameObject.SetActive(true);
			}
		}
	}

	void OnChangeMaxStemina(int maxstemina)
	{
		if (_stemina_Label != null)
		{
			_stemina_Label.text = string.Format("{0}/{1}", UserDataManager.Stemina.Value, maxstemina);
		}
		// The timer and the swap animation follow the new maximum too.
		OnChangeStemina(UserDataManager.Stemina.Value);
	}

	void OnChangeLeftChargeTime(string leftChargeTime)
	{
		if (_steminatime_Label != null)
		{
			_steminatime_Label.text = leftChargeTime;
		}
	}

	void OnChangeCoin(int coin)
	{
		_coinLabel.text = string.Format("{0}", coin);
	}

	void OnChangeGoldenBall(int goldenBall)
	{
		// The passed value is ignored because both golden ball events land here; the label shows
		// paid plus gift balls, so 10 and 5 show 15.
		int gb = UserDataManager.GoldenBall.Value + UserDataManager.GiftGoldenBall.Value;
		_goldenBallLabel.text = gb.ToString();
	}

	void OnChangeExp(int exp)
	{
		// The level cap is parsed from the in-game config on every change. At or above the cap the
		// bar is filled completely instead of using Next_ExpBar_Vale.
		int maxlevel = int.Parse((string)Singletone<DataTableManager>.Instance.game_config_DataTable.GetData(CONFIG_TYPE.CONFIG_INGAME)["max_user_level"]);

		if (UserDataManager.Level.Value >= maxlevel)
		{
			_exp_Progress.fillAmount = 1.0f;
		}
		else
		{
			_exp_Progress.fillAmount = Singletone<UserDataManager>.Instance.Next_ExpBar_Vale();
		}
	}

	void OnChangeName(string name)
	{
		_userNameFieldLabel.text = name;
	}
	void OnChangeLevel(int level)
	{
		if (_level_Label != null)
		{
			_level_Label.text = string.Format("{0}", level);
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		UserDataManager.Stemina.OnChangeEvent += OnChangeStemina;
		UserDataManager.MaxStemina.OnChangeEvent += OnChangeMaxStemina;
		UserDataManager.LeftChargeTime.OnChangeEvent += OnChangeLeftChargeTime;
		UserDataManager.Coin.OnChangeEvent += OnChangeCoin;
		UserDataManager.GoldenBall.OnChangeEvent += OnChangeGoldenBall;
		UserDataManager.GiftGoldenBall.OnChangeEvent += OnChangeGoldenBall;
		UserDataManager.Exp.OnChangeEvent += OnChangeExp;
		UserDataManager.Name.OnChangeEvent += OnChangeName;
		UserDataManager.Level.OnChangeEvent += OnChangeLevel;

		// Runs after the handlers are attached, so any change events it raises reach this panel.
		Singletone<UserDataManager>.Instance.Refresh();
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		UserDataManager.Stemina.OnChangeEvent -= OnChangeStemina;
		UserDataManager.MaxStemina.OnChangeEvent -= OnChangeMaxStemina;
		UserDataManager.LeftChargeTime.OnChangeEvent -= OnChangeLeftChargeTime;
		UserDataManager.Coin.OnChangeEvent -= OnChangeCoin;
		UserDataManager.GoldenBall.OnChangeEvent -= OnChangeGoldenBall;
		UserDataManager.GiftGoldenBall.OnChangeEvent -= OnChangeGoldenBall;
		UserDataManager.Exp.OnChangeEvent -= OnChangeExp;
		UserDataManager.Name.OnChangeEvent -= OnChangeName;
		UserDataManager.Level.OnChangeEvent -= OnChangeLevel;
	}

	public void Refresh_NewCount()
	{
		// The menu badge adds the new counts of achievements and weekly achievements, so 2 and 1
		// give a badge of 3.
		int achievementNewCount = Singletone<UserDataManager>.Instance.Get_NewCount(NEWCOUNT_TYPE.ACHIEVEMENT);
		achievementNewCount += Singletone<UserDataManager>.Instance.Get_NewCount(NEWCOUNT_TYPE.WEEKACHIEVEMENT);

		Util.Set_NewCount(menu_newcount, achievementNewCount);
	}
}
