/// <summary>
/// Steps of the home scene that a tutorial leads through.
/// </summary>
public enum HOME_UI_SEQUENCE
{
	HOME_UI_SEQUENCE_STAGE_RANK_UP = 1,
}
