/// <summary>
/// The kinds of reward a picture is chosen for, numbered as COST_TYPE numbers them.
/// </summary>
public enum IMG_BASE_TYPE
{
	MATERIAL = 6,
	BALL = 8,
	EQUIP = 9,
}
