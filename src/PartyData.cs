using System.Collections.Generic;

/// <summary>
/// The user's three saved parties (ball keys, 0 for an empty place) and the one in use (from 1).
/// </summary>
public class PartyData
{
	public int CurrentPartyIndex = 1;
	private List<List<ulong>> _parties = new List<List<ulong>>();

	public void Set(List<List<ulong>> parties, int current)
	{
		_parties = parties;
		CurrentPartyIndex = current;
	}

	public List<ulong> Get_Party_Slot(int index)
	{
		return index - 1 < _parties.Count ? _parties[index - 1] : new List<ulong> { 0, 0, 0 };
	}
}
