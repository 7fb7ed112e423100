// Stand-in for the Unity engine: UnityEngine.Events and UnityEngine.EventSystems.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		/// <summary>
		/// Only listeners added at run time are held here. Unlike Unity, there are no persistent
		/// listeners set in the Inspector, so RemoveAllListeners clears everything.
		/// </summary>
		internal readonly List<Delegate> mListeners = new List<Delegate>();

		public void RemoveAllListeners() { mListeners.Clear(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { mListeners.Add(call); }

		public void Invoke()
		{
			foreach (Delegate d in mListeners.ToArray())
				((UnityAction)d)();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public Vector2 pressPosition;
		public Vector2 delta;
	}

	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void OnDisable() { }
		protected virtual void Start() { }
	}
}
