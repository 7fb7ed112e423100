// Stand-in for the Unity engine: SceneManager, which builds a scene's root objects from the view list.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string mName;
		public string name { get { return mName; } }
	}

	public static class SceneManager
	{
		static Scene sActive;
		static string sPending;

		public static Scene GetActiveScene() { return sActive; }

		// As in Unity, the load happens at the end of the frame.
		public static void LoadScene(string sceneName) { sPending = sceneName; }

		internal static void RunPendingLoad()
		{
			if (sPending == null)
				return;
			string name = sPending;
			sPending = null;
			LoadNow(name);
		}

		// Destroys what is not kept across loads, then builds the scene's root objects.
		public static void LoadNow(string sceneName)
		{
			foreach (GameObject go in GameObject.sAll.ToArray())
				if (go.transform.parent == null && !go.mKeepOnLoad)
					Object.DestroyImmediate(go);
			sActive.mName = sceneName;
			foreach (string root in Views.SceneRoots(sceneName))
				Views.Build(root, null, true).name = root;
		}

		internal static void Reset()
		{
			sActive = new Scene();
			sPending = null;
		}
	}
}
