using System;
using Xunit;

public class TimeManagerTests
{
	[Fact]
	public void DelaysAreMeasuredFromTheStoredServerTime()
	{
		TimeManager time = SingletoneMonobehaviour<TimeManager>.Instance;
		DateTime server = new DateTime(2026, 1, 1, 10, 0, 0);
		time.Set_ServerTime(server);
		long serverSeconds = time.Convert_To_Ticks(server);
		Assert.Equal(1767261600L, serverSeconds);
		Assert.True(time.Check_Delay(serverSeconds));
		Assert.False(time.Check_Delay(serverSeconds + 1));
		// Days are dropped: 25 hours show as one.
		Assert.Equal("01:00:00", time.Str_Delay_Time(serverSeconds + 90000));
		Assert.Equal("00:00:00", time.Str_Delay_Time(serverSeconds - 5));
		Assert.True(time.Check_In_Datetime(server.AddMinutes(-1), server.AddMinutes(1)));
		Assert.False(time.Check_In_Datetime(server.AddMinutes(1), server.AddMinutes(2)));
	}
}
