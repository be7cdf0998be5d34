// Stand-in for the Unity engine, written from what src/, the example and the tests call: vectors,
// rotations, maths, random numbers and curves. System.Numerics does the arithmetic.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		// -- Members
		public float x;
		public float y;
		public float z;

		// -- Constructor
		public Vector3(float a_X, float a_Y, float a_Z)
		{
			x = a_X;
			y = a_Y;
			z = a_Z;
		}

		// -- Getters/Setters
		public static Vector3 zero { get { return new Vector3(0.0f, 0.0f, 0.0f); } }
		public static Vector3 up { get { return new Vector3(0.0f, 1.0f, 0.0f); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		internal Vector3 normalized { get { return magnitude > 1e-5f ? this * (1.0f / magnitude) : zero; } }

		// -- Main Functions
		public static float Distance(Vector3 a_From, Vector3 a_To)
		{
			return (a_To - a_From).magnitude;
		}

		/// <summary>
		/// a_T is clamped to 0..1.
		/// </summary>
		public static Vector3 Lerp(Vector3 a_From, Vector3 a_To, float a_T)
		{
			return a_From + (a_To - a_From) * Mathf.Clamp(a_T, 0.0f, 1.0f);
		}

		public static Vector3 operator +(Vector3 a_Left, Vector3 a_Right)
		{
			return new Vector3(a_Left.x + a_Right.x, a_Left.y + a_Right.y, a_Left.z + a_Right.z);
		}

		public static Vector3 operator -(Vector3 a_Left, Vector3 a_Right)
		{
			return new Vector3(a_Left.x - a_Right.x, a_Left.y - a_Right.y, a_Left.z - a_Right.z);
		}

		public static Vector3 operator *(Vector3 a_Vector, float a_Scale)
		{
			return new Vector3(a_Vector.x * a_Scale, a_Vector.y * a_Scale, a_Vector.z * a_Scale);
		}

		public override string ToString()
		{
			return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	/// <summary>
	/// A rotation. Euler angles are degrees, applied about Z, then X, then Y; a * b turns by b, then a.
	/// </summary>
	public struct Quaternion
	{
		// -- Members
		private const float c_DegToRad = (float)(Math.PI / 180.0);
		private Numerics.Quaternion m_Value;

		// -- Constructor
		private Quaternion(Numerics.Quaternion a_Value)
		{
			m_Value = a_Value;
		}

		// -- Getters/Setters
		public static Quaternion identity { get { return new Quaternion(Numerics.Quaternion.Identity); } }

		// -- Main Functions
		public static Quaternion Euler(float a_X, float a_Y, float a_Z)
		{
			return new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(a_Y * c_DegToRad, a_X * c_DegToRad, a_Z * c_DegToRad));
		}

		/// <summary>
		/// Turns +Z onto a_Forward, keeping up as near to Y as it can.
		/// </summary>
		public static Quaternion LookRotation(Vector3 a_Forward)
		{
			float yaw = (float)Math.Atan2(a_Forward.x, a_Forward.z);
			float pitch = (float)Math.Atan2(-a_Forward.y, Math.Sqrt(a_Forward.x * a_Forward.x + a_Forward.z * a_Forward.z));
			return new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(yaw, pitch, 0.0f));
		}

		/// <summary>
		/// a_T is clamped to 0..1.
		/// </summary>
		public static Quaternion Lerp(Quaternion a_From, Quaternion a_To, float a_T)
		{
			return new Quaternion(Numerics.Quaternion.Lerp(a_From.m_Value, a_To.m_Value, Mathf.Clamp(a_T, 0.0f, 1.0f)));
		}

		/// <summary>
		/// Turns from a_From toward a_To by at most a_MaxDegrees.
		/// </summary>
		public static Quaternion RotateTowards(Quaternion a_From, Quaternion a_To, float a_MaxDegrees)
		{
			float angle = Angle(a_From, a_To);
			if (angle == 0.0f)
			{
				return a_To;
			}
			return new Quaternion(Numerics.Quaternion.Slerp(a_From.m_Value, a_To.m_Value, Math.Min(1.0f, a_MaxDegrees / angle)));
		}

		/// <summary>
		/// The angle in degrees between two rotations.
		/// </summary>
		public static float Angle(Quaternion a_From, Quaternion a_To)
		{
			float dot = Math.Min(Math.Abs(Numerics.Quaternion.Dot(a_From.m_Value, a_To.m_Value)), 1.0f);
			return dot > 0.999999f ? 0.0f : 2.0f * (float)Math.Acos(dot) / c_DegToRad;
		}

		internal static Quaternion Inverse(Quaternion a_Rotation)
		{
			return new Quaternion(Numerics.Quaternion.Inverse(a_Rotation.m_Value));
		}

		public static Quaternion operator *(Quaternion a_Left, Quaternion a_Right)
		{
			return new Quaternion(a_Left.m_Value * a_Right.m_Value);
		}

		public static Vector3 operator *(Quaternion a_Rotation, Vector3 a_Vector)
		{
			Numerics.Vector3 turned = Numerics.Vector3.Transform(new Numerics.Vector3(a_Vector.x, a_Vector.y, a_Vector.z), a_Rotation.m_Value);
			return new Vector3(turned.X, turned.Y, turned.Z);
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Sin(float a_Radians)
		{
			return (float)Math.Sin(a_Radians);
		}

		public static float Clamp(float a_Value, float a_Min, float a_Max)
		{
			return a_Value < a_Min ? a_Min : (a_Value > a_Max ? a_Max : a_Value);
		}

		/// <summary>
		/// a_T is clamped to 0..1.
		/// </summary>
		public static float Lerp(float a_From, float a_To, float a_T)
		{
			return a_From + (a_To - a_From) * Clamp(a_T, 0.0f, 1.0f);
		}

		public static float MoveTowards(float a_Current, float a_Target, float a_MaxDelta)
		{
			return Math.Abs(a_Target - a_Current) <= a_MaxDelta ? a_Target : a_Current + Math.Sign(a_Target - a_Current) * a_MaxDelta;
		}

		public static int FloorToInt(float a_Value)
		{
			return (int)Math.Floor(a_Value);
		}
	}

	public static class Random
	{
		private static readonly System.Random m_Generator = new System.Random();

		/// <summary>
		/// Excludes a_Max.
		/// </summary>
		public static int Range(int a_Min, int a_Max)
		{
			return m_Generator.Next(a_Min, a_Max);
		}

		/// <summary>
		/// Includes both ends.
		/// </summary>
		public static float Range(float a_Min, float a_Max)
		{
			return a_Min + (a_Max - a_Min) * (m_Generator.Next((1 << 24) + 1) / (float)(1 << 24));
		}

		/// <summary>
		/// A random point on the sphere of radius 1.
		/// </summary>
		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 point = new Vector3(Range(-1.0f, 1.0f), Range(-1.0f, 1.0f), Range(-1.0f, 1.0f));
					if (point.magnitude > 0.001f && point.magnitude <= 1.0f)
					{
						return point.normalized;
					}
				}
			}
		}
	}

	/// <summary>
	/// A straight curve between two keys, held at the end values outside them.
	/// </summary>
	public class AnimationCurve
	{
		// -- Members
		private float m_TimeStart;
		private float m_ValueStart;
		private float m_TimeEnd;
		private float m_ValueEnd;

		// -- Main Functions
		public static AnimationCurve Linear(float a_TimeStart, float a_ValueStart, float a_TimeEnd, float a_ValueEnd)
		{
			return new AnimationCurve { m_TimeStart = a_TimeStart, m_ValueStart = a_ValueStart, m_TimeEnd = a_TimeEnd, m_ValueEnd = a_ValueEnd };
		}

		public float Evaluate(float a_Time)
		{
			return Mathf.Lerp(m_ValueStart, m_ValueEnd, (a_Time - m_TimeStart) / (m_TimeEnd - m_TimeStart));
		}
	}
}
