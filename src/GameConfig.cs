using UnityEngine;

/// <summary>
/// The player's settings on this device.
/// </summary>
public class GameConfig
{
	public SystemLanguage Language = Application.systemLanguage;
}
