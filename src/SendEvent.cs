using UnityEngine;

/// <summary>
/// Events that hand on an object.
/// </summary>
public class SendEvent
{
	public delegate void SendObject(GameObject obj);
}
