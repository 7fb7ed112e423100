using UnityEngine;

public class SkillCondition {
    private float waitTime = 0;

    //애니메이션 타입, 1:온무빙 , 0:방어/공격무빙 2:오프무빙
    public int AnimationType = 1;

    /// <summary>
    /// 발동 HP
    /// </summary>
    public int ActiveHpRate = 100;

    public int Id = 1;

    /// <summary>
    /// 쿨타임
    /// </summary>
    public int CoolTime = 30;

    /// <summary>
    /// hp조건에 만족할경우 사용 가능한 Skill인지 체크
    /// </summary>
    /// <param name="hpRate"></param>
    /// <returns></returns>
    public bool CheckActiveHpRate(int hpRate)
    {
        return ActiveHpRate >= hpRate;
    }

    public bool CheckCoolTime(int hpRate, int aStateType = 0)
    {
        // State type 1 blocks the skill and freezes the cooldown, since time is only added below
        // this check.
        if (CheckActiveHpRate(hpRate) == false || aStateType == 1) return false;

        //대기기상태(드랍, 그로기, 백덤블링후)에는 쿨타임 2배
        int tempCoolTime = CoolTime;
        if (aStateType == 3) tempCoolTime = CoolTime * 2;

        // Uses Unity's frame time, but only while the game's own DeltaTime is positive, so pauses
        // don't advance it.
        if (InGameManager.Instance.DeltaTime > 0) waitTime += Time.deltaTime;

        //쿨타임에 도달할 경우
        if (waitTime >= tempCoolTime)
        {
            // Subtracting rather than zeroing keeps the overshoot, so a 30s cooldown reached at
            // 31.2s starts the next cycle at 1.2s.
            waitTime -= tempCoolTime;
            return true;
        }
        return false;
    }

    public void CoolTimeDelay(float delayTime)
    {
        waitTime -= delayTime;
    }

    public void ResetTime()
    {
        waitTime = 0;
    }

    public float GetRemainTime()
    {
        return Mathf.Max(CoolTime - waitTime, 0);
    }

    public float GetCoolTimeRate()
    {
        // Not clamped: a delay can push this above 1, and overshoot can push it below 0.
        return (1.0f - (waitTime / CoolTime));
	}
}
