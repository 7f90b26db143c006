// Stand-in for the Unity engine (UnityEngine.dll): its value types and maths.
using System;

namespace UnityEngine {
	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		/// <summary>
		/// Prints plain numbers as (x, y, width, height); Unity's Rect.ToString labels each field
		/// and rounds to two decimals.
		/// </summary>
		public override string ToString() { return "(" + x + ", " + y + ", " + width + ", " + height + ")"; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator *(Vector3 v, float d) { return new Vector3(v.x * d, v.y * d, v.z * d); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
	}

	public static class Random {
		static System.Random sRandom = new System.Random(0);
		public static float value { get { return (float)sRandom.NextDouble(); } }
		public static void InitState(int seed) { sRandom = new System.Random(seed); }
	}
}
