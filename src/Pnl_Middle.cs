/// <summary>
/// The lobby's middle screen.
/// </summary>
public class Pnl_Middle : BaseUIFrame
{
}
