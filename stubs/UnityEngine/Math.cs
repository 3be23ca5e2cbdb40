// Stand-in for the game engine's script API (UnityEngine), not the engine: vectors, rotations
// (angles in degrees) and the small value types the scripts use.
using System;
using System.Globalization;

namespace UnityEngine
{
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
		public static Vector3 forward => new Vector3(0, 0, 1);

		/// <summary>
		/// Any index but 0 or 1 reads and writes z in this stub, where Unity throws for an index
		/// outside 0 to 2.
		/// </summary>
		public float this[int i]
		{
			get => i == 0 ? x : i == 1 ? y : z;
			set
			{
				if (i == 0) x = value;
				else if (i == 1) y = value;
				else z = value;
			}
		}

		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt(sqrMagnitude);
		/// <summary>
		/// A zero vector gives NaN parts here, where Unity returns the zero vector.
		/// </summary>
		public Vector3 normalized => this / magnitude;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static float Angle(Vector3 from, Vector3 to) => (float)(Math.Acos(Math.Clamp(Dot(from.normalized, to.normalized), -1, 1)) * 180 / Math.PI);
		public static Vector3 Reflect(Vector3 inDirection, Vector3 inNormal) => inDirection - 2 * Dot(inDirection, inNormal) * inNormal;

		/// <summary>
		/// Trailing zeros are dropped, as in (0, 0, 3), while Unity prints a fixed number of
		/// decimals.
		/// </summary>
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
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

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double half = angle * Math.PI / 360;
			Vector3 a = axis.normalized * (float)Math.Sin(half);
			return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(half));
		}

		// Turns about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) =>
			AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 axis = Vector3.Cross(fromDirection, toDirection);
			if (axis.sqrMagnitude < 1e-12f)
				axis = Vector3.Cross(fromDirection, Math.Abs(fromDirection.normalized.x) < 0.9f ? new Vector3(1, 0, 0) : Vector3.up);
			return AngleAxis(Vector3.Angle(fromDirection, toDirection), axis);
		}
	}

	public static class Mathf
	{
		public static float Round(float f) => (float)Math.Round(f);
		public static float Min(float a, float b) => Math.Min(a, b);
	}

	public static class Random
	{
		static System.Random source = new System.Random();

		public static void InitState(int seed) => source = new System.Random(seed);

		public static int Range(int min, int max) => source.Next(min, max);
		public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
		public static float value => (float)source.NextDouble();
	}

	public struct Color
	{
		public float r, g, b, a;

		public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Prints (x, y, WxH), unlike Unity, which labels each field.
		/// </summary>
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}x{3})", x, y, width, height);
	}

	/// <summary>
	/// Empty here; Unity's has width, height and refresh rate.
	/// </summary>
	public struct Resolution { }
}
