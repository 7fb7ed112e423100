/*
 * Shows a gauge by seeking an Animator clip to a normalized value. It plays a charge effect when
 * the value rises and toggles the max effect once the value reaches 1.
 */
using UnityEngine;
using UnityEngine.UI;
public class FieldLevelRampController : MonoBehaviour
{
    [SerializeField] private Animator _animator;
    [SerializeField] private GameObject _maxChargeEffect;
    private float _value = 0f;

    public bool IsMaxCharge { get; private set; }

    #region public functions
    public void SetValue(float value)
    {
        // The effect plays only on an increase; equal or lower values skip it.
        if (_value < value)
            SingletoneMonobehaviour<EffectManager>.Instance.ActiveEffectByWorldPosition("prefab_eff_gauge_charge", transform.position);
        _value = value;

        SetAnimator(_value);

        IsMaxCharge = _value >= 1f;
        _maxChargeEffect.SetActive(IsMaxCharge);
    }

    private void SetAnimator(float value)
    {
        if (_animator == null)
            return;
        // Seeks to the normalized time, so 0.5 shows the middle of the clip. Reset sets speed 0 so
        // the frame holds.
        _animator.Play("field_level_ani", 0, value);
    }

    public void Reset()
    {
        _animator.speed = 0;
        _value = 0f;
        SetAnimator(_value);

        IsMaxCharge = false;
        _maxChargeEffect.SetActive(false);
    }
    #endregion

    #region monobehaviour
    void Start()
    {
        Reset();
    }

    void Update()
    {
    }
	#endregion
}
