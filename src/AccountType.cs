/// <summary>
/// The kinds of account a user can continue from.
/// </summary>
public enum AccountType
{
	EmailPass = 1,
}
