/*
 * Actor subclass with a health value that is checked every frame. Once health reaches zero or
 * below, the object removes itself through the Actor removal path.
 */
using UnityEngine;

public class Entity : Actor
{
	// -- Members
	[Header("Entity -----")]
	public float m_Health = 50.0f;
	private Rigidbody m_RigidBody;
	private eEntityType m_EntityType;
	private bool m_TriggeredDeath;

	// -- Getter/Setters
	public eEntityType EntityType { get { return m_EntityType; } }
	public float Health 
	{
		get { return m_Health; }
		set { m_Health = value; }
	}

	public Rigidbody MyRigidbody { get { return m_RigidBody; } }


	// -- Core Functions
	protected override void OnCreate()
	{
		m_RigidBody = GetComponent<Rigidbody>();
	}

	protected override void OnProcess()
	{
		base.OnProcess();

		// Exactly zero counts as dead, e.g. 50 health minus Damage(50) gives 0 and triggers death.
		if (m_Health <= 0.0f)
		{
			OnDeath();
			return;
		}
	}

	protected virtual void OnDeath()
	{
		// Ignore if destroy triggered already
		if (m_TriggeredDeath)
		{
			return;
		}

		// The flag stops removal from being requested twice if OnDeath is reached again before the
		// object is gone.
		MarkActorForRemoval();
		m_TriggeredDeath = true;
	}

	public void Damage(float a_Amount)
	{
		m_Health -= a_Amount;
	}

	public void Heal(float a_Amount)
	{
		m_Health += a_Amount;
	}
}
