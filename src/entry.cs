using System;

/// <summary>
/// A notice.
/// </summary>
public class entry
{
	public string title;
	public string body;
	public DateTime createAt;
}
