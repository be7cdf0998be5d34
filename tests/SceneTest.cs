using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts and ends on an empty scene, and builds its objects through Make.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected SceneTest()
	{
		EngineLoop.Unload();
	}

	public void Dispose()
	{
		EngineLoop.Unload();
	}

	/// <summary>
	/// A new object named a_Name at (a_X, a_Y, a_Z) carrying T.
	/// </summary>
	protected static T Make<T>(string a_Name, float a_X = 0, float a_Y = 0, float a_Z = 0) where T : Component
	{
		GameObject made = new GameObject(a_Name);
		made.transform.position = new Vector3(a_X, a_Y, a_Z);
		return made.AddComponent<T>();
	}

	/// <summary>
	/// Sets a field as the scene file would, private ones included.
	/// </summary>
	protected static void Set(object a_Target, string a_Field, object a_Value)
	{
		a_Target.GetType().GetField(a_Field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(a_Target, a_Value);
	}
}
