/// <summary>
/// The objects of the lobby's home scene that a tutorial can point at.
/// </summary>
public class HomeSceneActiveObjectManager
{
	public enum eObjectIndex
	{
		MENU_Quest,
		MENU_Gacha,
		MENU_Cash,
	}
}
