// The player's typed commands, run against the engine stand-in between frames:
//   tree | click PATH | call PATH METHOD [ARG...] | text PATH VALUE | key escape | touch | drag PATH DX DY (begin-drag,
//   drag, end-drag, pointer-up)
//   collide PATH PATH | wait SECONDS | quit
// PATH is a hierarchy path (a/b/c) or the name of an active object; "name#k" picks the k-th of same-named siblings.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Player
{
	public class Host
	{
		public const int FramesPerSecond = 30;

		readonly TextWriter mOut;
		readonly bool mRealTime;

		public bool Quit { get; private set; }

		// realTime: frames follow the clock (the player); otherwise they run as fast as they can (tests).
		public Host(TextWriter output, bool realTime)
		{
			mOut = output;
			mRealTime = realTime;
			PlayerLoop.OnError = delegate(Exception e) { mOut.WriteLine("exception: " + e); };
			Application.OnQuit = delegate
			{
				Quit = true;
				mOut.WriteLine("the game quit");
			};
		}

		public void Start(string scene)
		{
			SceneManager.LoadNow(scene);
			mOut.WriteLine("scene " + scene + " loaded");
		}

		public void Frame(float dt)
		{
			PlayerLoop.Frame(dt);
		}

		// Runs frames for the given time.
		public void Wait(float seconds)
		{
			Stopwatch clock = Stopwatch.StartNew();
			float step = 1f / FramesPerSecond;
			for (float done = 0f; done < seconds && !Quit; done += step)
			{
				if (mRealTime)
					Thread.Sleep(Math.Max(0, (int)((done + step) * 1000 - clock.ElapsedMilliseconds)));
				Frame(step);
			}
		}

		public void Run(string line)
		{
			string[] words = Split(line);
			if (words.Length == 0 || words[0].StartsWith("#"))
				return;
			try
			{
				Execute(words);
			}
			catch (TargetInvocationException e)
			{
				mOut.WriteLine("exception: " + e.InnerException);
			}
			catch (Exception e)
			{
				mOut.WriteLine("error: " + e.Message);
			}
		}

		void Execute(string[] w)
		{
			switch (w[0])
			{
				case "tree":
					foreach (GameObject root in PlayerLoop.Roots())
						Tree(root.transform, root.name);
					break;
				case "click":
					Need(w, 2);
					Button button = Find(w[1]).GetComponent<Button>();
					if (button == null)
						throw new ArgumentException(w[1] + " has no Button");
					mOut.WriteLine(button.Press() ? "clicked " + w[1] : w[1] + " is not active or not interactable");
					break;
				case "call":
					Need(w, 3);
					Call(Find(w[1]), w[2], w, 3);
					break;
				case "text":
					Need(w, 3);
					Text label = Find(w[1]).GetComponent<Text>();
					if (label == null)
						throw new ArgumentException(w[1] + " has no Text");
					label.text = string.Join(" ", w, 2, w.Length - 2);
					mOut.WriteLine("typed into " + w[1]);
					break;
				case "key":
					Need(w, 2);
					if (w[1] != "escape")
						throw new ArgumentException("only the escape key is known");
					Input.PressKey(KeyCode.Escape);
					Wait(1f / FramesPerSecond);
					mOut.WriteLine("pressed escape");
					break;
				case "touch":
					Input.TouchScreen(new Vector2(Screen.width / 2f, Screen.height / 2f));
					Wait(1f / FramesPerSecond);
					mOut.WriteLine("touched the screen");
					break;
				case "drag":
					Need(w, 4);
					Drag(Find(w[1]), Number(w[2]), Number(w[3]));
					mOut.WriteLine("dragged " + w[1]);
					break;
				case "collide":
					Need(w, 3);
					Collide(Find(w[1]), Find(w[2]));
					mOut.WriteLine("collided " + w[1] + " with " + w[2]);
					break;
				case "wait":
					Need(w, 2);
					Wait(Number(w[1]));
					mOut.WriteLine("waited " + w[1] + "s");
					break;
				case "quit":
					Quit = true;
					mOut.WriteLine("bye");
					break;
				default:
					throw new ArgumentException("unknown command '" + w[0] + "'");
			}
		}

		static void Need(string[] w, int count)
		{
			if (w.Length < count)
				throw new ArgumentException("'" + w[0] + "' needs " + (count - 1) + " argument(s)");
		}

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		// Words split by spaces; "double quotes" keep spaces.
		static string[] Split(string line)
		{
			List<string> words = new List<string>();
			string current = null;
			bool quoted = false;
			foreach (char c in line.Trim())
			{
				if (c == '"')
				{
					quoted = !quoted;
					current = current ?? string.Empty;
				}
				else if (c == ' ' && !quoted)
				{
					if (current != null)
						words.Add(current);
					current = null;
				}
				else
					current = (current ?? string.Empty) + c;
			}
			if (current != null)
				words.Add(current);
			return words.ToArray();
		}

		// A path starts at a root object or at an active object of that name; "name#k" is the k-th (from 0) of
		// siblings sharing a name, as tree shows them.
		public static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			string first = parts[0].Split('#')[0];
			GameObject start = PlayerLoop.Roots().Find(root => root.name == first) ?? GameObject.Find(first);
			Transform t = start == null ? null : start.transform;
			for (int i = 1; i < parts.Length && t != null; i++)
				t = Child(t, parts[i]);
			if (t == null)
				throw new ArgumentException("no object '" + path + "'");
			return t.gameObject;
		}

		static Transform Child(Transform parent, string part)
		{
			int mark = part.LastIndexOf('#');
			int wanted = 0;
			if (mark > 0 && int.TryParse(part.Substring(mark + 1), out wanted))
				part = part.Substring(0, mark);
			foreach (Transform child in parent)
				if (child.name == part && wanted-- == 0)
					return child;
			return null;
		}

		static string Name(Transform t)
		{
			int same = 0;
			if (t.parent != null)
				for (int i = 0; i < t.GetSiblingIndex(); i++)
					if (t.parent.GetChild(i).name == t.name)
						same++;
			return same == 0 ? t.name : t.name + "#" + same;
		}

		void Tree(Transform t, string path)
		{
			if (!t.gameObject.activeInHierarchy)
				return;
			List<string> names = new List<string>();
			foreach (Component c in t.GetComponents<Component>())
				if (!(c is Transform))
					names.Add(c.GetType().Name);
			Text label = t.GetComponent<Text>();
			mOut.WriteLine(path + " [" + string.Join(", ", names) + "]" + (label != null ? " \"" + label.text.Replace("\n", "\\n") + "\"" : string.Empty));
			foreach (Transform child in t)
				Tree(child, path + "/" + Name(child));
		}

		void Call(GameObject go, string method, string[] w, int first)
		{
			int count = w.Length - first;
			foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						ParameterInfo[] ps = m.GetParameters();
						if (m.Name != method || ps.Length != count)
							continue;
						object[] args = new object[count];
						for (int i = 0; i < count; i++)
							args[i] = Convert(w[first + i], ps[i].ParameterType);
						object result = m.Invoke(c, args);
						mOut.WriteLine("called " + c.GetType().Name + "." + method + (m.ReturnType == typeof(void) ? string.Empty : " = " + result));
						return;
					}
			throw new ArgumentException("no method " + method + " with " + count + " argument(s) on " + go.name);
		}

		static object Convert(string s, Type type)
		{
			if (type.IsEnum)
				return Enum.Parse(type, s);
			if (type == typeof(string) || type == typeof(object))
				return s;
			return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Events go straight to the object's own handlers, with no pointer-down and no search up
		/// the parents as Unity's input module makes, and Unity sends pointer-up before end-drag
		/// where here it comes after. The pointer starts at the screen centre, so drag 10 -5 on an
		/// 800x600 screen begins at (400, 300) and ends at (410, 295) with a delta of (10, -5).
		/// </summary>
		static void Drag(GameObject go, float dx, float dy)
		{
			PointerEventData data = new PointerEventData();
			data.pressPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);
			data.position = data.pressPosition;
			foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>())
				h.OnBeginDrag(data);
			data.delta = new Vector2(dx, dy);
			data.position = data.pressPosition + data.delta;
			foreach (IDragHandler h in go.GetComponents<IDragHandler>())
				h.OnDrag(data);
			foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>())
				h.OnEndDrag(data);
			foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>())
				h.OnPointerUp(data);
		}

		/// <summary>
		/// Unlike Unity physics, no Rigidbody2D is needed, nothing has to touch, and both objects
		/// get the enter message at once. The one contact point is halfway between the two
		/// transforms, so objects at (0, 0) and (2, 4) meet at (1, 2).
		/// </summary>
		static void Collide(GameObject a, GameObject b)
		{
			Collider2D ca = a.GetComponent<Collider2D>();
			Collider2D cb = b.GetComponent<Collider2D>();
			bool trigger = (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger);
			Hit(a, cb, ca, b, trigger);
			Hit(b, ca, cb, a, trigger);
		}

		static void Hit(GameObject receiver, Collider2D other, Collider2D own, GameObject otherObject, bool trigger)
		{
			Collision2D collision = new Collision2D();
			collision.collider = other;
			collision.otherCollider = own;
			collision.rigidbody = otherObject.GetComponent<Rigidbody2D>();
			ContactPoint2D contact = new ContactPoint2D();
			contact.point = (receiver.transform.position + otherObject.transform.position) * 0.5f;
			collision.contacts = new ContactPoint2D[] { contact };
			foreach (MonoBehaviour c in receiver.GetComponents<MonoBehaviour>())
			{
				if (!c.isActiveAndEnabled)
					continue;
				if (trigger)
					Messages.Call(c, "OnTriggerEnter2D", other, true);
				else
					Messages.Call(c, "OnCollisionEnter2D", collision, true);
			}
		}
	}
}
