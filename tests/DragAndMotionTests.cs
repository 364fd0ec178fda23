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
		/// <summary>
		/// Each message is appended in arrival order. WasDragged and Holding go in only once, so a
		/// test can compare the whole sequence however many frames a drag or a hold lasts.
		/// </summary>
		public List<string> log = new List<string>();
		void WasClicked(Vector2 pos) { log.Add("WasClicked"); }
		void WasDragged(Vector2 delta) { if (!log.Contains("WasDragged")) log.Add("WasDragged"); }
		void Holding() { if (!log.Contains("Holding")) log.Add("Holding"); }
		void MouseUp(Vector2 pos) { log.Add("MouseUp"); }
		void SingleClick(Vector2 pos) { log.Add("SingleClick"); }
		void DragEnd(Vector2 pos) { log.Add("DragEnd"); }
		void OnMoverEnd(Mover m) { log.Add("OnMoverEnd"); }
		void ColorFadeEnd() { log.Add("ColorFadeEnd"); }
		/// <summary>
		/// Heat and Count append their argument, so a sent value shows in the log as text, for
		/// example "Heat 1.5" or "Count 7".
		/// </summary>
		void Heat(float f) { log.Add("Heat " + f); }
		void Count(int n) { log.Add("Count " + n); }
	}

	/// <summary>
	/// Each test builds its objects inside Scene, then drives frames and the mouse through Host.
	/// The expected numbers assume each frame steps 0.02 s: 10 frames are 0.2 s, and 150 frames are
	/// 3 s.
	/// </summary>
	public class DragAndMotionTests : SceneTest
	{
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
			// A click with no movement gives the press, Holding while the button is down, and then
			// MouseUp and SingleClick on a release over the object.
			Assert.Equal(new[] { "WasClicked", "Holding", "MouseUp", "SingleClick" }, log.log);

			log.log.Clear();
			Host.Drag("Handle", 200, 0);
			// The release is off the object, so there is no MouseUp.
			Assert.Equal(new[] { "WasClicked", "Holding", "WasDragged", "DragEnd" }, log.log);

			log.log.Clear();
			// This drag starts on empty screen, so it reaches no object and nothing is logged.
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
			// Two frames run before the first drag so the drag components are in place when the
			// mouse moves.
			Host.Frames(2);
			Host.Drag("Slider", 30, 40);
			// Only the part of the drag along targetAxis counts. The 40 px upward leaves y at 0,
			// and the 30 px to the right lands x between 0.3 and 0.6.
			Assert.InRange(slider.transform.position.x, 0.3f, 0.6f);
			Assert.Equal(0f, slider.transform.position.y, 4);
			// Drags past the limits clamp: 300 px right stops at max 1, and 400 px left stops at
			// min −1.
			Host.Drag("Slider", 300, 0);
			Assert.Equal(new Vector3(1, 0, 0), slider.transform.position);
			Host.Drag("Slider", -400, 100);
			Assert.Equal(new Vector3(-1, 0, 0), slider.transform.position);

			// Between starts at x 0, which is its min, so a leftward drag leaves it in place. 100
			// px right then moves it about 1.5 along x, and the 50 px upward is dropped.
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
			MessageLog label = null;
			Scene(() =>
			{
				puck = Block("Puck", 0, 0);
				DragObjectAlongPlane plane = puck.AddComponent<DragObjectAlongPlane>();
				// A forward normal keeps the drag in the x-y plane, so z stays 0, as the last
				// assert checks.
				plane.planeNormal = Vector3.forward;
				plane.sendMessage = true;
				// A label that follows the puck is told after each step of the drag.
				label = new GameObject("Label").AddComponent<MessageLog>();
				DragByColliderForceUpdate forward = puck.AddComponent<DragByColliderForceUpdate>();
				forward.objetos.Add(label.gameObject);
				forward.updateMessage = "Ping";
				forward.alongPlane = true;
				forward.wasClicked = forward.wasDragged = forward.singleClick = forward.dragEnd = false;
				BoxCollider box = new GameObject("Table").AddComponent<BoxCollider>();
				box.size = new Vector3(4, 4, 4);
				// The 4-unit box sits centred at the origin, so the puck is held within ±2 on x
				// and y. The 400 by 400 px drag below therefore ends at (2, 2, 0).
				plane.limitBounds = box;
			});
			Host.Frames(2);
			Host.Drag("Puck", 60, -30);
			Assert.InRange(puck.transform.position.x, 0.7f, 1.1f);
			Assert.InRange(puck.transform.position.y, -0.6f, -0.3f);
			// One drag is expected to pass 8 to 10 updates to the label, one per step of the drag.
			Assert.InRange(label.log.Count, 8, 10);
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
			// Thirty idle frames show that an unplayed mover stays put and that the relay sends
			// nothing before any end.
			Host.Frames(30);
			Assert.Empty(told.log);
			Assert.Equal(Vector3.zero, mover.transform.position);

			mover.Play();
			// After 10 frames (0.2 s, the step's time), the door stands at Top (1, 1). After 21
			// frames in all, just past 0.4 s, it is at its end (2, 0, 0) with scale 2.
			Host.Frames(10);
			Assert.True((mover.transform.position - new Vector3(1, 1, 0)).magnitude < 0.01f);
			Host.Frames(11);
			Assert.Equal(new Vector3(2, 0, 0), mover.transform.position);
			Assert.Equal(new Vector3(2, 2, 2), mover.transform.localScale);
			Assert.Equal(new[] { "OnMoverEnd" }, log.log);
			Assert.Equal(new[] { "Ping" }, told.log);

			// Reversing runs back to the start position and scale. The end of that run counts as a
			// second OnMoverEnd, and the relay sends a second Ping for it.
			mover.PlayReverse();
			Host.Frames(25);
			Assert.Equal(Vector3.zero, mover.transform.position);
			Assert.Equal(Vector3.one, mover.transform.localScale);
			Assert.Equal(2, log.log.Count);
			Assert.Equal(2, told.log.Count);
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
			// Four frames are 0.08 s, still inside the 0.1 s waitTime.
			Host.Frames(4);
			// Inverted: it holds fromColor for waitTime, then fades.
			Assert.Equal(Color.red, render.material.color);
			// Sixteen frames in all (0.32 s) cover waitTime plus the 0.2 s timeout. By then the
			// fade rests on toColor and has announced its end once.
			Host.Frames(12);
			Assert.Equal(Color.blue, render.material.color);
			Assert.Equal(new[] { "ColorFadeEnd" }, log.log);

			log.log.Clear();
			// With blinks = 3, the fade is expected to run three times, each run ending with
			// ColorFadeEnd, and to leave the lamp on toColor.
			blink.Play();
			Host.Frames(60);
			Assert.Equal(3, log.log.Count);
			Assert.Equal(Color.blue, render.material.color);

			// A locked fade ignores Play, so no new end message arrives.
			fade.Lock();
			fade.Play();
			Host.Frames(20);
			Assert.Equal(3, log.log.Count);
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
			// enabledMaterial is already applied at setup while clicks are enabled.
			Assert.Same(on, button.renderer.sharedMaterial);
			// Nothing is sent before the first click; each click sends once, after the delay.
			Host.Frames(12);
			Host.Click("Button");
			Assert.Empty(target.log);
			// Twelve frames (0.24 s) cover the delay. The message has arrived, and the cap's mover
			// has reached y −0.5.
			Host.Frames(12);
			Assert.Equal(new[] { "Ping" }, target.log);
			Assert.Equal(-0.5f, cap.transform.position.y, 4);
			// A second click sends again, but the log stays at one entry until that click's own
			// delay has passed.
			Host.Click("Button");
			Assert.Single(target.log);
			Host.Frames(12);
			Assert.Equal(2, target.log.Count);

			// Turning clickEnabled off swaps to disabledMaterial at once, and clicks after that
			// send nothing.
			button.clickEnabled = false;
			Assert.Same(off, button.renderer.sharedMaterial);
			Host.Click("Button");
			Host.Frames(12);
			Assert.Equal(2, target.log.Count);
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
				// The left magnet's first target is left to its default, itself.
				right.target1 = right.transform;
				// The pairing is set both ways, so each magnet has the other as pair and target2.
				left.pair = right;
				left.target2 = right.transform;
				right.pair = left;
				right.target2 = left.transform;
			});
			// After 20 frames the magnets are expected to have drawn closer than the 4 units they
			// start apart.
			Host.Frames(20);
			float gap = right.transform.position.x - left.transform.position.x;
			Assert.True(gap < 4f);

			// A click flips a magnet; when the flip is over they push apart.
			Host.Click("Right");
			// Fifty frames let the flip finish. The widening is then measured from that point over
			// 20 more frames.
			Host.Frames(50);
			Assert.False(right.positive);
			float wider = right.transform.position.x - left.transform.position.x;
			Host.Frames(20);
			Assert.True(right.transform.position.x - left.transform.position.x > wider);
		}

		[Fact]
		public void TheFanSpinsUpBlowsWindThenDustAndStopsOnTheNextClick()
		{
			RotateConstantly blades = null;
			ParticleSystem wind = null, dust = null;
			Animation leaves = null;
			Mover offButton = null;
			Scene(() =>
			{
				GameObject go = Block("Fan", 0, 0);
				go.AddComponent<DragByCollider>();
				blades = new GameObject("Blades").AddComponent<RotateConstantly>();
				wind = new GameObject("Wind").AddComponent<ParticleSystem>();
				dust = new GameObject("Dust").AddComponent<ParticleSystem>();
				leaves = new GameObject("Leaves").AddComponent<Animation>();
				leaves.clip = RiggingTests.MakeClip("blow", 2f);
				Controlador_Ventilador fan = go.AddComponent<Controlador_Ventilador>();
				fan.helice = blades;
				fan.vento = wind;
				fan.po = dust;
				fan.animationControl = leaves.gameObject.AddComponent<AnimatorControl>();
				fan.botaoLigado = MoverTo(Block("OnButton", 3, 0), 3, -0.2f, 0.1f).transform;
				offButton = MoverTo(Block("OffButton", 4, 0), 4, -0.2f, 0.1f);
				fan.botaoDesligado = offButton.transform;
			});
			Host.Click("Fan");
			// From rest at 200 degrees a second squared: the wind at 3 s, the dust and the leaves at 6 s.
			Host.Frames(150);
			Assert.True(wind.enableEmission);
			Assert.False(dust.enableEmission);
			Assert.Equal(-0.2f, offButton.transform.position.y, 4);
			// 160 more frames take the run to 6.2 s. Dust and the leaves' clip have started, and
			// the blades hold near 1200 degrees a second rather than the 1240 that steady
			// acceleration would reach.
			Host.Frames(160);
			Assert.True(dust.enableEmission);
			Assert.True(leaves["blow"].speed > 0);
			Assert.InRange(blades.degreesPerSecond, 1200f, 1204f);

			// The second click stops both emitters at once and returns the off button's mover to y
			// 0. The blades then spin down, and after 310 frames two reads five frames apart find
			// them at rest.
			Host.Click("Fan");
			Assert.False(wind.enableEmission || dust.enableEmission);
			Assert.Equal(0f, offButton.transform.position.y, 4);
			Host.Frames(310);
			Quaternion still = blades.transform.rotation;
			Host.Frames(5);
			Assert.Equal(still, blades.transform.rotation);
		}

		[Fact]
		public void ClosenessDrivesTheMoversTheLightAndTheAlpha()
		{
			Transform hand = null;
			Mover lid = null, gear = null, door = null;
			Light lamp = null;
			Renderer glass = null;
			Scene(() =>
			{
				hand = Point("Hand", 6, 0);
				lid = MoverTo(Block("Lid", 0, 3), 2, 3, 1f);
				door = MoverTo(Block("Door", 0, 6), 2, 6, 1f);
				gear = MoverTo(Block("Gear", 0, -3), 2, -3, 1f);
				gear.loop = true;
				gear.autoMove = true;
				lamp = new GameObject("Lamp").AddComponent<Light>();
				LightFade fade = lamp.gameObject.AddComponent<LightFade>();
				fade.fadeSpeed = 10;
				glass = Block("Glass", 0, 0).renderer;
				GameObject props = new GameObject("Props");
				props.AddComponent<AproxMover>().targetMovers.Add(lid);
				props.AddComponent<AproxMoverSpeed>().targetMovers.Add(gear);
				props.AddComponent<AproxLamp>().targetLight = fade;
				props.AddComponent<AproxAlpha>().targetRenderes.Add(glass);
				props.AddComponent<AproxPlay>().moverList.Add(door);
				foreach (AproxProp p in props.GetComponents<AproxProp>())
				{
					p.target2 = hand;
					p.minDist = 1;
					p.maxDist = 5;
				}
			});
			// The hand starts at x 6, past maxDist 5, so every effect rests at its zero end.
			Host.Frames(20);
			// Beyond maxDist: the lid shut, the gear still, the lamp dark and the glass clear.
			float gearAt = gear.transform.position.x;
			Host.Frames(5);
			Assert.Equal(gearAt, gear.transform.position.x);
			Assert.Equal(0f, lid.transform.position.x);
			Assert.Equal(0f, lamp.intensity);
			Assert.Equal(0f, glass.material.color.a);

			// At 3 the hand is halfway between maxDist and minDist: (5 − 3) / (5 − 1) = 0.5. So
			// the lid and door stand at 1 of their 2 units, the lamp at 2.5, the glass at alpha
			// 0.5, and the gear runs at half speed.
			hand.position = new Vector3(3, 0, 0);
			Host.Frames(30);
			Assert.Equal(1f, lid.transform.position.x, 3);
			Assert.Equal(1f, door.transform.position.x, 3);
			Assert.Equal(2.5f, lamp.intensity, 3);
			Assert.Equal(0.5f, glass.material.color.a, 3);
			// Adding 2 and taking % 2 folds a step that wraps past the loop's end back into the
			// range 0 to 2. For example, 1.95 to 0.05 gives (−1.9 + 2) % 2 = 0.1.
			gearAt = gear.transform.position.x;
			Host.Frames(5);
			// Half speed: 5 frames of a 1 s loop over 2 units.
			Assert.Equal(0.1f, (gear.transform.position.x - gearAt + 2f) % 2f, 3);

			// At 0.5 the hand is inside minDist, so every effect is full: the movers at 2, the
			// lamp at 5 and alpha at 1.
			hand.position = new Vector3(0.5f, 0, 0);
			Host.Frames(30);
			Assert.Equal(2f, lid.transform.position.x, 3);
			Assert.Equal(2f, door.transform.position.x, 3);
			Assert.Equal(5f, lamp.intensity, 3);
			Assert.Equal(1f, glass.material.color.a);
		}

		[Fact]
		public void TheCranksSpeedTurnsAndTintsTheDialAndItsAmountMovesThePiston()
		{
			Accumulator acc = null;
			Transform dial = null;
			Renderer stove = null;
			Mover piston = null, wheel = null;
			Scene(() =>
			{
				GameObject crank = new GameObject("Crank");
				acc = crank.AddComponent<Accumulator>();
				acc.snapBackTime = 1000;
				dial = Block("Dial", 0, 0).transform;
				stove = Block("Stove", 2, 0).renderer;
				// The piston's x is expected to track the accumulated amount, while the looping
				// wheel, below, tracks the amount modulo 1.
				piston = MoverTo(Block("Piston", 0, -2), 10, -2, 10);
				AccumulatorHeat heat = crank.AddComponent<AccumulatorHeat>();
				heat.acc = acc;
				heat.rotationTarget = dial;
				heat.colorTarget = stove.transform;
				heat.defaultColor = Color.white;
				heat.maxColor = Color.red;
				heat.minColor = Color.blue;
				heat.objectsToMove.Add(piston);
				heat.objectsToMove.Add(wheel = MoverTo(Block("Wheel", 0, 2), 1, 2, 1));
				wheel.loop = true;
			});
			Host.Frames(1);
			// A speed of 5 is half the top speed, so the dial turns to 60 degrees and the stove
			// blends halfway from white to red, (1, 0.5, 0.5), which makes g 0.5.
			acc.AddSpeed(5);
			Host.Frames(25);
			// Half the top speed: half the angle and half the tint.
			Assert.InRange(dial.eulerAngles.z, 59.5f, 60f);
			Assert.InRange(stove.material.color.g, 0.49f, 0.51f);
			Assert.Equal(acc.amount, piston.transform.position.x, 3);
			// A looping mover goes round its timeline.
			Assert.Equal(acc.amount % 1f, wheel.transform.position.x, 3);

			// Adding −10 takes the speed to −5. The dial turns the other way to −60, which reads
			// as 300, and the colour blends halfway to blue, (0.5, 0.5, 1), which makes r 0.5.
			acc.AddSpeed(-10);
			Host.Frames(1);
			Assert.InRange(dial.eulerAngles.z, 299.5f, 300.5f);
			Assert.InRange(stove.material.color.r, 0.49f, 0.51f);

			// Adding the negative of the current speed brings it to zero, and at zero the dial
			// returns to identity and the stove to defaultColor.
			acc.AddSpeed(-acc.speed);
			Host.Frames(1);
			Assert.Equal(0f, acc.speed);
			Assert.Equal(Quaternion.identity, dial.rotation);
			Assert.Equal(Color.white, stove.material.color);
		}

		[Fact]
		public void RubbingMakesHeatThatShowsPlaysItsMoversAndFadesAway()
		{
			Renderer spark = null;
			Mover glow = null;
			Scene(() =>
			{
				GameObject rubber = Block("Rubber", 0, 0);
				rubber.AddComponent<DragObjectAlongAxis>().targetAxis = Vector3.right;
				spark = Block("Spark", 0, 2).renderer;
				glow = MoverTo(Block("Glow", 3, 0), 3, 1, 0.2f);
				Atritorador friction = new GameObject("Friction").AddComponent<Atritorador>();
				friction.target = rubber.transform;
				friction.toFade.Add(spark);
				friction.movers.Add(glow);
				friction.fullAlpha = 6;
				friction.degeneration = 4;
			});
			Host.Frames(2);
			// One 200 px rub is expected to raise the spark's alpha only partway without playing
			// the glow mover. Rubbing back and forth below adds enough heat for the glow to move.
			Host.Drag("Rubber", 200, 0);
			Assert.InRange(spark.material.color.a, 0.3f, 0.6f);
			Assert.Equal(0f, glow.transform.position.y);
			Host.Drag("Rubber", -300, 0);
			Host.Drag("Rubber", 300, 0);
			Host.Frames(10);
			Assert.Equal(1f, glow.transform.position.y);

			// Left alone, the heat wears off: the movers go back and the spark fades out.
			Host.Frames(150);
			Assert.Equal(0f, glow.transform.position.y);
			Assert.True(spark.material.color.a <= 0);
		}

		[Fact]
		public void CollisionsAndTriggersSendTheirSignal()
		{
			GameObject ball = null;
			MotionLog target = null;
			Scene(() =>
			{
				target = new GameObject("Target").AddComponent<MotionLog>();
				ball = Block("Ball", -3, 0);
				// The bin checks names and the wall checks tags, so the one ball sets off both
				// signals.
				ball.tag = "Player";
				ball.AddComponent<Rigidbody>();
				GameObject bin = Block("Bin", 0, 0);
				bin.collider.isTrigger = true;
				CollisionSendSignal inBin = bin.AddComponent<CollisionSendSignal>();
				inBin.isTrigger = true;
				inBin.namesToCheck = new[] { "Ball" };
				inBin.tagsToCheck = new string[0];
				inBin.messageTarget = target.gameObject;
				inBin.type = CollisionSendSignal.MessageType.INT;
				inBin.commandName = "Count";
				// commandValue is text. The type makes it arrive as the int 7 here and as the
				// float 1.5 below, as the log shows.
				inBin.commandValue = "7";
				CollisionSendSignal wall = Block("Wall", 3, 0).AddComponent<CollisionSendSignal>();
				wall.namesToCheck = new string[0];
				wall.tagsToCheck = new[] { "Player" };
				wall.messageTarget = target.gameObject;
				wall.type = CollisionSendSignal.MessageType.FLOAT;
				wall.commandName = "Heat";
				wall.commandValue = "1.5";
			});
			Host.Frames(2);
			Assert.Empty(target.log);
			// The ball is placed directly. The two frames after each move let the physics step
			// report the overlap or contact before the next move, which keeps the order Count then
			// Heat.
			ball.transform.position = Vector3.zero;
			Host.Frames(2);
			ball.transform.position = new Vector3(3, 0, 0);
			Host.Frames(2);
			Assert.Equal(new[] { "Count 7", "Heat 1.5" }, target.log);
		}

		[Fact]
		public void AClickSwitchPlaysItsMoversNowAndItsDelayedPartsLaterAndBack()
		{
			Mover lever = null, water = null;
			GameObject bulb = null;
			ParticleSystem steam = null;
			Scene(() =>
			{
				GameObject go = Block("Switch", 0, 0);
				go.AddComponent<DragByCollider>();
				ClickActivate click = go.AddComponent<ClickActivate>();
				lever = MoverTo(Block("Lever", 2, 0), 2, 1, 0.1f);
				water = MoverTo(Block("Water", 4, 0), 4, 1, 0.1f);
				bulb = new GameObject("Bulb");
				steam = new GameObject("Steam").AddComponent<ParticleSystem>();
				click.clickMovers.Add(lever);
				click.delayMovers.Add(water);
				click.activateObjest.Add(bulb);
				click.particles.Add(steam);
				click.delay = 0.5f;
			});
			Assert.False(bulb.activeSelf || steam.enableEmission);
			Host.Click("Switch");
			// After 5 frames (0.1 s), the click movers and particles have started, while the bulb
			// and the delayed mover wait out the 0.5 s delay.
			Host.Frames(5);
			Assert.Equal(1f, lever.transform.position.y);
			Assert.True(steam.enableEmission);
			Assert.False(bulb.activeSelf);
			Assert.Equal(0f, water.transform.position.y);
			// At 30 frames (0.6 s) the delay has passed, so the bulb is active and the water mover
			// is up.
			Host.Frames(25);
			Assert.True(bulb.activeSelf);
			Assert.Equal(1f, water.transform.position.y);

			// The second click reverses the switch. The lever, bulb and steam go back at once, and
			// the water waits out the delay before it returns.
			Host.Click("Switch");
			Host.Frames(5);
			Assert.Equal(0f, lever.transform.position.y);
			Assert.False(bulb.activeSelf || steam.enableEmission);
			Assert.Equal(1f, water.transform.position.y);
			Host.Frames(25);
			Assert.Equal(0f, water.transform.position.y);
		}

		[Fact]
		public void ASwitcherShowsItsTokensOnHoverAndKeepsThemOnAClick()
		{
			GameObject token = null;
			Scene(() =>
			{
				Block("Board", 0, 0).AddComponent<Switcher>().activateList.Add((token = new GameObject("Token")).AddComponent<SwitcherToken>());
			});
			Assert.False(token.activeSelf);
			// Hovering over the board shows the token at once. Moving away hides it again within
			// 15 frames.
			Host.MoveMouse(512, 384);
			Host.Frames(1);
			Assert.True(token.activeSelf);
			Host.MoveMouse(10, 10);
			Host.Frames(15);
			Assert.False(token.activeSelf);

			// A click keeps the token shown after the mouse leaves, and a second click releases
			// it.
			Host.Click("Board");
			Host.MoveMouse(10, 10);
			Host.Frames(15);
			Assert.True(token.activeSelf);
			Host.Click("Board");
			Host.MoveMouse(10, 10);
			Host.Frames(15);
			Assert.False(token.activeSelf);
		}

		[Fact]
		public void ThreeDButtonsSendTheirMessageOnAPressOrADoubleTap()
		{
			MotionLog target = null;
			MessageButton widget = null;
			Scene(() =>
			{
				target = new GameObject("Target").AddComponent<MotionLog>();
				Message3DButton once = Block("Once", -2, 0).AddComponent<Message3DButton>();
				once.messageTarget = target.gameObject;
				once.messageMethod = "Heat";
				once.messageType = Message3DButton.MessageType.Float;
				once.message = "0.5";
				Message3DButton twice = Block("Twice", 2, 0).AddComponent<Message3DButton>();
				twice.messageTarget = target.gameObject;
				twice.messageMethod = "Count";
				twice.messageType = Message3DButton.MessageType.Int;
				twice.message = "2";
				twice.doubleTap = true;
				GameObject root = new GameObject("UI Root");
				root.AddComponent<UIRoot>();
				widget = new GameObject("Widget").AddComponent<MessageButton>();
				widget.gameObject.AddComponent<BoxCollider>();
				widget.transform.parent = root.transform;
				widget.messageTarget = target.gameObject;
				widget.messageMethod = "Count";
				widget.message = "3";
				widget.messageType = MessageButton.MessageType.Int;
			});
			// Twice needs two clicks: the first click alone sends nothing, and the second sends
			// Count 2. After 30 frames a lone click again sends nothing.
			Host.Click("Once");
			Host.Click("Twice");
			Assert.Equal(new[] { "Heat 0.5" }, target.log);
			Host.Click("Twice");
			Assert.Equal(new[] { "Heat 0.5", "Count 2" }, target.log);
			Host.Frames(30);
			Host.Click("Twice");
			Assert.Equal(2, target.log.Count);

			// The widget under UIRoot sends on every click, so two clicks log Count 3 twice.
			Host.Click("Widget");
			Host.Click("Widget");
			Assert.Equal(new[] { "Heat 0.5", "Count 2", "Count 3", "Count 3" }, target.log);
		}

		[Fact]
		public void HoveringSendsAMessageAndHighlightsUntilTheMouseLeaves()
		{
			MessageLog target = null;
			Renderer glow = null;
			MouseHighlight highlight = null;
			Scene(() =>
			{
				target = new GameObject("Target").AddComponent<MessageLog>();
				ButtonCallSendMessageMO hot = Block("Hot", -2, 0).AddComponent<ButtonCallSendMessageMO>();
				hot.target = target.gameObject;
				hot.message = "Ping";
				GameObject go = Block("Glow", 2, 0);
				glow = go.renderer;
				ColorFade fade = go.AddComponent<ColorFade>();
				fade.fromColor = Color.yellow;
				fade.toColor = Color.white;
				fade.timeout = 0.2f;
				fade.waitTime = 0.1f;
				fade.inverted = true;
				highlight = go.AddComponent<MouseHighlight>();
			});
			Host.Frames(1);
			// These are the screen points of the two blocks, so the mouse can be placed over each
			// one.
			Vector3 hot = Camera.main.WorldToScreenPoint(new Vector3(-2, 0, 0));
			Vector3 lit = Camera.main.WorldToScreenPoint(new Vector3(2, 0, 0));
			Host.MoveMouse(hot.x, hot.y);
			Assert.NotEmpty(target.log);
			// Once the mouse leaves Hot the pings stop. Over Glow, the highlight plays its fade
			// and rests on yellow.
			Host.MoveMouse(lit.x, lit.y);
			int pings = target.log.Count;
			Host.Frames(20);
			Assert.Equal(pings, target.log.Count);
			Assert.Equal(Color.yellow, glow.material.color);
			// With the mouse away, the highlight fades back to white.
			Host.MoveMouse(10, 10);
			Host.Frames(20);
			Assert.Equal(Color.white, glow.material.color);

			// DisableFor makes the highlight ignore the hover for 0.5 s. At 5 frames (0.1 s) Glow
			// is still white; at 30 frames (0.6 s) the highlight has resumed and turned it yellow.
			highlight.DisableFor(0.5f);
			Host.MoveMouse(lit.x, lit.y);
			Host.Frames(5);
			Assert.Equal(Color.white, glow.material.color);
			Host.Frames(25);
			Assert.Equal(Color.yellow, glow.material.color);
		}

		[Fact]
		public void AMagnetPullsInTheTargetsWithinReachAndCarriesThem()
		{
			MagnetMover magnet = null;
			Mover near = null, far = null;
			Transform pile = null;
			Scene(() =>
			{
				pile = new GameObject("Pile").transform;
				// Near starts 1.5 from the magnet, inside the Reach marker at 2, while Far at 5 is
				// outside it. Both movers end at x 0.5 if they are played.
				near = MoverTo(Block("Near", 1.5f, 0), 0.5f, 0, 0.2f);
				far = MoverTo(Block("Far", 5, 0), 0.5f, 0, 0.2f);
				// Pile is their common parent, and Reset hands Near back to it.
				near.transform.parent = far.transform.parent = pile;
				magnet = Block("Magnet", 0, 0).AddComponent<MagnetMover>();
				magnet.targets.Add(near);
				magnet.targets.Add(far);
				magnet.minMarker = Point("Reach", 2, 0);
			});
			Host.Frames(15);
			Assert.Same(magnet.transform, near.transform.parent);
			Assert.Equal(0.5f, near.transform.position.x, 3);
			Assert.Equal(5f, far.transform.position.x);
			// Near is now the magnet's child, so moving the magnet carries it.
			magnet.transform.position = new Vector3(0, 3, 0);
			Assert.Equal(3f, near.transform.position.y, 3);

			magnet.Reset();
			Assert.Same(pile, near.transform.parent);
			Assert.Equal(new Vector3(1.5f, 0, 0), near.transform.position);
		}

		[Fact]
		public void AShakenObjectWandersRoundItsPlace()
		{
			GameObject leaf = null;
			Scene(() =>
			{
				ObjectShake shake = (leaf = Block("Leaf", 1, 1)).AddComponent<ObjectShake>();
				shake.sides = 3;
				shake.range = 0.2f;
				shake.speed = 2;
			});
			Host.Frames(1);
			Assert.Equal("Leaf_movers", leaf.transform.parent.name);
			// The loop counts the frames in which the leaf moved and tracks the farthest it
			// strayed from its start at (1, 1, 0).
			float farthest = 0;
			int moves = 0;
			for (int i = 0; i < 100; i++)
			{
				Vector3 last = leaf.transform.position;
				Host.Frames(1);
				if (leaf.transform.position != last) moves++;
				farthest = Mathf.Max(farthest, (leaf.transform.position - new Vector3(1, 1, 0)).magnitude);
			}
			// The anchors stand on a circle of the range times the size of its scale.
			Assert.InRange(farthest, 0.1f, 0.2f * Mathf.Sqrt(3) + 1e-4f);
			Assert.Equal(100, moves);
		}

		[Fact]
		public void AStepObjectRunsTheBehavioursOfEachStateItIsGiven()
		{
			MessageLog target = null;
			GameObject lid = null;
			StepObjectBehavior step = null;
			Scene(() =>
			{
				target = new GameObject("Target").AddComponent<MessageLog>();
				lid = new GameObject("Lid");
				GameObject chest = Block("Chest", 0, 0);
				chest.AddComponent<DragByCollider>();
				chest.AddComponent<ButtonCallSendMessage>().message = "Open";
				step = chest.AddComponent<StepObjectBehavior>();
				// Each entry is keyed by a state name. Start sends "Say" with "open" to the
				// target, Idle turns the lid off, and End sets the lid's x to 2.
				step.Behaviours = new[] {
					new ObjectBehaviourAtribute { condition = "Start", inputOne = "Say", inputTwo = "open", target = target.gameObject },
					new ObjectBehaviourAtribute { condition = "Idle", command = ObjectBehaviourAtribute.Operation.ToggleActive, inputTwo = "off", target = lid },
					new ObjectBehaviourAtribute { condition = "End", command = ObjectBehaviourAtribute.Operation.SetPosition, inputOne = "2", inputTwo = "setx", target = lid }
				};
			});
			Host.Click("Chest");
			Assert.Equal(new[] { "Say open" }, target.log);
			// The state name is given in lower case and still runs the Idle entry 0.2 s later: the
			// lid is active right after the call and off after 12 frames.
			step.DelayedExecute(0.2f, "idle");
			Assert.True(lid.activeSelf);
			Host.Frames(12);
			Assert.False(lid.activeSelf);
			// Close runs the End entry at once and leaves the object in the Sleep state.
			step.Close();
			Assert.Equal(2f, lid.transform.position.x);
			Assert.Equal("Sleep", step.currentState);
		}

		[Fact]
		public void TheHelpSwitchPlaysItsParticlesAndShowsTheLineForALifetime()
		{
			InteractionIndicatorManager help = null;
			ParticleSystem sparks = null, trail = null;
			LineDrawer line = null;
			Scene(() =>
			{
				help = new GameObject("HelpGeneralSwitch").AddComponent<InteractionIndicatorManager>();
				help.indicators = new List<GameObject>();
				sparks = new GameObject("Sparks").AddComponent<ParticleSystem>();
				sparks.gameObject.AddComponent<ParticlePlayer>();
				trail = new GameObject("Trail").AddComponent<ParticleSystem>();
				trail.startLifetime = 0.5f;
				line = trail.gameObject.AddComponent<LineDrawer>();
				line.references = new GameObject[0];
				trail.gameObject.AddComponent<DragButtonParticleBehaviour>().ld = line;
				help.indicators.Add(trail.gameObject);
			});
			Host.Frames(1);
			Assert.False(sparks.isPlaying || trail.isPlaying);
			Assert.Equal(0f, line.lineSize);
			// Play starts both the sparks, which carry a ParticlePlayer, and the listed trail, and
			// the trail's behaviour shows the line at size 0.05.
			help.Play();
			Assert.True(sparks.isPlaying && trail.isPlaying);
			Assert.Equal(0.05f, line.lineSize);
			// Thirty frames (0.6 s) outlast the trail's 0.5 s startLifetime, so the trail has
			// stopped and the line is hidden again.
			Host.Frames(30);
			Assert.False(trail.isPlaying);
			Assert.Equal(0f, line.lineSize);

			// The sparks play again just before their run would end.
			sparks.Stop();
			Host.Frames(230);
			Assert.True(sparks.isPlaying);
		}
	}
}
