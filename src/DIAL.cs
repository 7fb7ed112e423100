/// <summary>
/// Dial locale ids named after their number.
/// </summary>
public enum DIAL
{
	DIAL_C_170 = 170,
	DIAL_C_171 = 171,
	DIAL_C_174 = 174,
}
