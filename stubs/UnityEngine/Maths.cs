// A stand-in for the Unity engine, not the engine: the vector, rotation and number helpers that src/ calls,
// written from those calls.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 right => new Vector3(1, 0, 0);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public void Normalize()
		{
			var length = (float)Math.Sqrt(x * x + y * y + z * z);
			this = length > 0 ? this / length : zero;
		}

		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime) => new Vector3(
			Mathf.Damp(current.x, target.x, ref velocity.x, smoothTime),
			Mathf.Damp(current.y, target.y, ref velocity.y, smoothTime),
			Mathf.Damp(current.z, target.z, ref velocity.z, smoothTime));
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		internal static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

		/// <summary>Degrees, turned about z first, then x, then y.</summary>
		public static Quaternion Euler(float x, float y, float z) => Turn(0, 1, 0, y) * Turn(1, 0, 0, x) * Turn(0, 0, 1, z);

		static Quaternion Turn(float ax, float ay, float az, float degrees)
		{
			var half = degrees * Math.PI / 360;
			var s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(p.x, p.y, p.z);
		}

		/// <summary>The angles that Euler turns by, each 0 to 360.</summary>
		internal Vector3 eulerAngles => new Vector3(
			Degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
			Degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
			Degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

		static float Degrees(double radians) => ((float)(radians * 180 / Math.PI) % 360 + 360) % 360;
	}

	public static class Mathf
	{
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);

		/// <summary>SmoothDamp the short way round the circle.</summary>
		public static float SmoothDampAngle(float current, float target, ref float velocity, float smoothTime) =>
			Damp(current, current + ((target - current) % 360 + 540) % 360 - 180, ref velocity, smoothTime);

		/// <summary>One frame of a critically damped approach to target, taking about smoothTime.</summary>
		internal static float Damp(float current, float target, ref float velocity, float smoothTime)
		{
			// Unlike Unity's SmoothDamp, this has no maximum speed and no check that keeps the
			// result from overshooting the target.
			float omega = 2f / smoothTime, step = omega * Time.deltaTime;
			float decay = 1f / (1f + step + 0.48f * step * step + 0.235f * step * step * step);
			float change = current - target, push = (velocity + omega * change) * Time.deltaTime;
			velocity = (velocity - omega * push) * decay;
			return target + (change + push) * decay;
		}
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();
		public static float Range(float min, float max) => min + (max - min) * source.Next((1 << 24) + 1) / (1 << 24);
		public static int Range(int min, int max) => source.Next(min, max);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
	}
}
