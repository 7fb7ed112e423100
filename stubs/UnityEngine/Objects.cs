// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour),
// activation with its messages, destruction and component lookup.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// Unity's RequireComponent carries up to three types, m_Type0 to m_Type2. This one takes a
		/// single type, and AddComponent reads only m_Type0.
		/// </summary>
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class Object
	{
		static int sNextId = 1;
		readonly int mId = sNextId++;
		string mName = string.Empty;
		internal bool mDestroyed;

		public virtual string name
		{
			get { return mName; }
			set { mName = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object ? this == (Object)other : (other == null && IsNull(this)); }
		public override int GetHashCode() { return mId; }
		/// <summary>
		/// Unity prints the type's full name, such as UnityEngine.GameObject, while this stub uses
		/// the short name.
		/// </summary>
		public override string ToString() { return mName + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
				PlayerLoop.DestroyLater(obj, t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
				obj.DestroyNow();
		}

		internal virtual void DestroyNow() { mDestroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
				go.transform.root.gameObject.mKeepOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object Instantiate(Object original) { return Instantiate(original, null); }

		public static Object Instantiate(Object original, Transform parent)
		{
			Component comp = original as Component;
			GameObject source = comp != null ? comp.gameObject : (GameObject)original;
			GameObject copy = Views.Clone(source, parent);
			if (comp == null)
				return copy;
			return copy.GetComponent(comp.GetType());
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in GameObject.sAll.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				Component c = go.GetComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in GameObject.sAll.ToArray())
				if (go.activeInHierarchy)
					found.AddRange(go.GetComponents<T>());
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public virtual Transform transform { get { return mGameObject.transform; } }

		public override string name
		{
			get { return mGameObject != null ? mGameObject.name : base.name; }
			set { if (mGameObject != null) mGameObject.name = value; else base.name = value; }
		}

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }

		internal override void DestroyNow()
		{
			if (mDestroyed)
				return;
			// Unity refuses to destroy a Transform and logs an error. This stub destroys the whole
			// GameObject instead.
			if (this is Transform)
			{
				mGameObject.DestroyNow();
				return;
			}
			Behaviour b = this as Behaviour;
			if (b != null)
				b.Shutdown();
			mGameObject.mComponents.Remove(this);
			mDestroyed = true;
		}
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		internal bool mAwoken;
		internal bool mOn;
		internal bool mStarted;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value)
					return;
				mEnabled = value;
				Refresh();
			}
		}

		public bool isActiveAndEnabled { get { return mOn; } }

		// Brings the Awake/OnEnable/OnDisable state in line with the object's activity.
		internal void Wake()
		{
			if (mAwoken || mDestroyed)
				return;
			mAwoken = true;
			Messages.Send(this, "Awake");
		}

		internal void Refresh()
		{
			if (mDestroyed || mGameObject == null)
				return;
			if (mGameObject.activeInHierarchy)
				Wake();
			if (mDestroyed)
				return;
			bool active = mGameObject.activeInHierarchy;
			bool on = active && mEnabled;
			if (on == mOn)
				return;
			mOn = on;
			if (on)
			{
				PlayerLoop.Register(this);
				Messages.Send(this, "OnEnable");
			}
			else
			{
				Messages.Send(this, "OnDisable");
				if (!mGameObject.activeInHierarchy)
					PlayerLoop.StopCoroutines(this, null);
			}
		}

		internal void Shutdown()
		{
			if (mOn)
			{
				mOn = false;
				Messages.Send(this, "OnDisable");
			}
			PlayerLoop.StopCoroutines(this, null);
			if (mAwoken)
				Messages.Send(this, "OnDestroy");
			mDestroyed = true;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Messages.Call(this, methodName, value, true) as IEnumerator;
			// Unity logs an error and returns null when the named coroutine can't be started,
			// while this stub throws.
			if (routine == null)
				throw new ArgumentException("Coroutine '" + methodName + "' couldn't be started on " + GetType().Name);
			return PlayerLoop.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, methodName); }

		public void Invoke(string methodName, float time) { PlayerLoop.Invoke(this, methodName, time); }

		public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> sAll = new List<GameObject>();

		internal readonly List<Component> mComponents = new List<Component>();
		internal Transform mTransform;
		internal bool mActiveSelf = true;
		internal bool mLive = true;
		internal bool mKeepOnLoad;
		internal string mViewName;

		public int layer;

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool live)
		{
			this.name = name;
			mLive = live;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			sAll.Add(this);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (mDestroyed || !mActiveSelf)
					return false;
				Transform p = mTransform.mParent;
				return p == null ? mLive : p.mGameObject.activeInHierarchy;
			}
		}

		[Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value)
				return;
			mActiveSelf = value;
			RefreshTree();
		}

		// Runs Awake/OnEnable/OnDisable through this object and its children after a change of activity. Every
		// behaviour active when the change came is awoken, even if an earlier Awake of the batch deactivates it.
		internal void RefreshTree()
		{
			if (mDestroyed)
				return;
			List<Behaviour> waking = new List<Behaviour>();
			CollectWaking(waking);
			foreach (Behaviour b in waking)
				b.Wake();
			Enable();
		}

		void CollectWaking(List<Behaviour> waking)
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in mComponents)
				if (c is Behaviour && !((Behaviour)c).mAwoken)
					waking.Add((Behaviour)c);
			foreach (Transform child in mTransform.mChildren)
				child.mGameObject.CollectWaking(waking);
		}

		void Enable()
		{
			if (mDestroyed)
				return;
			foreach (Component c in mComponents.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null)
					b.Refresh();
			}
			foreach (Transform child in mTransform.mChildren.ToArray())
				child.mGameObject.Enable();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null)
					AddComponent(req.m_Type0);
			if (componentType == typeof(Transform))
				return mTransform;
			if (componentType == typeof(RectTransform))
			{
				if (!(mTransform is RectTransform))
					mTransform.BecomeRect();
				return mTransform;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.mGameObject = this;
			mComponents.Add(c);
			if (c is Behaviour)
				((Behaviour)c).Refresh();
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in mComponents)
				if (c is T && !c.mDestroyed)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
				if (type.IsInstanceOfType(c) && !c.mDestroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in mComponents)
				if (c is T && !c.mDestroyed)
					found.Add((T)(object)c);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			found.AddRange(GetComponents<T>());
			foreach (Transform child in mTransform.mChildren)
				child.mGameObject.Collect(found, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			// Inactive objects are searched too here, whereas Unity's GetComponentInParent returns
			// only components on active GameObjects by default.
			for (Transform t = mTransform; t != null; t = t.mParent)
			{
				T c = t.mGameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in mComponents.ToArray())
				if (c is MonoBehaviour && Messages.Find(c.GetType(), methodName, value == null ? -1 : 1) != null)
				{
					Messages.Call(c, methodName, value, false);
					received = true;
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
				foreach (GameObject root in sAll.ToArray())
					if (root.mTransform.mParent == null && root.name == parts[0] && root.activeInHierarchy)
					{
						Transform t = parts.Length > 1 ? root.mTransform.Find(parts[1]) : root.mTransform;
						if (t != null && t.gameObject.activeInHierarchy)
							return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in sAll.ToArray())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		internal override void DestroyNow()
		{
			if (mDestroyed)
				return;
			foreach (Transform child in mTransform.mChildren.ToArray())
				child.mGameObject.DestroyNow();
			foreach (Component c in mComponents.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null)
					b.Shutdown();
				c.mDestroyed = true;
			}
			mTransform.SetParentInternal(null);
			mDestroyed = true;
			sAll.Remove(this);
		}
	}
}
