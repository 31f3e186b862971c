// A plain stand-in of the Unity engine, for running the game's scripts on .NET.
// This file holds the math types: Vector3, Quaternion (Unity's conventions: left-handed, y up,
// Euler angles applied z, then x, then y), Color and Mathf.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3 (1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3 (0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3 (0f, -1f, 0f); } }
		public static Vector3 forward { get { return new Vector3 (0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3 (0f, 0f, -1f); } }
		public static Vector3 right { get { return new Vector3 (1f, 0f, 0f); } }
		public static Vector3 left { get { return new Vector3 (-1f, 0f, 0f); } }

		public float magnitude { get { return (float)Math.Sqrt ((double)x * x + (double)y * y + (double)z * z); } }

		public Vector3 normalized {
			get {
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		// Like Unity: equal when closer than about 1e-5.
		public static bool operator == (Vector3 a, Vector3 b)
		{
			float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
			return dx * dx + dy * dy + dz * dz < 9.99999944e-11f;
		}

		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals (object other) { return other is Vector3 && this == (Vector3)other; }
		public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2) ^ (z.GetHashCode () >> 2); }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }

		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01 (t);
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float m = d.magnitude;
			if (m <= maxDistanceDelta || m < float.Epsilon) {
				return target;
			}
			return current + d / m * maxDistanceDelta;
		}

		/// <summary>
		/// This is internal here, so the game's scripts cannot call it, unlike Unity's public
		/// Vector3.Scale.
		/// </summary>
		internal static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }

		/// <summary>
		/// Any index other than 0 or 1 gives z here, and the indexer cannot be set, while Unity's
		/// public indexer can be set and throws for an index outside 0 to 2.
		/// </summary>
		internal float this [int i] { get { return i == 0 ? x : (i == 1 ? y : z); } }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		/// <summary>
		/// This constructor is internal here, so the game's scripts cannot build a quaternion from
		/// its four parts as they can with Unity's public constructor.
		/// </summary>
		internal Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0f, 0f, 0f, 1f); } }

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			// v' = v + w*t + q.xyz x t, with t = 2 * (q.xyz x v)
			double tx = 2.0 * (q.y * v.z - q.z * v.y);
			double ty = 2.0 * (q.z * v.x - q.x * v.z);
			double tz = 2.0 * (q.x * v.y - q.y * v.x);
			return new Vector3 (
				(float)(v.x + q.w * tx + (q.y * tz - q.z * ty)),
				(float)(v.y + q.w * ty + (q.z * tx - q.x * tz)),
				(float)(v.z + q.w * tz + (q.x * ty - q.y * tx)));
		}

		// Rotation about z, then about x, then about y (all world axes): q = qy * qx * qz.
		public static Quaternion Euler (float x, float y, float z)
		{
			double hx = x * Math.PI / 360.0, hy = y * Math.PI / 360.0, hz = z * Math.PI / 360.0;
			double sx = Math.Sin (hx), cx = Math.Cos (hx);
			double sy = Math.Sin (hy), cy = Math.Cos (hy);
			double sz = Math.Sin (hz), cz = Math.Cos (hz);
			return new Quaternion (
				(float)(cy * sx * cz + sy * cx * sz),
				(float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz),
				(float)(cy * cx * cz + sy * sx * sz));
		}

		public static Quaternion Euler (Vector3 euler) { return Euler (euler.x, euler.y, euler.z); }

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			double h = angle * Math.PI / 360.0;
			double s = Math.Sin (h);
			return new Quaternion ((float)(n.x * s), (float)(n.y * s), (float)(n.z * s), (float)Math.Cos (h));
		}

		public static Quaternion LookRotation (Vector3 forward) { return LookRotation (forward, Vector3.up); }

		public static Quaternion LookRotation (Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f == Vector3.zero) {
				return identity;
			}
			Vector3 r = Vector3.Cross (upwards, f);
			if (r.magnitude < 1e-6f) {
				// Looking along the up axis: turn forward onto f the short way.
				Vector3 axis = Vector3.Cross (Vector3.forward, f);
				float angle = (float)(Math.Acos (Mathf.Clamp (Vector3.Dot (Vector3.forward, f), -1f, 1f)) * 180.0 / Math.PI);
				return axis.magnitude < 1e-6f ? (f.z > 0 ? identity : AngleAxis (180f, Vector3.up)) : AngleAxis (angle, axis);
			}
			r = r.normalized;
			Vector3 u = Vector3.Cross (f, r);
			return FromMatrix (r.x, u.x, f.x, r.y, u.y, f.y, r.z, u.z, f.z);
		}

		public static Quaternion Inverse (Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new Quaternion (-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		// Angles in degrees, each in 0..360, such that Euler(eulerAngles) gives this rotation.
		public Vector3 eulerAngles {
			get {
				double n = Math.Sqrt ((double)x * x + (double)y * y + (double)z * z + (double)w * w);
				double qx = x / n, qy = y / n, qz = z / n, qw = w / n;
				double m00 = 1 - 2 * (qy * qy + qz * qz);
				double m02 = 2 * (qx * qz + qw * qy);
				double m10 = 2 * (qx * qy + qw * qz);
				double m11 = 1 - 2 * (qx * qx + qz * qz);
				double m12 = 2 * (qy * qz - qw * qx);
				double m20 = 2 * (qx * qz - qw * qy);
				double m22 = 1 - 2 * (qx * qx + qy * qy);
				double cosX = Math.Sqrt (m02 * m02 + m22 * m22);
				double ex, ey, ez;
				if (cosX > 1e-6) {
					ex = Math.Atan2 (-m12, cosX);
					ey = Math.Atan2 (m02, m22);
					ez = Math.Atan2 (m10, m11);
				} else {
					// x at +-90: only y and z together are known; z is taken as 0.
					ex = m12 < 0 ? Math.PI / 2 : -Math.PI / 2;
					ey = Math.Atan2 (-m20, m00);
					ez = 0;
				}
				return new Vector3 (Degrees (ex), Degrees (ey), Degrees (ez));
			}
		}

		static float Degrees (double radians)
		{
			double d = radians * 180.0 / Math.PI;
			d -= Math.Floor (d / 360.0) * 360.0;
			float f = (float)d;
			return f >= 360f ? 0f : f;
		}

		static Quaternion FromMatrix (double m00, double m01, double m02, double m10, double m11, double m12, double m20, double m21, double m22)
		{
			double trace = m00 + m11 + m22;
			double qx, qy, qz, qw, s;
			if (trace > 0) {
				s = Math.Sqrt (trace + 1.0) * 2;
				qw = s / 4; qx = (m21 - m12) / s; qy = (m02 - m20) / s; qz = (m10 - m01) / s;
			} else if (m00 > m11 && m00 > m22) {
				s = Math.Sqrt (1.0 + m00 - m11 - m22) * 2;
				qw = (m21 - m12) / s; qx = s / 4; qy = (m01 + m10) / s; qz = (m02 + m20) / s;
			} else if (m11 > m22) {
				s = Math.Sqrt (1.0 + m11 - m00 - m22) * 2;
				qw = (m02 - m20) / s; qx = (m01 + m10) / s; qy = s / 4; qz = (m12 + m21) / s;
			} else {
				s = Math.Sqrt (1.0 + m22 - m00 - m11) * 2;
				qw = (m10 - m01) / s; qx = (m02 + m20) / s; qy = (m12 + m21) / s; qz = s / 4;
			}
			return new Quaternion ((float)qx, (float)qy, (float)qz, (float)qw);
		}

		internal Quaternion Normalized ()
		{
			float n = (float)Math.Sqrt ((double)x * x + (double)y * y + (double)z * z + (double)w * w);
			return new Quaternion (x / n, y / n, z / n, w / n);
		}

		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1f;
		}

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color (1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color (0f, 0f, 0f, 1f); } }
		public static Color red { get { return new Color (1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color (0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color (0f, 0f, 1f, 1f); } }
		public static Color yellow { get { return new Color (1f, 0.921568632f, 0.0156862754f, 1f); } }
		public static Color gray { get { return new Color (0.5f, 0.5f, 0.5f, 1f); } }
		public static Color clear { get { return new Color (0f, 0f, 0f, 0f); } }

		public static Color Lerp (Color a, Color b, float t)
		{
			t = Mathf.Clamp01 (t);
			return new Color (a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static bool operator == (Color a, Color b)
		{
			float dr = a.r - b.r, dg = a.g - b.g, db = a.b - b.b, da = a.a - b.a;
			return dr * dr + dg * dg + db * db + da * da < 9.99999944e-11f;
		}

		public static bool operator != (Color a, Color b) { return !(a == b); }

		public override bool Equals (object other) { return other is Color && this == (Color)other; }
		public override int GetHashCode () { return r.GetHashCode () ^ (g.GetHashCode () << 2) ^ (b.GetHashCode () >> 2) ^ (a.GetHashCode () >> 1); }
		public override string ToString () { return string.Format ("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public static class Mathf
	{
		public const float PI = 3.14159274f;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs (float f) { return Math.Abs (f); }
		public static int Abs (int value) { return Math.Abs (value); }
		public static float Min (float a, float b) { return a < b ? a : b; }
		public static int Min (int a, int b) { return a < b ? a : b; }
		public static float Max (float a, float b) { return a > b ? a : b; }
		public static int Max (int a, int b) { return a > b ? a : b; }

		public static float Clamp (float value, float min, float max)
		{
			if (value < min) {
				return min;
			}
			return value > max ? max : value;
		}

		public static int Clamp (int value, int min, int max)
		{
			if (value < min) {
				return min;
			}
			return value > max ? max : value;
		}

		public static float Clamp01 (float value) { return Clamp (value, 0f, 1f); }

		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }

		public static float LerpAngle (float a, float b, float t)
		{
			float delta = Repeat (b - a, 360f);
			if (delta > 180f) {
				delta -= 360f;
			}
			return a + delta * Clamp01 (t);
		}

		public static float Repeat (float t, float length)
		{
			return Clamp (t - (float)Math.Floor (t / length) * length, 0f, length);
		}

		public static float DeltaAngle (float current, float target)
		{
			float delta = Repeat (target - current, 360f);
			if (delta > 180f) {
				delta -= 360f;
			}
			return delta;
		}

		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float Cos (float f) { return (float)Math.Cos (f); }
		public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
		public static float Round (float f) { return (float)Math.Round (f); }
		public static int RoundToInt (float f) { return (int)Math.Round (f); }
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
		public static int CeilToInt (float f) { return (int)Math.Ceiling (f); }

		public static bool Approximately (float a, float b)
		{
			return Math.Abs (b - a) < Math.Max (1e-6f * Math.Max (Math.Abs (a), Math.Abs (b)), float.Epsilon * 8f);
		}

		public static float MoveTowards (float current, float target, float maxDelta)
		{
			if (Math.Abs (target - current) <= maxDelta) {
				return target;
			}
			return current + Sign (target - current) * maxDelta;
		}

		public static float Sign (float f) { return f >= 0f ? 1f : -1f; }
	}
}
