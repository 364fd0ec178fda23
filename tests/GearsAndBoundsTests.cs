// The crank and the switches that react to where objects are: Accumulator with AccumulatorTrigger,
// ActivateInsideBounds, AproxActivate, LoadingHandler and LevelLoader.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Records the gear messages that Accumulator sends to its own object.</summary>
	public class GearLog : MonoBehaviour
	{
		/// <summary>
		/// Message names in the order they arrive, compared whole against expected sequences.
		/// </summary>
		public List<string> log = new List<string>();
		/// <summary>
		/// Unity's SendMessage also reaches private methods, so these only need to match the
		/// message names; the level arrives as the argument.
		/// </summary>
		void LevelChange(int level) { log.Add("level " + level); }
		void Next() { log.Add("next"); }
		void Previous() { log.Add("previous"); }
	}

	public class GearsAndBoundsTests : HostTest
	{
		Accumulator acc;
		AccumulatorTrigger crank;
		GearLog gears;

		/// <summary>
		/// Builds a one-object scene holding the accumulator, the log and the trigger, all on one
		/// object; snapBackTime is the only setting that differs between tests.
		/// </summary>
		void BuildCrank(float snapBackTime)
		{
			LoadTestScene(() =>
			{
				GameObject go = new GameObject("Crank");
				acc = go.AddComponent<Accumulator>();
				// With a threshold of 1, each whole unit of amount is one gear level.
				acc.threshold = 1f;
				acc.snapBackTime = snapBackTime;
				gears = go.AddComponent<GearLog>();
				crank = go.AddComponent<AccumulatorTrigger>();
				crank.ac = acc;
				crank.amount = 50f;
			});
		}

		[Fact]
		public void HoldingTheCrankTurnsTheGearsForwardAndTheyComeBack()
		{
			BuildCrank(0.5f);
			// Holding is sent once a frame for 40 frames, as a hand held on the crank, with the
			// trigger's amount of 50 each time.
			for (int i = 0; i < 40; i++)
			{
				crank.SendMessage("Holding");
				Host.Frames(1);
			}
			// At least level 2 after 40 frames; the first change logs "level 1" and then "next",
			// and no step goes back.
			Assert.True(acc.currentLevel >= 2);
			Assert.Equal("level 1", gears.log[0]);
			Assert.Equal("next", gears.log[1]);
			Assert.DoesNotContain("previous", gears.log);

			// Released: the speed decays to exactly zero after snapBackTime and the amount stays.
			Host.Frames(40);
			Assert.Equal(0f, acc.speed);
			// With the speed at zero, five more frames leave the amount exactly as it was.
			float held = acc.amount;
			Host.Frames(5);
			Assert.Equal(held, acc.amount);
		}

		[Fact]
		public void GearsStepDownPastZeroAndStopAtTheAmountLimits()
		{
			BuildCrank(0f);
			// The floor for the amount, halfway between levels -2 and -3.
			acc.minAmount = -2.5f;
			acc.AddSpeed(-10f);
			Host.Frames(2);
			// Without snapBackTime the speed drops to zero on the first frame without input.
			Assert.Equal(0f, acc.speed);
			// One frame at speed -10 left the level at 0.
			Assert.Equal(0, acc.currentLevel);

			for (int i = 0; i < 30; i++) { acc.AddSpeed(-10f); Host.Frames(1); }
			// Thirty more pushes reach the floor: the amount clamps at exactly -2.5 and the level
			// stops at -2, never reaching -3.
			Assert.Equal(-2.5f, acc.amount);
			Assert.Equal(-2, acc.currentLevel);
			// Each level change is sent before its direction message, and nothing more comes once
			// the floor holds the amount.
			Assert.Equal(new[] { "level -1", "previous", "level -2", "previous" }, gears.log);
		}

		[Fact]
		public void ObjectsSwitchWhileTheTargetIsInsideTheBounds()
		{
			GameObject target = null, shown = null, hidden = null;
			LoadTestScene(() =>
			{
				GameObject area = new GameObject("Area");
				BoxCollider box = area.AddComponent<BoxCollider>();
				// The box sits at the origin with size 2, so it spans -1 to 1 on each axis and
				// (5,0,0) lies outside it.
				box.size = new Vector3(2, 2, 2);
				target = new GameObject("Target");
				target.transform.position = new Vector3(5, 0, 0);
				shown = new GameObject("Shown");
				hidden = new GameObject("Hidden");
				ActivateInsideBounds check = new GameObject("Check").AddComponent<ActivateInsideBounds>();
				check.bounds.Add(box);
				check.target = target.transform;
				check.toActivate.Add(shown);
				check.toDeactivate.Add(hidden);
			});
			Host.Frames(2);
			// A new GameObject starts active, so Shown being off shows the check has already run
			// with the target outside.
			Assert.False(shown.activeSelf);
			Assert.True(hidden.activeSelf);

			// Inside the box, and one frame is enough for both objects to swap.
			target.transform.position = new Vector3(0.5f, 0.5f, 0);
			Host.Frames(1);
			Assert.True(shown.activeSelf);
			Assert.False(hidden.activeSelf);
		}

		[Fact]
		public void ObjectsSwitchWhenTwoTargetsComeNear()
		{
			GameObject a = null, b = null, near = null;
			AproxActivate aprox = null;
			LoadTestScene(() =>
			{
				a = new GameObject("A");
				b = new GameObject("B");
				// Three units apart, beyond the distance of 1 set below.
				b.transform.position = new Vector3(3, 0, 0);
				near = new GameObject("Near");
				aprox = a.AddComponent<AproxActivate>();
				aprox.target2 = b.transform;
				aprox.dist = 1f;
				aprox.toActivate.Add(near);
			});
			Host.Frames(1);
			// While the targets are far apart, the object to activate is turned off, though it
			// started active.
			Assert.False(near.activeSelf);

			// Now 0.5 apart, within the distance of 1.
			b.transform.position = new Vector3(0.5f, 0, 0);
			Host.Frames(1);
			Assert.True(near.activeSelf);

			// Checked once: moving apart again changes nothing unless reenable is set.
			b.transform.position = new Vector3(3, 0, 0);
			Host.Frames(1);
			Assert.True(near.activeSelf);
			// With reenable on, one frame with the targets apart turns the object off again.
			aprox.reenable = true;
			Host.Frames(1);
			Assert.False(near.activeSelf);
		}

		[Fact]
		public void AproxActivateWithoutASecondTargetRemovesItself()
		{
			GameObject a = null;
			// An explicit null second target; after one frame the component is gone from its
			// object.
			LoadTestScene(() => { a = new GameObject("A"); a.AddComponent<AproxActivate>().target2 = null; });
			Host.Frames(1);
			Assert.Null(a.GetComponent<AproxActivate>());
		}

		[Fact]
		public void TheLoadingBarScalesAndShowsItsObjects()
		{
			LoadingHandler loading = null;
			GameObject bar = null, label = null;
			LoadTestScene(() =>
			{
				loading = new GameObject("Loading").AddComponent<LoadingHandler>();
				bar = new GameObject("Bar");
				bar.transform.parent = loading.transform;
				label = new GameObject("Label");
				label.transform.parent = loading.transform;
				loading.progressBar = bar.transform;
				// The bar grows along Y only, so its X and Z scale stay 1.
				loading.expansionAxis = LoadingHandler.axis.Y;
				loading.startEnabled = false;
			});
			Host.Frames(1);
			// With startEnabled false, the bar and the label are off after the first frame.
			Assert.False(bar.activeSelf);
			Assert.False(label.activeSelf);

			loading.Show(0.5f);
			Assert.True(bar.activeSelf && label.activeSelf);
			// Show(0.5) sets the bar's Y scale to the progress, 0.5, and turns both children on.
			Assert.Equal(new Vector3(1, 0.5f, 1), bar.transform.localScale);

			// Each Switch flips the label; after two it is on again and the bar's Y scale reads 0.
			loading.Switch();
			Assert.False(label.activeSelf);
			loading.Switch();
			Assert.True(label.activeSelf);
			Assert.Equal(0f, bar.transform.localScale.y);
		}

		[Fact]
		public void TheLevelLoaderLoadsTheNamedLevelOnce()
		{
			int built = 0;
			// Index 98 keeps this scene apart from the test scene at 99; the counter shows how
			// many times its builder runs.
			UnityEngine.EngineHost.RegisterScene(98, "Next", () => { built++; new GameObject("NextRoot"); });
			LoadTestScene(() =>
			{
				LevelLoader loader = new GameObject("Loader").AddComponent<LevelLoader>();
				loader.toLoad = "Next";
				// Additive, so the loader's own scene stays while Next is added to it.
				loader.additive = true;
			});
			Host.Frames(5);
			Assert.Equal(1, built);
			// After 5 frames Next was built once, the loader's object still exists and its
			// LevelLoader component is gone.
			Assert.NotNull(GameObject.Find("Loader"));
			Assert.NotNull(GameObject.Find("NextRoot"));
			Assert.Null(GameObject.Find("Loader").GetComponent<LevelLoader>());
		}
	}
}
