using System.Collections.Generic;

/// <summary>
/// Reply of requestInformationPage: the notices.
/// </summary>
public class informationData
{
	public List<entry> entry = new List<entry>();
}
