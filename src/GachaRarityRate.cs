/// <summary>
/// The chance, in percent, of a draw's top rarity.
/// </summary>
public class GachaRarityRate
{
	public float legend;
}
