/*
 * Checks projectiles, the AI controller's sensing trigger, path following and wandering by
 * stepping the engine with fixed frames and measuring positions, angles, health and destinations.
 * Shot and Target make the bodies most tests use, and Until steps 60-per-second frames until a
 * condition holds. Follow runs a follower along a three-node path and records each change of
 * destination with its time. Untouched entities keep health 50, which the damage checks count down
 * from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PhysicsTests : SceneTest
{
	/// <summary>
	/// A projectile body facing +Z, its radius 10 explosion at full damage within 1.
	/// </summary>
	private static Projectile Shot()
	{
		Projectile projectile = Make<Rigidbody>("Projectile").gameObject.AddComponent<Projectile>();
		projectile.m_ExplosionDamage = 10;
		return projectile;
	}

	private static Entity Target(float a_X, float a_Z)
	{
		Entity target = Make<Entity>("Target", a_X, 0, a_Z);
		target.gameObject.AddComponent<BoxCollider>();
		return target;
	}

	/// <summary>
	/// Steps frames until a_Done, returning the seconds it took.
	/// </summary>
	private static float Until(Func<bool> a_Done)
	{
		int frames = 0;
		// Capped at 600 frames, so a condition that never holds returns 10 seconds.
		for (; frames < 600 && a_Done() == false; ++frames)
		{
			EngineLoop.Step(1 / 60.0f);
		}
		return frames / 60.0f;
	}

	[Fact]
	public void ProjectileHitDamagesOnceThenHidesAndStops()
	{
		Entity target = Target(0, 5);
		Projectile projectile = Shot();
		projectile.gameObject.AddComponent<BoxCollider>();
		projectile.gameObject.AddComponent<Renderer>();
		projectile.gameObject.AddComponent<Light>();
		projectile.m_UseExplosion = true;
		projectile.Initialise(0, Vector3.zero);

		EngineLoop.Run(0.5f);
		// The target 5 ahead is hit within 0.5 seconds and loses 11 of its 50. The projectile then
		// hides, disables its collider and stops, and destroying it later adds no damage.
		Assert.Equal(39, target.Health);
		Assert.False(projectile.GetComponent<Renderer>().enabled || projectile.GetComponent<Light>().enabled || projectile.GetComponent<BoxCollider>().enabled);
		Assert.Equal(0, projectile.GetComponent<Rigidbody>().velocity.magnitude);
		Object.Destroy(projectile.gameObject);
		EngineLoop.Run(0.1f);
		Assert.Equal(39, target.Health);
	}

	[Fact]
	public void ProjectileDestroyedWithoutAHitExplodesWithFalloff()
	{
		Entity near = Target(0, 0.5f), halfway = Target(5.5f, 0), beyond = Target(12, 0);
		Projectile projectile = Shot();
		projectile.m_UseExplosion = true;
		projectile.m_TimeOutParticle = new GameObject("Smoke");

		EngineLoop.Step(0.02f);
		Object.Destroy(projectile.gameObject);
		EngineLoop.Step(0.02f);
		// With no hit, destroying it explodes: the full 10 within 1, half at 5.5 since (10 - 5.5)
		// / (10 - 1) is 0.5, and none beyond 10. One Smoke copy is also made.
		Assert.Equal(new float[] { 40, 45, 50 }, new[] { near.Health, halfway.Health, beyond.Health });
		Assert.Single(Object.FindObjectsOfType<Transform>(), current => current.name == "Smoke(Clone)");
	}

	[Fact]
	public void ProjectileHomesOnAnEntityInsideItsTrigger()
	{
		Projectile projectile = Shot();
		projectile.m_UseVelocityFromStart = false;
		projectile.m_UseVelocityAsMotor = true;
		BoxCollider sense = Make<BoxCollider>("Sense");
		sense.transform.parent = projectile.transform;
		sense.isTrigger = true;
		sense.size = new Vector3(20, 20, 20);
		Entity target = Target(5, 5);
		// The 20 wide trigger takes in the target at (5, 0, 5), 45 degrees to the right of +Z.
		projectile.Initialise(0, Vector3.zero);

		EngineLoop.Run(0.2f);
		float turned = Quaternion.Angle(Quaternion.identity, projectile.transform.rotation);
		// It turns 5 to 12 degrees towards the target in 0.2 seconds; once the target leaves the
		// trigger, it turns at most about 1 degree more.
		Assert.InRange(turned, 5, 12);
		Assert.True(projectile.transform.forward.x > 0);
		target.transform.position = new Vector3(50, 0, 50);
		EngineLoop.Run(0.2f);
		Assert.InRange(Quaternion.Angle(Quaternion.identity, projectile.transform.rotation) - turned, 0, 1.1f);
	}

	[Fact]
	public void ProjectileInheritsSpeedOrVelocity()
	{
		Projectile speed = Shot(), velocity = Shot();
		speed.m_InheritMode = Projectile.eInheritMode.Speed;
		velocity.m_InheritMode = Projectile.eInheritMode.Velocity;
		speed.Initialise(0, new Vector3(3, 4, 0));
		velocity.Initialise(0, new Vector3(3, 4, 0));

		// Base speed is 20 along +Z. Speed mode adds 5, the length of (3, 4, 0), for 25; Velocity
		// mode adds the vector itself.
		Assert.Equal("(0.00, 0.00, 25.00)", speed.GetComponent<Rigidbody>().velocity.ToString());
		Assert.Equal("(3.00, 4.00, 20.00)", velocity.GetComponent<Rigidbody>().velocity.ToString());
	}

	[Fact]
	public void AIControllerListsEntitiesInItsTriggerOnceByTheirRoot()
	{
		AIController controller = Make<AIController>("AI");
		Assert.NotNull(controller.GetComponent<Entity>());
		BoxCollider sense = controller.gameObject.AddComponent<BoxCollider>();
		sense.isTrigger = true;
		sense.size = new Vector3(4, 4, 4);
		Entity visitor = Make<Entity>("Visitor", 10, 0, 0);
		visitor.gameObject.AddComponent<Rigidbody>();
		// Moving the visitor brings both child colliders into the trigger, yet it is listed once
		// by its root. The reflected field is the live private list, so later asserts see it
		// change.
		Make<BoxCollider>("Arm", 10, 0, 0).transform.parent = visitor.transform;
		Make<BoxCollider>("Leg", 10, 1, 0).transform.parent = visitor.transform;
		EngineLoop.Run(0.1f);
		List<Entity> neighbours = (List<Entity>)typeof(AIController).GetField("m_Neighbours", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(controller);

		visitor.transform.position = Vector3.zero;
		EngineLoop.Run(0.1f);
		Assert.Equal(new[] { visitor }, neighbours);
		visitor.transform.position = new Vector3(10, 0, 0);
		EngineLoop.Run(0.1f);
		Assert.Empty(neighbours);
	}

	/// <summary>
	/// A follower 4 to the left of a three-node path with the given idle times, and the nodes it
	/// heads for over a_Seconds with the second it set out for each.
	/// </summary>
	private List<(int, float)> Follow(ePathingMode a_Mode, bool a_StartAtFirst, float a_Seconds, params float[] a_Idle)
	{
		PathingGroup path = Make<PathingGroup>("Path");
		Set(path, "m_PathingMode", a_Mode);
		Vector3[] places = { Vector3.zero, new Vector3(4, 0, 0), new Vector3(0, 0, 4) };
		for (int i = 0; i < places.Length; ++i)
		{
			GameObject node = new GameObject("Node");
			node.transform.position = places[i];
			node.transform.parent = path.transform;
			// Nodes past a_Idle's length get no PathNode.
			if (i < a_Idle.Length)
			{
				node.AddComponent<PathNode>().m_TimeToIdleAtNode = a_Idle[i];
			}
		}
		PathFollower follower = Make<PathFollower>("Follower", -4, 0, 0);
		Set(follower, "m_PathToUse", path);
		// At speed 20, the 4 units between nodes take about 0.2 seconds.
		Set(follower, "m_WalkSpeed", 20.0f);
		Set(follower, "m_StartAtFirstTarget", a_StartAtFirst);
		NavMeshAgent agent = follower.GetComponent<NavMeshAgent>();

		List<(int, float)> heading = new List<(int, float)>();
		for (int frame = 1; frame <= a_Seconds * 60; ++frame)
		{
			EngineLoop.Step(1 / 60.0f);
			// The destination is matched to a node each frame, and only changes are recorded.
			int node = Enumerable.Range(0, 3).First(i => Vector3.Distance(places[i], agent.destination) < 0.01f);
			if (heading.Count == 0 || heading[heading.Count - 1].Item1 != node)
			{
				heading.Add((node, frame / 60.0f));
			}
			if (frame == 1)
			{
				Assert.Equal(a_StartAtFirst ? 0 : 4, Vector3.Distance(places[0], follower.transform.position), 0);
			}
		}
		// Only Single mode removes the follower at the path's end.
		Assert.Equal(a_Mode == ePathingMode.Single, follower == null);
		return heading;
	}

	[Fact]
	public void PathFollowerStopsTurnsBackOrWrapsAtTheEnd()
	{
		// Single stops at the end, Patrolling turns back and Looping wraps; Unload clears the
		// scene between runs.
		Assert.Equal(new[] { 0, 1, 2 }, Follow(ePathingMode.Single, false, 2).Select(node => node.Item1));
		EngineLoop.Unload();
		Assert.Equal(new[] { 0, 1, 2, 1, 0, 1 }, Follow(ePathingMode.Patrolling, false, 2).Select(node => node.Item1).Take(6));
		EngineLoop.Unload();
		Assert.Equal(new[] { 0, 1, 2, 0 }, Follow(ePathingMode.Looping, false, 2).Select(node => node.Item1).Take(4));
	}

	[Fact]
	public void PathFollowerStartsAtTheFirstNodeAndIdlesAtEachForItsTime()
	{
		List<(int, float)> heading = Follow(ePathingMode.Looping, true, 3, 0.5f, 1);
		// Idling 0.5 seconds at node 0 means setting out for node 1 just past 0.5 seconds. Then
		// 0.2 seconds of travel plus 1 of idling put the next change 1.0 to 1.3 seconds later.
		Assert.InRange(heading[1].Item2, 0.5f, 0.6f);
		Assert.InRange(heading[2].Item2 - heading[1].Item2, 1.0f, 1.3f);
	}

	[Fact]
	public void WanderWalksToRandomPointsAndWaitsBetween()
	{
		NavMeshAgent agent = Make<NavMeshAgent>("Wanderer");
		Wander wander = agent.gameObject.AddComponent<Wander>();
		wander.m_MinWanderingDistance = 2;
		wander.m_MaxWanderingDistance = 4;
		wander.m_MinWaitTime = 1;
		wander.m_MaxWaitTime = 2;

		Until(() => agent.hasPath);
		Vector3 target = agent.destination;
		// The first destination lies 2 to 4 from the origin and is reached within about a second;
		// the next comes after the 1 to 2 second wait, with a frame of slack.
		Assert.InRange(target.magnitude, 2, 4);
		Assert.InRange(Until(() => agent.hasPath == false), 0.5f, 1.2f);
		Assert.Equal(0, Vector3.Distance(target, agent.transform.position), 3);
		Assert.InRange(Until(() => Vector3.Distance(target, agent.destination) > 0), 1, 2.1f);
	}
}
