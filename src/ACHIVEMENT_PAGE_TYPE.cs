/// <summary>
/// The pages of the achievements screen.
/// </summary>
public enum ACHIVEMENT_PAGE_TYPE
{
}
