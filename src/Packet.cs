/*
 * Describes one HTTP request for a sender to dispatch: a name, a URL, a method type and header and
 * parameter maps. The name constructor derives the URL from the game server base and attaches the
 * shared security key header once it is non-empty. QBridge_Native takes its URL from the app's
 * bridge setting. Debug_Log masks header values but prints parameters in full.
 */
using UnityEngine;
using System.Collections.Generic;


public class QPacket
{
    public QPacket(string name,PACKET_TYPE type = PACKET_TYPE.GET)
    {
        this.Type = type;
        this.packet_name = name;
        // The base and name are joined with no separator, so the base must end with its own slash;
        // the name "getLoginPage" gives base + "getLoginPage.php".
        this.url = string.Format("{0}{1}.php", Server_Ip.Current_Ip, name);

        if (UserDataManager.sharedSecurityKey != string.Empty)
        {
            Headers.Add("sharedsecuritykey", UserDataManager.sharedSecurityKey);
        }

    }
    
    public QPacket()
    {
    }
    
    public string packet_name = string.Empty;
    public string url;
    public PACKET_TYPE Type;

    public bool open_popup = true;

    public Dictionary<string, string> Headers = new Dictionary<string, string>();
    public Dictionary<string, string> Params = new Dictionary<string, string>();

    public void Debug_Log()
    {
        JJDebug.Log(string.Format("packet_name : {0}", packet_name));
        JJDebug.Log(string.Format("url : {0}", url));
        
        JJDebug.Log("Headers : ");
		foreach(KeyValuePair<string, string> item in Headers)
        {
            JJDebug.Log(string.Format("{0} : ***", item.Key));
        }

        JJDebug.Log("Params : ");
        foreach (KeyValuePair<string, string> item in Params)
        {
            JJDebug.Log(string.Format("{0} : {1}", item.Key, item.Value));
        }
    }

	/// <summary>
	/// Builds a JSON object by writing each value raw, so callers must quote string values
	/// themselves. For example, a value of "\"x\"" under a and 2 under b yields {"a":"x","b":2}. An
	/// empty map first gets a dummy entry, which also changes Params itself.
	/// </summary>
	public string String_Params()
	{
        if (Params.Count == 0)
        {
            this.InsertParam("dummy", "dummy");
        }

		string param = string.Empty;
		foreach(KeyValuePair<string, string> item in Params)
		{
			param += string.Format(",\"{0}\":{1}", item.Key, item.Value);
		}

		// Strips the leading comma; Params is never empty here.
		param = param.Substring (1);

		param = "{" + param + "}";
        
        return param;
	}

	public void InsertParam(string key, string value)
	{
        // Dictionary.Add throws on a duplicate key.
        Params.Add(key, value);
	}
}

public class QBridge_Native : QPacket
{
	public QBridge_Native()
	{
		this.packet_name = "Bridge_Native";
		this.url = SingletoneMonobehaviour<AppInitialize>.Instance.bridge_url;
	}
}


public class Server_Ip
{
    public static string Current_Ip
    {
        get
        {
            return SingletoneMonobehaviour<AppInitialize>.Instance.gameServerUrl;
        }
    }
}
