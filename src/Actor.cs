/*
 * Gives subclasses lifecycle hooks by forwarding each of Unity's Awake, Update, FixedUpdate and
 * LateUpdate calls to a matching virtual method. OnShutdown runs only when the object was
 * destroyed through MarkActorForRemoval.
 */
using UnityEngine;

public class Actor : MonoBehaviour
{
	// -- Members
	private int m_ActorID = -1;
	private bool m_IsRemovable;

	// -- Main Functions
	private void Awake()
	{
		OnCreate();
	}
	
	private void Update()
	{
		OnProcess();
	}
	
	private void FixedUpdate()
	{
		OnFixedProcess();
	}
	
	private void LateUpdate()
	{
		OnLateProcess();
	}
	
	private void OnDestroy()
	{
		if (m_IsRemovable)
		{
			OnShutdown();
		}
	}

	// -- Actor Functions
	protected virtual void OnCreate() { }
	protected virtual void OnShutdown() { }

	protected virtual void OnProcess() { }
	protected virtual void OnFixedProcess() { }
	protected virtual void OnLateProcess() { }

	protected virtual void OnPaused() { }
	protected virtual void OnResume() { }
	

	// -- Core Actor Functions
	public void SetActorID(int a_ID)
	{
		// -1 means "unassigned", so only the first ID given sticks and later calls are ignored.
		if(m_ActorID == -1)
		{
			m_ActorID = a_ID;
		}
	}
	
	protected void MarkActorForRemoval()
	{
		m_IsRemovable = true;

		Destroy(this.gameObject);
	}
}
