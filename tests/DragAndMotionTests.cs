// Clicking, dragging and animating objects in the 3D scene: DragByCollider and the drag components,
// Mover, ColorFade, DelayedMessage and the demos built on them, each in a short scene placed as a
// scene author would, with blank placeholder objects, and driven through the host's mouse.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Records the mouse, mover and fade messages that reach its object.</summary>
	public class MotionLog : MonoBehaviour
	{
		public List<string> log = new List<string>();
		void WasClicked(Vector2 pos) { log.Add("WasClicked"); }
		void WasDragged(Vector2 delta) { if (!log.Contains("WasDragged")) log.Add("WasDragged"); }
		void Holding() { if (!log.Contains("Holding")) log.Add("Holding"); }
		void MouseUp(Vector2 pos) { log.Add("MouseUp"); }
		void SingleClick(Vector2 pos) { log.Add("SingleClick"); }
		void DragEnd(Vector2 pos) { log.Add("DragEnd"); }
		void OnMoverEnd(Mover m) { log.Add("OnMoverEnd"); }
		void ColorFadeEnd() { log.Add("ColorFadeEnd"); }
	}

	public class DragAndMotionTests : HostTest
	{
		/// <summary>A scene with the main camera at (0, 0, -10) looking along z, the mode manager, and what build adds.</summary>
		void Scene(Action build)
		{
			LoadTestScene(() =>
			{
				GameObject cam = new GameObject("Main Camera");
				cam.tag = "MainCamera";
				cam.AddComponent<Camera>();
				cam.transform.position = new Vector3(0, 0, -10);
				new GameObject("ModeManager").AddComponent<ModeManager>();
				build();
			});
		}

		/// <summary>A blank placeholder: a unit box with a collider and a renderer of its own material.</summary>
		static GameObject Block(string name, float x, float y)
		{
			GameObject go = new GameObject(name);
			go.transform.position = new Vector3(x, y, 0);
			go.AddComponent<BoxCollider>();
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			return go;
		}

		static Transform Point(string name, float x, float y)
		{
			Transform t = new GameObject(name).transform;
			t.position = new Vector3(x, y, 0);
			return t;
		}

		/// <summary>A mover on go from its place to (x, y) in endTime seconds.</summary>
		static Mover MoverTo(GameObject go, float x, float y, float endTime)
		{
			Mover m = go.AddComponent<Mover>();
			m.startPos = Point(go.name + "Start", go.transform.position.x, go.transform.position.y);
			m.endPos = Point(go.name + "End", x, y);
			m.endTime = endTime;
			return m;
		}

		[Fact]
		public void ClickingAndDraggingAnObjectSendsItsMessages()
		{
			MotionLog log = null;
			Scene(() =>
			{
				GameObject handle = Block("Handle", 0, 0);
				handle.AddComponent<DragByCollider>();
				log = handle.AddComponent<MotionLog>();
			});
			Host.Click("Handle");
			Assert.Equal(new[] { "WasClicked", "Holding", "MouseUp", "SingleClick" }, log.log);

			log.log.Clear();
			Host.Drag("Handle", 200, 0);
			// The release is off the object, so there is no MouseUp.
			Assert.Equal(new[] { "WasClicked", "Holding", "WasDragged", "DragEnd" }, log.log);

			log.log.Clear();
			Host.DragAt(600, 600, -100, 0);
			Assert.Empty(log.log);
		}

		[Fact]
		public void ADragMovesAnObjectAlongItsAxisWithinItsLimits()
		{
			GameObject slider = null, between = null;
			Scene(() =>
			{
				slider = Block("Slider", 0, 0);
				DragObjectAlongAxis axis = slider.AddComponent<DragObjectAlongAxis>();
				axis.targetAxis = Vector3.right;
				axis.min = -1;
				axis.max = 1;
				between = Block("Between", 0, -3);
				DragObjectBetweenObjects pair = between.AddComponent<DragObjectBetweenObjects>();
				pair.targetAxis = Vector3.right;
				pair.min = 0;
				pair.max = 2;
			});
			Host.Frames(2);
			Host.Drag("Slider", 30, 40);
			Assert.InRange(slider.transform.position.x, 0.3f, 0.6f);
			Assert.Equal(0f, slider.transform.position.y, 4);
			Host.Drag("Slider", 300, 0);
			Assert.Equal(new Vector3(1, 0, 0), slider.transform.position);
			Host.Drag("Slider", -400, 100);
			Assert.Equal(new Vector3(-1, 0, 0), slider.transform.position);

			Host.Drag("Between", -100, 0);
			Assert.Equal(new Vector3(0, -3, 0), between.transform.position);
			Host.Drag("Between", 100, 50);
			Assert.InRange(between.transform.position.x, 1.3f, 1.7f);
			Assert.Equal(-3f, between.transform.position.y, 4);
		}

		[Fact]
		public void ADragAlongAPlaneKeepsTheObjectInsideItsBox()
		{
			GameObject puck = null;
			Scene(() =>
			{
				puck = Block("Puck", 0, 0);
				DragObjectAlongPlane plane = puck.AddComponent<DragObjectAlongPlane>();
				plane.planeNormal = Vector3.forward;
				BoxCollider box = new GameObject("Table").AddComponent<BoxCollider>();
				box.size = new Vector3(4, 4, 4);
				plane.limitBounds = box;
			});
			Host.Frames(2);
			Host.Drag("Puck", 60, -30);
			Assert.InRange(puck.transform.position.x, 0.7f, 1.1f);
			Assert.InRange(puck.transform.position.y, -0.6f, -0.3f);
			Host.Drag("Puck", 400, 400);
			Assert.Equal(2f, puck.transform.position.x, 4);
			Assert.Equal(2f, puck.transform.position.y, 4);
			Assert.Equal(0f, puck.transform.position.z, 4);
		}

		[Fact]
		public void AMoverRunsForwardToItsEndAndBackToItsStart()
		{
			Mover mover = null;
			MotionLog log = null;
			MessageLog told = null;
			Scene(() =>
			{
				GameObject door = Block("Door", 0, 0);
				mover = MoverTo(door, 2, 0, 0.4f);
				mover.endPos.localScale = new Vector3(2, 2, 2);
				mover.moveSteps.Add(new Mover.MoveStep { position = Point("Top", 1, 1), time = 0.2f });
				log = door.AddComponent<MotionLog>();
				// A relay placed with its timer: the message goes after each end, not at the start.
				told = new GameObject("Told").AddComponent<MessageLog>();
				DelayedMessage message = door.AddComponent<DelayedMessage>();
				message.message = "Ping";
				message.target = told.gameObject;
				message.autoDestroy = false;
				door.AddComponent<MoverEndMessageRelay>().messagers.Add(message);
			});
			Host.Frames(30);
			Assert.Empty(told.log);
			Assert.Equal(Vector3.zero, mover.transform.position);

			mover.Play();
			Host.Frames(10);
			Assert.True((mover.transform.position - new Vector3(1, 1, 0)).magnitude < 0.01f);
			Host.Frames(11);
			Assert.Equal(new Vector3(2, 0, 0), mover.transform.position);
			Assert.Equal(new Vector3(2, 2, 2), mover.transform.localScale);
			Assert.Equal(new[] { "OnMoverEnd" }, log.log);
			Assert.Equal(new[] { "Ping" }, told.log);

			mover.PlayReverse();
			Host.Frames(25);
			Assert.Equal(Vector3.zero, mover.transform.position);
			Assert.Equal(Vector3.one, mover.transform.localScale);
			Assert.Equal(2, log.log.Count);
			Assert.Equal(2, told.log.Count);
		}

		[Fact]
		public void ALoopingMoverWrapsPausesResetsAndJumps()
		{
			Mover mover = null;
			MotionLog log = null;
			Scene(() =>
			{
				GameObject wheel = Block("Wheel", 0, 0);
				mover = MoverTo(wheel, 4, 0, 1f);
				mover.loop = true;
				mover.autoMove = true;
				log = wheel.AddComponent<MotionLog>();
			});
			Host.Frames(60);
			// 1.2 s wraps to 0.2 s of the loop, with no end message.
			Assert.Equal(0.8f, mover.transform.position.x, 3);
			Assert.Empty(log.log);

			mover.Pause();
			Host.Frames(5);
			Assert.Equal(0.8f, mover.transform.position.x, 3);
			mover.Play(false);
			Host.Frames(5);
			Assert.Equal(1.2f, mover.transform.position.x, 3);

			mover.Reset();
			Host.Frames(5);
			Assert.Equal(0f, mover.transform.position.x);
			mover.PutInTime(0.75f);
			Assert.Equal(3f, mover.transform.position.x, 3);
			Assert.Equal(0.75f, mover.CurrentPercent(), 3);
			mover.Move(-0.5f);
			Assert.Equal(2f, mover.transform.position.x, 3);
		}

		[Fact]
		public void AColorFadeEndsOnItsColourAndABlinkCountsItsBlinks()
		{
			ColorFade fade = null;
			MotionLog log = null;
			BlinkHighlight blink = null;
			Scene(() =>
			{
				GameObject lamp = Block("Lamp", 0, 0);
				fade = lamp.AddComponent<ColorFade>();
				fade.fromColor = Color.red;
				fade.toColor = Color.blue;
				fade.timeout = 0.2f;
				fade.waitTime = 0.1f;
				fade.inverted = true;
				blink = lamp.AddComponent<BlinkHighlight>();
				blink.blinks = 3;
				log = lamp.AddComponent<MotionLog>();
			});
			Renderer render = fade.renderer;
			fade.Play();
			Host.Frames(4);
			// Inverted: it holds fromColor for waitTime, then fades.
			Assert.Equal(Color.red, render.material.color);
			Host.Frames(12);
			Assert.Equal(Color.blue, render.material.color);
			Assert.Equal(new[] { "ColorFadeEnd" }, log.log);

			log.log.Clear();
			blink.Play();
			Host.Frames(60);
			Assert.Equal(3, log.log.Count);
			Assert.Equal(Color.blue, render.material.color);

			fade.Lock();
			fade.Play();
			Host.Frames(20);
			Assert.Equal(3, log.log.Count);
		}

		[Fact]
		public void ADelayedMessageFiresOnceAndStopAndResetWork()
		{
			MessageLog target = null;
			DelayedMessage once = null, kept = null;
			Scene(() => { target = new GameObject("Target").AddComponent<MessageLog>(); });
			// As its callers do: added at run time, the fields set afterwards.
			once = target.gameObject.AddComponent<DelayedMessage>();
			once.message = "Ping";
			once.time = 0.1f;
			Host.Frames(4);
			Assert.Empty(target.log);
			Host.Frames(10);
			Assert.Equal(new[] { "Ping" }, target.log);
			Assert.Null(target.GetComponent<DelayedMessage>());

			kept = target.gameObject.AddComponent<DelayedMessage>();
			kept.message = "Play";
			kept.time = 0.1f;
			kept.autoDestroy = false;
			kept.Stop();
			Host.Frames(20);
			Assert.Single(target.log);
			kept.Reset();
			Host.Frames(20);
			kept.Reset();
			Host.Frames(2);
			kept.Stop();
			Host.Frames(20);
			Assert.Equal(new[] { "Ping", "Play" }, target.log);
		}

		[Fact]
		public void AButtonPressPlaysItsMoverAndSendsItsMessage()
		{
			ButtonPress button = null;
			Mover cap = null;
			MessageLog target = null;
			Material on = new Material(Shader.Find("Diffuse")), off = new Material(Shader.Find("Diffuse"));
			Scene(() =>
			{
				GameObject go = Block("Button", 0, 0);
				cap = MoverTo(Block("Cap", 3, 0), 3, -0.5f, 0.2f);
				target = new GameObject("Target").AddComponent<MessageLog>();
				button = go.AddComponent<ButtonPress>();
				button.clickMover = cap;
				button.clickMessage = "Ping";
				button.clickTarget = target.gameObject;
				button.enabledMaterial = on;
				button.disabledMaterial = off;
			});
			Assert.Same(on, button.renderer.sharedMaterial);
			Host.Click("Button");
			Assert.Empty(target.log);
			Host.Frames(12);
			Assert.Equal(new[] { "Ping" }, target.log);
			Assert.Equal(-0.5f, cap.transform.position.y, 4);

			button.clickEnabled = false;
			Assert.Same(off, button.renderer.sharedMaterial);
			Host.Click("Button");
			Host.Frames(12);
			Assert.Single(target.log);
		}

		[Fact]
		public void TwoMagnetsAttractOrRepelByPolarity()
		{
			AproxIma left = null, right = null;
			Scene(() =>
			{
				BoxCollider table = new GameObject("Table").AddComponent<BoxCollider>();
				table.size = new Vector3(10, 10, 10);
				left = Block("Left", -2, 0).AddComponent<AproxIma>();
				right = Block("Right", 2, 0).AddComponent<AproxIma>();
				foreach (AproxIma m in new[] { left, right })
				{
					m.gameObject.AddComponent<DragByCollider>();
					m.moveLimit = table;
					m.maxDist = 6;
					m.lockAxis = AproxIma.lockDirection.X;
				}
				left.target1 = left.transform;
				right.target1 = right.transform;
				left.pair = right;
				left.target2 = right.transform;
				right.pair = left;
				right.target2 = left.transform;
			});
			Host.Frames(20);
			float gap = right.transform.position.x - left.transform.position.x;
			Assert.True(gap < 4f);

			// A click flips a magnet; when the flip is over they push apart.
			Host.Click("Right");
			Host.Frames(50);
			Assert.False(right.positive);
			float wider = right.transform.position.x - left.transform.position.x;
			Host.Frames(20);
			Assert.True(right.transform.position.x - left.transform.position.x > wider);
		}
	}
}
