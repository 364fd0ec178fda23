// Effects that run over time or follow an animation's frame: LightFlash, TexturePannerAnimator,
// NefronControl, BloodVisibilityController and MarcadorBatimentos.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test builds its objects in the LoadTestScene builder and keeps them in locals declared
	/// outside it. It then advances the engine with Host.Frames and checks the resulting state, so
	/// the frame counts are part of what is tested.
	/// </summary>
	public class TimedEffectsTests : HostTest
	{
		[Fact]
		public void AFlashRisesToTheBasePlusItsIntensityAndRestoresTheLight()
		{
			Light light = null;
			LightFlash flash = null;
			LoadTestScene(() =>
			{
				light = new GameObject("Lamp").AddComponent<Light>();
				light.intensity = 1f;
				light.color = Color.white;
				flash = light.gameObject.AddComponent<LightFlash>();
				flash.flashColor = Color.red;
			});
			// One frame runs the flash's start-up on the scene's light before Fire is called.
			Host.Frames(1);
			flash.Fire(2f);
			Host.Frames(15);
			// The peak is the light's base intensity plus the fired amount: 1 + 2 = 3, compared to
			// three decimals.
			Assert.Equal(3f, light.intensity, 3);
			Assert.Equal(Color.red, light.color);
			// After 40 frames in all, intensity and colour are back to exactly their values from
			// before the flash.
			Host.Frames(25);
			Assert.Equal(1f, light.intensity);
			Assert.Equal(Color.white, light.color);

			// Without a light it removes itself.
			LightFlash lone = new GameObject("NoLamp").AddComponent<LightFlash>();
			// One frame is enough for a LightFlash on an object with no Light to remove itself.
			Host.Frames(1);
			Assert.Null(lone.gameObject.GetComponent<LightFlash>());
		}

		[Fact]
		public void PannedTexturesScrollAndWrapOnTheirOwnMaterial()
		{
			MeshRenderer renderer = null;
			// The shared material is made outside the builder so the test can check afterwards
			// that it was left untouched.
			Material shared = new Material(Shader.Find("Diffuse"));
			LoadTestScene(() =>
			{
				renderer = new GameObject("Water").AddComponent<MeshRenderer>();
				renderer.sharedMaterial = shared;
				TexturePannerAnimator animator = renderer.gameObject.AddComponent<TexturePannerAnimator>();
				animator.textures = new[] {
					new TexturePanner { horizontal = 0.3f, vertical = -0.1f, animate = true, TextureCode = "_MainTex" },
					new TexturePanner { horizontal = 0.5f, animate = false, TextureCode = "_BumpMap" }
				};
			});
			Host.Frames(4);
			// renderer.material is read, not sharedMaterial, because the scrolling is expected on
			// the renderer's own material.
			Vector2 offset = renderer.material.GetTextureOffset("_MainTex");
			// 4 x 0.3 = 1.2 wraps to 0.2; the negative vertical steps are not wrapped.
			Assert.Equal(0.2f, offset.x, 3);
			Assert.Equal(-0.4f, offset.y, 3);
			// With animate false, the second panner leaves _BumpMap at zero despite its 0.5
			// horizontal step.
			Assert.Equal(Vector2.zero, renderer.material.GetTextureOffset("_BumpMap"));
			// The shared material's offset stays zero, which shows the panning went only to the
			// renderer's copy.
			Assert.Equal(Vector2.zero, shared.GetTextureOffset("_MainTex"));
		}

		[Fact]
		public void ANefronGrowsEachTimeItIsShown()
		{
			GameObject holder = null;
			NefronControl nefron = null;
			LoadTestScene(() =>
			{
				holder = new GameObject("Holder");
				nefron = new GameObject("Nefron").AddComponent<NefronControl>();
				nefron.transform.parent = holder.transform;
				nefron.totalTweenTime = 0.5f;
			});
			Host.Frames(1);
			// Its start hides the holder, which shrinks it to nothing.
			Assert.False(holder.activeSelf);
			Assert.Equal(Vector3.zero, nefron.transform.localScale);

			// Activating the holder again starts the growth from zero scale.
			holder.SetActive(true);
			Host.Frames(13);
			// Part way through, the x scale lies between 40% and 60% of 3.828073. After 30 more
			// frames it lies between 90% and 100% of that value and has not gone past it.
			Assert.InRange(nefron.transform.localScale.x, 3.828073f * 0.4f, 3.828073f * 0.6f);
			Host.Frames(30);
			Assert.InRange(nefron.transform.localScale.x, 3.828073f * 0.9f, 3.828073f);
		}

		[Fact]
		public void BloodShowsAndHidesByTheMarksOfItsAnimation()
		{
			Animation anim = null;
			GameObject drop = null;
			LoadTestScene(() =>
			{
				anim = new GameObject("Blood").AddComponent<Animation>();
				// The clip is 2 s long; the test counts frames at 30 per second, so it runs 60
				// frames and the marks are frame numbers.
				anim.clip = RiggingTests.MakeClip("flow", 2f);
				drop = new GameObject("Drop");
				drop.transform.parent = anim.transform;
				BloodVisibilityController blood = anim.gameObject.AddComponent<BloodVisibilityController>();
				blood.ownAnimation = anim;
				blood.marks = new List<BloodVisibilityControllerMark> {
					new BloodVisibilityControllerMark { startTime = 0, endTime = 20, enabled = false },
					new BloodVisibilityControllerMark { startTime = 20, endTime = 40, enabled = true }
				};
			});
			Host.Frames(1);
			// 0.5 s is frame 15, inside the 0–20 mark with enabled false, so the drop is hidden.
			anim["flow"].time = 0.5f;
			Host.Frames(1);
			Assert.False(drop.activeSelf);
			// 3 s wraps to frame 30 of 60; frames 40 to 59 match no mark, so the state stays.
			anim["flow"].time = 2f + 1f;
			Host.Frames(1);
			Assert.True(drop.activeSelf);
			// 1.5 s is frame 45, which lies in neither mark, so the drop keeps the active state
			// from the frame before.
			anim["flow"].time = 1.5f;
			Host.Frames(1);
			Assert.True(drop.activeSelf);
		}

		[Fact]
		public void TheHeartbeatMarkerHidesOneObjectPerBand()
		{
			Animation heart = null;
			GameObject x1 = null, x2 = null, x3 = null;
			LoadTestScene(() =>
			{
				heart = new GameObject("Heart").AddComponent<Animation>();
				heart.clip = RiggingTests.MakeClip("beat", 6f);
				x1 = new GameObject("X1");
				x2 = new GameObject("X2");
				x3 = new GameObject("X3");
				MarcadorBatimentos marker = new GameObject("Marker").AddComponent<MarcadorBatimentos>();
				marker.parentAnimation = heart;
				marker.xpto1 = x1;
				marker.xpto2 = x2;
				marker.xpto3 = x3;
			});
			Host.Frames(1);
			// Reads the three objects' active flags in the order x1, x2, x3.
			bool[] State() { return new[] { x1.activeSelf, x2.activeSelf, x3.activeSelf }; }
			// 100/30 s is frame 100: only X1 is hidden. The later times, frames 130 and 170, hide
			// only X3 and then only X2, and each time the other two are shown again.
			heart["beat"].time = 100f / 30f;
			Host.Frames(1);
			Assert.Equal(new[] { false, true, true }, State());
			heart["beat"].time = 130f / 30f;
			Host.Frames(1);
			Assert.Equal(new[] { true, true, false }, State());
			heart["beat"].time = 170f / 30f;
			Host.Frames(1);
			Assert.Equal(new[] { true, false, true }, State());
		}
	}
}
