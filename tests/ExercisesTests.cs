// The exercises that scenes hold, each in a short scene placed as a scene author would, with blank
// placeholder objects, solved and missed with the host's mouse: the balance scale, the chalkboard
// question, the bottles, the link board, the memory game, the name match, the typed numbers, the
// slots, the separators, the periodic table and its electron shells, the microscope and HTML on
// a 3D plane.
using System;
using System.Collections.Generic;
using PowerUI;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Builds one small scene per exercise inside a Scene callback, wiring each component's fields
	/// by hand, then drives it with Host clicks, drags and frame steps and asserts positions,
	/// colours, materials and active states. The locals declared before each Scene call are filled
	/// in by the callback, so the assertions after it reach the same objects. The helpers make
	/// children, message-sending buttons, one-second colour flashes, element tiles and weight
	/// templates. Templates go through EngineHost.MakePrefab, so the scene holds only their clones,
	/// which is why the balance test looks up names ending in "(Clone)". The frame counts between
	/// actions give timed moves, fades and delays room to finish before a check.
	/// </summary>
	public class ExercisesTests : SceneTest
	{
		/// <summary>A point under a parent.</summary>
		static Transform Child(string name, Transform parent, float x, float y)
		{
			Transform t = Point(name, x, y);
			// In Unity, setting parent keeps the world position, so x and y are world coordinates:
			// the left slots at -2.5 and -1.5 sit around a plate placed at -2.
			t.parent = parent;
			return t;
		}

		/// <summary>A block that sends a message to a target when clicked.</summary>
		static GameObject Button(string name, float x, float y, GameObject target, string message, string parameter = null)
		{
			GameObject go = Block(name, x, y);
			// Every clickable block here carries a DragByCollider, and the memory test paces its
			// clicks around how it filters hits.
			go.AddComponent<DragByCollider>();
			ButtonCallSendMessage send = go.AddComponent<ButtonCallSendMessage>();
			send.target = target;
			send.message = message;
			// A null parameter sends the message with no argument; the digit keys pass "2", "4" or
			// "7" as a string.
			send.useParameter = parameter != null;
			send.parameter = parameter;
			return go;
		}

		/// <summary>A fade that shows a colour for a second, then goes back to white.</summary>
		static ColorFade Flash(GameObject go, Color c)
		{
			ColorFade fade = go.AddComponent<ColorFade>();
			fade.fromColor = c;
			// With inverted set, the fade runs from fromColor back to white, so an object whose
			// flash never fired reads white, as the congrats checks expect.
			fade.inverted = true;
			fade.waitTime = 1;
			return fade;
		}

		/// <summary>The newest chalk line that shows.</summary>
		static LinhaGiz LastLine()
		{
			// Only a strictly greater ordinal name replaces the current pick, so when several
			// lines share a name, the first one returned is kept.
			LinhaGiz last = null;
			// FindObjectsOfType returns only active objects, so a hidden line drops out, and the
			// result is null when no line shows.
			foreach (LinhaGiz l in UnityEngine.Object.FindObjectsOfType<LinhaGiz>())
				if (last == null || string.CompareOrdinal(l.name, last.name) > 0) last = l;
			return last;
		}

		/// <summary>An element tile of the table.</summary>
		static PeriodicToken Element(string id, float x, float y, PeriodicTable table, params int[] shells)
		{
			PeriodicToken token = Block(id, x, y).AddComponent<PeriodicToken>();
			token.id = id;
			// One count per shell, as in H (1), He (2) and Li (2, 1); the electron test fills Li's
			// shells to exactly these counts.
			token.shells = shells;
			token.table = table;
			return token;
		}

		/// <summary>A template of a weight, as a prefab is: only its clones come alive.</summary>
		static Peso Weight(string name, int value)
		{
			// The lambda builds the template only; the scene's copies are found by the name with
			// "(Clone)" appended.
			return EngineHost.MakePrefab(() =>
			{
				Peso p = Block(name, 0, 0).AddComponent<Peso>();
				p.peso = value;
				return p;
			});
		}

		[Fact]
		public void TheBalanceShowsNextOnceTheLeftWeightsEqualTheTarget()
		{
			Balanca scale = null;
			GameObject next = null, wait = null;
			Scene(() =>
			{
				scale = new GameObject("Balanca").AddComponent<Balanca>();
				scale.braco = Point("Beam", 0, 2);
				scale.rotationSpeed = 10;
				scale.leftPlate = Point("LeftPlate", -2, 0).gameObject;
				Child("LeftSlot0", scale.leftPlate.transform, -2.5f, 0);
				Child("LeftSlot1", scale.leftPlate.transform, -1.5f, 0);
				scale.rightPlate = Point("RightPlate", 2, 0).gameObject;
				Child("RightSlot0", scale.rightPlate.transform, 2, 0);
				scale.startPosition = Point("Table", 0, -3).gameObject;
				Child("Spot0", scale.startPosition.transform, -1, -3);
				Child("Spot1", scale.startPosition.transform, 1, -3);
				// The target weight is 3 and the table holds 1 and 2, so only both small weights
				// together on the left plate balance it.
				Balanca.ConjuntoPeso set = new Balanca.ConjuntoPeso { alvo = Weight("Tres", 3) };
				set.mesa.Add(Weight("Um", 1));
				set.mesa.Add(Weight("Dois", 2));
				scale.conjuntos.Add(set);
				// The light's material colour is what the checks read for equal or different.
				scale.lightColor = Block("Light", 0, 3).renderer;
				scale.equalColor = Color.green;
				scale.diferentColor = Color.red;
				next = new GameObject("Next");
				wait = new GameObject("Wait");
				scale.nextActive = next;
				scale.nextInactive = wait;
			});
			Host.Frames(10);
			// After setup, the target's clone already sits on the right plate's only slot, at (2,
			// 0, 0).
			Assert.Equal(new Vector3(2, 0, 0), GameObject.Find("Tres(Clone)").transform.position);

			// Two against three: the scale tips and stays wrong.
			Host.Click("Dois(Clone)");
			// The clicked weight takes the left plate's first free slot, at -2.5.
			Host.Frames(100);
			Assert.Equal(new Vector3(-2.5f, 0, 0), GameObject.Find("Dois(Clone)").transform.position);
			// Left 2 against right 3 leaves the light on the different colour.
			Assert.Equal(Color.red, scale.lightColor.material.color);
			Assert.True(wait.activeSelf && !next.activeSelf);
			// The beam turns at rotationSpeed whenever the sides differ, so it is off identity by
			// now.
			Assert.True(scale.braco.localRotation != Quaternion.identity);

			Host.Click("Um(Clone)");
			Host.Frames(50);
			// The 1 fills the second slot, and 1 + 2 = 3 matches the target, so the light turns
			// green and next replaces wait.
			Assert.Equal(Color.green, scale.lightColor.material.color);
			Assert.True(next.activeSelf && !wait.activeSelf);

			// Taken back to the table, the weight unbalances it again.
			Host.Click("Um(Clone)");
			// Sent back, the weight lands on the table's first spot, (-1, -3), and the left side
			// is 2 again.
			Host.Frames(10);
			Assert.Equal(new Vector3(-1, -3, 0), GameObject.Find("Um(Clone)").transform.position);
			Assert.Equal(Color.red, scale.lightColor.material.color);
		}
		[Fact]
		public void TheChalkboardMarksTheChosenAnswerAndPlaysTheMoversOfItsResult()
		{
			BoardAnswerManager board = null;
			GameObject right = null, wrong = null;
			Scene(() =>
			{
				MarcadorGiz giz = Block("Chalk", 0, 3).AddComponent<MarcadorGiz>();
				// Each mark on the board is a clone of this line template, which LastLine then
				// finds.
				giz.linha = EngineHost.MakePrefab(() => new GameObject("Line").AddComponent<LinhaGiz>());
				right = new GameObject("Congrats");
				wrong = new GameObject("TryAgain");
				board = new GameObject("Board").AddComponent<BoardAnswerManager>();
				board.giz = giz;
				// Each mover list is played for its result, taking the object to the given point;
				// the asserts expect right at (0, 2) and wrong at (0, -2).
				board.correctMover.Add(MoverTo(right, 0, 2, 0.2f));
				board.wrongMover.Add(MoverTo(wrong, 0, -2, 0.2f));
				foreach (string name in new[] { "A", "B" })
					Block(name, name == "A" ? -2 : 2, 0).AddComponent<BoardAnswer>().manager = board;
				board.correctAnswer = GameObject.Find("A").GetComponent<BoardAnswer>();
				// Check sends Finish and Again sends Reset to the manager.
				Button("Check", 0, -3, board.gameObject, "Finish");
				Button("Again", 3, -3, board.gameObject, "Reset");
			});
			Host.Frames(2);
			Host.Click("B");
			LinhaGiz line = LastLine();
			// Picking an answer draws a line at it and moves the chalk there, with no frames
			// needed.
			Assert.Equal(new Vector3(2, 0, 0), line.transform.position);
			Assert.Equal(new Vector3(2, 0, 0), board.giz.transform.position);

			Host.Click("Check");
			Host.Frames(15);
			// A wrong pick hides its line at the check, and only the wrong movers play.
			Assert.False(line.gameObject.activeSelf);
			Assert.Equal(new Vector3(0, -2, 0), wrong.transform.position);
			Assert.Equal(Vector3.zero, right.transform.position);
			// Locked until the reset.
			Host.Click("A");
			// After Finish, answer clicks draw nothing until Reset.
			Assert.Null(LastLine());

			Host.Click("Again");
			// Reset returns the wrong mover's object to the origin at once.
			Assert.Equal(Vector3.zero, wrong.transform.position);
			Host.Click("A");
			Host.Click("Check");
			Host.Frames(15);
			Assert.Equal(new Vector3(-2, 0, 0), LastLine().transform.position);
			// A right answer keeps its line shown after the check.
			Assert.True(LastLine().gameObject.activeSelf);
			Assert.Equal(new Vector3(0, 2, 0), right.transform.position);
			Assert.Equal(Vector3.zero, wrong.transform.position);
		}

		[Fact]
		public void ABottleClickedPoursTheWaterIntoItAndTheFilledOneTakesNoClick()
		{
			Transform pour = null, water = null;
			AnimatorControl a = null;
			Scene(() =>
			{
				Transform shelf = Point("Shelf", 0, 0);
				BottleManager manager = new GameObject("Bottles").AddComponent<BottleManager>();
				manager.bottles = new List<Bottle>();
				foreach (string name in new[] { "BottleA", "BottleB" })
				{
					GameObject go = Block(name, name == "BottleA" ? -2 : 2, 0);
					go.transform.parent = shelf;
					AnimationClip clip = new AnimationClip();
					clip.length = 1f;
					// Each bottle gets a one-second clip named Pour that the animator control
					// plays.
					go.AddComponent<Animation>().AddClip(clip, "Pour");
					go.AddComponent<DragByCollider>();
					Bottle bottle = go.AddComponent<Bottle>();
					bottle.animatorControl = go.AddComponent<AnimatorControl>();
					bottle.manager = manager;
					bottle.centre = go.transform;
					bottle.offset = Vector3.up;
					// The water top marker sits at y 0.5 above each bottle, at its own x.
					bottle.waterTop = Child(name + "Top", go.transform, go.transform.position.x, 0.5f);
					manager.bottles.Add(bottle);
				}
				// BottleA starts filled, so the water follower first tracks its top.
				manager.startFilledBottle = manager.bottles[0];
				a = manager.bottles[0].animatorControl;
				pour = manager.targetTransform = Point("PourPoint", 0, 3);
				water = new GameObject("Water").transform;
				manager.waterTop = water.gameObject.AddComponent<Follower>();
				manager.waterTop.target = manager.bottles[0].waterTop;
			});
			Host.Frames(5);
			Host.Click("BottleA");
			// Clicking the filled bottle leaves the pour point, the animation and the water where
			// they were.
			Assert.Equal(new Vector3(0, 3, 0), pour.position);
			Assert.False(a.IsPlaying());
			Assert.Equal(new Vector3(-2, 0.5f, 0), water.position);

			Host.Click("BottleB");
			// Clicking BottleB at x 2 moves the pour point to (4, 1), moves the water to B's top
			// and starts A's pour animation.
			Assert.Equal(new Vector3(4, 1, 0), pour.position);
			Assert.Equal(new Vector3(2, 0.5f, 0), water.position);
			Assert.True(a.IsPlaying());
			// No click counts while it pours.
			Host.Click("BottleA");
			// While the pour plays, clicks are ignored and the pour point stays put.
			Assert.Equal(new Vector3(4, 1, 0), pour.position);

			Host.Frames(50);
			Host.Click("BottleA");
			// Once the pour is done, BottleA takes the click: the pour point lands at (-4, 1), the
			// mirror of B's, and the water goes back to A's top.
			Assert.Equal(new Vector3(-4, 1, 0), pour.position);
			Assert.Equal(new Vector3(-2, 0.5f, 0), water.position);
		}

		[Fact]
		public void TheLinkBoardColoursEachLinkAndCongratulatesOnlyWhenAllAreRight()
		{
			LinkBoard board = null;
			Scene(() =>
			{
				board = new GameObject("Board").AddComponent<LinkBoard>();
				board.marker = Point("Marker", 0, 0);
				// Half a second after a check, the colours return to neutral.
				board.resetTime = 0.5f;
				// Check sends ShowAnswers, and the board hides this button once every link is
				// right.
				board.checkAnswer = Button("Check", 0, -3, board.gameObject, "ShowAnswers");
				board.congrats = Block("Congrats", 0, 3).transform;
				Flash(board.congrats.gameObject, Color.green);
				// The right-hand ends sit at x 2: Meow at y 1 and Woof at y -1.
				LinkEnd meow = Block("Meow", 2, 1).AddComponent<LinkEnd>(), woof = Block("Woof", 2, -1).AddComponent<LinkEnd>();
				meow.board = woof.board = board;
				foreach (string name in new[] { "Cat", "Dog" })
				{
					GameObject go = Block(name, -2, name == "Cat" ? 1 : -1);
					// The path tracer draws each link with this material; its line renderer's
					// points are checked later.
					go.AddComponent<PathTracerByPoints>().traceMaterial = new Material(Shader.Find("Diffuse"));
					LinkLine line = go.AddComponent<LinkLine>();
					line.board = board;
					// Cat belongs with Meow and Dog with Woof, so the first links below are both
					// wrong.
					line.correctEnd = name == "Cat" ? meow : woof;
					line.lineTime = 0.2f;
				}
			});
			Host.Frames(2);
			GameObject cat = GameObject.Find("Cat"), dog = GameObject.Find("Dog");
			// A line can be linked by dragging it onto an end, or, as for Dog next, by clicking
			// the line and then the end.
			DragOnto(cat, GameObject.Find("Woof").transform.position);
			Host.Click("Dog");
			Host.Click("Meow");
			Host.Frames(15);
			// Each line's end object, named after the line with "_end", moves onto the end it was
			// linked to.
			Assert.Equal(new Vector3(2, -1, 0), GameObject.Find("Cat_end").transform.position);
			Assert.Equal(new Vector3(2, 1, 0), GameObject.Find("Dog_end").transform.position);
			Host.Click("Check");
			Assert.Equal(board.wrongColor, cat.renderer.material.color);
			Assert.Equal(board.wrongColor, dog.renderer.material.color);
			Host.Frames(30);
			Assert.Equal(board.neutralColor, cat.renderer.material.color);
			// One check counts one try, whatever its result.
			Assert.Equal(1, board.tries);

			// Relinking the cat frees the dog's end.
			Host.Click("Cat");
			// Cat now takes Meow, so Dog's end goes back to Dog's own position at (-2, -1).
			Host.Click("Meow");
			Host.Frames(15);
			Assert.Equal(new Vector3(-2, -1, 0), GameObject.Find("Dog_end").transform.position);
			DragOnto(dog, GameObject.Find("Woof").transform.position);
			Host.Frames(15);
			// The path tracer draws each line from its start to its end.
			Assert.Equal(new List<Vector3> { new Vector3(-2, 1, 0), new Vector3(2, 1, 0) }, cat.GetComponentInChildren<AnnotationLineRenderer>().GetPositions());
			Host.Click("Check");
			// With both links right, both lines take the right colour, and after the reset time
			// the check button hides and congrats flashes green.
			Assert.Equal(board.rightColor, cat.renderer.material.color);
			Assert.Equal(board.rightColor, dog.renderer.material.color);
			Host.Frames(30);
			Assert.False(board.checkAnswer.activeSelf);
			Assert.Equal(Color.green, board.congrats.renderer.material.color);
		}

		[Fact]
		public void TheMemoryGameKeepsARightPairShownAndHidesAWrongOne()
		{
			MemoryToken sun = null, sun2 = null, moon = null;
			Scene(() =>
			{
				MemoryManager memory = new GameObject("Memory").AddComponent<MemoryManager>();
				// All cards show for showTime at the start, and a wrong pair stays up for
				// answerTimeout before it is hidden.
				memory.showTime = 0.2f;
				memory.answerTimeout = 0.3f;
				memory.correctColor = Color.green;
				for (int i = 0; i < 4; i++)
				{
					// Four bases at x -3, -1, 1 and 3, each with a lid that flips up to y 1.5 in
					// 0.1 s.
					GameObject card = Block("Base" + i, i * 2 - 3, 0);
					card.AddComponent<ColorFade>();
					MemoryBase holder = card.AddComponent<MemoryBase>();
					holder.manager = memory;
					holder.flipMove = MoverTo(Child("Lid" + i, card.transform, i * 2 - 3, 0).gameObject, i * 2 - 3, 1.5f, 0.1f);
				}
				// The tokens are made without a parent; the lookups below expect the manager to
				// have placed each one two levels under a base.
				sun = new GameObject("Card_Sun").AddComponent<MemoryToken>();
				sun2 = new GameObject("Card_Sun2").AddComponent<MemoryToken>();
				moon = new GameObject("Card_Moon").AddComponent<MemoryToken>();
				MemoryToken moon2 = new GameObject("Card_Moon2").AddComponent<MemoryToken>();
				sun.manager = sun2.manager = moon.manager = moon2.manager = memory;
				// Matches are set from one card of each pair only, and the pick of sun then sun2
				// follows sun's match.
				sun.match = sun2;
				moon.match = moon2;
			});
			Func<MemoryToken, Transform> card = t => t.transform.parent.parent;
			// Rounding to three places keeps float drift from the mover out of the exact
			// comparisons.
			Func<MemoryToken, float> lid = t => (float)Math.Round(card(t).GetComponent<MemoryBase>().flipMove.transform.position.y, 3);
			Action<MemoryToken, MemoryToken> pick = (a, b) =>
			{
				// A user's pace: DragByCollider drops a farther hit within 0.1 s of the last one.
				Host.Click(card(a).name);
				// Five frames between the two clicks keep the second hit from being dropped.
				Host.Frames(5);
				Host.Click(card(b).name);
				Host.Frames(5);
				Assert.Equal(new[] { 1.5f, 1.5f }, new[] { lid(a), lid(b) });
			};
			Host.Frames(5);
			Assert.Equal(1.5f, lid(moon));
			Host.Frames(20);
			// At 5 frames the starting show still holds the lids up; 20 frames later they are
			// down.
			Assert.Equal(0f, lid(moon));

			pick(sun, moon);
			Host.Frames(18);
			// A wrong pair is shown and then hidden again once the timeout passes.
			Assert.Equal(new[] { 0f, 0f }, new[] { lid(sun), lid(moon) });

			pick(sun, sun2);
			Host.Frames(70);
			Assert.Equal(new[] { 1.5f, 1.5f }, new[] { lid(sun), lid(sun2) });
			// A right pair stays up and its base fades to the correct colour, while an untouched
			// base stays white.
			Assert.Equal(Color.green, card(sun).renderer.material.color);
			Assert.Equal(Color.white, card(moon).renderer.material.color);
		}

		[Fact]
		public void TheNameMatchColoursAWrongNameAndGoesOnOnceBothRightNamesArePicked()
		{
			NameMatch match = null;
			Scene(() =>
			{
				List<NameMatchToken> names = new List<NameMatchToken>();
				foreach (string name in new[] { "Atrium", "Ventricle", "Bronchus", "Alveolus" })
				{
					GameObject go = new GameObject(name);
					// Each name needs a renderer with a material, since its colour is read and
					// set.
					go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
					names.Add(go.AddComponent<NameMatchToken>());
					names[names.Count - 1].selectColor = Color.blue;
					go.AddComponent<ButtonCallSendMessage>().message = "Select";
				}
				match = new GameObject("NameMatch").AddComponent<NameMatch>();
				// With random off, the cases run in list order: heart first, then lung.
				match.random = false;
				match.delayNext = 1;
				match.wrongColor = Color.red;
				// Three option spots for a case of two names: the check below finds one of the
				// other case's names showing as the third option.
				for (int i = 0; i < 3; i++) match.optionsPositions.Add(Point("Option" + i, i * 3 - 3, -2));
				match.cases.Add(new NameMatch.NameCase { model = Point("Heart", 0, 1), name1 = names[0], name2 = names[1] });
				match.cases.Add(new NameMatch.NameCase { model = Point("Lung", 0, 1), name1 = names[2], name2 = names[3] });
				foreach (NameMatchToken t in names) t.manager = match;
			});
			Host.Frames(2);
			Assert.True(match.cases[0].model.gameObject.activeSelf);
			Assert.False(match.cases[1].model.gameObject.activeSelf);
			NameMatchToken wrong = match.cases[1].name1.gameObject.activeSelf ? match.cases[1].name1 : match.cases[1].name2;
			Host.Click(wrong.name);
			// A name that does not belong turns wrongColor and is not marked selected.
			Assert.Equal(Color.red, wrong.renderer.material.color);
			Assert.False(wrong.selected);

			Host.Click("Atrium");
			Host.Click("Ventricle");
			Host.Frames(30);
			Assert.Equal(Color.blue, match.cases[0].name1.renderer.material.color);
			// With both right names picked, they take selectColor, and the heart stays for
			// delayNext before the lung case replaces it.
			Assert.True(match.cases[0].model.gameObject.activeSelf);
			Host.Frames(25);
			Assert.False(match.cases[0].model.gameObject.activeSelf);
			Assert.True(match.cases[1].model.gameObject.activeSelf);
			// In the next case both of its names are shown as options.
			Assert.True(match.cases[1].name1.gameObject.activeSelf && match.cases[1].name2.gameObject.activeSelf);
		}

		[Fact]
		public void TypedDigitsShowOnTheDisplayAndTheRightNumberLocksTheKeys()
		{
			NumberDisplay display = null;
			NumberDisplayMatch indicator = null;
			Renderer units = null, congrats = null;
			Scene(() =>
			{
				CharManager chars = new GameObject("Chars").AddComponent<CharManager>();
				// The digit materials are named "0" to "9", which lets the checks read a shown
				// digit off the material name.
				for (int i = 0; i < 10; i++) chars.numberMaterials.Add(new Material(Shader.Find("Diffuse")) { name = i.ToString() });
				display = Button("Display", 0, 1, null, "Select").AddComponent<NumberDisplay>();
				display.manager = chars;
				units = Block("Units", 0.5f, 1).renderer;
				// The first display is the units digit and the second the tens.
				display.displays.Add(units);
				display.displays.Add(Block("Tens", -0.5f, 1).renderer);
				display.errorColor = Flash(display.gameObject, Color.red);
				// The keys sit at x = digit - 4 and send SetDigit with their digit to the char
				// manager.
				foreach (string digit in new[] { "2", "4", "7" }) Button("Key" + digit, int.Parse(digit) - 4, -2, chars.gameObject, "SetDigit", digit);
				indicator = Block("Indicator", 3, 1).AddComponent<NumberDisplayMatch>();
				indicator.gameObject.AddComponent<DragByCollider>();
				indicator.correctMat = new Material(Shader.Find("Diffuse"));
				indicator.wrongMat = new Material(Shader.Find("Diffuse"));
				// The indicator compares the display against 42 and shows correctMat or wrongMat.
				indicator.displays.Add(new NumberDisplayMatch.DisplayTarget { display = display, target = 42 });
				chars.exerc = new GameObject("Exercise").AddComponent<ExercicioNumeros>();
				chars.exerc.manager = chars;
				chars.exerc.answers.Add(new NumberDisplayMatch.DisplayTarget { display = display, target = 42 });
				congrats = Block("Congrats", 0, 3).renderer;
				chars.exerc.congrats = Flash(congrats.gameObject, Color.green);
			});
			Host.Frames(2);
			Host.Click("Display");
			Host.Click("Key4");
			Host.Click("Key7");
			// Each typed digit shifts in at the units: 4 then 7 gives 47, with "7" on the units
			// display.
			Assert.Equal(47, display.number);
			Assert.Equal("7", units.sharedMaterial.name);
			Assert.Same(indicator.wrongMat, indicator.renderer.sharedMaterial);
			// Clicking the indicator while the number is wrong flashes the display red, and the
			// exercise congrats stays white.
			Host.Click("Indicator");
			Assert.Equal(Color.red, display.renderer.material.color);
			Assert.Equal(Color.white, congrats.material.color);

			Host.Click("Key4");
			Host.Click("Key2");
			// The display keeps two digits: from 47, typing 4 gives 74 and then 2 gives 42.
			Assert.Equal(42, display.number);
			Assert.Same(indicator.correctMat, indicator.renderer.sharedMaterial);
			// 42 matches the exercise's answer, so congrats flashes green and the keys lock.
			Assert.Equal(Color.green, congrats.material.color);
			Host.Click("Key7");
			// A key pressed after the right answer leaves the number at 42.
			Assert.Equal(42, display.number);
		}

		[Fact]
		public void SlotTokensOnTheWrongDocksGoBackAtTheCheckAndOnTheRightOnesPassIt()
		{
			SlotTokenManager slots = null;
			Scene(() =>
			{
				new GameObject("SelectManager");
				slots = new GameObject("Slots").AddComponent<SlotTokenManager>();
				// Tokens placed on docks stay where they are until CheckAnswers decides.
				slots.waitForConfirmation = true;
				slots.shuffle = false;
				slots.confirmOk = Flash(Block("Ok", -3, 4), Color.green);
				slots.confirmWrong = Flash(Block("Wrong", 3, 4), Color.red);
				slots.review = Block("Review", 0, 4).transform;
				// The review's collider starts off, and a wrong check turns it on.
				slots.review.collider.enabled = false;
				foreach (string name in new[] { "Aorta", "Vein" })
				{
					float x = name == "Aorta" ? -2 : 2;
					SlotDock dock = Block(name, x, 2).AddComponent<SlotDock>();
					dock.manager = slots;
					dock.index = name == "Aorta" ? 0 : 1;
					GameObject label = Block(name + "Label", x, -2);
					// Each label's mover carries it to a dock or back in 0.2 s.
					label.AddComponent<Mover>().endTime = 0.2f;
					SlotToken token = label.AddComponent<SlotToken>();
					// A token belongs on the dock whose name matches its target.
					token.target = name;
					token.manager = slots;
					token.highlight = label.AddComponent<ColorFade>();
					token.wrongAnswer = Flash(label, Color.red);
				}
				Button("Check", 0, -4, slots.gameObject, "CheckAnswers");
			});
			Host.Frames(2);
			GameObject aorta = GameObject.Find("Aorta"), vein = GameObject.Find("Vein");
			GameObject aortaLabel = GameObject.Find("AortaLabel"), veinLabel = GameObject.Find("VeinLabel");
			Host.Click("AortaLabel");
			Host.Click("Vein");
			// Clicking a label and then a dock, or dragging the label onto it, both place it; here
			// the two labels are swapped.
			DragOnto(veinLabel, aorta.transform.position);
			Host.Frames(15);
			Assert.Equal(vein.transform.position, aortaLabel.transform.position);
			Assert.Equal(aorta.transform.position, veinLabel.transform.position);
			Host.Click("Check");
			Host.Frames(15);
			// At the check, wrong labels return to their start spots and flash red, and the Wrong
			// marker flashes.
			Assert.Equal(new Vector3(-2, -2, 0), aortaLabel.transform.position);
			Assert.Equal(new Vector3(2, -2, 0), veinLabel.transform.position);
			Assert.Equal(Color.red, aortaLabel.renderer.material.color);
			Assert.Equal(Color.red, GameObject.Find("Wrong").renderer.material.color);
			Assert.True(GameObject.Find("Review").collider.enabled);

			DragOnto(aortaLabel, aorta.transform.position);
			DragOnto(veinLabel, vein.transform.position);
			Host.Click("Check");
			// Right labels keep their docks, and Ok flashes green.
			Assert.Equal(aorta.transform.position, aortaLabel.transform.position);
			Assert.Equal(Color.green, GameObject.Find("Ok").renderer.material.color);
		}

		[Fact]
		public void TheSeparatorsShowTheirNamesOnlyWhenEachHoldsOneType()
		{
			MarcadorSeparador marker = null;
			Scene(() =>
			{
				marker = Block("Marker", 0, 3).AddComponent<MarcadorSeparador>();
				marker.okColor = Color.green;
				marker.wrongColor = Color.red;
				// The marker starts on noneColor while no box holds a token.
				marker.noneColor = Color.black;
				foreach (string type in new[] { "Metal", "Glass" })
				{
					float x = type == "Metal" ? -3 : 3;
					marker.textures.Add(new MarcadorSeparador.TextureName { name = type, texture = new Texture2D(1, 1) });
					Separador box = Block(type + "Box", x, 0).AddComponent<Separador>();
					((BoxCollider)box.collider).size = new Vector3(3, 3, 3);
					box.marcador = marker;
					box.label = Block(type + "Label", x, 2).renderer;
					marker.separadores.Add(box);
					// Iron and Bottle start at x -1 and 1, below the boxes.
					SeparadorToken token = Block(type == "Metal" ? "Iron" : "Bottle", x / 3, -3).AddComponent<SeparadorToken>();
					// Tokens drag on the plane facing forward, so drops keep z at 0.
					token.gameObject.AddComponent<DragObjectAlongPlane>().planeNormal = Vector3.forward;
					token.type = type;
					token.marcador = marker;
					marker.tokens.Add(token);
				}
			});
			Host.Frames(2);
			Assert.Equal(Color.black, marker.renderer.material.color);
			DragOnto(GameObject.Find("Iron"), new Vector3(-3.5f, 0, 0));
			// Iron alone in the metal box still reads wrong, because the glass box has nothing
			// yet.
			Assert.Equal(Color.red, marker.renderer.material.color);
			DragOnto(GameObject.Find("Bottle"), new Vector3(-2.5f, 0, 0));
			Assert.Equal(Color.red, marker.renderer.material.color);
			// With two types in the metal box it stays red, and its label stays off.
			Assert.False(marker.separadores[0].label.enabled);

			DragOnto(GameObject.Find("Bottle"), new Vector3(3, 0, 0));
			Assert.Equal(Color.green, marker.renderer.material.color);
			Assert.True(marker.separadores[0].label.enabled);
			// Once each box holds only its own type, the marker turns green and each label shows
			// the texture named for that type.
			Assert.Same(marker.textures[0].texture, marker.separadores[0].label.material.mainTexture);
			Assert.Same(marker.textures[1].texture, marker.separadores[1].label.material.mainTexture);
		}

		[Fact]
		public void AClickedElementRisesAndShowsItsTextAndAGroupButtonColoursItsElements()
		{
			FloatingHtmlPlane plane = null;
			PeriodicToken h = null, he = null, li = null;
			Scene(() =>
			{
				GameObject texts = new GameObject("Texts");
				TabelaDisplay display = texts.AddComponent<TabelaDisplay>();
				// The info text comes from this HTML resource, filled in for the clicked element.
				display.baseHtml = (TextAsset)Resources.Load("htmls/exercises/tabela");
				display.tokenHandler = texts.AddComponent<TextTokenHandler>();
				display.plane = plane = Block("InfoPlane", 0, 3).AddComponent<FloatingHtmlPlane>();
				PeriodicTable table = new GameObject("Table").AddComponent<PeriodicTable>();
				table.display = display;
				h = Element("H", -2, 1, table, 1);
				he = Element("He", 2, 1, table, 2);
				li = Element("Li", -2, 0, table, 2, 1);
				TokenGroup metals = new GameObject("Metals").AddComponent<TokenGroup>();
				metals.tokens.Add(li);
				metals.selectColor = Color.blue;
				Button("MetalsButton", 0, -3, metals.gameObject, "Switch");
			});
			Host.Frames(2);
			Host.Click("H");
			// A clicked element rises from y 1 to 1.2, and the plane's content shows its text.
			Assert.Equal(1.2f, h.transform.position.y, 4);
			Assert.Equal("<b>H</b> Hydrogen: 1 electron, in one shell.", plane.GetUI().document.getElementById("theContent").innerHTML);
			Host.Click("He");
			// Picking another element lowers the first back to 1.
			Assert.Equal(1f, h.transform.position.y, 4);
			Assert.Equal(1.2f, he.transform.position.y, 4);
			Assert.StartsWith("<b>He</b>", plane.GetUI().document.getElementById("theContent").innerHTML);

			Host.Click("MetalsButton");
			// Switch toggles the group's colour on its tokens only; a second press turns them back
			// to white.
			Assert.Equal(Color.blue, li.renderer.material.color);
			Assert.Equal(Color.white, h.renderer.material.color);
			Host.Click("MetalsButton");
			Assert.Equal(Color.white, li.renderer.material.color);
		}

		[Fact]
		public void ElectronsPlacedWrongFlashAtNextAndPlacedRightBringTheNextElement()
		{
			PeriodicToken h = null, li = null;
			Scene(() =>
			{
				PeriodicTable table = new GameObject("Table").AddComponent<PeriodicTable>();
				li = Element("Li", -2, 2, table, 2, 1);
				h = Element("H", 2, 2, table, 1);
				table.pool = new GameObject("Pool").AddComponent<ElectroPool>();
				table.pool.elecPrefab = EngineHost.MakePrefab(() =>
				{
					GameObject electron = new GameObject("Electron");
					electron.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
					// Each electron is a clone of a red flash, so counting ColorFade objects
					// counts the placed electrons.
					return Flash(electron, Color.red);
				});
				foreach (string shell in new[] { "K", "L" })
				{
					float y = shell == "K" ? -1 : -3;
					GameObject go = Block("Shell" + shell, 0, y);
					go.renderer.sharedMaterial.mainTextureScale = shell == "K" ? new Vector2(2, 1) : new Vector2(4, 2);
					ElectroLine line = go.AddComponent<ElectroLine>();
					// Plus and minus send AddElec and RemoveElec to their own shell.
					line.plusButton = Button("Plus" + shell, 3, y, go, "AddElec").AddComponent<LineInterface>();
					line.minusButton = Button("Minus" + shell, 4, y, go, "RemoveElec").AddComponent<LineInterface>();
					table.pool.lines.Add(line);
				}
				NuclearDistTest quiz = new GameObject("Quiz").AddComponent<NuclearDistTest>();
				quiz.periodicTable = table;
				quiz.elecPool = table.pool;
				quiz.cases.Add(li);
				quiz.cases.Add(h);
				quiz.delay = 0.2f;
				quiz.timeout = 0.5f;
				// With autoPlay on, the first case comes up by itself after the delay; timeout
				// bounds how long a wrong try waits.
				quiz.autoPlay = true;
				Button("Next", 0, -5, quiz.gameObject, "Next");
			});
			Host.Frames(15);
			// Li, the first case, has risen to 2.2.
			Assert.Equal(2.2f, li.transform.position.y, 4);
			Host.Click("PlusK");
			Host.Click("PlusL");
			// K holds 1 of Li's 2 and L holds 1 of 1, so only the short shell's electron flashes.
			Host.Click("Next");
			// Only the shell that is short flashes, and the element stays.
			ColorFade[] electrons = UnityEngine.Object.FindObjectsOfType<ColorFade>();
			Assert.Equal(2, electrons.Length);
			foreach (ColorFade e in electrons)
				Assert.Equal(e.transform.position.y > -2 ? Color.red : Color.white, e.renderer.material.color);
			Assert.Equal(2.2f, li.transform.position.y, 4);

			Host.Click("PlusK");
			Host.Frames(12);
			// The second K electron completes Li: Li lowers, H rises, and the electrons are
			// cleared.
			Assert.Equal(2f, li.transform.position.y, 4);
			Assert.Equal(2.2f, h.transform.position.y, 4);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<ColorFade>());
			// Hydrogen's one electron: a second one is not to be had.
			Host.Frames(20);
			Host.Click("PlusL");
			Host.Click("PlusL");
			// H takes only one electron in all, so a second Plus adds nothing.
			Assert.Single(UnityEngine.Object.FindObjectsOfType<ColorFade>());
			Host.Click("MinusL");
			// The electron moved from L to K is right for H, and since H is the last case, both
			// elements rise.
			Host.Click("PlusK");
			// The last case done, every element asked rises again.
			Assert.Equal(2.2f, li.transform.position.y, 4);
			Assert.Equal(2.2f, h.transform.position.y, 4);
		}

		[Fact]
		public void TheMicroscopeSliderAndButtonZoomShowingOnlyWhatFitsTheView()
		{
			CameraHover hover = null;
			Transform cell = null, virus = null;
			UISlider slider = null;
			SelectableObject pickCell = null;
			Scene(() =>
			{
				// The lesson camera's orbit, which the slider pulls out to its farthest while it opens.
				hover = Camera.main.gameObject.AddComponent<CameraHover>();
				// Disabled, the hover does not move the camera; the slider's opening still sets
				// its distance.
				hover.enabled = false;
				Microscopio micro = new GameObject("Microscope").AddComponent<Microscopio>();
				micro.maxSize = 100;
				micro.minShowSize = 0.05f;
				// An element shows only while its size times the zoom lies between 0.05 and 5.
				micro.maxShowSize = 5;
				cell = Child("Cell", micro.transform, 1, 0);
				virus = Child("Virus", micro.transform, 0, 1);
				pickCell = cell.gameObject.AddComponent<SelectableObject>();
				micro.elements.Add(new Microscopio.MicroElement { element = cell, size = 0.1f });
				// At zoom 1 the cell is 0.1 and shows, while the virus at 0.002 is under 0.05 and
				// hides.
				micro.elements.Add(new Microscopio.MicroElement { element = virus, size = 0.002f });
				Transform ui = new GameObject("UI Root").AddComponent<UIRoot>().transform;
				slider = new GameObject("ZoomSlider").AddComponent<UISlider>();
				slider.transform.parent = ui;
				slider.fullSize = new Vector2(100, 10);
				slider.gameObject.AddComponent<BoxCollider>();
				MicroSlider zoom = slider.gameObject.AddComponent<MicroSlider>();
				zoom.target = micro.gameObject;
				zoom.message = "SlideUpdate";
				zoom.min = 1;
				zoom.max = 100;
				GameObject button = new GameObject("ZoomIn");
				button.transform.parent = ui;
				button.AddComponent<BoxCollider>();
				button.AddComponent<MicroButton>().slider = slider;
				button.GetComponent<MicroButton>().incrementSize = 0.5f;
			});
			Host.Frames(5);
			Assert.Equal(hover.maxDist, hover.distance);
			Assert.True(cell.gameObject.activeSelf);
			Assert.False(virus.gameObject.activeSelf);
			// The shown scale is size times zoom: 0.1 × 1 = 0.1.
			Assert.Equal(0.1f, cell.localScale.x, 2);
			// Within its select range the cell can be picked; zoomed past it, not.
			Assert.True(pickCell.enabled);

			Host.Frames(50);
			// A full drag takes the zoom to 100, so the cell becomes 10, over 5, and hides.
			Host.Drag("ZoomSlider", 100, 0);
			Assert.False(cell.gameObject.activeSelf);
			// With the cell hidden, its selectable component is turned off as well.
			Assert.False(pickCell.enabled);
			Assert.True(virus.gameObject.activeSelf);
			// The virus at 0.002 × 100 = 0.2 shows, and its local position goes from (0, 1, 0) to
			// (0, 0.2, 0).
			Assert.Equal(0.2f, virus.localScale.x, 3);
			Assert.Equal(new Vector3(0, 0.2f, 0), virus.localPosition);

			// Held down, the button zooms in by half the slider a second.
			Host.Drag("ZoomSlider", -100, 0);
			Host.Drag("ZoomIn", 0, 0);
			// Held down, the button raises sliderValue by incrementSize per second; a linear map
			// from 1 to 100 gives zoom 10.9 at 0.1 and 12.88 at 0.12, so the cell's 0.1 size
			// becomes about 1.09 to 1.29.
			Assert.InRange(slider.sliderValue, 0.1f, 0.12f);
			Assert.True(cell.gameObject.activeSelf);
			Assert.InRange(cell.localScale.x, 1f, 1.3f);
		}

		[Fact]
		public void HtmlOnAPlaneScrollsWithADragWithinItsContent()
		{
			FloatingHtmlPlane page = null;
			RenderHtmlIntoTexture book = null;
			Scene(() =>
			{
				// The content div holds a 1000-pixel-tall block, so it has room to scroll.
				string html = "<div id=\"theContent\"><div style=\"height:1000px\">{0}</div></div>";
				page = Block("Page", 0, 1).AddComponent<FloatingHtmlPlane>();
				page.HtmlFile = new TextAsset(string.Format(html, "<span action=\"Hello\">Hello</span>"));
				book = Block("Book", 0, -2).AddComponent<RenderHtmlIntoTexture>();
				book.HtmlFile = new TextAsset(string.Format(html, "A book"));
			});
			Host.Frames(2);
			Func<WorldUI, int> scroll = ui => ui.document.getElementById("theContent").scrollTop;
			Host.Drag("Page", 0, 100);
			// A 100-unit drag scrolls the content by about 90.
			Assert.InRange(scroll(page.GetUI()), 85, 95);
			Host.Drag("Page", 0, -300);
			// Dragging back past the top clamps the scroll at 0.
			Assert.Equal(0, scroll(page.GetUI()));
			// Past the end it stops a fifth of the plane short of the content's height.
			Host.Drag("Page", 0, 2000);
			// 840 is 1000 less a fifth of the plane, which fits a plane 800 pixels high.
			Assert.Equal(840, scroll(page.GetUI()));
			Host.Click("[action=Hello]");
			// Clicking an element with an action attribute logs its action's name.
			Assert.Contains("Hello", EngineHost.LogLines);

			Host.Drag("Book", 0, 100);
			Assert.InRange(scroll(book.GetBookUI()), 85, 95);
			Camera cam = GameObject.Find("RenderToTextureCam").camera;
			Assert.True(cam.orthographic);
			// The book renders through an orthographic camera that culls everything but the
			// Details layer, and its UI sits on that same layer.
			Assert.Equal(1 << LayerMask.NameToLayer("Details"), cam.cullingMask);
			Assert.Equal(LayerMask.NameToLayer("Details"), book.GetBookUI().Layer);
		}
	}
}
