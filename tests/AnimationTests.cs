// An object's animation and what is tied to its timeline: the animation bar on the circulatory
// lesson's heart (play/pause, scrub, speed, back), the parts of an AnimatorControl and their end
// event, the Tweens that apply marks as the clip plays, AnimationJumper on an Accumulator's gears,
// TimeDebugger and RandomAnimationSpeed.
// All but the bar run in a short scene holding one animated placeholder part.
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

		/// <summary>Moves the part to a frame of its timeline and holds it there; a frame lets the tweens read it.</summary>
		void HoldAt(AnimatorControl part, float frame)
		{
			part.PlayAnimationAtNormalizedTime(frame / part.GetTotalAnimationFrames());
			part.Pause();
			Host.Frames(1);
		}

		/// <summary>A colour or a point, to a ten-thousandth.</summary>
		static void Near(Vector4 expected, Vector4 actual)
		{
			float off = Math.Max(Math.Max(Math.Abs(expected.x - actual.x), Math.Abs(expected.y - actual.y)), Math.Max(Math.Abs(expected.z - actual.z), Math.Abs(expected.w - actual.w)));
			Assert.True(off < 1e-4f, "expected " + expected + ", got " + actual);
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
			Assert.Equal(10 * Time.FrameStep * 1.9375f, beat.time - before, 2);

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

		[Fact]
		public void ATweenAppliesEachMarkWhileTheTimelineIsInsideItAndIdlesBetween()
		{
			Light light = null;
			LightIntensityControl tween = null;
			Renderer cover = null;
			Material swapped = new Material(Shader.Find("Diffuse"));
			AnimatorControl part = LoadPart(go =>
			{
				light = go.AddComponent<Light>();
				light.intensity = 8f;
				tween = go.AddComponent<LightIntensityControl>();
				tween.lights = new[] { light };
				tween.marks = new List<LightMark>
				{
					new LightMark { startTime = 6f, endTime = 30f, startIntensity = 0f, endIntensity = 2f },
					new LightMark { startTime = 36f, endTime = 54f, startIntensity = 4f, endIntensity = 1f },
				};
				// The tweens whose marks take only these shared rules, on the same timeline.
				go.AddComponent<TilingControl>().marks = new List<TileMark> { new TileMark { startTime = 36f, endTime = 54f, startTile = Vector2.one, endTile = new Vector2(3f, 1f) } };
				// This one targets the clip, by the place reached within it.
				go.AddComponent<VisibilityControl>().marks = new List<VisibilityMark> { new VisibilityMark { startTime = 36f, endTime = 54f, startAlpha = 1f, endAlpha = 0f, targetAnimation = "Open" } };
				go.AddComponent<CenterAnimationControl>().marks = new List<AnimateCenterMark> { new AnimateCenterMark { startTime = 36f, endTime = 54f, startPos = new Vector3(6f, 0f, 0f), endPos = new Vector3(2f, 4f, 0f) } };
				Transform big = new GameObject("Big").transform;
				big.localScale = new Vector3(3f, 3f, 3f);
				TransformControl grow = go.AddComponent<TransformControl>();
				grow.position = false;
				grow.marks.Add(new TransformMark { startTime = 36f, endTime = 54f, startTransform = go.transform, endTransform = big });
				cover = Box("Cover", go).renderer;
				cover.gameObject.AddComponent<ChangeMaterialDuringAnimation>().marks = new List<AnimationMaterialMark> { new AnimationMaterialMark { startTime = 36f, endTime = 54f, material = swapped } };
				cover.gameObject.AddComponent<RendererControl>().marks = new List<RendererMark> { new RendererMark { startTime = 36f, endTime = 54f, rendererActive = false } };
			}, "Open");
			Host.Frames(3);
			Assert.Equal(8f, light.intensity);

			// As it plays: linear across the mark, by the frame the clip has reached.
			part.Play();
			Host.Frames(15);
			part.Pause();
			Host.Frames(1);
			float frame = part.currentAnimation().time * 60f;
			Assert.InRange(frame, 7f, 29f);
			Assert.Equal(2f * (frame - 6f) / 24f, light.intensity, 3);

			HoldAt(part, 33f);
			Assert.Equal(0f, light.intensity);
			Assert.True(cover.enabled);
			HoldAt(part, 45f);
			Assert.Equal(2.5f, light.intensity, 3);
			Assert.Equal(new Vector2(2f, 1f), part.renderer.material.mainTextureScale);
			Assert.Equal(0.5f, part.renderer.material.color.a, 3);
			Near(new Vector3(4f, 2f, 0f), part.transform.position);
			Assert.Same(swapped, cover.sharedMaterial);
			Assert.False(cover.enabled);

			// Only while playing: a paused timeline moves the marks but applies nothing.
			tween.onlyWhenPlaying = true;
			HoldAt(part, 51f);
			Assert.Equal(2.5f, light.intensity, 3);
			part.Unpause();
			Host.Frames(1);
			Assert.InRange(light.intensity, 1f, 2f);

			// Played through the mark's end, the part rests exactly on the mark's end pose; scrubbed
			// back before the mark, exactly on its start pose.
			Host.Frames(10);
			Assert.Equal(new Vector3(2f, 4f, 0f), part.transform.position);
			Assert.Equal(new Vector3(3f, 3f, 3f), part.transform.localScale);
			HoldAt(part, 45f);
			HoldAt(part, 33f);
			Assert.Equal(new Vector3(6f, 0f, 0f), part.transform.position);
			Assert.Equal(Vector3.one, part.transform.localScale);
		}

		[Fact]
		public void ColoursBlendIntoTheListedShaderPropertiesTheMaterialHas()
		{
			Material cover = null;
			AnimatorControl part = LoadPart(go =>
			{
				go.renderer.sharedMaterial.SetColor("_Emission", Color.black);
				ColorControl colour = go.AddComponent<ColorControl>();
				colour.marks = new List<ColorMark> { new ColorMark { startTime = 6f, endTime = 54f, startColor = Color.red, endColor = Color.blue, properties = new List<string> { "_Emission", "_Rim" } } };
				GameObject child = Box("Cover", go);
				Material from = new Material(Shader.Find("Diffuse")), to = new Material(Shader.Find("Diffuse"));
				from.color = Color.white;
				to.color = Color.black;
				ColorControlM byMaterial = child.AddComponent<ColorControlM>();
				byMaterial.marks = new List<ColorMarkM> { new ColorMarkM { startTime = 6f, endTime = 54f, startColor = from, endColor = to } };
				byMaterial.properties.Add("_Emission");
				cover = child.renderer.sharedMaterial;
				cover.SetColor("_Emission", Color.red);
			}, "Open");
			Material main = part.renderer.material;

			HoldAt(part, 30f);
			Color half = new Color(0.5f, 0f, 0.5f, 1f);
			Near(half, main.color);
			Near(half, main.GetColor("_Emission"));
			Assert.False(main.HasProperty("_Rim"));
			Material coverNow = part.transform.Find("Cover").renderer.material;
			Near(new Color(0.5f, 0.5f, 0.5f, 1f), coverNow.color);
			Near(new Color(0.5f, 0.5f, 0.5f, 1f), coverNow.GetColor("_Emission"));

			// Past the mark: the main colour and the properties rest on the end colour.
			HoldAt(part, 57f);
			Near(Color.blue, main.color);
			Near(Color.blue, main.GetColor("_Emission"));
			Near(Color.black, coverNow.color);
		}

		[Fact]
		public void TransformMarksMoveOnlyTheChosenPartsFromTheirStartPoseAndAFollowerRepeatsThemLater()
		{
			Transform start = null, end = null;
			GameObject follower = null;
			AnimatorControl part = LoadPart(go =>
			{
				start = new GameObject("Start").transform;
				end = new GameObject("End").transform;
				end.position = new Vector3(4f, 0f, 0f);
				end.eulerAngles = new Vector3(0f, 90f, 0f);
				end.localScale = new Vector3(3f, 3f, 3f);
				TransformControl control = go.AddComponent<TransformControl>();
				control.rotation = false;
				control.marks.Add(new TransformMark { startTime = 6f, endTime = 54f, startTransform = start, endTransform = end });
				follower = Box("Follower", go);
				TransformControlFollower follow = follower.AddComponent<TransformControlFollower>();
				follow.targetControl = control;
				follow.delay = 12f;
			}, "Open");
			// The marks keep the points' pose at Start.
			end.position = new Vector3(40f, 0f, 0f);

			HoldAt(part, 30f);
			Near(new Vector3(2f, 0f, 0f), part.transform.position);
			Near(new Vector3(2f, 2f, 2f), part.transform.localScale);
			Near(Vector3.zero, part.transform.eulerAngles);
			// The follower's copy runs 12 frames later, on the same parts.
			Near(new Vector3(1f, 0f, 0f), follower.transform.position);
			Near(Vector3.zero, follower.transform.eulerAngles);
		}

		[Fact]
		public void ParticlesEmitByTheirMarksAndSmokeOnlyInsideOne()
		{
			ParticleSystem sparks = null, smoke = null;
			AnimatorControl part = LoadPart(go =>
			{
				// No emitter given nor beside it: it removes itself.
				go.AddComponent<ParticleControl>();
				GameObject spark = Box("Sparks", go);
				sparks = spark.AddComponent<ParticleSystem>();
				spark.AddComponent<ParticleControl>().marks = new List<ParticleMark>
				{
					new ParticleMark { startTime = 6f, endTime = 30f, emitParticle = false },
					new ParticleMark { startTime = 36f, endTime = 54f, emitParticle = true },
				};
				GameObject puff = Box("Smoke", go);
				smoke = puff.AddComponent<ParticleSystem>();
				puff.AddComponent<SmokeControl>().marks = new List<SmokeMark> { new SmokeMark { startTime = 36f, endTime = 54f } };
			}, "Open");
			Assert.Null(part.GetComponent<ParticleControl>());
			Assert.True(sparks.enableEmission);
			Assert.False(smoke.enableEmission);

			HoldAt(part, 20f);
			Assert.False(sparks.enableEmission);
			Assert.False(smoke.enableEmission);
			HoldAt(part, 45f);
			Assert.True(sparks.enableEmission && smoke.enableEmission);
			HoldAt(part, 20f);
			Assert.False(sparks.enableEmission || smoke.enableEmission);
		}

		[Fact]
		public void ActiveObjectsAreSwitchedWhenTheMarkChangesAndLeftAloneWithinIt()
		{
			GameObject child = null;
			AnimatorControl part = LoadPart(go =>
			{
				child = new GameObject("Child");
				ActiveObjectsControl control = go.AddComponent<ActiveObjectsControl>();
				control.childrenToControl = new[] { child };
				control.marks = new List<ActiveControlMark>
				{
					new ActiveControlMark { startTime = 6f, endTime = 30f, goActive = false },
					new ActiveControlMark { startTime = 36f, endTime = 54f, goActive = true },
				};
			}, "Open");
			HoldAt(part, 20f);
			Assert.False(child.activeSelf);
			HoldAt(part, 45f);
			Assert.True(child.activeSelf);
			child.SetActive(false);
			HoldAt(part, 50f);
			Assert.False(child.activeSelf);
			HoldAt(part, 20f);
			HoldAt(part, 40f);
			Assert.True(child.activeSelf);
		}

		[Fact]
		public void AnimationJumperPlaysTheStateOfEachGearTheAccumulatorReaches()
		{
			Accumulator gears = null;
			AnimatorControl part = LoadPart(go =>
			{
				gears = go.AddComponent<Accumulator>();
				gears.threshold = 1f;
				AnimationJumper jumper = go.AddComponent<AnimationJumper>();
				jumper.states = new List<AnimationJumper.StateHolder>
				{
					new AnimationJumper.StateHolder { animationName = "Still", minLevel = 0, maxLevel = 0, nextAnimation = 1, previousAnimation = 0 },
					new AnimationJumper.StateHolder { animationName = "Slow", minLevel = 1, maxLevel = 1, nextAnimation = 2, previousAnimation = 0 },
					new AnimationJumper.StateHolder { animationName = "Fast", minLevel = 2, maxLevel = 9, nextAnimation = 2, previousAnimation = 1 },
				};
			}, "Still", "Slow", "Fast");
			List<string> played = new List<string> { part.GetAnimationPlaying() };
			foreach (float speed in new[] { 10f, -10f })
				for (int i = 0; i < 25; i++)
				{
					gears.AddSpeed(speed);
					Host.Frames(1);
					if (part.GetAnimationPlaying() != played[played.Count - 1]) played.Add(part.GetAnimationPlaying());
				}
			Assert.Equal(new[] { "Still", "Slow", "Fast", "Slow", "Still" }, played);
		}

		[Fact]
		public void TheTimeDebuggerShowsTheFrameOfAClipThatPlaysAtRandomSpeeds()
		{
			GUIText text = null;
			AnimatorControl part = LoadPart(go =>
			{
				go.animation.wrapMode = WrapMode.Loop;
				RandomAnimationSpeed random = go.AddComponent<RandomAnimationSpeed>();
				random.animationName = "Open";
				GameObject debug = new GameObject("TimeDebugger");
				text = debug.AddComponent<GUIText>();
				TimeDebugger debugger = debug.AddComponent<TimeDebugger>();
				debugger.text = text;
				debugger.animControl.Add(null);
				debugger.animControl.Add(go.GetComponent<AnimatorControl>());
			}, "Open");
			part.Play();
			Host.Frames(300);
			float speed = part.animation["Open"].speed;
			Assert.InRange(speed, 0.5f, 1.5f);
			Assert.NotEqual(1f, speed);
			part.Pause();
			Host.Frames(1);
			Assert.Equal("Part->" + (int)part.GetCurrentAnimationFrame() + "\n", text.text);
		}
	}
}
