/*
 * Animates a segmented boss health bar. SetMaxHp sets the number of segments and refills them.
 * SetHp sets a target, and Update moves the shown value toward that target at a fixed rate,
 * redrawing each active segment. SetMaxHp must run first, because Update reads the segment count
 * and segment size it sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossHpBarController : MonoBehaviour
{
	[SerializeField]
	private List<Image>	_bossHps = new List<Image>(5);	// 단계별 보스 체력조각
	private const int	_gaugeValue		= 30000;		// 체력조각 중 하나의 최대값
	private int			_activeSlotCount;				// 사용하는 체력조각 갯수
	private int			_maxHp				= 1;		// 최대 체력
	private int			_hpPerGauge;					// 체력조각 최대값
	private int			_targetHp;						// 타겟 체력
	private int			_currentHp;						// 현재 체력
	private int			_amountPerSec	= 30000;		// 초당 변화량

	public void SetMaxHp(int maxHp)
	{
		this._maxHp = maxHp;
		this._currentHp = this._maxHp;
		this._targetHp = this._maxHp;
		// One segment for each full 30000 of max health, plus one, up to five. For example,
		// 100000/30000 = 3, which gives four segments of 25000 each.
		this._activeSlotCount = Math.Min(Math.Max(this._maxHp / _gaugeValue, 0), 4) + 1;
		for (int i=0; i<5; i++)
		{
			this._bossHps[i].gameObject.SetActive(i < this._activeSlotCount);
			this._bossHps[i].fillAmount = 1f;
		}
		this._hpPerGauge = this._maxHp / this._activeSlotCount;
	}

	public void SetHp(int value)
	{
		if (this._currentHp != value)
		{
			this._targetHp = value;
		}
	}

	private void Update()
	{
		if (this._currentHp == this._targetHp)
		{
			return;
		}
		
		var amount = Time.deltaTime * this._amountPerSec;
		if (this._currentHp > this._targetHp)
		{
			this._currentHp = Math.Max(this._currentHp - (int)amount, this._targetHp);
		}
		else
		{
			this._currentHp = Math.Min(this._currentHp + (int)amount, this._targetHp);
		}

		var offset = 0;
		var gaugeRange = this._hpPerGauge;
		// With 25000 per segment and 60000 shown, segments 0 and 1 are full. Segment 2 fills
		// (60000-50000)/25000 = 0.4. Segment 3 is hidden, since 60000 is not above its offset of
		// 75000.
		for (int i = 0; i < this._activeSlotCount; i++)
		{
			var img = this._bossHps[i];
			img.gameObject.SetActive(this._currentHp > offset);
			if (this._currentHp <= gaugeRange)
			{
				var fillAmount = this._currentHp - offset;
				img.fillAmount = (float)fillAmount / this._hpPerGauge;
			}
			else
			{
				img.fillAmount = 1f;
			}
			offset += this._hpPerGauge;
			gaugeRange += this._hpPerGauge;
		}
	}
}
