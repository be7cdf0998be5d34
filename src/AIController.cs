using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unity adds an Entity automatically when this component is attached.
/// </summary>
[RequireComponent(typeof(Entity))]
public class AIController : MonoBehaviour
{
	// -- Members
	private List<Entity> m_Neighbours;
	private Entity m_Target;
	// -- Getters/Setters
	public Entity CurrentTarget { get { return m_Target; } }
	// -- Main Functions
	private void Start()
	{
		m_Neighbours = new List<Entity>();
	}
	private void Update()
	{
		
	}
	// -- Physics Updates
	private void FixedUpdate()
	{
		
	}
	/// <summary>
	/// Colliders may sit on child objects, so the Entity is looked up on the hierarchy root. An
	/// Entity touching with several colliders is still listed once.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		// Get Parent of new Neighbour
		GameObject topMostParent = Helper.GetTopMostParent(other.transform).gameObject;
		Entity pEntity = topMostParent.GetComponent<Entity>();

		// Ignore if not entity
		if (pEntity != null)
		{
			// Ignore if already exists as neighbour
			if (m_Neighbours.Contains(pEntity) == false)
			{
				m_Neighbours.Add(pEntity);
			}
		}
	}
	private void OnTriggerExit(Collider other)
	{
		// Get Parent of neighbour leaving
		GameObject topMostParent = Helper.GetTopMostParent(other.transform).gameObject;
		Entity pEntity = topMostParent.GetComponent<Entity>();

		// Ignore if not entity
		if (pEntity != null)
		{
			// Get rid of them as long as they exist as a neighbour
			if (m_Neighbours.Contains(pEntity) == true)
			{
				m_Neighbours.Remove(pEntity);
			}
		}
	}
}
