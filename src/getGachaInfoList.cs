using System.Collections.Generic;

/// <summary>
/// Reply of getGachaInfoList: the chance of each ball a draw can give.
/// </summary>
public class getGachaInfoList
{
	public int retcode;
	public GachaRarityRate gachaRarityRate = new GachaRarityRate();
	public List<DisCharge> disCharges = new List<DisCharge>();
}
