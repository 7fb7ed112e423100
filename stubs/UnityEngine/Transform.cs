// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, sibling order, paths, local and world placement).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal List<Transform> mChildren = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		public override Transform transform { get { return this; } }

		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value, true); }
		}


		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool wasActive = mGameObject.activeInHierarchy;
			SetParentInternal(p);
			if (p == null)
				mGameObject.mLive = true;
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
			if (wasActive != mGameObject.activeInHierarchy)
				mGameObject.RefreshTree();
		}

		internal void SetParentInternal(Transform p)
		{
			if (mParent != null)
				mParent.mChildren.Remove(this);
			mParent = p;
			if (p != null)
				p.mChildren.Add(this);
		}

		// Turns this plain Transform into a RectTransform in place, keeping its links (Unity swaps them the same way).
		internal void BecomeRect()
		{
			RectTransform r = new RectTransform();
			r.mGameObject = mGameObject;
			r.mParent = mParent;
			r.mChildren = mChildren;
			r.localPosition = localPosition;
			r.localRotation = localRotation;
			r.localScale = localScale;
			if (mParent != null)
				mParent.mChildren[mParent.mChildren.IndexOf(this)] = r;
			foreach (Transform child in mChildren)
				child.mParent = r;
			mGameObject.mComponents[mGameObject.mComponents.IndexOf(this)] = r;
			mGameObject.mTransform = r;
			mDestroyed = true;
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.mParent != null)
					t = t.mParent;
				return t;
			}
		}

		public int childCount { get { return mChildren.Count; } }

		public Transform GetChild(int index) { return mChildren[index]; }

		/// <summary>
		/// Root transforms always report index 0 and ignore SetSiblingIndex here; in Unity they
		/// keep an order among the scene's roots.
		/// </summary>
		public int GetSiblingIndex() { return mParent == null ? 0 : mParent.mChildren.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			if (mParent == null)
				return;
			List<Transform> list = mParent.mChildren;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.mChildren)
					if (child.name == part)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

		public Vector3 lossyScale
		{
			get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
			set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
		}

		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal }

		public Vector2 sizeDelta = new Vector2(100f, 100f);

		internal RectTransform() { }

		public Vector2 anchoredPosition
		{
			// This is the same as the local position here. In Unity it is measured from the
			// anchors, so the two differ unless the anchors meet at the parent's pivot.
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			sizeDelta.x = size;
		}
	}
}
