/*
 * Recharges stamina on the client on a timer, using the charge time and amount that Init reads
 * from the game config. While stamina is below the maximum, Update calls CalcStamina once per
 * interval. CalcStamina turns the time since the last charge into stamina, moves the charge clock
 * forward and writes the time left until the next charge as text.
 */
using System;
using UnityEngine;

public class StaminaTimer : SingletoneMonobehaviour<StaminaTimer>
{
    /// <summary>
    /// Seconds per charge and stamina gained per charge, both read in Init; each stays 0 if its
    /// config value does not parse.
    /// </summary>
    int config_chargeTime;
    int config_chargeAmount;

    public int interval = 1; // 발생하는 시간 간격

    /// <summary>
    /// Game time of the next check. It advances by interval only after a check, so while stamina is
    /// full it falls behind, and the next check runs at once when stamina drops.
    /// </summary>
    private float nextTime = 0f; // 다음에 발생하는 시각

    public override void Init()
    {
        SimpleJSON.JSONNode iStaminaData = Singletone<DataTableManager>.Instance.game_config_DataTable.GetData(CONFIG_TYPE.CONFIG_STAMIA);

        if (!Int32.TryParse(iStaminaData["chargeTime"].Value, out config_chargeTime))
            JJDebug.LogError("Stamina Can't parse : " + iStaminaData["chargeTime"].Value);
        if (!Int32.TryParse(iStaminaData["chargeAmount"].Value, out config_chargeAmount))
            JJDebug.LogError("Stamina Can't parse : " + iStaminaData["chargeAmount"].Value);
    }

    void Update()
    {
        // 지정한 시간을 초과하면
        if (Time.time >= nextTime)
        {
            if (UserDataManager.Stemina.Value < UserDataManager.MaxStemina.Value)
            {
                // 이벤트 발생
                CalcStamina();
                // 다음에 발생하는 시각을 계산
                nextTime += interval;
            }
        }
    }

    void CalcStamina()
    {
        TimeSpan iTimeOffSet;
        int iGetCount;
        iTimeOffSet = SingletoneMonobehaviour<TimeManager>.Instance.Now() - UserDataManager.LastChargeTime.Value;

        // Integer division counts whole charge periods first; for example, 725 s elapsed with 300
        // s per charge and an amount of 1 gives 725/300 = 2, times 1 = 2.
        iGetCount = (int)iTimeOffSet.TotalSeconds / config_chargeTime * config_chargeAmount;
        if (iGetCount != 0)
        {
            // If the gain would pass the maximum, stamina is set to the maximum and the clock is
            // reset to now, so leftover time is dropped.
            if (iGetCount + UserDataManager.Stemina.Value > UserDataManager.MaxStemina.Value)
            {
                UserDataManager.Stemina.Value = UserDataManager.MaxStemina.Value;
                UserDataManager.LastChargeTime.Value = SingletoneMonobehaviour<TimeManager>.Instance.Now();
                
            }
            else
            {
                QPacket iPacket = new QPacket("addStaminaPage", PACKET_TYPE.POST);
                iPacket.open_popup = false;
                SingletoneMonobehaviour<TestServer>.Instance.Send(iPacket, null, false);
                UserDataManager.Stemina.Value += iGetCount;
                // Otherwise the clock moves forward only by the periods used, 2 × 300 = 600 s in
                // the example, keeping the 125 s remainder toward the next charge.
                UserDataManager.LastChargeTime.Value = UserDataManager.LastChargeTime.Value.AddSeconds(iGetCount * config_chargeTime);
            }
        }
        // The remaining time counts from the charge clock as it stands after any charge.
        iTimeOffSet = SingletoneMonobehaviour<TimeManager>.Instance.Now() - UserDataManager.LastChargeTime.Value;
        TimeSpan iChargeTime = new TimeSpan(0, 0, config_chargeTime);
        iChargeTime = iChargeTime - iTimeOffSet;

        // With the example, 300 − 125 = 175 s is shown as "2:55"; Minutes leaves out any hours.
        UserDataManager.LeftChargeTime.Value = string.Format("{0}:{1:00}", iChargeTime.Minutes, iChargeTime.Seconds);
    }
}
