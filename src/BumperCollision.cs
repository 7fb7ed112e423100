/*
 * Reacts to contacts on a field bumper. A collision shows a hit effect at the first contact point
 * and plays a sound chosen by bumper type. A trigger entry is forwarded with SendMessage to a
 * method named in the Inspector on _target. Awake caches the collider, which derived classes
 * enable or switch to trigger mode through the protected properties.
 */
using UnityEngine;
using System;
/// <summary>
/// 범퍼의 종류
/// </summary>
public enum enumBumperType
{
	WallGround,
	Flipper,
    PortForwarding,
	WallOutside,
	Gimmick,
}

/// <summary>
/// 충전발사 중 작용하는 범퍼
/// </summary>
public class BumperCollision : MonoBehaviour
{
	/// <summary>
	/// 중량 범퍼 / 벽, 바닥 / flipper
	/// </summary>
	[SerializeField] private enumBumperType _bumperType;
	[SerializeField] public string TagValue = string.Empty;

	[SerializeField] private GameObject _target;
	/// <summary>
	/// Method name called on _target; if it is empty or there is no target, nothing is forwarded.
	/// </summary>
	[SerializeField] private string _functionName = string.Empty;

    // 콜라이더 체크 해서 자식에서 켜주고 끌 수 있도록..
    protected Collider2D _collider;

	/// <summary>
	/// Derived overrides must call this, or ActiveCollider reports false.
	/// </summary>
	protected virtual void Awake()
	{
        _collider = GetComponent<Collider2D>();
	}

    void Send(Collider2D aCollider)
    {
        if (String.IsNullOrEmpty(_functionName) ||
            null == _target)
            return;

        // The receiver gets a single Parameters: ArrayParameter[0] is the collider and [1] is this
        // bumper. DontRequireReceiver suppresses the error when no such method exists.
        _target.SendMessage(_functionName, new Parameters(new object[] { aCollider, this }), SendMessageOptions.DontRequireReceiver);
    }

    protected bool ActiveCollider
    {
        get
        {
            if (_collider == null)
                return false;

            return _collider.enabled;
        }
        set
        {
            if (_collider != null)
                _collider.enabled = value;
        }
    }

    /// <summary>
    /// Write-only; ignored when there is no collider.
    /// </summary>
    protected bool Trigger
    {
        set
        {
            if(_collider != null)
				 _collider.isTrigger = value;
        }
    }

    #region monobehaviour
    protected virtual void OnCollisionEnter2D(Collision2D collision)
    {
        // Contacts with no contact points produce no effect and no sound.
        if (collision == null || collision.contacts.Length == 0)
            return;

        SingletoneMonobehaviour<EffectManager>.Instance.ActiveEffectByWorldPosition("prefab_bumper_hit", collision.contacts[0].point);

		// Only WallGround and Flipper play a sound; the other types stay silent.
		switch (BumperType)
		{
		case enumBumperType.WallGround:
			SingletoneMonobehaviour<SoundManager>.Instance.PlaySound (SOUND_INDEX.se_ball_attack_wall);
			break;
		case enumBumperType.Flipper:
			SingletoneMonobehaviour<SoundManager>.Instance.PlaySound (SOUND_INDEX.se_flipper_contact);
			break;
			default:
			break;
		}

    }

    protected virtual void OnTriggerEnter2D(Collider2D aCollider)
    {
        Send(aCollider);
    }
    #endregion

    public enumBumperType BumperType { get { return _bumperType; } }
}
