using UnityEngine;

public class RuntimeDestroyer : MonoBehaviour
{
	// -- Main Functions
	private void Start()
	{
		// Get Objects
		DestroyMeAtRuntime[] pObjs = FindObjectsOfType<DestroyMeAtRuntime>();

		// Destroy objects
		foreach(DestroyMeAtRuntime current in pObjs)
		{
			// FindObjectsOfType returns only active objects, so inactive marked objects are kept.
			Destroy(current.gameObject);
		}

		// Destroy self
		Destroy(this);
	}
}
