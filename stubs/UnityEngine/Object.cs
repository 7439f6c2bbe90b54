// A plain stand-in for the Unity engine: objects, components, scripts, coroutines, time, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>As in Unity, a destroyed object (one of an unloaded scene) equals null.</summary>
		static bool IsNull(Object o) => o is null || o.destroyed;

		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !IsNull(o);

		public override bool Equals(object other) => other is Object o && this == o;

		public override int GetHashCode() => base.GetHashCode();

		public override string ToString() => $"{name} ({GetType().Name})";

		public static T[] FindObjectsOfType<T>() where T : Object => Host.Live<T>().ToArray();
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public Transform transform { get; }

		public bool activeSelf { get; private set; } = true;

		internal bool active => activeSelf && (transform.parent == null || transform.parent.gameObject.active);

		public void SetActive(bool value) => activeSelf = value;

		/// <summary>A script added here is woken (Awake, then Start) at the next frame.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			// Unlike Unity, which calls Awake inside AddComponent.
			T component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour script)
			{ Host.unwoken.Add(script); }
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public bool CompareTag(string tag) => this.tag == tag;

		public void SendMessage(string methodName)
		{
			if (components.OfType<MonoBehaviour>().Count(script => Host.Call(script, methodName)) == 0)
			{ Debug.LogError($"SendMessage {methodName} has no receiver!"); }
		}

		public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.active && o.name == name);

		public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.active && o.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the body at once up to its first yield.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = this, body = routine };
			Host.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine) => routine.done = true;

		public void StopAllCoroutines() => Host.coroutines.ForEach(c => c.done |= c.owner == this);
	}

	/// <summary>Positions and rotations are local to the parent; the world values are derived.</summary>
	public sealed class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 forward => rotation * Vector3.forward;

		public Transform GetChild(int index) => children[index];

		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

		public IEnumerator GetEnumerator() => children.GetEnumerator();

		/// <summary>Keeps the local position and rotation.</summary>
		public void SetParent(Transform parent)
		{
			// Unity's SetParent(parent) keeps the world position instead.
			this.parent?.children.Remove(this);
			this.parent = parent;
			parent?.children.Add(this);
		}

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator body;
		internal bool done;
		internal Func<bool> ready;

		/// <summary>Runs the body to its next yield and sets when it may resume.</summary>
		internal void Step()
		{
			bool more = false;
			Host.Run(() => more = body.MoveNext());
			done |= !more;
			int frame = Time.frameCount;
			if (body.Current is WaitForSeconds wait)
			{
				float end = Time.time + wait.seconds;
				ready = () => Time.time >= end;
			}
			else if (body.Current is WaitUntil until)
			{ ready = () => Time.frameCount > frame && until.predicate(); }
			else
			{ ready = () => Time.frameCount > frame; }
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public sealed class WaitUntil
	{
		internal Func<bool> predicate;

		public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
	}

	public static class Time
	{
		public static float time;
		public static int frameCount;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static string activeScene = "";

		public static Scene GetActiveScene() => new Scene { name = activeScene };

		/// <summary>Unloads the scene's objects and starts a new, empty scene; the host then builds it.</summary>
		public static void LoadScene(string sceneName)
		{
			// Objects are destroyed at once, unlike Unity, where the load completes in the next
			// frame.
			Host.objects.ForEach(o => o.components.Concat(new Object[] { o }).ToList().ForEach(x => x.destroyed = true));
			Host.objects.Clear();
			Host.unwoken.Clear();
			Host.coroutines.Clear();
			activeScene = sceneName;
		}
	}
}
