// Stand-in for the Unity engine: cameras, renderers, sprites, textures, audio and animation. Nothing is drawn or
// played; these hold what they are given, and Animator and Animation advance their time with the frames.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	// A blank placeholder named after its path.
	public class Sprite : Object
	{
		public Texture2D texture;
	}

	public class TextAsset : Object
	{
		public string text;
		public byte[] bytes;
	}

	public class AudioClip : Object
	{
	}

	// Plays nothing: it keeps the clip it was last given.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void PlayOneShot(AudioClip oneShot) { clip = oneShot; }
		public void Play() { }
	}

	public class Camera : Behaviour
	{
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.offset = -transform.position;
				return m;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z) + transform.position;
		}
	}

	public class Renderer : Component
	{
		Material mMaterial;
		Material[] mMaterials;
		public string sortingLayerName = "Default";

		public Material material
		{
			get { return mMaterial ?? (mMaterial = new Material()); }
			set { mMaterial = value; }
		}

		public Material[] materials
		{
			get { return mMaterials ?? (mMaterials = new Material[] { material }); }
			set { mMaterials = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class ParticleSystem : Component { }

	public struct AnimatorStateInfo
	{
		internal string mName;
		public float normalizedTime;

		public bool IsName(string name) { return mName == name; }
	}

	// Holds its state and parameters; a state's normalized time grows by one a second.
	public class Animator : Behaviour, IEngineTick
	{
		public float speed = 1f;
		readonly Dictionary<string, bool> mBools = new Dictionary<string, bool>();
		AnimatorStateInfo mState;

		public void SetBool(string name, bool value) { mBools[name] = value; }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			mState.mName = stateName;
			mState.normalizedTime = normalizedTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return mState; }

		void IEngineTick.Tick(float dt) { mState.normalizedTime += dt * speed; }
	}

	public enum AnimationCullingType { AlwaysAnimate }

	public class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public float length { get { return clip.length; } }
	}

	// Legacy animation: clips are added by name and play for their length (the first from the start); a clip's events send their message to
	// the object when its time passes. A view gives clips as "Animation.clips=name length [Function@time], ...".
	public class Animation : Behaviour, IEnumerable, IEngineTick
	{
		readonly List<AnimationState> mStates = new List<AnimationState>();
		AnimationState mPlaying;
		public AnimationCullingType cullingType;

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null)
			{
				s = new AnimationState();
				s.name = newName;
				mStates.Add(s);
			}
			s.clip = clip;
		}

		internal void AddClips(string spec)
		{
			foreach (string item in spec.Split(','))
			{
				string[] w = item.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
				AnimationClip clip = new AnimationClip();
				clip.name = w[0];
				clip.length = float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture);
				List<AnimationEvent> events = new List<AnimationEvent>();
				for (int i = 2; i < w.Length; i++)
				{
					AnimationEvent e = new AnimationEvent();
					e.functionName = w[i].Split('@')[0];
					e.time = float.Parse(w[i].Split('@')[1], System.Globalization.CultureInfo.InvariantCulture);
					events.Add(e);
				}
				clip.events = events.ToArray();
				AddClip(clip, w[0]);
			}
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s != null ? s.clip : null;
		}

		public AnimationState this[string name]
		{
			get { return mStates.Find(s => s.name == name); }
		}

		public bool Play(string animation)
		{
			mPlaying = this[animation];
			if (mPlaying == null)
				return false;
			mPlaying.time = 0f;
			return true;
		}

		public void Rewind()
		{
			foreach (AnimationState s in mStates)
				s.time = 0f;
		}

		// Play automatically: the first clip starts when the object is enabled.
		void OnEnable()
		{
			if (mPlaying == null && mStates.Count > 0)
				Play(mStates[0].name);
		}

		public bool isPlaying { get { return mPlaying != null && mPlaying.time < mPlaying.length; } }

		public IEnumerator GetEnumerator() { return mStates.ToArray().GetEnumerator(); }

		void IEngineTick.Tick(float dt)
		{
			if (mPlaying == null)
				return;
			float before = mPlaying.time;
			mPlaying.time += dt * mPlaying.speed;
			foreach (AnimationEvent e in mPlaying.clip.events)
				if (before < e.time && e.time <= mPlaying.time)
					gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
