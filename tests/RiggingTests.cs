// The helpers that place objects relative to others: PositionCopyBehaviour, StayInMiddle,
// Exp_MiddleFollow, StreachBetween, Orbit and LookToParentAnimation.
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RiggingTests : HostTest
	{
		/// <summary>
		/// Compares by distance with a tolerance of 1e-3, because positions that pass through
		/// transform math rarely match exactly; the message prints both vectors to three decimals.
		/// </summary>
		internal static void Near(Vector3 expected, Vector3 actual)
		{
			Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected.ToString("F3") + " but was " + actual.ToString("F3"));
		}

		[Fact]
		public void PositionCopyFollowsOnlyTheChosenAxes()
		{
			// Declared outside the scene builder so the assertions can reach the objects the
			// builder creates.
			PositionCopyBehaviour copyXZ = null, copyAll = null;
			GameObject target = null;
			LoadTestScene(() =>
			{
				target = new GameObject("Target");
				copyXZ = new GameObject("CopyXZ").AddComponent<PositionCopyBehaviour>();
				// Starting at (9, 9, 9) keeps the uncopied Y visible: the XZ copier takes X and Z
				// from the target, giving (1, 9, 3).
				copyXZ.transform.position = new Vector3(9, 9, 9);
				copyXZ.target = target;
				copyXZ.orientation = PositionCopyBehaviour.axisType.XZ;
				copyAll = new GameObject("CopyAll").AddComponent<PositionCopyBehaviour>();
				// No orientation is set here, and the test expects this default to copy all three
				// axes.
				copyAll.target = target;
			});
			target.transform.position = new Vector3(1, 2, 3);
			// One frame lets the components update after the target has moved.
			Host.Frames(1);
			Near(new Vector3(1, 9, 3), copyXZ.transform.position);
			Near(new Vector3(1, 2, 3), copyAll.transform.position);
		}

		[Fact]
		public void MiddleObjectsStayBetweenTheirTwoEnds()
		{
			GameObject a = null, b = null;
			StayInMiddle middle = null;
			Exp_MiddleFollow follow = null;
			LoadTestScene(() =>
			{
				a = new GameObject("A");
				b = new GameObject("B");
				middle = new GameObject("Middle").AddComponent<StayInMiddle>();
				middle.t1 = a.transform;
				middle.t2 = b.transform;
				follow = new GameObject("Follow").AddComponent<Exp_MiddleFollow>();
				follow.transformA = a.transform;
				follow.transformB = b.transform;
			});
			a.transform.position = new Vector3(0, 2, 4);
			b.transform.position = new Vector3(2, 4, 8);
			Host.Frames(1);
			// Midpoint of the ends: ((0+2)/2, (2+4)/2, (4+8)/2) = (1, 3, 6). Both components are
			// expected to give the same point.
			Near(new Vector3(1, 3, 6), middle.transform.position);
			Near(new Vector3(1, 3, 6), follow.transform.position);
		}

		[Fact]
		public void AStretchSpansItsEndsScaledByTheirGapInXY()
		{
			GameObject start = null, end = null;
			StreachBetween stretch = null;
			LoadTestScene(() =>
			{
				start = new GameObject("Start");
				end = new GameObject("End");
				// Start stays at the origin, so the expected centre is half of the end point.
				end.transform.position = new Vector3(3, 4, 7);
				stretch = new GameObject("Stretch").AddComponent<StreachBetween>();
				stretch.startPoint = start.transform;
				stretch.endPoint = end.transform;
			});
			Host.Frames(1);
			// Centre (1.5, 2, 3.5) is half of (3, 4, 7). The scale of 5 is the XY gap, sqrt(3² +
			// 4²), with Z left out. Forward points from start to end.
			Near(new Vector3(1.5f, 2, 3.5f), stretch.transform.position);
			Near(Vector3.one * 5f, stretch.transform.localScale);
			Near(new Vector3(3, 4, 7).normalized, stretch.transform.forward);

			// Without both ends it removes itself.
			StreachBetween lone = new GameObject("Lone").AddComponent<StreachBetween>();
			Host.Frames(1);
			Assert.Null(lone.gameObject.GetComponent<StreachBetween>());
		}

		[Fact]
		public void TheOrbiterCirclesAfterASecondLeavingPoints()
		{
			Orbit orbit = null;
			LoadTestScene(() =>
			{
				GameObject point = EngineHost.MakePrefab(() => new GameObject("Point"));
				orbit = new GameObject("Planet").AddComponent<Orbit>();
				// With a distance of 2, the orbiter is expected to start at (0, 0, 2), two units
				// along forward from the planet at the origin.
				orbit.orbitDistance = 2f;
				orbit.pointEffect = point;
			});
			Host.Frames(2);
			Transform orbiter = orbit.transform.Find("Orbiter");
			Near(new Vector3(0, 0, 2), orbiter.position);
			Host.Frames(45);
			// No trace point is a child yet, because points only start after the wait.
			Assert.Null(orbit.transform.Find("tracePoint"));

			// One circle of about 356 degrees in 1.1 s; every step leaves a point on the circle.
			Host.Frames(120);
			// Counts only direct children named tracePoint. Each one must lie 2 units from the
			// origin, and the orbiter must end within 20 degrees of its starting direction.
			int points = 0;
			foreach (Transform t in orbit.transform)
				if (t.name == "tracePoint") { points++; Assert.Equal(2f, t.position.magnitude, 3); }
			Assert.InRange(points, 50, 60);
			Assert.InRange(Vector3.Angle(Vector3.forward, orbiter.position), 0f, 20f);
		}

		[Fact]
		public void AChildAnimationFollowsItsParentsFrameWithADelay()
		{
			Animation parent = null, child = null;
			LoadTestScene(() =>
			{
				parent = new GameObject("Parent").AddComponent<Animation>();
				// Both clips last 2 s at 30 fps (set in MakeClip), which makes 60 frames each.
				parent.clip = MakeClip("beat", 2f);
				child = new GameObject("Child").AddComponent<Animation>();
				child.clip = MakeClip("pulse", 2f);
				LookToParentAnimation look = child.gameObject.AddComponent<LookToParentAnimation>();
				look.parentAnimation = parent;
				look.delay = 10;
			});
			Host.Frames(1);
			// 55.5 / 30 s sets the parent's clip in the middle of its frame 55.
			parent["beat"].time = 55.5f / 30f;
			Host.Frames(1);
			// Parent frame 55 of 60 plus a delay of 10 wraps to frame 5; the child's own clip then
			// plays on for the rest of the frame.
			Assert.InRange(child["pulse"].time, 5f / 60f * 2f, 5f / 60f * 2f + Time.deltaTime + 1e-4f);
		}

		/// <summary>
		/// Builds an empty clip with only a name, 30 fps, the given length and looping, which is
		/// enough for timing tests.
		/// </summary>
		internal static AnimationClip MakeClip(string name, float length)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.frameRate = 30f;
			clip.length = length;
			clip.wrapMode = WrapMode.Loop;
			return clip;
		}
	}
}
