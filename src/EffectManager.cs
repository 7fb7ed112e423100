using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the effects of play. An effect is a view with an EffectController: it ends after its time and calls back
/// (one with no view calls back at once). Also the damage numbers, the hit messages, the score pop-up, whose
/// score counts when ScoreEnd has flown it to the score, and the game over screen.
/// </summary>
public class EffectManager : SingletoneMonobehaviour<EffectManager>
{
	private const string DAMAGE_NUM = "prefab_eff_damage_num";
	private const string SCORE = "prefab_eff_ui_Score";
	private const string GAME_OVER = "prefab_eff_ui_GameOver";

	private List<GameObject> _effects = new List<GameObject>();
	private ScoreEffectController _scoreEffect;

	public string GetEffectPath(string name)
	{
		return name;
	}

	public GameObject ActiveEffectByObject(string name, Transform parent, Action onFinish)
	{
		GameObject effect = Resources.Load<GameObject>(GetEffectPath(name)) != null ? ResourceManager.Instance.Create(GetEffectPath(name)) as GameObject : null;
		if (effect == null)
		{
			Util.Invoke(onFinish);
			return null;
		}
		parent.LinkTransform(effect.transform);
		_effects.Add(effect);
		EffectController controller = effect.GetComponent<EffectController>();
		if (controller != null)
			controller.Set_Finish(onFinish);
		else
			Util.Invoke(onFinish);
		return effect;
	}

	public void ActiveEffectByWorldPosition(string name, Vector3 worldPos, Action onFinish = null)
	{
		GameObject effect = ActiveEffectByObject(name, transform, onFinish);
		if (effect != null)
			effect.transform.position = worldPos;
	}

	/// <summary>
	/// The effect starts at from and arrives at to when it ends.
	/// </summary>
	public void ActiveEffectMoveTo(string name, Transform from, Transform to, float speed, Action onArrive, iTween.EaseType easeType)
	{
		GameObject effect = ActiveEffectByObject(name, transform, () =>
		{
			if (to != null)
				Util.Invoke(onArrive);
		});
		if (effect != null)
			effect.transform.position = from.position;
	}

	public void PushDamageNum(Vector3 localPos, Damage damage, bool isBall)
	{
		PushDamageNum(localPos, damage.Value, isBall, false);
	}

	public void PushDamageNum(Vector3 localPos, int value, bool isBall, bool isHeal, bool isPlayer = false)
	{
		GameObject effect = ActiveEffectByObject(DAMAGE_NUM, transform, null);
		if (effect == null)
			return;
		effect.transform.localPosition = localPos;
		effect.GetComponentInChildren<Text>().text = (isHeal ? "+" : string.Empty) + value;
	}

	public void ShowCriticalMessage(Vector3 localPos)
	{
		ShowMessage("prefab_eff_msg_critical", localPos);
	}

	public void ShowHitWeaknessMessage(int weakElementIndex, Vector3 localPos)
	{
		ShowMessage(string.Format("prefab_eff_msg_weak_{0:00}", weakElementIndex), localPos);
	}

	public void ShowSnipingMessage(Vector3 localPos)
	{
		ShowMessage("prefab_eff_msg_sniping", localPos);
	}

	private void ShowMessage(string name, Vector3 localPos)
	{
		GameObject effect = ActiveEffectByObject(name, transform, null);
		if (effect != null)
			effect.transform.localPosition = localPos;
	}

	/// <summary>
	/// Shows the score a shot has made so far at the unit that made it; a second score while it shows adds to it.
	/// </summary>
	public void ShowScore(ulong score, Transform at)
	{
		if (_scoreEffect == null)
		{
			GameObject effect = ActiveEffectByObject(SCORE, InGameScene.Instance.InGameUi.transform, null);
			if (effect == null)
				return;
			_scoreEffect = effect.GetComponent<ScoreEffectController>();
		}
		_scoreEffect.Initialize(score, at.position, InGameScene.Instance.InGameUi.GetScoreUITransform().localPosition);
	}

	public void ScoreEnd()
	{
		if (_scoreEffect != null)
			_scoreEffect.End();
		_scoreEffect = null;
	}

	/// <summary>
	/// The game over screen over the HUD; a touch on it leaves the stage.
	/// </summary>
	public void CreateGameOver()
	{
		ActiveEffectByObject(GAME_OVER, InGameScene.Instance.InGameUi.transform, null);
	}

	public void DeactiveAllEffect()
	{
		foreach (GameObject effect in _effects)
			if (effect != null)
				Destroy(effect);
		_effects.Clear();
		_scoreEffect = null;
	}
}
