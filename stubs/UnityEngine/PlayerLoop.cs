// Stand-in for the Unity engine: the player loop (Start, Update, FixedUpdate, LateUpdate), message dispatch by name,
// coroutines, Invoke, deferred Destroy, Time and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal bool mDone;
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float fixedDeltaTime { get; set; }
		public static float timeScale = 1f;
		public static int frameCount { get; internal set; }
	}
}

namespace UnityEngine.StandIn
{
	// Calls the most-derived method of a name on a component, private ones included, as Unity's messages do.
	public static class Messages
	{
		static readonly Dictionary<string, MethodInfo> sCache = new Dictionary<string, MethodInfo>();

		public static MethodInfo Find(Type type, string name, int argCount)
		{
			string key = type.FullName + "." + name + "/" + argCount;
			MethodInfo found;
			if (sCache.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && (argCount < 0 ? n <= 1 : n == argCount || (argCount == 1 && n == 0)))
					{
						found = m;
						if (argCount < 0 ? n == 0 : n == argCount)
							break;
					}
				}
			sCache[key] = found;
			return found;
		}

		public static void Send(Component target, string name)
		{
			MethodInfo m = Find(target.GetType(), name, 0);
			if (m != null && m.GetParameters().Length == 0)
				Invoke(m, target, new object[0]);
		}

		public static object Call(Component target, string name, object arg, bool withArg)
		{
			MethodInfo m = Find(target.GetType(), name, withArg ? 1 : -1);
			if (m == null)
				return null;
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new object[] { arg };
			return Invoke(m, target, args);
		}

		public static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				return null;
			}
		}
	}

	// Runs frames: the host (the player, or a test) calls Frame with the time that passed.
	public static class PlayerLoop
	{
		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public float waitUntil;
			public int frame;
			public Coroutine handle = new Coroutine();
		}

		class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public float at;
		}

		static readonly List<Behaviour> sBehaviours = new List<Behaviour>();
		static readonly List<Routine> sRoutines = new List<Routine>();
		static readonly List<Invocation> sInvokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();

		// Errors thrown by game code during a frame; the host reports them and the frame goes on, as in Unity.
		public static Action<Exception> OnError = delegate(Exception e) { Debug.LogException(e); };

		internal static void Register(Behaviour b)
		{
			if (!sBehaviours.Contains(b))
				sBehaviours.Add(b);
		}

		public static void Frame(float dt)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			// FixedUpdate runs exactly once a frame here, with the frame's scaled step. Unity
			// keeps fixedDeltaTime at its set value and runs FixedUpdate zero or more times a
			// frame.
			Time.fixedDeltaTime = Time.deltaTime;
			Time.time += Time.deltaTime;
			Time.unscaledTime += dt;
			Time.realtimeSinceStartup += dt;

			sBehaviours.RemoveAll(b => b.mDestroyed);
			Behaviour[] live = sBehaviours.ToArray();
			foreach (Behaviour b in live)
				if (b.mOn && !b.mStarted && b is MonoBehaviour)
				{
					b.mStarted = true;
					Guard(() => Messages.Send(b, "Start"));
				}
			Each(live, "FixedUpdate");
			Each(live, "Update");
			foreach (Behaviour b in live)
				if (b.mOn && b is IEngineTick)
					((IEngineTick)b).Tick(Time.deltaTime);
			RunInvokes();
			RunRoutines(false);
			Each(live, "LateUpdate");
			RunRoutines(true);
			RunDestroys();
			SceneManager.RunPendingLoad();
			Input.EndFrame();
		}

		static void Each(Behaviour[] live, string message)
		{
			foreach (Behaviour b in live)
				if (b.mOn && b.mStarted && b is MonoBehaviour)
					Guard(() => Messages.Send(b, message));
		}

		static void Guard(Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				OnError(e);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Routine r = new Routine();
			r.owner = owner;
			r.name = name;
			r.stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				r.handle.mDone = true;
				return r.handle;
			}
			sRoutines.Add(r);
			Step(r);
			return r.handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Routine r in sRoutines.ToArray())
				if (r.owner == (object)owner && (name == null || r.name == name))
					Finish(r);
		}

		internal static void StopCoroutines(Behaviour owner, string name)
		{
			MonoBehaviour m = owner as MonoBehaviour;
			if (m != null)
				StopCoroutines(m, name);
		}

		static void Finish(Routine r)
		{
			r.handle.mDone = true;
			sRoutines.Remove(r);
		}

		// Advances one coroutine until its next wait.
		static void Step(Routine r)
		{
			while (r.stack.Count > 0)
			{
				if (r.owner.mDestroyed)
				{
					Finish(r);
					return;
				}
				IEnumerator top = r.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Finish(r);
					OnError(e);
					return;
				}
				if (!more)
				{
					r.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator && !(y is CustomYieldInstruction))
				{
					r.stack.Push((IEnumerator)y);
					continue;
				}
				r.wait = y;
				r.frame = Time.frameCount;
				if (y is WaitForSeconds)
					r.waitUntil = Time.time + ((WaitForSeconds)y).mSeconds;
				return;
			}
			Finish(r);
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in sRoutines.ToArray())
			{
				if (!sRoutines.Contains(r))
					continue;
				object w = r.wait;
				bool ready;
				if (w is WaitForEndOfFrame)
					ready = endOfFrame;
				else if (endOfFrame || r.frame == Time.frameCount)
					ready = false;
				else if (w is WaitForSeconds)
					ready = Time.time >= r.waitUntil;
				else if (w is CustomYieldInstruction)
					ready = !((CustomYieldInstruction)w).keepWaiting;
				else if (w is Coroutine)
					ready = ((Coroutine)w).mDone;
				else
					ready = true;
				if (ready)
					Step(r);
			}
		}

		internal static void Invoke(MonoBehaviour owner, string name, float delay)
		{
			Invocation i = new Invocation();
			i.owner = owner;
			i.name = name;
			i.at = Time.time + delay;
			sInvokes.Add(i);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return sInvokes.Exists(i => i.owner == owner && i.name == name);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in sInvokes.ToArray())
				if (Time.time >= i.at)
				{
					sInvokes.Remove(i);
					if (!i.owner.mDestroyed && i.owner.isActiveAndEnabled)
						Guard(() => Messages.Call(i.owner, i.name, null, false));
				}
		}

		internal static void DestroyLater(Object obj, float delay)
		{
			sDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> d in sDestroys.ToArray())
				if (Time.time >= d.Value)
				{
					sDestroys.Remove(d);
					Guard(() => Object.DestroyImmediate(d.Key));
				}
		}

		// The root objects in the scene (kept ones included), active or not.
		public static List<GameObject> Roots()
		{
			return GameObject.sAll.FindAll(go => go.transform.parent == null && go.mLive);
		}

		// Destroys every object and clears the loop, so that a test starts from an empty world.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.sAll.ToArray())
				if (go.transform.parent == null)
					go.DestroyNow();
			GameObject.sAll.Clear();
			sBehaviours.Clear();
			sRoutines.Clear();
			sInvokes.Clear();
			sDestroys.Clear();
			Time.time = 0f;
			Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f;
			SceneManager.Reset();
			Input.EndFrame();
		}
	}

	// Engine components that advance with time (Animator, Animation).
	internal interface IEngineTick
	{
		void Tick(float dt);
	}
}
