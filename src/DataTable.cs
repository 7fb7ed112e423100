using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// What every data table holds: its rows in table order, each made from its JSON row (by the row class's
/// constructor that takes it; a table of plain JSON keeps the row itself).
/// </summary>
public class DataTable<T>
{
	public List<T> List = new List<T>();

	public void Add(JSONNode row)
	{
		List.Add(typeof(T) == typeof(JSONNode) ? (T)(object)row : (T)Activator.CreateInstance(typeof(T), row));
	}
}
