// Keys, clicks and messages that switch objects: KeyListener, ButtonCallSendMessage,
// DeactivateWhenClicked, ModuleSwitch, SwitchState, SwitcherToken, DelayedActivate,
// InteractionIndicatorManager and PlayActiveModule.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Records the messages it receives.</summary>
	public class MessageLog : MonoBehaviour
	{
		/// <summary>
		/// Names of received messages, in arrival order; the private methods are reached through
		/// SendMessage.
		/// </summary>
		public List<string> log = new List<string>();
		void Play() { log.Add("Play"); }
		void Ping() { log.Add("Ping"); }
		void Say(string text) { log.Add("Say " + text); }
	}

	public class SwitchesTests : HostTest
	{
		[Fact]
		public void AKeyReleaseSendsEachOfItsMessages()
		{
			MessageLog target = null;
			LoadTestScene(() =>
			{
				target = new GameObject("Target").AddComponent<MessageLog>();
				KeyListener keys = new GameObject("Keys").AddComponent<KeyListener>();
				// Two tokens share P and one listens for H.
				keys.tokens.Add(new KeyListener.KeyToken { key = KeyCode.P, target = target.gameObject, message = "Play" });
				keys.tokens.Add(new KeyListener.KeyToken { key = KeyCode.P, target = target.gameObject, message = "Ping" });
				keys.tokens.Add(new KeyListener.KeyToken { key = KeyCode.H, target = target.gameObject, message = "Ping" });
			});
			// Holding P down for a frame sends nothing. On release both P messages go out in token
			// order, and the H token stays silent.
			EngineHost.Key(KeyCode.P, true);
			Host.Frames(1);
			Assert.Empty(target.log);
			Host.Key(KeyCode.P);
			Assert.Equal(new[] { "Play", "Ping" }, target.log);
		}

		[Fact]
		public void AClickSendsTheMessageWithItsParameterOrToItself()
		{
			MessageLog target = null;
			ButtonCallSendMessage withParam = null, toSelf = null;
			LoadTestScene(() =>
			{
				target = new GameObject("Target").AddComponent<MessageLog>();
				withParam = new GameObject("Button").AddComponent<ButtonCallSendMessage>();
				withParam.target = target.gameObject;
				withParam.message = "Say";
				// With useParameter on, the parameter string is passed along, which logs "Say
				// hello".
				withParam.useParameter = true;
				withParam.parameter = "hello";
				// With no target set, this button sends to its own object, whose MessageLog
				// records it. Both OnClick and SingleClick trigger a send.
				toSelf = target.gameObject.AddComponent<ButtonCallSendMessage>();
				toSelf.message = "Play";
			});
			Host.Frames(1);
			withParam.SendMessage("OnClick");
			toSelf.SendMessage("SingleClick", Vector2.zero);
			Assert.Equal(new[] { "Say hello", "Play" }, target.log);
		}

		[Fact]
		public void ClickedObjectsHideAndComeBackWhenReenabled()
		{
			GameObject a = null, b = null;
			DeactivateWhenClicked clicker = null;
			LoadTestScene(() =>
			{
				a = new GameObject("A");
				b = new GameObject("B");
				clicker = new GameObject("Clicker").AddComponent<DeactivateWhenClicked>();
				clicker.objectList.Add(a);
				clicker.objectList.Add(b);
			});
			Host.Frames(1);
			// WasClicked hides every listed object. Re-activating the clicker brings them back,
			// but once enableOnEnable is false, re-enabling the component leaves them hidden.
			clicker.SendMessage("WasClicked");
			Assert.False(a.activeSelf || b.activeSelf);
			clicker.gameObject.SetActive(false);
			clicker.gameObject.SetActive(true);
			Assert.True(a.activeSelf && b.activeSelf);

			clicker.SendMessage("WasClicked");
			clicker.enableOnEnable = false;
			clicker.enabled = false;
			clicker.enabled = true;
			Assert.False(a.activeSelf);
		}

		[Fact]
		public void ModulesStartOffAndOneIsChosen()
		{
			ModuleSwitch modules = null;
			GameObject[] m = new GameObject[3];
			LoadTestScene(() =>
			{
				for (int i = 0; i < 3; i++) m[i] = new GameObject("Module" + i);
				modules = new GameObject("Modules").AddComponent<ModuleSwitch>();
				modules.Modules = m;
			});
			Host.Frames(1);
			Assert.All(m, go => Assert.False(go.activeSelf));

			// ToggleOn shows only module 1. Toggle(1) then Toggle(2) ends with only module 2 on,
			// and ToggleAll flips each module: [F, F, T] becomes [T, T, F].
			modules.SendMessage("ToggleOn", 1);
			Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(m, go => go.activeSelf));
			modules.Toggle(1);
			modules.Toggle(2);
			Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(m, go => go.activeSelf));
			modules.ToggleAll();
			Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(m, go => go.activeSelf));
		}

		[Fact]
		public void SwitchStateFlipsEachObjectOnItsOwn()
		{
			SwitchState sw = null;
			GameObject a = null, b = null;
			LoadTestScene(() =>
			{
				a = new GameObject("A");
				b = new GameObject("B");
				sw = new GameObject("Switch").AddComponent<SwitchState>();
				sw.objs = new[] { a, b };
				// startOff turns both objects off. Toggle then flips each one from its own state,
				// so a goes off while b comes on.
				sw.startOff = true;
			});
			Host.Frames(1);
			Assert.False(a.activeSelf || b.activeSelf);
			a.SetActive(true);
			sw.Toggle();
			Assert.False(a.activeSelf);
			Assert.True(b.activeSelf);
		}

		[Fact]
		public void ASharedTokenStaysOnUntilEverySwitcherTurnsItOff()
		{
			SwitcherToken token = null;
			LoadTestScene(() => { token = new GameObject("Token").AddComponent<SwitcherToken>(); });
			// Ons and offs are counted. Two ons need two offs before the object deactivates, and
			// an extra off leaves the count at zero rather than below it.
			token.SetState(true);
			token.SetState(true);
			token.SetState(false);
			Assert.True(token.gameObject.activeSelf);
			token.SetState(false);
			Assert.False(token.gameObject.activeSelf);
			// An extra off keeps the count at zero, so one on is enough afterwards.
			token.SetState(false);
			token.SetState(true);
			token.SetState(false);
			Assert.False(token.gameObject.activeSelf);
		}

		[Fact]
		public void DelayedActivationHappensAfterItsDelayUnlessTurnedOff()
		{
			DelayedActivate delayed = null;
			GameObject a = null;
			LoadTestScene(() =>
			{
				a = new GameObject("A");
				a.SetActive(false);
				delayed = new GameObject("Delayed").AddComponent<DelayedActivate>();
				delayed.targets = new[] { a };
			});
			// The target is still off after 20 frames and on after 26, so the 0.5 s delay ends
			// between those frames.
			delayed.TurnOn(0.5f);
			Host.Frames(20);
			Assert.False(a.activeSelf);
			Host.Frames(6);
			Assert.True(a.activeSelf);

			a.SetActive(false);
			delayed.TurnOn(0.1f);
			// A TurnOff with a longer delay, issued after the TurnOn, leaves the target off once
			// both delays have passed.
			delayed.TurnOff(0.2f);
			Host.Frames(20);
			Assert.False(a.activeSelf);
		}

		[Fact]
		public void IndicatorsPlayAndOnlyActiveModulesAreTold()
		{
			MessageLog one = null, two = null, silent = null;
			InteractionIndicatorManager indicators = null;
			PlayActiveModule modules = null;
			LoadTestScene(() =>
			{
				one = new GameObject("One").AddComponent<MessageLog>();
				two = new GameObject("Two").AddComponent<MessageLog>();
				silent = new GameObject("Silent").AddComponent<MessageLog>();
				indicators = new GameObject("Indicators").AddComponent<InteractionIndicatorManager>();
				indicators.indicators = new List<GameObject>();
				modules = new GameObject("Modules").AddComponent<PlayActiveModule>();
			});
			indicators.SendMessage("AddItem", one.gameObject);
			// The same object is added twice and Play reaches it twice: duplicates are kept.
			indicators.SendMessage("AddItem", one.gameObject);
			indicators.SendMessage("Play");
			Assert.Equal(2, one.log.Count);

			modules.AddItem(two.gameObject);
			modules.AddItem(silent.gameObject);
			// Deactivated after being added, so Play skips it and only the active module logs the
			// message.
			silent.gameObject.SetActive(false);
			modules.Play();
			Assert.Single(two.log);
			Assert.Empty(silent.log);
		}
	}
}
