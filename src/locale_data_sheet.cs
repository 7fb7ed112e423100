using System.Collections.Generic;

/// <summary>
/// One locale table as loaded.
/// </summary>
public class locale_data_sheet
{
	public LOCALE_DATA Type;
	public bool IsIntId;
	public List<locale_data_Item> List = new List<locale_data_Item>();
}
