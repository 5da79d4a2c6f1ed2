// A plain stand-in for the Unity engine's math: only what the game's scripts and its start call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		
		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}
	
	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0, 0, 0);
		
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
	}
	
	public struct Quaternion
	{
		public float x, y, z, w;
		public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);
		
		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
		
		static Quaternion Axis(float degrees, float x, float y, float z)
		{
			float s = MathF.Sin(degrees * Mathf.Deg2Rad / 2);
			return new Quaternion(x * s, y * s, z * s, MathF.Cos(degrees * Mathf.Deg2Rad / 2));
		}
		
		// Turns about z, then x, then y, in degrees.
		public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
		
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}
	
	public struct Color
	{
		public float r, g, b, a;
		public static readonly Color clear = new Color(0, 0, 0, 0);
		public static readonly Color white = new Color(1, 1, 1, 1);
		
		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		
		public static Color Lerp(Color c, Color d, float t) => new Color(Mathf.Lerp(c.r, d.r, t), Mathf.Lerp(c.g, d.g, t), Mathf.Lerp(c.b, d.b, t), Mathf.Lerp(c.a, d.a, t));
	}
	
	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180;
		public static float Clamp01(float t) => t < 0 ? 0 : t > 1 ? 1 : t;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float Cos(float f) => MathF.Cos(f);
	}
	
	public static class Random
	{
		// Seeded anew by each start of the game, so that runs repeat exactly.
		internal static System.Random source = new System.Random(0);
		/// <summary>
		/// Gives values from min up to but not including max, since NextDouble stays below 1,
		/// whereas Unity's float Range can also return max itself.
		/// </summary>
		public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
	}
}
