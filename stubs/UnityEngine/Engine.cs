// Stand-in for the Unity engine (the host; not rebuilt): the player loop that the start drives, and
// scene loading by build index (Application.LoadLevel, SceneManager.LoadScene).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The stand-in's own: scenes by build index, objects of the loaded scene, frames.</summary>
	public static class Engine
	{
		/// <summary>The builders of the scenes by build index, set by the start.</summary>
		public static Action[] scenes;
		public static int loadedScene = -1;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static bool building;
		static int pending = -1;
		static readonly Dictionary<(Type, string), MethodInfo> callbacks = new Dictionary<(Type, string), MethodInfo>();

		internal static void Load(int buildIndex) => pending = buildIndex;

		/// <summary>Active objects of the scene, each before its children.</summary>
		internal static IEnumerable<GameObject> Active(GameObject from = null)
		{
			foreach (GameObject root in from ? new List<GameObject> { from } : roots.ToList())
			{
				if (!root.activeInHierarchy) continue;
				yield return root;
				foreach (Transform child in root.transform.children.ToList())
					foreach (GameObject g in Active(child.gameObject)) yield return g;
			}
		}

		/// <summary>Awake on the behaviours that became active and have not been awoken.</summary>
		internal static void Wake(GameObject go)
		{
			if (building) return;
			foreach (GameObject g in Active(go).ToList())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
				{
					b.awoken = true;
					Call(b, "Awake");
				}
		}

		/// <summary>
		/// One frame: Start on behaviours not started yet, the input events (a button press), Update
		/// on active behaviours, then a pending scene load. Returns whether a scene was loaded.
		/// </summary>
		public static bool Frame(Action events = null)
		{
			List<MonoBehaviour> toStart;
			while ((toStart = Behaviours().Where(b => !b.started).Reverse().ToList()).Count > 0)
				foreach (MonoBehaviour b in toStart.Where(b => b.gameObject.activeInHierarchy))
				{
					b.started = true;
					Call(b, "Start");
				}
			Safely(events);
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started && b.gameObject.activeInHierarchy))
				Call(b, "Update");
			Input.EndFrame();
			if (pending < 0) return false;
			// All objects of the old scene go; the new one is built, then awoken.
			loadedScene = pending;
			pending = -1;
			roots.Clear();
			building = true;
			scenes[loadedScene]();
			building = false;
			foreach (GameObject root in roots.ToList()) Wake(root);
			return true;
		}

		static IEnumerable<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();

		// Found by name, private ones and those declared in a base class included.
		static void Call(MonoBehaviour b, string name)
		{
			if (!callbacks.TryGetValue((b.GetType(), name), out MethodInfo method))
			{
				for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				callbacks[(b.GetType(), name)] = method;
			}
			if (method != null) Safely(() => method.Invoke(b, null));
		}

		// An exception in one callback is printed and the frame goes on.
		static void Safely(Action action)
		{
			try { action?.Invoke(); }
			catch (Exception e) { Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e); }
		}
	}

	public static class Application
	{
		public static void LoadLevel(int index) => Engine.Load(index);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
	}
}
