// A plain stand-in for the Unity engine: input, cursor, IMGUI, logging, gizmos and attributes.
using System;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		E = 101,
	}

	public enum CursorLockMode
	{
		None,
		Locked,
	}

	/// <summary>What the host set for the current frame.</summary>
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);

		/// <summary>
		/// An unknown axis gives 0 here; Unity throws for an axis not set up in its input settings.
		/// </summary>
		public static float GetAxis(string axisName) => Host.axes.TryGetValue(axisName, out float value) ? value : 0;
	}

	public static class Cursor
	{
		static CursorLockMode lockMode;
		static bool shown = true;

		public static CursorLockMode lockState { get => lockMode; set => Change(ref lockMode, value, "lockState"); }

		public static bool visible { get => shown; set => Change(ref shown, value, "visible"); }

		static void Change<T>(ref T field, T value, string name)
		{
			if (!field.Equals(value))
			{ Host.Print($"Cursor.{name} = {value}"); }
			field = value;
		}
	}

	public static class GUILayout
	{
		/// <summary>True in the OnGUI of the frame in which the host clicked this label.</summary>
		public static bool Button(string text) => Host.clicked == text;
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Print(message);

		public static void LogError(object message) => Host.Print("Error: " + message);

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0)
		{
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	public class SerializeField : Attribute
	{
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent)
		{
		}
	}

	public class ContextMenu : Attribute
	{
		public ContextMenu(string itemName)
		{
		}
	}
}
