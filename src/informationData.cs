using System.Collections.Generic;

/// <summary>
/// Reply of requestInformationPage: the notices and the lobby banners.
/// </summary>
public class informationData
{
	public List<entry> entry = new List<entry>();
	public List<banner> banner = new List<banner>();
}
