/*
 * A stage row in a zone list. Set stores the stage id and callback, fills the clear count, stamina
 * cost, score, boss marker, mission stars and clear icon, and enables the row. A click passes the
 * stage id to the callback only while the row is enabled, and the detail button opens the stage
 * mission popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class StageListItem : BaseListItem
{
	[SerializeField]
	private Text _clearCountLabel;

	[SerializeField]
	private Text _stageIdLabel;

	[SerializeField]
	private Text _stageNameLabel;

	[SerializeField]
	private Text _useSteminaLabel;

    [SerializeField]
    private Text HighScore;

    [SerializeField]
    private GameObject _obj_boss;

	[SerializeField]
	private Image[] _miisionClearStars;

	[SerializeField]
	private Image _clearIcon;

	private int _stageId;


	private event Action<int> _onSelectStage;


	private bool mIsEnable = false;
	public void SetEnable(bool iIs)
	{
		mIsEnable = iIs;
	}

	public void OnClickStageItem()
	{
		if (!mIsEnable)
		{
			return;
		}

		// Rows ignore clicks until Set or SetEnable(true) turns them on.
		Util.Invoke(_onSelectStage, _stageId);
	}

	public void OnClickStageDetailButton()
	{
		SoundManager.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		UIManager.Instance.OpenStageMissionPopUp(_stageId, OnConfirmStageMissionPopUp);
	}

	private void OnConfirmStageMissionPopUp(int popUpId, object value)
	{
		SoundManager.Instance.PlaySound(SOUND_INDEX.se_icon_common_touch);
		UIManager.Instance.ClosePopUp(popUpId);
	}

    public void Set(int stageId, int cleardMissionCount, int totalMissionCount, int useStemina, ulong iScore, bool isboss, Action<int> onSelectStage)
	{
		_stageId = stageId;

        _clearCountLabel.text = string.Format("{0}/{1}", cleardMissionCount, totalMissionCount);
        // Always shown as a cost, so 5 and -5 both become "-5".
        _useSteminaLabel.text = string.Format("-{0}", Math.Abs(useStemina));
        HighScore.text = string.Format("Score:{0}", iScore);

		_onSelectStage = onSelectStage;

        _obj_boss.SetActive(isboss);


		// Stars below the clear count are on and the rest off, so a reused row shows this stage's.
		for(int i = 0; i < _miisionClearStars.Length; i++)
		{
			_miisionClearStars[i].enabled = i < Util.GetClearMissionCount(stageId);
		}

		// A non-zero score counts as cleared, so a score of 0 hides the clear icon.
		_clearIcon.enabled = (iScore != 0);

		SetStageName();

		mIsEnable = true;
	}

    public void SetClearInfomation(int iZoneID,int iStageId)
    {

    }

	public override void Convert_Locale( SystemLanguage eLanguage )
	{
		base.Convert_Locale( eLanguage );
		// The stage number and name are set again so the labels follow the new language.
		SetStageName();
	}

	private void SetStageName()
	{
		string number = string.Empty;
		string name = string.Empty;

		// SplitStageName fills both strings by ref; a label that is absent is skipped.
		Util.SplitStageName(_stageId, ref number, ref name);
		if (_stageIdLabel != null)
		{
			_stageIdLabel.text = number;
		}
		
		if (_stageNameLabel != null)
		{
			_stageNameLabel.text = name;
		}
	}


}
