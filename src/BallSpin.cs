/// <summary>
/// A ball's charged shot, as the ball table numbers it (spin_type).
/// </summary>
public enum BallSpin
{
	Spear = 1,
	Burst = 2,
	Drift = 3,
}
