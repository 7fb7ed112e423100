using System.Text;

/// <summary>
/// The key and initial vector of the packet cipher.
/// </summary>
public class AES
{
	private byte[] _key;
	private byte[] _iv;

	public AES(string key, string iv)
	{
		_key = Encoding.UTF8.GetBytes(key);
		_iv = Encoding.UTF8.GetBytes(iv);
	}
}
