// A plain stand-in for the Unity engine: the host's side, what a scene load and the player loop
// do. It is not Unity's API; the example and the tests drive the scripts through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> unwoken = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static string clicked;

		public static void Press(KeyCode key) => keys.Add(key);

		public static void Mouse(float x, float y)
		{
			axes["Mouse X"] = x;
			axes["Mouse Y"] = y;
		}

		public static void Click(string label) => clicked = label;

		/// <summary>One frame of dt seconds, in the order of Unity's player loop.</summary>
		public static void Frame(float dt)
		{
			Time.time += dt;
			Time.frameCount++;
			List<MonoBehaviour> waking = unwoken.Where(b => b.gameObject.active).ToList();
			unwoken.RemoveAll(waking.Contains);
			waking.ForEach(b => Call(b, "Awake"));
			waking.ForEach(b => Call(b, "Start"));
			Live<MonoBehaviour>().ForEach(b => Call(b, "Update"));
			foreach (Coroutine c in coroutines.ToList())
			{
				if (!c.done && c.ready())
				{ c.Step(); }
			}
			coroutines.RemoveAll(c => c.done);
			Live<NavMeshAgent>().ForEach(a => a.Move(dt));
			Live<AudioSource>().ForEach(s => s.Advance(dt));
			Live<MonoBehaviour>().ForEach(b => Call(b, "OnGUI"));
			keys.Clear();
			axes.Clear();
			clicked = null;
		}

		/// <summary>The enabled components of type T on active objects.</summary>
		internal static List<T> Live<T>() => objects.Where(o => o.active).SelectMany(o => o.components)
			.OfType<T>().Where(c => !(c is Behaviour b) || b.enabled).ToList();

		/// <summary>Calls a method without parameters, private ones too, as Unity calls messages.</summary>
		internal static bool Call(Object target, string method)
		{
			MethodInfo m = target.GetType().GetMethod(method,
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null)
			{ Run(() => m.Invoke(target, null)); }
			return m != null;
		}

		/// <summary>As in Unity, a script's exception is logged and the frame goes on.</summary>
		internal static void Run(Action action)
		{
			try { action(); }
			catch (Exception e) { Debug.LogError(e.InnerException ?? e); }
		}

		internal static void Print(object line) => Console.WriteLine($"{Time.time:0.00} {line}");

		internal static void Print(Component device, string what) => Print($"{device.name} {device.GetType().Name}: {what}");
	}
}
