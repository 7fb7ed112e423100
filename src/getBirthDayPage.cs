/// <summary>
/// Reply of getBirthDayPage: the monthly spending limit and what was spent this month.
/// </summary>
public class getBirthDayPage
{
	public int limit;
	public int chargeMoneyThisMonth;
}
