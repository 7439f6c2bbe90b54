// A plain stand-in for the Unity engine: cameras, physics, navigation, audio and animation.
// Nothing is rendered or heard: what a device would show or play is printed as one line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main => Host.Live<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
	}

	public class Collider : Component
	{
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => Host.Live<SphereCollider>()
			.Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Vector3.Distance(position, c.transform.position) <= radius + c.radius)
			.ToArray();

		/// <summary>The nearest collider that the ray meets, not one that it starts inside.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default;
			float nearest = float.MaxValue;
			foreach (SphereCollider sphere in Host.Live<SphereCollider>())
			{
				Vector3 offset = ray.origin - sphere.transform.position;
				float b = Vector3.Dot(offset, ray.direction);
				float distance = -b - (float)Math.Sqrt(b * b - Vector3.Dot(offset, offset) + sphere.radius * sphere.radius);
				if (distance >= 0 && distance < nearest)
				{
					nearest = distance;
					hitInfo.collider = sphere;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>A silent clip with a name and a length.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	/// <summary>A clip plays for its length of unpaused time.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float timeLeft;
		bool paused;

		public bool isPlaying => timeLeft > 0 && !paused;

		public void Play()
		{
			timeLeft = clip.length;
			paused = false;
			Host.Print(this, "Play " + clip.name);
		}

		public void Stop()
		{
			if (timeLeft > 0)
			{ Host.Print(this, "Stop " + clip.name); }
			timeLeft = 0;
		}

		public void Pause()
		{
			if (isPlaying)
			{ Host.Print(this, "Pause " + clip.name); }
			paused = timeLeft > 0;
		}

		public void UnPause()
		{
			if (paused)
			{ Host.Print(this, "UnPause " + clip.name); }
			paused = false;
		}

		public void PlayOneShot(AudioClip clip) => Host.Print(this, "PlayOneShot " + clip.name);

		internal void Advance(float dt)
		{
			if (isPlaying)
			{ timeLeft -= dt; }
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, float> parameters = new Dictionary<string, float>();

		public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;

		public void SetFloat(string name, float value) => parameters[name] = value;

		public void SetTrigger(string name) => Host.Print(this, "SetTrigger " + name);
	}
}

namespace UnityEngine.AI
{
	/// <summary>Moves its transform straight toward the destination, facing the way it moves.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed, angularSpeed, acceleration;
		public bool isStopped;
		public Vector3 velocity;
		Vector3? target;

		public Vector3 destination { get => target ?? transform.position; set => target = value; }

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}

		internal void Move(float dt)
		{
			Vector3 way = destination - transform.position;
			if (isStopped || way.magnitude == 0)
			{ return; }
			transform.position += way.normalized * Math.Min(speed * dt, way.magnitude);
			transform.rotation = Quaternion.Euler(0, (float)(Math.Atan2(way.x, way.z) * 180 / Math.PI), 0);
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position;
	}

	/// <summary>The plane y = 0 is the whole navmesh.</summary>
	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
			return Math.Abs(sourcePosition.y) <= maxDistance;
		}
	}
}
