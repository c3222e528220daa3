// Stand-in for the Unity engine: positions, rotations and the transform hierarchy. Positions are
// world positions, so a parent's move does not carry its children.
using System;
using System.Collections;
using System.Collections.Generic;
using Numerics = System.Numerics;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		public Vector3 position;
		/// <summary>
		/// Rotation is a world rotation too, so turning a parent neither turns nor moves its
		/// children, unlike Unity, where children follow both.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;
		internal Transform parent;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public void SetParent (Transform newParent) {
			if (parent != null) parent.children.Remove (this);
			parent = newParent;
			if (newParent != null) newParent.children.Add (this);
		}

		public Transform GetChild (int index) {
			return children[index];
		}

		public IEnumerator GetEnumerator () {
			return children.ToArray ().GetEnumerator ();
		}

		/// <summary>
		/// Moves along the transform's own axes.
		/// </summary>
		public void Translate (Vector3 translation) {
			position += rotation * translation;
		}

		public void Translate (float x, float y, float z) {
			Translate (new Vector3 (x, y, z));
		}

		public void Rotate (float xAngle, float yAngle, float zAngle) {
			rotation = rotation * Quaternion.Euler (xAngle, yAngle, zAngle);
		}

		public void LookAt (Transform target) {
			rotation = Quaternion.LookRotation (target.position - position);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3 (0f, 0f, 1f); } }
		public static Vector3 up { get { return new Vector3 (0f, 1f, 0f); } }

		public float this[int index] {
			// Any index other than 0 or 1 gives z here, unlike Unity, which throws for an index
			// outside 0 to 2.
			get { return index == 0 ? x : index == 1 ? y : z; }
		}

		public float magnitude {
			get { return (float)Math.Sqrt (x * x + y * y + z * z); }
		}

		public Vector3 normalized {
			get {
				float length = magnitude;
				return length > 1e-5f ? this / length : zero;
			}
		}

		public void Normalize () {
			this = normalized;
		}

		public static float Distance (Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static float Dot (Vector3 a, Vector3 b) {
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		/// <summary>
		/// Vectors closer than 1e-5 count as equal.
		/// </summary>
		public static bool operator == (Vector3 a, Vector3 b) { return Dot (a - b, a - b) < 1e-10f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals (object other) { return other is Vector3 && this == (Vector3)other; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () ^ z.GetHashCode (); }

		internal Numerics.Vector3 ToNumerics () { return new Numerics.Vector3 (x, y, z); }
	}

	public struct Quaternion {
		internal Numerics.Quaternion value;

		Quaternion (Numerics.Quaternion value) {
			this.value = value;
		}

		public static Quaternion identity { get { return new Quaternion (Numerics.Quaternion.Identity); } }

		/// <summary>
		/// Rotates about z, then x, then y, by angles in degrees.
		/// </summary>
		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion (Axis (Numerics.Vector3.UnitY, y) * Axis (Numerics.Vector3.UnitX, x) * Axis (Numerics.Vector3.UnitZ, z));
		}

		static Numerics.Quaternion Axis (Numerics.Vector3 axis, float degrees) {
			return Numerics.Quaternion.CreateFromAxisAngle (axis, degrees * Mathf.Deg2Rad);
		}

		/// <summary>
		/// The rotation whose forward is the direction, level with up; identity for a zero vector.
		/// </summary>
		public static Quaternion LookRotation (Vector3 forward) {
			if (forward.magnitude < 1e-6f) return identity;
			float yaw = (float)Math.Atan2 (forward.x, forward.z);
			float pitch = (float)Math.Atan2 (-forward.y, Math.Sqrt (forward.x * forward.x + forward.z * forward.z));
			return Euler (pitch * Mathf.Rad2Deg, yaw * Mathf.Rad2Deg, 0f);
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			return new Quaternion (Numerics.Quaternion.Slerp (a.value, b.value, Mathf.Clamp01 (t)));
		}

		public Vector3 eulerAngles {
			get {
				Vector3 forward = this * Vector3.forward;
				float pitch = (float)Math.Asin (Math.Clamp (-forward.y, -1f, 1f)) * Mathf.Rad2Deg;
				float yaw = (float)Math.Atan2 (forward.x, forward.z) * Mathf.Rad2Deg;
				Numerics.Quaternion roll = Numerics.Quaternion.Inverse (Euler (pitch, yaw, 0f).value) * value;
				float z = 2f * (float)Math.Atan2 (roll.Z, roll.W) * Mathf.Rad2Deg;
				return new Vector3 (Degrees (pitch), Degrees (yaw), Degrees (z));
			}
		}

		static float Degrees (float angle) {
			return (angle % 360f + 360f) % 360f;
		}

		public static Vector3 operator * (Quaternion rotation, Vector3 point) {
			Numerics.Vector3 turned = Numerics.Vector3.Transform (point.ToNumerics (), rotation.value);
			return new Vector3 (turned.X, turned.Y, turned.Z);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (a.value * b.value);
		}
	}

	public static class Mathf {
		public const float Deg2Rad = (float)(Math.PI / 180.0);
		public const float Rad2Deg = (float)(180.0 / Math.PI);

		public static float Clamp01 (float value) {
			return value < 0f ? 0f : value > 1f ? 1f : value;
		}

		/// <summary>
		/// t is clamped to 0..1.
		/// </summary>
		public static float Lerp (float a, float b, float t) {
			return a + (b - a) * Clamp01 (t);
		}
	}
}
