/*
 * Launches a rigidbody projectile, can steer it toward an Entity inside its trigger, and damages
 * entities on impact or on destruction without a hit. Initialise must be called after spawning to
 * give it its starting velocity. OnCollisionEnter applies direct and radial damage and hides the
 * projectile. m_HasHit then stops OnDestroy from playing the time-out effect and exploding a
 * second time.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {
	[Header("Speed")]
	public float m_Velocity = 20.0f;
	public bool m_UseVelocityFromStart = true;
	public float m_RotationSpeed = 1.0f;

	[Header("Damage")]
	public float m_InstantDamage = 1.0f;
	public float m_ExplosionDamage = 10.0f;
	public float m_ExplosionRadius = 10.0f;
	public float m_ExplosionFullDamageRadius = 1.0f;

	public GameObject m_CollisionParticle;
	public GameObject m_TimeOutParticle;
	public bool m_UseVelocityAsMotor;
	public eInheritMode m_InheritMode;
	public bool m_UseExplosion;

	public enum eInheritMode {
		None,
		Speed,
		Velocity,
	}

	private Rigidbody m_Rigidbody;
	private bool m_HasHit;
	private Entity m_CurrentlyTracking;

	/////////////////////////////////

	public float InstantDamage {
		get { return m_InstantDamage; }
	}
	
	//////////////////////////////////

	public void Initialise(int a_TeamID, Vector3 a_InheritVelocity) {
		m_Rigidbody = GetComponent<Rigidbody>();
		// Forward speed is m_Velocity when m_UseVelocityFromStart is set, plus the inherited speed
		// in Speed mode: 20 plus an inherited (0,0,5) gives 25 along the projectile's own forward.
		// In Velocity mode the inherited vector is added with its own direction. VelocityChange
		// ignores mass.
		float forwardVelocity = 0.0f;

		if (m_UseVelocityFromStart == true)
			forwardVelocity += m_Velocity;

		if (m_InheritMode == eInheritMode.Speed)
			forwardVelocity += a_InheritVelocity.magnitude;
		if (m_InheritMode == eInheritMode.Velocity)
			m_Rigidbody.AddForce(a_InheritVelocity, ForceMode.VelocityChange);

		m_Rigidbody.AddForce(transform.forward * forwardVelocity, ForceMode.VelocityChange);
	}

	/////////////////////////////////

	private void FixedUpdate() {
		if (m_UseVelocityAsMotor) {
			if (m_CurrentlyTracking != null) {
				// Turns at most m_RotationSpeed degrees per physics step toward the tracked
				// entity. It then pushes along the new forward with a continuous force, so
				// acceleration depends on mass.
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(m_CurrentlyTracking.transform.position - transform.position), m_RotationSpeed);
			}
			m_Rigidbody.AddForce(transform.forward * (m_Velocity * Time.fixedDeltaTime));
		}
	}
	private void OnDestroy() {
		// Only a projectile that never collided gets the time-out effect and explosion here.
		if (!m_HasHit) {
			if (m_TimeOutParticle != null) {
				Instantiate(m_TimeOutParticle, transform.position, transform.rotation);
			}
			if (m_UseExplosion) {
				DoRadialDamage();
			}
		}
	}

	private void OnCollisionEnter(Collision other) {
		Entity firstInstance = Helper.GetFirstInstanceOfClass<Entity>(other.transform);

		if (firstInstance != null) {
			firstInstance.Damage(m_InstantDamage);
		}
		if (m_UseExplosion) {
			DoRadialDamage();
		}
		if (m_CollisionParticle != null) {
			Instantiate(m_CollisionParticle, transform.position, transform.rotation);
		}
		// The projectile is hidden, stopped and its box collider turned off rather than destroyed,
		// which ends further hits through that collider.
		Light light = GetComponent<Light>();
		if (light != null) {
			light.enabled = false;
		}
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in renderers) {
			renderer.enabled = false;
		}
		Rigidbody rg = GetComponent<Rigidbody>();
		if (rg != null) {
			rg.velocity = Vector3.zero;
		}
		BoxCollider col = GetComponent<BoxCollider>();
		if (col != null) {
			col.enabled = false;
		}
		m_HasHit = true;
	}

	private void OnTriggerEnter(Collider other) {
		Entity firstInstance = Helper.GetFirstInstanceOfClass<Entity>(other.transform);

		if (firstInstance != null) {
			m_CurrentlyTracking = firstInstance;
		}
	}

	private void OnTriggerExit(Collider other) {
		Entity firstInstance = Helper.GetFirstInstanceOfClass<Entity>(other.transform);

		// Only the tracked entity leaving clears the target; other entities leaving the trigger do
		// not.
		if (firstInstance != null && firstInstance == m_CurrentlyTracking) {
			m_CurrentlyTracking = null;
		}
	}

	//////////////////////////////////

	private void DoRadialDamage() {
		Collider[] hit = Physics.OverlapSphere(transform.position, m_ExplosionRadius);

		foreach (Collider col in hit) {
			Entity entity = Helper.GetFirstInstanceOfClass<Entity>(col.transform);

			if (entity != null) {
				// Damage falls linearly from full inside m_ExplosionFullDamageRadius to zero at
				// m_ExplosionRadius, measured to each entity's transform. With radius 10, full
				// radius 1 and damage 10, an entity 5.5 away gets percent (5.5-1)/9 = 0.5 and
				// takes 5. Equal radii give every entity found full damage.
				float distance = (transform.position - entity.transform.position).magnitude;
				distance = Mathf.Clamp(distance, m_ExplosionFullDamageRadius, m_ExplosionRadius);

				float falloffRange = m_ExplosionRadius - m_ExplosionFullDamageRadius;
				float percent = falloffRange > 0.0f ? (distance - m_ExplosionFullDamageRadius) / falloffRange : 0.0f;
				entity.Damage(m_ExplosionDamage * (1.0f - percent));
			}
		}
	}
}
