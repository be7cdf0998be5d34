/*
 * Checks single components and helpers by stepping the engine: entity health and removal,
 * behaviour-tree composites and decorators, flashing, bobbing, turning, moving, target creation
 * and alignment, runtime destruction, random audio and upward lookups. Leaf and Counted record how
 * often they run or shut down. Positions and angles are compared within a tolerance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests : SceneTest
{
	/// <summary>
	/// Returns a fixed result and counts its runs, showing which children a composite reached.
	/// </summary>
	private class Leaf : Behaviour
	{
		public bool m_Result;
		public int m_Runs;

		public Leaf(bool a_Result)
		{
			m_Result = a_Result;
		}

		public override bool Execute(AIController a_Controller)
		{
			m_Runs++;
			return m_Result;
		}
	}

	private class Counted : Entity
	{
		public int m_Shutdowns;

		protected override void OnShutdown()
		{
			m_Shutdowns++;
		}
	}

	[Fact]
	public void EntityIsRemovedOnceAtTheEndOfTheFrameItsHealthRunsOut()
	{
		Counted entity = Make<Counted>("Entity");
		EngineLoop.Step(0.1f);
		// Health starts at 50, as the untouched targets in PhysicsTests show. The 50 damage
		// reaches 0, but the 10 healed in the same frame leaves 10 when the frame ends, so the
		// entity stays.
		entity.Damage(50);
		entity.Heal(10);
		EngineLoop.Step(0.1f);
		Assert.Equal(10, entity.Health);

		// 15 more damage takes it from 10 to below zero, and the next frame removes it.
		entity.Damage(15);
		EngineLoop.Step(0.1f);
		// The comparison uses the engine's destroyed-object equality, while the C# object still
		// holds its counter, showing OnShutdown ran exactly once.
		Assert.True(entity == null);
		Assert.Empty(Object.FindObjectsOfType<Entity>());
		Assert.Equal(1, entity.m_Shutdowns);
	}

	[Fact]
	public void CompositesStopAtTheChildThatDecides()
	{
		Leaf fail = new Leaf(false), pass = new Leaf(true), after = new Leaf(true);
		Selector selector = new Selector();
		selector.AddChild(fail);
		selector.AddChild(pass);
		selector.AddChild(after);
		Sequence sequence = new Sequence();
		sequence.AddChild(pass);
		sequence.AddChild(fail);
		sequence.AddChild(after);

		// The same Leafs serve both composites. The selector runs fail, then pass, and stops; the
		// sequence runs pass, then stops at fail. So after never runs and pass totals 2, and with
		// no children a selector fails while a sequence succeeds.
		Assert.True(selector.Execute(null));
		Assert.False(sequence.Execute(null));
		Assert.Equal(0, after.m_Runs);
		Assert.Equal(2, pass.m_Runs);
		Assert.False(new Selector().Execute(null));
		Assert.True(new Sequence().Execute(null));
	}

	[Fact]
	public void InverterFlipsItsChildAndSucceederAlwaysSucceeds()
	{
		Inverter inverter = new Inverter();
		Succeeder succeeder = new Succeeder();
		Assert.False(inverter.Execute(null));
		Assert.True(succeeder.Execute(null));

		Leaf fail = new Leaf(false);
		inverter.SetChild(fail);
		succeeder.SetChild(fail);
		// Without a child the inverter gave false; with the failing leaf both decorators give
		// true, running it once each for its 2 runs.
		Assert.True(inverter.Execute(null));
		Assert.True(succeeder.Execute(null));
		Assert.Equal(2, fail.m_Runs);
	}

	[Fact]
	public void FlasherHidesAndShowsItsObjectsStepByStepAfterTheDelay()
	{
		GameObject flashed = new GameObject("Flashed");
		Flasher flasher = Make<Flasher>("Flasher");
		flasher.m_Objects = new List<GameObject> { flashed };
		flasher.m_StartDelay = 1;
		flasher.m_FlashPattern = new[] { new Flasher.sFlash { Active = 0.5f, Inactive = 0.5f }, new Flasher.sFlash { Active = 1, Inactive = 1 } };

		// Samples whether the object is shown at 0.9, 1.2, 1.7, 2.2, 3.2, 3.7 and 4.2 seconds in
		// all; the first sample falls inside the 1 second start delay.
		bool[] shown = new[] { 0.9f, 0.3f, 0.5f, 0.5f, 1.0f, 0.5f, 0.5f }.Select(seconds => { EngineLoop.Run(seconds); return flashed.activeSelf; }).ToArray();
		Assert.Equal(new[] { true, false, true, true, false, true, false }, shown);
	}

	[Fact]
	public void FlashingSelfTogglesOnlyItsOwnRenderer()
	{
		GameObject listed = new GameObject("Listed");
		Flasher flasher = Make<Flasher>("Flasher");
		Renderer renderer = flasher.gameObject.AddComponent<Renderer>();
		flasher.m_FlashSelf = true;
		flasher.m_Objects = new List<GameObject> { listed };
		flasher.m_FlashPattern = new[] { new Flasher.sFlash { Active = 1, Inactive = 1 } };

		// With m_FlashSelf set, only the flasher's own Renderer goes off, coming back on by 1.5
		// seconds, while the listed object stays active.
		EngineLoop.Run(0.5f);
		Assert.False(renderer.enabled);
		Assert.True(listed.activeSelf);
		EngineLoop.Run(1);
		Assert.True(renderer.enabled);
	}

	[Fact]
	public void BobberSwingsAlongItsAxisAroundTheStart()
	{
		Helper_Bobber bobber = Make<Helper_Bobber>("Bobber", 0, 2, 0);
		bobber.m_HalfDistance = 1;

		// Starting at y 2 with half distance 1, the bobber is at the top, 3, after 1.25 seconds,
		// and at the bottom, 1, after 3.75 seconds in all.
		EngineLoop.Run(1.25f);
		Assert.Equal(3, bobber.transform.position.y, 1);
		EngineLoop.Run(2.5f);
		Assert.Equal(1, bobber.transform.position.y, 1);
	}

	[Fact]
	public void RotatorTurnsAQuarterInThreeSecondsAtThirty()
	{
		Helper_Rotator rotator = Make<Helper_Rotator>("Rotator");

		// 3 seconds at 30 degrees a second make 90, and a forward x of 1 shows the turn is about Y
		// towards +X.
		EngineLoop.Run(3);
		Assert.InRange(Quaternion.Angle(Quaternion.identity, rotator.transform.rotation), 89, 91);
		Assert.Equal(1, rotator.transform.forward.x, 2);
	}

	[Fact]
	public void RotationStayUndoesTurning()
	{
		Helper_Rotator rotator = Make<Helper_Rotator>("Turned");
		rotator.transform.rotation = Quaternion.Euler(0, 45, 0);
		rotator.gameObject.AddComponent<Helper_RotationStay>();

		// Helper_RotationStay holds the 45 degrees set before, within 1 degree, although the
		// rotator turns.
		EngineLoop.Run(1);
		Assert.Equal(0, Quaternion.Angle(Quaternion.Euler(0, 45, 0), rotator.transform.rotation), 1);
	}

	[Fact]
	public void TranslatorReachesItsEndPoseInItsTimeThenCallsItsActionOnceAndGoes()
	{
		Helper_Translator translator = Make<Helper_Translator>("Moved");
		int calls = 0;
		translator.m_EndLocation = new Vector3(10, 0, 0);
		translator.m_StartRotation = Quaternion.identity;
		translator.m_EndRotation = Quaternion.Euler(0, 90, 0);
		translator.m_UseRotation = true;
		translator.m_TransitionTime = 1;
		translator.m_PosTransition = translator.m_RotTransition = AnimationCurve.Linear(0, 0, 1, 1);
		translator.m_DeleteScriptWhenFinished = true;
		translator.SetCompletionFunction(() => calls++);

		// A linear curve over 1 second from x 0 to 10 gives x 5 at half time, with no call yet. By
		// 1.1 seconds the end pose is reached, the action ran once and the component is gone.
		EngineLoop.Run(0.5f);
		Assert.Equal(5, translator.transform.position.x, 0);
		Assert.Equal(0, calls);
		EngineLoop.Run(0.6f);
		Assert.Equal(10, translator.transform.position.x, 3);
		Assert.Equal(90, Quaternion.Angle(Quaternion.identity, translator.transform.rotation), 1);
		Assert.Equal(1, calls);
		Assert.True(translator == null);
	}

	[Fact]
	public void TargetCreatorSpawnsOneHiddenCubeAtItsPose()
	{
		Helper_TargetCreator creator = Make<Helper_TargetCreator>("Creator", 1, 2, 3);
		creator.m_CreateTarget = true;

		// One frame makes exactly one Renderer: a hidden, box-collided object named Target at the
		// creator's position. m_CreateTarget is cleared afterwards.
		EngineLoop.Run(0.1f);
		Renderer target = Object.FindObjectsOfType<Renderer>().Single();
		Assert.Equal("Target", target.name);
		Assert.False(target.enabled);
		Assert.NotNull(target.GetComponent<BoxCollider>());
		Assert.Equal(0, Vector3.Distance(new Vector3(1, 2, 3), target.transform.position), 3);
		Assert.False(creator.m_CreateTarget);
	}

	[Fact]
	public void TargetUpdaterAndObjectAlignerKeepTheirObjectsInPlace()
	{
		Helper_TargetUpdater updater = Make<Helper_TargetUpdater>("Updater", 4, 5, 6);
		updater.transform.rotation = Quaternion.Euler(0, 30, 0);
		updater.m_Target = new GameObject("Target");
		ObjectAligner aligner = Make<ObjectAligner>("Aligner");
		aligner.m_ObjectToAlign = updater.gameObject;
		aligner.m_Offset = new Vector3(0, 2, 0);

		// The move falls between two frames, so the checks show both helpers follow the updater's
		// current pose, not its first one.
		EngineLoop.Step(0.1f);
		updater.transform.position = new Vector3(1, 1, 1);
		EngineLoop.Step(0.1f);
		Assert.Equal(0, Vector3.Distance(new Vector3(1, 1, 1), updater.m_Target.transform.position), 3);
		Assert.Equal(0, Quaternion.Angle(updater.transform.rotation, updater.m_Target.transform.rotation), 1);
		// The aligner takes the updater's position plus the unrotated offset, giving (1, 3, 1),
		// but not its 30 degree turn.
		Assert.Equal(0, Vector3.Distance(new Vector3(1, 3, 1), aligner.transform.position), 3);
		Assert.Equal(0, Quaternion.Angle(Quaternion.identity, aligner.transform.rotation), 1);
	}

	[Fact]
	public void RuntimeDestroyerRemovesActiveMarkedObjectsThenItself()
	{
		DestroyMeAtRuntime active = Make<DestroyMeAtRuntime>("Active");
		DestroyMeAtRuntime inactive = Make<DestroyMeAtRuntime>("Inactive");
		inactive.gameObject.SetActive(false);
		RuntimeDestroyer destroyer = Make<RuntimeDestroyer>("Destroyer");

		// One frame removes active objects carrying DestroyMeAtRuntime and leaves the inactive
		// one; it removes the destroyer component but not its object.
		EngineLoop.Step(0.1f);
		Assert.True(active.gameObject == null);
		Assert.False(inactive.gameObject == null);
		Assert.True(destroyer == null);
		Assert.False(destroyer.gameObject == null);
	}

	[Fact]
	public void AudioRandomiserPlaysOneClipOfItsList()
	{
		Helper_AudioRandomiser randomiser = Make<Helper_AudioRandomiser>("Audio");
		randomiser.m_ClipsToRandomize = new List<AudioClip> { new AudioClip("Bang"), new AudioClip("Pop") };

		EngineLoop.Run(0.5f);
		// Exactly one clip was played, and it came from the list.
		Assert.Contains(randomiser.GetComponent<AudioSource>().PlayedClips.Single(), randomiser.m_ClipsToRandomize);
	}

	[Fact]
	public void HelperFindsTheRootAndTheNearestComponentUpwards()
	{
		Entity root = Make<Entity>("Root");
		Entity child = Make<Entity>("Child");
		Transform grandChild = new GameObject("GrandChild").transform;
		child.transform.parent = root.transform;
		grandChild.parent = child.transform;

		// A root is its own top parent. GetFirstInstanceOfClass starts at the given transform and
		// looks upwards, matching derived types such as Entity for Actor. The FromParent form
		// starts one level up, so a root gets null, as does a type found nowhere above.
		Assert.Same(root.transform, Helper.GetTopMostParent(grandChild));
		Assert.Same(root.transform, Helper.GetTopMostParent(root.transform));
		Assert.Same(child, Helper.GetFirstInstanceOfClass<Entity>(grandChild));
		Assert.Same(child, Helper.GetFirstInstanceOfClass<Actor>(child.transform));
		Assert.Same(root, Helper.GetFirstInstanceOfClassFromParent<Entity>(child.transform));
		Assert.Null(Helper.GetFirstInstanceOfClassFromParent<Entity>(root.transform));
		Assert.Null(Helper.GetFirstInstanceOfClass<Light>(grandChild));
	}
}
