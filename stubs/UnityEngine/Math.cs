// A plain stand-in for the Unity engine: vectors, rotations and the other plain values.
using System;

namespace UnityEngine
{
	/// <summary>
	/// This stub defines no == for Vector3; Unity's compares within a small tolerance.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);

		public float magnitude => (float)Math.Sqrt(Dot(this, this));

		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		/// <summary>In degrees; 0 when either vector is zero, as in Unity.</summary>
		public static float Angle(Vector3 from, Vector3 to)
		{
			float length = from.magnitude * to.magnitude;
			return length < 1e-10f ? 0 : (float)(Math.Acos(Math.Clamp(Dot(from, to) / length, -1, 1)) * 180 / Math.PI);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);

		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 v = axis.normalized * (float)Math.Sin(angle * Math.PI / 360);
			return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(angle * Math.PI / 360));
		}

		/// <summary>Unity's order: z, then x, then y.</summary>
		public static Quaternion Euler(float x, float y, float z) =>
			AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}

	public static class Mathf
	{
		/// <summary>
		/// Throws when min exceeds max, as System.Math.Clamp does; Unity's Mathf.Clamp returns a
		/// bound instead.
		/// </summary>
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
				{ v = new Vector3(Next(), Next(), Next()); }
				while (v.magnitude > 1);
				return v;
			}
		}

		static float Next() => (float)(random.NextDouble() * 2 - 1);
	}

	public struct Color
	{
		public float r, g, b, a;

		public static Color red => new Color { r = 1, a = 1 };
		public static Color blue => new Color { b = 1, a = 1 };
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;

		public static implicit operator LayerMask(int value) => new LayerMask { value = value };

		public override string ToString() => value.ToString();
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}
}
