// Stand-in for the PlayStation Mobile runtime's Sce.PlayStation.Core: the vectors, matrices and
// float helpers that src/ calls, with real math through System.Numerics.
using System;
using System.Numerics;

namespace Sce.PlayStation.Core
{
	public struct Vector2
	{
		public float X;
		public float Y;
	}

	public struct Vector3
	{
		public float X;
		public float Y;
		public float Z;

		public static readonly Vector3 Zero = new Vector3 (0.0f, 0.0f, 0.0f);
		public static readonly Vector3 UnitY = new Vector3 (0.0f, 1.0f, 0.0f);

		public Vector3 (float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		internal System.Numerics.Vector3 ToNumerics ()
		{
			return new System.Numerics.Vector3 (X, Y, Z);
		}
	}

	public struct Vector4
	{
		public float X;
		public float Y;
		public float Z;
		public float W;

		public static readonly Vector4 One = new Vector4 (1.0f, 1.0f, 1.0f, 1.0f);
		public static readonly Vector4 UnitW = new Vector4 (0.0f, 0.0f, 0.0f, 1.0f);

		public Vector4 (float x, float y, float z, float w)
		{
			X = x;
			Y = y;
			Z = z;
			W = w;
		}
	}

	/// <summary>
	/// Column-vector convention: a * b applies b first, then a.
	/// </summary>
	public struct Matrix4
	{
		// Held as System.Numerics' row-vector matrix, which is the transpose of this one.
		private Matrix4x4 m;

		private Matrix4 (Matrix4x4 m)
		{
			this.m = m;
		}

		public static Matrix4 operator * (Matrix4 a, Matrix4 b)
		{
			return new Matrix4 (b.m * a.m);
		}

		public Matrix4 Inverse ()
		{
			Matrix4x4 inverse;
			Matrix4x4.Invert (m, out inverse);
			return new Matrix4 (inverse);
		}

		public static Matrix4 Perspective (float fovy, float aspect, float near, float far)
		{
			return new Matrix4 (Matrix4x4.CreatePerspectiveFieldOfView (fovy, aspect, near, far));
		}

		public static Matrix4 LookAt (Vector3 eye, Vector3 center, Vector3 up)
		{
			return new Matrix4 (Matrix4x4.CreateLookAt (eye.ToNumerics (), center.ToNumerics (), up.ToNumerics ()));
		}

		/// <summary>
		/// Rotations about Y, X and Z by the angles in radians, multiplied in that order.
		/// </summary>
		public static Matrix4 RotationYxz (Vector3 angles)
		{
			return new Matrix4 (Matrix4x4.CreateRotationZ (angles.Z) * Matrix4x4.CreateRotationX (angles.X) * Matrix4x4.CreateRotationY (angles.Y));
		}

		public static Matrix4 Scale (Vector3 scale)
		{
			return new Matrix4 (Matrix4x4.CreateScale (scale.ToNumerics ()));
		}
	}

	public static class FMath
	{
		public static float Radians (float degrees)
		{
			return degrees * MathF.PI / 180.0f;
		}

		public static float Degrees (float radians)
		{
			return radians * 180.0f / MathF.PI;
		}

		public static float Lerp (float from, float to, float rate)
		{
			return from + (to - from) * rate;
		}

		public static float Clamp (float value, float min, float max)
		{
			return Math.Clamp (value, min, max);
		}

		public static float Abs (float value)
		{
			return MathF.Abs (value);
		}

		public static float Sin (float radians)
		{
			return MathF.Sin (radians);
		}
	}
}
