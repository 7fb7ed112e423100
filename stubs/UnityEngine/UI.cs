// Stand-in for the Unity engine: UnityEngine.UI. Graphics hold what they are given; nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		string mText = string.Empty;

		public virtual string text
		{
			get { return mText; }
			set { mText = value ?? string.Empty; }
		}
	}

	public class Image : MaskableGraphic
	{
		float mFillAmount = 1f;
		public Sprite sprite;

		public float fillAmount
		{
			get { return mFillAmount; }
			set { mFillAmount = Mathf.Clamp01(value); }
		}

		public float preferredWidth { get { return sprite != null && sprite.texture != null ? sprite.texture.width : 0f; } }

		public void SetNativeSize()
		{
			if (sprite != null && sprite.texture != null)
				rectTransform.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
		}
	}

	public class Selectable : UIBehaviour, IPointerUpHandler, IPointerDownHandler
	{
		public bool interactable = true;

		public virtual void OnPointerUp(PointerEventData eventData) { }
		/// <summary>
		/// The body is empty here. Unity's Selectable, for the left button, marks itself pressed,
		/// updates its transition state and may select its object.
		/// </summary>
		public virtual void OnPointerDown(PointerEventData eventData) { }
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent mOnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return mOnClick; }
			set { mOnClick = value; }
		}

		// What a tap on the button does: nothing unless it is active, enabled and interactable.
		public bool Press()
		{
			if (!isActiveAndEnabled || !interactable)
				return false;
			mOnClick.Invoke();
			return true;
		}
	}

	public class ScrollRect : UIBehaviour
	{
	}

	public abstract class LayoutGroup : UIBehaviour { }

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Vector2 spacing;
	}
}
