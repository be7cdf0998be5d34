// Stand-in for the Unity engine, written from what src/, the example and the tests call: bodies,
// box colliders and their messages, and navigation agents on a world that is all walkable.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force,
		Impulse,
		VelocityChange,
	}

	/// <summary>
	/// A body of mass 1 with no gravity: each fixed step it moves its object by its velocity.
	/// </summary>
	public class Rigidbody : Component
	{
		// -- Members
		private const float c_Mass = 1.0f;
		private Vector3 m_AngularVelocity;

		public Vector3 velocity { get; set; }

		// -- Main Functions
		public void AddForce(Vector3 a_Force, ForceMode a_Mode = ForceMode.Force)
		{
			velocity = velocity + Change(a_Force, a_Mode);
		}

		/// <summary>
		/// Kept as an angular velocity only; the body does not turn.
		/// </summary>
		public void AddTorque(Vector3 a_Torque, ForceMode a_Mode)
		{
			m_AngularVelocity = m_AngularVelocity + Change(a_Torque, a_Mode);
		}

		private static Vector3 Change(Vector3 a_Amount, ForceMode a_Mode)
		{
			switch (a_Mode)
			{
			case ForceMode.Force:
				return a_Amount * (Time.fixedDeltaTime / c_Mass);
			case ForceMode.Impulse:
				return a_Amount * (1.0f / c_Mass);
			default:
				return a_Amount;
			}
		}
	}

	public class Collider : Behaviour
	{
		public bool isTrigger { get; set; }

		/// <summary>
		/// The Rigidbody on this object or its nearest parent that has one.
		/// </summary>
		internal Rigidbody Body
		{
			get { return FindBody(transform); }
		}

		private static Rigidbody FindBody(Transform a_Transform)
		{
			return a_Transform == null ? null : (a_Transform.GetComponent<Rigidbody>() ?? FindBody(a_Transform.parent));
		}
	}

	/// <summary>
	/// An axis-aligned box of the given size around its object's position.
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = new Vector3(1.0f, 1.0f, 1.0f);

		/// <summary>
		/// How far a_Point lies outside the box on each axis.
		/// </summary>
		internal Vector3 Gap(Vector3 a_Point, Vector3 a_Margin)
		{
			Vector3 offset = a_Point - transform.position;
			return new Vector3(Math.Max(Math.Abs(offset.x) - (size.x * 0.5f + a_Margin.x), 0.0f),
				Math.Max(Math.Abs(offset.y) - (size.y * 0.5f + a_Margin.y), 0.0f),
				Math.Max(Math.Abs(offset.z) - (size.z * 0.5f + a_Margin.z), 0.0f));
		}
	}

	public class Collision
	{
		private readonly Transform m_Transform;

		internal Collision(Transform a_Transform)
		{
			m_Transform = a_Transform;
		}

		/// <summary>
		/// The other collider's transform.
		/// </summary>
		public Transform transform { get { return m_Transform; } }
	}

	public static class Physics
	{
		// -- Members
		internal static HashSet<(BoxCollider, BoxCollider)> m_Contacts = new HashSet<(BoxCollider, BoxCollider)>();

		// -- Main Functions
		/// <summary>
		/// The enabled colliders on active objects whose box comes within a_Radius of a_Point.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 a_Point, float a_Radius)
		{
			return EngineLoop.Live<BoxCollider>().Where(current => current.Gap(a_Point, Vector3.zero).magnitude <= a_Radius).ToArray<Collider>();
		}

		/// <summary>
		/// One fixed step: bodies move, then each pair of colliders of two different bodies (one may
		/// have none) that begins to overlap gets OnTriggerEnter when either is a trigger, else
		/// OnCollisionEnter; a trigger pair that stops overlapping gets OnTriggerExit.
		/// </summary>
		internal static void Step()
		{
			foreach (Rigidbody body in EngineLoop.Live<Rigidbody>())
			{
				body.transform.position = body.transform.position + body.velocity * Time.fixedDeltaTime;
			}

			List<BoxCollider> colliders = EngineLoop.Live<BoxCollider>();
			List<Rigidbody> bodies = colliders.Select(current => current.Body).ToList();
			HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < colliders.Count; ++i)
			{
				for (int j = i + 1; j < colliders.Count; ++j)
				{
					BoxCollider first = colliders[i];
					BoxCollider second = colliders[j];
					Rigidbody firstBody = bodies[i];
					Rigidbody secondBody = bodies[j];
					if ((firstBody == null && secondBody == null) || firstBody == secondBody || first.Gap(second.transform.position, second.size * 0.5f).magnitude > 0.0f)
					{
						continue;
					}

					contacts.Add((first, second));
					if (m_Contacts.Contains((first, second)))
					{
						continue;
					}
					if (first.isTrigger || second.isTrigger)
					{
						Tell(first, "OnTriggerEnter", second);
						Tell(second, "OnTriggerEnter", first);
					}
					else
					{
						Tell(first, "OnCollisionEnter", new Collision(second.transform));
						Tell(second, "OnCollisionEnter", new Collision(first.transform));
					}
				}
			}

			foreach ((BoxCollider first, BoxCollider second) in m_Contacts.Where(pair => contacts.Contains(pair) == false))
			{
				if ((first.isTrigger || second.isTrigger) && first != null && second != null)
				{
					Tell(first, "OnTriggerExit", second);
					Tell(second, "OnTriggerExit", first);
				}
			}
			m_Contacts = contacts;
		}

		/// <summary>
		/// The scripts on the collider's object get the message, and those on its body's object.
		/// </summary>
		private static void Tell(Collider a_Collider, string a_Message, object a_Argument)
		{
			a_Collider.gameObject.SendMessage(a_Message, a_Argument);

			Rigidbody body = a_Collider.Body;
			if (body != null && body.gameObject != a_Collider.gameObject)
			{
				body.gameObject.SendMessage(a_Message, a_Argument);
			}
		}
	}

	/// <summary>
	/// Walks its object straight to the destination at its speed, each frame.
	/// </summary>
	public class NavMeshAgent : Behaviour
	{
		// -- Members
		private Vector3 m_Destination;
		private bool m_HasPath;

		public float speed { get; set; } = 3.5f;
		public bool updateRotation { get; set; } = true;
		public bool hasPath { get { return m_HasPath; } }
		public Vector3 destination { get { return m_Destination; } }

		// -- Main Functions
		public bool SetDestination(Vector3 a_Target)
		{
			m_Destination = a_Target;
			m_HasPath = true;
			return true;
		}

		/// <summary>
		/// Faces the way it walks unless updateRotation is off; the path ends on arrival.
		/// </summary>
		internal void Walk(float a_DeltaTime)
		{
			if (m_HasPath == false)
			{
				return;
			}

			Vector3 toGo = m_Destination - transform.position;
			if (toGo.magnitude <= speed * a_DeltaTime)
			{
				transform.position = m_Destination;
				m_HasPath = false;
				return;
			}

			transform.position = transform.position + toGo.normalized * (speed * a_DeltaTime);
			if (updateRotation)
			{
				transform.rotation = Quaternion.LookRotation(toGo);
			}
		}
	}

	public struct NavMeshHit { }

	/// <summary>
	/// The world is all walkable, so every point is on the nav mesh.
	/// </summary>
	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 a_Position, out NavMeshHit a_Hit, float a_MaxDistance, int a_AreaMask)
		{
			a_Hit = new NavMeshHit();
			return true;
		}
	}
}
