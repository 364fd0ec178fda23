// An object's animation: the animation bar on the circulatory lesson's heart (play/pause, scrub,
// speed, back), and the parts of an AnimatorControl with their end event, in a short scene holding
// one animated placeholder part.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Counts the part ends that AnimatorControl's end event announces on its object.</summary>
	public class PartEndLog : MonoBehaviour
	{
		public int ends;
		void DoneAnimatingPart() { ends++; }
	}

	public class AnimationTests : HostTest
	{
		/// <summary>
		/// Loads a scene with one placeholder part, "Part": a blank box with a renderer, animated by an
		/// AnimatorControl over clips of a second each (60 frames), stopped until played. `place` puts
		/// the scene author's components on it; a frame runs their Start.
		/// </summary>
		AnimatorControl LoadPart(Action<GameObject> place, params string[] clips)
		{
			AnimatorControl part = null;
			LoadTestScene(() =>
			{
				GameObject go = Box("Part", null);
				Animation animation = go.AddComponent<Animation>();
				foreach (string name in clips)
				{
					AnimationClip clip = new AnimationClip();
					clip.length = 1f;
					animation.AddClip(clip, name);
				}
				part = go.AddComponent<AnimatorControl>();
				place(go);
			});
			Host.Frames(1);
			return part;
		}

		static GameObject Box(string name, GameObject parent)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			return go;
		}

		[Fact]
		public void TheBarPlaysPausesScrubsSpeedsAndRewindsTheSelectedHeart()
		{
			Host.Load("Circulatorio");
			Host.Frames(60);
			Host.Click("#Coracao");
			SelectableObject heart = GameObject.Find("Coracao").GetComponent<SelectableObject>();
			AnimationState beat = heart.animation["Batimento"];
			UISprite play = GameObject.Find("PlayBtn").GetComponent<UISprite>();
			Assert.True(AnimationManager.Instance.IsShowingAnimationBar());
			Assert.Same(heart.animatorControl, AnimationManager.Instance.GetAnimator());
			Assert.Equal("IconPause", play.spriteName);

			Host.Click("PlayBtn");
			float held = beat.time;
			Host.Frames(10);
			Assert.Equal(held, beat.time);
			Assert.Equal("IconPlayUp", play.spriteName);

			// Scrubbed to the start, then half the slider along: paused it stays there.
			Host.Drag("AnimSlider", -400f, 0f);
			Host.Drag("AnimSlider", 200f, 0f);
			Host.Frames(5);
			Assert.Equal(0.5f, beat.time, 2);
			Assert.False(heart.animatorControl.IsPlaying());

			Host.Click("PlayBtn");
			Assert.True(heart.animatorControl.IsPlaying());
			Host.Click("ClockBtn");
			Assert.True(AnimationManager.Instance.IsShowingVelocityBar());
			Host.Drag("VelocitySlider", 50f, 0f);
			Assert.Equal(0.75f * 0.75f * 3f + 0.25f, heart.animatorControl.GetAnimationVelocity(), 2);
			float before = beat.time;
			Host.Frames(10);
			Assert.Equal(10 * 0.02f * 1.9375f, beat.time - before, 2);

			Host.Click("BackBtn");
			Assert.True(beat.time < 0.1f);
		}

		[Fact]
		public void PartsPlayInOrderAndEachEndIsHandledOnceHoweverOftenThePartPlayed()
		{
			AnimatorControl part = LoadPart(go => go.AddComponent<PartEndLog>(), "Open", "Close");
			PartEndLog log = part.GetComponent<PartEndLog>();
			List<string> order = new List<string>();
			for (int i = 1; i <= 3; i++)
			{
				part.Play();
				Host.Frames(45);
				order.Add(part.GetAnimationPlaying());
				Assert.True(part.IsPlaying());
				Host.Frames(10);
				// Ended: paused, its part counted whole on the timeline, until Play starts the next.
				Assert.False(part.IsPlaying());
				Assert.Equal(i, log.ends);
				Assert.Equal(i % 2 == 1 ? 1f : 2f, part.GetCurrentAnimationTime());
			}
			Assert.Equal(new[] { "Open", "Close", "Open" }, order);
		}
	}
}
