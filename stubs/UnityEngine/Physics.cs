// Stand-in for the Unity engine's physics: axis-aligned box colliders that send trigger and
// collision messages when they begin or stop to overlap, and ray casts against them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider : Component {
		public bool isTrigger;
	}

	/// <summary>
	/// A box around the transform's position plus center; rotation does not turn it.
	/// </summary>
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3 (1f, 1f, 1f);

		internal Vector3 min { get { return transform.position + center - size / 2f; } }
		internal Vector3 max { get { return transform.position + center + size / 2f; } }

		internal bool Contains (Vector3 point) {
			for (int axis = 0; axis < 3; axis++) {
				if (point[axis] < min[axis] || point[axis] > max[axis]) return false;
			}
			return true;
		}
	}

	public class Collision {
		public GameObject gameObject;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		internal static HashSet<Tuple<BoxCollider, BoxCollider>> touching = new HashSet<Tuple<BoxCollider, BoxCollider>> ();

		static List<BoxCollider> Colliders () {
			return Engine.scene.Where (gameObject => gameObject.activeInHierarchy).SelectMany (gameObject => gameObject.components.OfType<BoxCollider> ()).ToList ();
		}

		/// <summary>
		/// Runs after each FixedUpdate: pairs that begin to overlap get OnTriggerEnter when either is a
		/// trigger, else OnCollisionEnter; trigger pairs that part get OnTriggerExit.
		/// </summary>
		internal static void Step () {
			List<BoxCollider> colliders = Colliders ();
			HashSet<Tuple<BoxCollider, BoxCollider>> now = new HashSet<Tuple<BoxCollider, BoxCollider>> ();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					if (Overlap (colliders[i], colliders[j])) now.Add (Tuple.Create (colliders[i], colliders[j]));
				}
			}
			foreach (Tuple<BoxCollider, BoxCollider> pair in now.Where (pair => !touching.Contains (pair)).ToArray ()) {
				if (pair.Item1.isTrigger || pair.Item2.isTrigger) {
					Message (pair.Item1, "OnTriggerEnter", pair.Item2);
					Message (pair.Item2, "OnTriggerEnter", pair.Item1);
				} else {
					Message (pair.Item1, "OnCollisionEnter", new Collision { gameObject = pair.Item2.gameObject });
					Message (pair.Item2, "OnCollisionEnter", new Collision { gameObject = pair.Item1.gameObject });
				}
			}
			foreach (Tuple<BoxCollider, BoxCollider> pair in touching.Where (pair => !now.Contains (pair)).ToArray ()) {
				if ((pair.Item1.isTrigger || pair.Item2.isTrigger) && pair.Item1 && pair.Item2) {
					Message (pair.Item1, "OnTriggerExit", pair.Item2);
					Message (pair.Item2, "OnTriggerExit", pair.Item1);
				}
			}
			touching = now;
		}

		static void Message (Collider receiver, string message, object argument) {
			if (receiver.gameObject.activeInHierarchy) Engine.Send (receiver.gameObject, message, argument);
		}

		static bool Overlap (BoxCollider a, BoxCollider b) {
			for (int axis = 0; axis < 3; axis++) {
				if (a.max[axis] < b.min[axis] || b.max[axis] < a.min[axis]) return false;
			}
			return true;
		}

		/// <summary>
		/// Finds the nearest collider along the ray within maxDistance, passing over any collider that
		/// holds the origin.
		/// </summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit ();
			direction.Normalize ();
			float nearest = maxDistance;
			foreach (BoxCollider box in Colliders ()) {
				if (box.Contains (origin)) continue;
				float enter = 0f, leave = nearest;
				for (int axis = 0; axis < 3 && enter <= leave; axis++) {
					if (Math.Abs (direction[axis]) < 1e-8f) {
						if (origin[axis] < box.min[axis] || origin[axis] > box.max[axis]) enter = float.MaxValue;
						continue;
					}
					float near = (box.min[axis] - origin[axis]) / direction[axis];
					float far = (box.max[axis] - origin[axis]) / direction[axis];
					enter = Math.Max (enter, Math.Min (near, far));
					leave = Math.Min (leave, Math.Max (near, far));
				}
				if (enter <= leave) {
					nearest = enter;
					hitInfo = new RaycastHit { collider = box };
				}
			}
			return hitInfo.collider != null;
		}
	}
}
