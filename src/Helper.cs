using UnityEngine;
using System.Linq;

public static class Helper
{
	/// <summary>
	/// Returns the root of the hierarchy, or the transform itself when it has no parent.
	/// </summary>
	public static Transform GetTopMostParent(Transform a_Child)
	{
		if (a_Child.parent != null)
		{
			return GetTopMostParent(a_Child.parent);
		}

		return a_Child;
	}

	/// <summary>
	/// Checks the transform, then each ancestor, returning the nearest match or null.
	/// </summary>
	public static T GetFirstInstanceOfClass<T>(Transform a_Child) where T : class
	{
		// If child transform exists
		if (a_Child != null)
		{
			T pClass = a_Child.GetComponent<T>();

			// Return if found
			if (pClass != null)
			{
				return pClass;
			}

			return GetFirstInstanceOfClass<T>(a_Child.parent);
		}

		// Return null if child transform is null
		return null;
	}

	public static T GetFirstInstanceOfClassFromParent<T>(Transform a_Child) where T : class
	{
		// Return class from parent
		if (a_Child.parent != null)
		{
			return GetFirstInstanceOfClass<T>(a_Child.parent);
		}

		// Return null
		return null;
	}
}
