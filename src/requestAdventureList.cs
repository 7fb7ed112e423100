using System.Collections.Generic;

/// <summary>
/// Reply of requestAdventureList: the explorations.
/// </summary>
public class requestAdventureList
{
	public List<RAdventure> adventure_list = new List<RAdventure>();
}
