// Stand-in for the Unity engine (the host; not rebuilt): input, the camera's ray, raycasts, layers,
// the cursor and the log, with only the members that src/ and the start call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>The start sets the mouse and the buttons held, frame by frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition { get; set; }
		public static readonly HashSet<string> held = new HashSet<string>();
		static HashSet<string> heldLastFrame = new HashSet<string>();

		public static bool GetButton(string buttonName) => held.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !heldLastFrame.Contains(buttonName);

		internal static void EndFrame() => heldLastFrame = new HashSet<string>(held);
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	/// <summary>A top-down view: the screen point (x, y) lies over the ground point (x, 0, y).</summary>
	public class Camera : Component
	{
		public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, 1000, position.y), new Vector3(0, -1, 0));
	}

	public static class Physics
	{
		/// <summary>The ray hits the board when the mask holds the layer of an active object.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { point = new Vector3(ray.origin.x, 0, ray.origin.z) };
			return Engine.Active().Any(g => (layerMask & (1 << g.layer)) != 0);
		}
	}

	public struct LayerMask
	{
		// Layers are named on first use, as the project's settings would name them.
		static readonly List<string> layers = new List<string> { "Default" };

		public static int NameToLayer(string layerName)
		{
			if (!layers.Contains(layerName)) layers.Add(layerName);
			return layers.IndexOf(layerName);
		}

		public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
	}

	public static class Debug
	{
		/// <summary>To standard error, the player log.</summary>
		public static void Log(object message) => System.Console.Error.WriteLine(message);
	}

	public enum CursorMode { Auto }

	public static class Cursor
	{
		/// <summary>The stand-in's own: the texture last set, which the start shows.</summary>
		public static Texture2D texture { get; private set; }

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class RectTransform : Component
	{
		public Vector2 anchoredPosition;
	}

	public class Material : Object { }

	public class Texture2D : Object { }

	public class Sprite : Object { }
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.SocialPlatforms
{
	// src/ imports this namespace and uses nothing from it.
	internal static class Unused { }
}
