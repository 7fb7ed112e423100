using System;
using UnityEngine;

/// <summary>
/// dataomeyetable 의 ball_id 필드와 매칭됨.
/// </summary>
public enum enumBallType
{
	/// <summary>
	/// Values must match ball_id in the data table, so reordering breaks mapping.
	/// </summary>
	normal = 0,
	counter,
	recover_guage,
	blast,
	healer,
	hit_active
}

/// <summary>
/// 볼의 상태
/// </summary>
public enum BallState
{
	None = 0,
	play,   // 발사활 상태
    wait,   // 대기 중인 상태
	hold,   // 위치에 잡혀 있지만 아직 발사되지 않은 상태
	guest,  // 남이 넣어주는 볼
	acquire,   // 활 발사 상태
	BallReady,
	BallPendulum,
	BallCharge,
	BallAction,
	BallGravity,
	BallDrift,
	BallPause,
}

/// <summary>
/// 블록, 몬스터의 상태
/// </summary>
public enum BlockState
{
	Normal = 0,
	Death,
	Delete
}

/// <summary>
/// 레이어의 타입
/// </summary>
public enum LayerTag
{
	DEFAULT = 0,		//	기본값 (오브젝트 생성시 기본값)
	TRANSPARENTFX,      //	특수 효과 UI용도. 투명하게 변하는 월드 스페이스 UI를 표시하거나, 파티클 효과 등으로 사용.
	IGNORERAYCAST,      //	광선 충돌 무시 레이어.
	LAYER3,             //	사용자 지정 레이어
	WATER,              //	물 속성.
	UI,                 //	UI에서 표시하는 게임 오브젝트와 Canvas 컴포넌트에 부여하는 속성.
	LAYER6,             //	사용자 지정 레이어
	LAYER7,             //	사용자 지정 레이어
	MONSTER,            //	몬스터 레이어 설정.
	PLAYER,             //	플레이어 레이어 설정.
	BALL,               //	볼 설정
	LAYER11,            //	사용자 지정 레이어
	LAYER12,            //	사용자 지정 레이어
	LAYER13,            //	사용자 지정 레이어
	LAYER14,            //	사용자 지정 레이어
	LAYER15,            //	사용자 지정 레이어
	LAYER16,            //	사용자 지정 레이어
	LAYER17,            //	사용자 지정 레이어
	LAYER18,            //	사용자 지정 레이어
	LAYER19,            //	사용자 지정 레이어
	LAYER20,            //	사용자 지정 레이어
	LAYER21,            //	사용자 지정 레이어
	LAYER22,            //	사용자 지정 레이어
	LAYER23,            //	사용자 지정 레이어
	LAYER24,            //	사용자 지정 레이어
	LAYER25,            //	사용자 지정 레이어
	LAYER26,            //	사용자 지정 레이어
	LAYER27,            //	사용자 지정 레이어
	LAYER28,            //	사용자 지정 레이어
	LAYER29,            //	사용자 지정 레이어
	LAYER30,            //	사용자 지정 레이어
	LAYER31,            //	사용자 지정 레이어
}

/// <summary>
/// Max counts the entries and is not a real type.
/// </summary>
public enum BallType
{
	normal,
	skill,
	flower,
	beating,
	special,
	Max
}

/// <summary>
/// Immutable hit result; only ClearDamage changes it afterwards.
/// </summary>
public class Damage
{
	public Damage(int value, bool isCritical, bool isWeakness, bool isSniping, bool isDodge)
	{
		// Value is never negative; -30 and 30 both give 30. int.MinValue makes Math.Abs throw.
		Value = Math.Max(0, Math.Abs(value));
		IsCritical = isCritical;
		IsWeakness = isWeakness;
		IsSniping = isSniping;
		IsDodge = isDodge;
	}

	/// <summary>
	/// Private, so every Damage from outside comes through the full constructor.
	/// </summary>
	Damage()
	{
		Value = 0;
		IsCritical = false;
		IsWeakness = false;
		IsSniping = false;
		IsDodge = false;
	}

	public int Value { get; private set; }
	public bool IsCritical { get; private set; }
	public bool IsWeakness { get; private set; }
	public bool IsSniping { get; private set; }
	public bool IsDodge { get; private set; }
	public void ClearDamage()
	{
		Value = 0;
	}
}
