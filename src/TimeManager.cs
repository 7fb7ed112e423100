/*
 * Singleton clock that stores the offset between device time and a server time set once, so Now()
 * estimates server time and every delay helper measures against it. Deadlines come either as
 * DateTime or as whole seconds from Convert_To_Seconds.
 */
using System;
using UnityEngine;

public class TimeManager: SingletoneMonobehaviour<TimeManager> {
	private DateTime ServerTime;				// 서버타임
	private TimeSpan _scTimeSpan = TimeSpan.Zero;		// 서버타임 시차
	
	// 최초 한번 입수.
	public void Set_ServerTime( DateTime servertime )
	{
		ServerTime = servertime;
		// E.g. device 12:00:10 and server 12:00:00 give a 10 s offset that Now() subtracts.
		_scTimeSpan = DateTime.Now - ServerTime;
	}

	public bool Check_Delay(long  endtime)
	{
		// True once the deadline has passed, the opposite sense of the DateTime overload, which is
		// true while endtime is still ahead.
		long sec = endtime - Convert_To_Seconds(Now());
		if(sec <= 0)
			return true;
		else
			return false;
	}
	
	public bool Check_Delay(DateTime endtime)
	{
		return endtime > Now();
	}

	public bool Check_In_Datetime(DateTime start, DateTime end)
	{
		// Both ends count as inside.
		if(start > Now() || end < Now())
			return false;
		else
			return true;
	}

	public string Str_Delay_Time(long endtime)
	{
		long sec = endtime - Convert_To_Seconds(Now());
		
		if(sec <= 0)
			return "00:00:00";
		
		TimeSpan ts = TimeSpan.FromSeconds(sec);
		// Days count in the hours, e.g. 90000 seconds shows 25:00:00.
		return string.Format("{0:00}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);		
	}
	
	public string Str_Delay_Time(DateTime endtime)
	{
		TimeSpan remainTime = endtime - Now();
		if(remainTime <= TimeSpan.Zero)
			return "00:00:00";

		// E.g. 1 day 2:03:04 remaining shows 26:03:04.
		return string.Format("{0:00}:{1:00}:{2:00}", (int)remainTime.TotalHours, remainTime.Minutes, remainTime.Seconds);		
	}

	/// <summary>
	/// DateTime.Subtract ignores Kind, so local times are counted as if they were UTC.
	/// </summary>
	public long Convert_To_Seconds(DateTime time)
	{
		// Whole seconds since 1970-01-01.
		return (long)time.Subtract(new DateTime(1970,1,1)).TotalSeconds;
	}

	public DateTime Now()
	{
		return DateTime.Now - _scTimeSpan;
	}
	
	public static float deltaTime{
		get {
			return Time.deltaTime;
		}
	}	
}
