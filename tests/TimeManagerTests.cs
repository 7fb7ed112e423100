/*
 * The test sets TimeManager's server time and checks that delays and countdowns are measured from
 * it, not from the local clock. It also checks that the server clock keeps running after it is
 * set: after about a second, the same target is reached and the countdown is one second shorter.
 */
using System;
using System.Threading;
using Xunit;

public class TimeManagerTests
{
	[Fact]
	public void DelaysAreMeasuredOnTheServersClock()
	{
		TimeManager time = SingletoneMonobehaviour<TimeManager>.Instance;
		DateTime server = new DateTime(2026, 1, 1, 10, 0, 0);
		time.Set_ServerTime(server);
		long serverSeconds = time.Convert_To_Seconds(server);
		Assert.Equal(1767261600L, serverSeconds);
		Assert.True(time.Check_Delay(serverSeconds));
		// Check_Delay is true once the given second has been reached. The set second therefore
		// passes, and one second later does not.
		Assert.False(time.Check_Delay(serverSeconds + 1));
		// Days count in the hours; a time passed shows zero.
		Assert.Equal("25:00:00", time.Str_Delay_Time(serverSeconds + 90000));
		Assert.Equal("00:00:00", time.Str_Delay_Time(serverSeconds - 5));
		// The DateTime overloads count from Now(). Only hours and minutes are fixed, because
		// seconds may shift while the test runs.
		Assert.StartsWith("25:00:", time.Str_Delay_Time(time.Now().AddHours(25).AddSeconds(30)));
		Assert.Equal("00:00:00", time.Str_Delay_Time(time.Now().AddMinutes(-1)));
		// The server time lies inside the first one-minute window but before the second.
		Assert.True(time.Check_In_Datetime(server.AddMinutes(-1), server.AddMinutes(1)));
		Assert.False(time.Check_In_Datetime(server.AddMinutes(1), server.AddMinutes(2)));
		// The server's clock runs on after it was set.
		Thread.Sleep(1200);
		Assert.True(time.Check_Delay(serverSeconds + 1));
		// 90000 seconds is 25 hours. One second later on the server clock it reads 24:59:59.
		Assert.Equal("24:59:59", time.Str_Delay_Time(serverSeconds + 90000));
	}
}
