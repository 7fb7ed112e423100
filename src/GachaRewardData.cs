using System.Collections.Generic;

/// <summary>
/// The results of the last draw still to be shown, the one on screen first.
/// </summary>
public static class GachaRewardData
{
	public static List<RReward> mGachaRewardData;
}
