// Stand-in for the iTween library: it keeps the tweens it is given and reports them; nothing moves. A tween's
// completion callback runs when the tween is completed or OnCompleteCallBack is called.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	public Hashtable args = new Hashtable();
	public bool isPaused;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		target.AddComponent<iTween>().args = args;
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			t.isPaused = true;
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			t.isPaused = false;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			DestroyImmediate(t);
	}

	public void OnCompleteCallBack()
	{
		object callback = args["oncomplete"];
		if (callback is Action)
			((Action)callback)();
		else if (callback is string)
		{
			GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
			target.SendMessage((string)callback, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}
}
