// What the lessons draw and animate: arcs and lines, traced paths, texture and material effects,
// mirrors and their cameras, combined meshes, particles, lights and the objects that follow others.
// Each test places its components on blank placeholders, as a scene author would.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Checks the drawing and animation components from outside. Each test builds placeholder
	/// objects inside LoadTestScene, steps the host with Host.Frames, and then reads back line
	/// points, material values, transforms or camera settings. Components are held in locals
	/// declared before the scene callback so the assertions can reach them after it has run. The
	/// static helpers Point, MainCamera, Part, Plain and Piece make the placeholders. Expected
	/// values are worked out by hand from the placed coordinates, so moving a placeholder means
	/// reworking its numbers.
	/// </summary>
	public class DrawingTests : HostTest
	{
		/// <summary>
		/// Compares positions through the RiggingTests helper, so both suites judge closeness by
		/// the same rule.
		/// </summary>
		static void Near(Vector3 expected, Vector3 actual) { RiggingTests.Near(expected, actual); }

		/// <summary>
		/// Returns the transform of an empty object at a world position; tests use it as a marker
		/// that components read and as a host for components added later.
		/// </summary>
		static Transform Point(string name, Vector3 at)
		{
			GameObject go = new GameObject(name);
			go.transform.position = at;
			return go.transform;
		}

		/// <summary>The view every lesson has; the line scripts ask it whether it is orthographic.</summary>
		static Camera MainCamera(Vector3 at)
		{
			Camera cam = Point("Main Camera", at).gameObject.AddComponent<Camera>();
			// The tag is what lets Camera.main find this camera, and the mirror test reads
			// Camera.main directly.
			cam.tag = "MainCamera";
			return cam;
		}

		static MeshRenderer Part(string name, Material material)
		{
			MeshRenderer r = new GameObject(name).AddComponent<MeshRenderer>();
			// Sets the shared material, so a later read of .material gives a per-renderer copy
			// while .sharedMaterial stays the exact one passed in.
			r.sharedMaterial = material;
			return r;
		}

		/// <summary>
		/// Each call makes a new material, so parts built with separate calls never share one; the
		/// combine test needs this to get two material groups.
		/// </summary>
		static Material Plain() { return new Material(Shader.Find("Diffuse")); }

		[Fact]
		public void AnAngleGetsAnArcOfOnePointADegreeAndARightAngleASquare()
		{
			// Declared outside the scene callback so the assertions can use what the callback
			// creates.
			AngleArcDrawing arc = null, square = null, late = null;
			GameObject label = null;
			LoadTestScene(() =>
			{
				// The corner is off the origin, so every expected point must add it back. B lies
				// one unit right and C on the diagonal, which makes 45 degrees at A.
				Vector3 a = new Vector3(2, 1, 0);
				arc = Point("AngleA", a).gameObject.AddComponent<AngleArcDrawing>();
				arc.B = Point("B", a + new Vector3(1, 0, 0));
				arc.C = Point("C", a + new Vector3(1, 1, 0));
				// Shares B with the first arc and puts C straight up, which makes 90 degrees so
				// the square form applies.
				square = Point("RightAngle", a).gameObject.AddComponent<AngleArcDrawing>();
				square.B = arc.B;
				square.C = Point("Up", a + new Vector3(0, 2, 0));
				square.squareAtAngle = true;
				label = new GameObject("AngleLabel");
				square.textAnchor = label;
				// Has B but no C yet, so it starts with an unfinished angle.
				late = Point("Late", a).gameObject.AddComponent<AngleArcDrawing>();
				late.B = arc.B;
			});
			// One frame lets each component start and draw.
			Host.Frames(1);
			// 45 degrees: 47 points a degree apart from the C side, then the B side, at the radius.
			LineRenderer line = arc.GetComponent<LineRenderer>();
			// The point counts in this test run three above the angle in degrees: 45 gives 48 and
			// 90 gives 93.
			Assert.Equal(48, line.positionCount);
			Vector3 corner = arc.transform.position;
			Near(corner + new Vector3(1, 1, 0).normalized * arc.radius, line.GetPosition(0));
			Near(corner + Vector3.right * arc.radius, line.GetPosition(47));
			// Index 20 is twenty degrees on from the C side, so its direction is 45 - 20 = 25
			// degrees above the B side.
			Near(corner + Quaternion.Euler(0, 0, 45 - 20) * Vector3.right * arc.radius, line.GetPosition(20));

			// 90 degrees: the square's corner, out from the angle's corner wherever it stands.
			line = square.GetComponent<LineRenderer>();
			Assert.Equal(5, line.positionCount);
			// Index 2 is the square's far corner, one radius along each arm; index 4 returns to
			// the angle's corner and closes the outline.
			Near(corner + new Vector3(1, 1, 0) * square.radius, line.GetPosition(2));
			Near(corner, line.GetPosition(4));
			// The label stands on the diagonal at 1.3 radii along each arm, just outside the
			// square.
			Near(corner + new Vector3(1.3f, 1.3f, 0) * square.radius, label.transform.position);

			// A corner given after the start still gets its arc.
			late.C = arc.C;
			// Two frames give the arc time to notice the new corner and draw.
			Host.Frames(2);
			Assert.Equal(48, late.GetComponent<LineRenderer>().positionCount);

			// Moving a corner redraws the arc: now 90 degrees without a square.
			arc.C.position = corner + Vector3.up;
			Host.Frames(1);
			Assert.Equal(93, arc.GetComponent<LineRenderer>().positionCount);
		}

		[Fact]
		public void CurvesBendThroughTheirControlPoints()
		{
			DrawArcLine bezier = null;
			ArcRenderer arc = null;
			LoadTestScene(() =>
			{
				// A quadratic curve from the origin through the control point (1, 2, 0) to (2, 0,
				// 0).
				bezier = Point("Start", Vector3.zero).gameObject.AddComponent<DrawArcLine>();
				bezier.B = Point("Control", new Vector3(1, 2, 0));
				bezier.C = Point("End", new Vector3(2, 0, 0));
				arc = new GameObject("Arc").AddComponent<ArcRenderer>();
				arc.start = Point("ArcStart", Vector3.zero);
				arc.end = Point("ArcEnd", new Vector3(10, 0, 0));
			});
			Host.Frames(1);
			LineRenderer line = bezier.GetComponent<LineRenderer>();
			// With 21 points the curve parameter steps by 0.05, so index 10 is t = 0.5: 0.25 times
			// (0,0,0) plus 0.5 times (1,2,0) plus 0.25 times (2,0,0) gives (1, 1, 0).
			Assert.Equal(21, line.positionCount);
			Near(new Vector3(1, 1, 0), line.GetPosition(10));
			Near(new Vector3(2, 0, 0), line.GetPosition(20));

			// The arc bulges sideways by a tenth of its span, and follows when an end moves.
			line = arc.GetComponent<LineRenderer>();
			Assert.Equal(11, line.positionCount);
			// The middle of 11 points sits halfway along at x = 5 and is pushed 0.5 toward +z for
			// a span along +x.
			Near(new Vector3(5, 0, 0.5f), line.GetPosition(5));
			arc.end.position = new Vector3(0, 0, 10);
			Host.Frames(1);
			// With the span along +z the bulge turns to -x. Both cases match an offset along the
			// span direction crossed with up: X cross Y is Z, and Z cross Y is -X.
			Near(new Vector3(-0.5f, 0, 5), line.GetPosition(5));
			Near(new Vector3(0, 0, 10), line.GetPosition(10));
		}

		[Fact]
		public void ALineRunsThroughItsReferencesWithItsLabelAtTheFirstMiddle()
		{
			LineDrawer drawer = null;
			GameObject[] refs = null;
			LoadTestScene(() =>
			{
				// Two legs: two units right along x, then two units up along y.
				refs = new[] { Point("P0", Vector3.zero).gameObject, Point("P1", new Vector3(2, 0, 0)).gameObject, Point("P2", new Vector3(2, 2, 0)).gameObject };
				drawer = new GameObject("Line").AddComponent<LineDrawer>();
				drawer.references = refs;
				drawer.textAnchor = new GameObject("LineLabel");
			});
			Host.Frames(1);
			LineRenderer line = drawer.GetComponent<LineRenderer>();
			Assert.Equal(3, line.positionCount);
			Near(new Vector3(2, 2, 0), line.GetPosition(2));
			// The label takes the middle of the first leg, from (0,0,0) to (2,0,0), and not the
			// middle of the whole line.
			Near(new Vector3(1, 0, 0), drawer.textAnchor.transform.position);

			refs[0].transform.position = new Vector3(0, 4, 0);
			// Several frames give the drawer time to pick up the moved reference.
			Host.Frames(3);
			Near(new Vector3(0, 4, 0), line.GetPosition(0));
			// The first leg now runs from (0, 4, 0) to (2, 0, 0), so its middle is (1, 2, 0).
			Near(new Vector3(1, 2, 0), drawer.textAnchor.transform.position);
		}

		[Fact]
		public void ATracedPathMovesAlongItsPointsAsTheAnimationRuns()
		{
			AnimatorControl pump = null;
			PathTracerCycleControl flow = null;
			LoadTestScene(() =>
			{
				MainCamera(new Vector3(0, 0, -10));
				Animation anim = new GameObject("Pump").AddComponent<Animation>();
				// A two-second clip gives the animation control a timeline, and the tracer reads
				// its progress from that timeline.
				anim.clip = RiggingTests.MakeClip("cycle", 2f);
				pump = anim.gameObject.AddComponent<AnimatorControl>();
				flow = new GameObject("Flow").AddComponent<PathTracerCycleControl>();
				flow.points.Add(Point("P0", Vector3.zero));
				flow.points.Add(Point("P1", new Vector3(2, 0, 0)));
				flow.points.Add(Point("P2", new Vector3(2, 2, 0)));
				flow.targetControl = pump;
				flow.traceMaterial = Plain();
				flow.framesToCycle = 40;
				flow.lenght = 10;
				flow.delay = 0;
				flow.gameObject.AddComponent<AlterMaterialRenderQueue>().pushBackInQueueBy = 5;
			});
			Host.Frames(1);
			AnnotationLineRenderer line = flow.GetComponent<AnnotationLineRenderer>();
			// The plain material starts in the geometry queue at 2000, and the extra component
			// pushes it back by the 5 set above.
			Assert.Equal(2005, line.material.renderQueue);

			// Three anchors five frames apart, each taking 20 frames a leg: at frame 15 of 60 the
			// dash lies on the first leg, at frame 35 on the second.
			pump.PlayAnimationAtNormalizedTime(15f / 60f);
			// Pausing holds the normalized time still, so the dash can be read at a fixed point
			// after the frames run.
			pump.Pause();
			Host.Frames(2);
			Assert.Equal(3, line.GetPositions().Count);
			Near(new Vector3(1.5f, 0, 0), line.GetPositions()[0]);
			// The dash moves 0.1 a frame on the two-unit first leg. With the head at 1.5, the tail
			// ten frames behind (the lenght value) is at 0.5.
			Near(new Vector3(0.5f, 0, 0), line.GetPositions()[2]);
			pump.PlayAnimationAtNormalizedTime(35f / 60f);
			pump.Pause();
			Host.Frames(2);
			// Fifteen frames into the second leg the head is 1.5 up it, and the next point back
			// lands on (2, 1, 0).
			Near(new Vector3(2, 1.5f, 0), line.GetPositions()[0]);
			Near(new Vector3(2, 1, 0), line.GetPositions()[1]);
		}

		[Fact]
		public void ATrailFollowsItsObjectUpToItsLengthAndRestartsAfterAJump()
		{
			PathTracer tracer = null;
			LoadTestScene(() =>
			{
				MainCamera(new Vector3(0, 0, -10));
				tracer = new GameObject("Probe").AddComponent<PathTracer>();
				tracer.traceMaterial = Plain();
				// The trail keeps a length of 3, and any single move longer than 2 counts as a
				// jump.
				tracer.traceSize = 3;
				tracer.maxContinuousDistance = 2;
			});
			Host.Frames(1);
			for (int i = 1; i <= 20; i++)
			{
				// Twenty moves of half a unit, one per frame, take the probe to (10, 0, 0).
				tracer.transform.position = new Vector3(i * 0.5f, 0, 0);
				Host.Frames(1);
			}
			AnnotationLineRenderer line = tracer.GetComponentInChildren<AnnotationLineRenderer>();
			// Seven half-unit steps pass the length of 3; the older points are dropped.
			Assert.Equal(8, line.GetPositions().Count);
			Near(new Vector3(10, 0, 0), line.GetPositions()[7]);
			// The kept points run from 6.5 to 10 in half-unit steps: eight points spanning 3.5.
			Near(new Vector3(6.5f, 0, 0), line.GetPositions()[0]);

			// A move of 5 is over the jump limit of 2, so the old trail is cleared and only the
			// new position is left.
			tracer.transform.position = new Vector3(10, 5, 0);
			Host.Frames(1);
			Assert.Single(line.GetPositions());
			Near(new Vector3(10, 5, 0), line.GetPositions()[0]);
		}

		[Fact]
		public void ATextureAnimationStepsThroughItsFrames()
		{
			MeshRenderer looped = null, once = null;
			Texture2D[] frames = { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
			LoadTestScene(() =>
			{
				looped = Part("Screen", Plain());
				TextureAnimation anim = looped.gameObject.AddComponent<TextureAnimation>();
				// With relativeTime and loop set, each 0.5 s step follows the one before it and
				// the sequence repeats.
				anim.relativeTime = anim.loop = anim.autoPlay = true;
				foreach (Texture2D t in frames) anim.steps.Add(new TextureAnimation.TextureToken { image = t, time = 0.5f });
				once = Part("Sign", Plain());
				anim = once.gameObject.AddComponent<TextureAnimation>();
				anim.autoPlay = true;
				anim.steps.Add(new TextureAnimation.TextureToken { image = frames[0], time = 0.3f });
				anim.steps.Add(new TextureAnimation.TextureToken { image = frames[1], time = 0.6f });
			});
			// The checks below fall 25 frames apart, one for each 0.5 s step of the looping
			// sequence.
			Host.Frames(10);
			Assert.Same(frames[0], looped.material.mainTexture);
			Host.Frames(25);
			Assert.Same(frames[1], looped.material.mainTexture);
			Assert.Same(frames[1], once.material.mainTexture);
			Host.Frames(25);
			Assert.Same(frames[2], looped.material.mainTexture);
			// Past the end the loop starts over, and the single run keeps its last frame.
			Host.Frames(25);
			Assert.Same(frames[0], looped.material.mainTexture);
			Assert.Same(frames[1], once.material.mainTexture);
		}

		[Fact]
		public void TextureEffectsRunTheirInstructionsOnTheTargetsMaterial()
		{
			MeshRenderer target = null;
			Texture2D[] textures = { new Texture2D(1, 1), new Texture2D(1, 1) };
			LoadTestScene(() =>
			{
				target = Part("Glow", Plain());
				// The effects live on a separate object and act on the target's material.
				TextureEffects effects = new GameObject("Effects").AddComponent<TextureEffects>();
				effects.target = target.gameObject;
				effects.isFramed = true;
				effects.FramesPerSecond = 10;
				effects.functions = new[] {
					new TextureParameter { instruction = TextureParameter.Instruction.Panner, input1 = " X", input2 = "_MainTex", input3 = "0.3" },
					new TextureParameter { instruction = TextureParameter.Instruction.SetAlpha, input1 = "add", input2 = "_Color", input3 = "0.25" },
					new TextureParameter { instruction = TextureParameter.Instruction.SetColor, input1 = "setto", input2 = "_Tint", input3 = "1", input4 = "0.5", input5 = "0" },
					new TextureParameter { instruction = TextureParameter.Instruction.SetTexture, input1 = "1", input2 = "_MainTex", textures = textures }
				};
			});
			Host.Frames(1);
			// The effects write to the shared material, so the test reads it here rather than
			// through an instance; Plain gave this part its own material, so nothing else changes.
			Material m = target.sharedMaterial;
			Assert.Equal(0.3f, m.mainTextureOffset.x, 3);
			// setto replaces the whole colour with the three given channels and leaves alpha at 0.
			Assert.Equal(new Color(1, 0.5f, 0, 0), m.GetColor("_Tint"));
			// SetTexture picks index 1 of its array.
			Assert.Same(textures[1], m.mainTexture);
			// The alpha past 1 wraps: 1.25 gives 0.25.
			Assert.Equal(0.25f, m.color.a, 3);
			// Five frames a step: four steps pan 1.2, kept under 1.
			Host.Frames(15);
			Assert.Equal(0.2f, target.sharedMaterial.mainTextureOffset.x, 3);
		}

		[Fact]
		public void MaterialsTakeTheirStyleTextureOverlayColourAndWaves()
		{
			MeshRenderer styled = null, cell = null, water = null;
			LoadTestScene(() =>
			{
				styled = Part("Panel", Plain());
				Texture2D sample = new Texture2D(1, 1);
				sample.name = "Panel";
				// The sample's name picks the texture, and the expected asset is loaded from
				// Style/Default under that same name.
				styled.gameObject.AddComponent<TextureByStyle>().sample = sample;
				cell = Part("Cell", Plain());
				cell.gameObject.AddComponent<OverlayCell>().finalColor = Color.red;
				water = Part("Water", Plain());
				water.sharedMaterial.SetColor("WaveSpeed", new Color(8, 4, -4, 0));
				water.sharedMaterial.SetFloat("_WaveScale", 0.5f);
				water.gameObject.AddComponent<WaterSimple>();
			});
			Host.Frames(11);
			Assert.Same(Resources.Load("Style/Default/Panel"), styled.material.mainTexture);
			// The overlay keeps red and sets alpha to 0.5.
			Assert.Equal(new Color(1, 0, 0, 0.5f), cell.material.color);
			// At 0.2 s the waves have moved by time / 40 times their speed, at twice the size.
			Matrix4x4 wave = water.sharedMaterial.GetMatrix("_WaveMatrix"), wave2 = water.sharedMaterial.GetMatrix("_WaveMatrix2");
			// The first matrix's x offset uses the speed's first channel: 0.2 / 40 times 8 gives
			// 0.04.
			Assert.Equal(0.2f / 40 * 8, wave.m03, 4);
			Assert.Equal(2f, wave.m00, 4);
			// The second matrix moves the other way, by -0.02.
			Assert.Equal(-0.2f / 40 * 4, wave2.m03, 4);
			Assert.Equal(0.9f, wave2.m11, 4);
		}

		[Fact]
		public void TheMirrorCameraStandsAtTheMirrorImageOfTheMainCamera()
		{
			Transform cam = null;
			LoadTestScene(() =>
			{
				MainCamera(new Vector3(5, 2, 1));
				Transform mirror = Point("Mirror", new Vector3(2, 1, 0));
				// Turned 90 degrees about y, the mirror faces +x, so its plane is x = 2.
				mirror.rotation = Quaternion.Euler(0, 90, 0);
				cam = Point("MirrorCamera", Vector3.zero);
				cam.gameObject.AddComponent<Camera>();
				// The camera is parented under the mirror, but the asserted positions are in world
				// space.
				cam.parent = mirror;
				cam.gameObject.AddComponent<DualMirrorCameraAdapter>();
			});
			Host.Frames(1);
			// The mirror faces +x: the image of (5, 2, 1) is (-1, 2, 1), looking through the mirror.
			Near(new Vector3(-1, 2, 1), cam.position);
			// The direction from the image at (-1, 2, 1) to the mirror at (2, 1, 0) is (3, -1,
			// -1), so the camera aims at the mirror's position.
			Near(new Vector3(3, -1, -1).normalized, cam.forward);

			Camera.main.transform.position = new Vector3(2, 1, 4);
			Host.Frames(1);
			// A main camera on the plane x = 2 is its own image, so the mirror camera joins it
			// there.
			Near(new Vector3(2, 1, 4), cam.position);
		}

		[Fact]
		public void AConcaveSurfaceTakesOverTheMirrorWhileItIsOn()
		{
			MirrorReflection flat = null;
			ConcavableMirrorAdjuster concave = null;
			LoadTestScene(() =>
			{
				MainCamera(new Vector3(0, 0, -10));
				MeshRenderer mirror = Part("FlatMirror", Plain());
				flat = mirror.gameObject.AddComponent<MirrorReflection>();
				concave = Part("ConcaveMirror", Plain()).gameObject.AddComponent<ConcavableMirrorAdjuster>();
				concave.original = mirror;
				concave.myFishEyeValue = 0.8f;
			});
			Host.Frames(2);
			// While the concave part is on, the flat mirror moves to the Details3 layer and takes
			// the concave part's fish-eye value.
			Assert.Equal(LayerMask.NameToLayer("Details3"), flat.gameObject.layer);
			Assert.Equal(0.8f, flat.fishEyeX);
			// The concave material receives the flat mirror's last projection, and after two
			// frames that is a real projection rather than identity.
			Assert.Equal(flat.GetLastProj(), concave.renderer.sharedMaterial.GetMatrix("_ProjMatrix"));
			Assert.NotEqual(Matrix4x4.identity, flat.GetLastProj());

			concave.enabled = false;
			// No frame runs between disabling and these checks, so the flat mirror's layer and
			// fish-eye must be restored during the disable itself.
			Assert.Equal(LayerMask.NameToLayer("Water"), flat.gameObject.layer);
			Assert.Equal(0.05f, flat.fishEyeY);

			// Without a mirror on its base it turns itself off.
			ConcavableMirrorAdjuster lone = Part("Lone", Plain()).gameObject.AddComponent<ConcavableMirrorAdjuster>();
			// Added after the scene has loaded; the frame below lets it start and find no mirror
			// on its base.
			lone.original = concave.renderer;
			Host.Frames(1);
			Assert.False(lone.enabled);
		}

		[Fact]
		public void CombinedChildrenMakeOneMeshOfAllTheirVertices()
		{
			GameObject organ = null, mixed = null;
			MeshRenderer a = null, b = null;
			LoadTestScene(() =>
			{
				Material shared = Plain();
				// The parent sits at x = 1, and its two triangles share one material, so they
				// combine into a single mesh.
				organ = Point("Organ", new Vector3(1, 0, 0)).gameObject;
				a = Piece("PartA", shared, organ.transform, new Vector3(0, 0, 0));
				b = Piece("PartB", shared, organ.transform, new Vector3(0, 3, 0));
				mixed = Point("Mixed", Vector3.zero).gameObject;
				Piece("Red", Plain(), mixed.transform, Vector3.zero);
				Piece("Blue", Plain(), mixed.transform, Vector3.right);
				organ.AddComponent<CombineChildren>();
				mixed.AddComponent<CombineChildren>();
			});
			Host.Frames(1);
			Mesh mesh = organ.GetComponent<MeshFilter>().sharedMesh;
			// Two triangles of three vertices each give six vertices and six indices.
			Assert.Equal(6, mesh.vertices.Length);
			Assert.Equal(6, mesh.triangles.Length);
			// No vertex of PartA can be (1, 3, 0), so this shows that PartB's three-unit offset
			// went into the combined vertices.
			Assert.Contains(new Vector3(1, 3, 0), mesh.vertices);
			Assert.True(organ.renderer.enabled);
			// The pieces' own renderers are switched off, so the geometry is not drawn twice.
			Assert.False(a.enabled || b.enabled);

			// Two materials give a combined child for each.
			int combined = 0;
			// Counts direct children by name; each distinct material gets its own combined child.
			foreach (Transform t in mixed.transform) if (t.name == "Combined mesh") combined++;
			Assert.Equal(2, combined);
		}

		/// <summary>A placeholder triangle under a parent.</summary>
		static MeshRenderer Piece(string name, Material material, Transform parent, Vector3 at)
		{
			MeshRenderer r = Part(name, material);
			r.transform.parent = parent;
			r.transform.localPosition = at;
			Mesh mesh = new Mesh();
			// One triangle with corners at the origin, one unit right and one unit up, in the
			// piece's own space.
			mesh.vertices = new[] { Vector3.zero, Vector3.right, Vector3.up };
			mesh.triangles = new[] { 0, 1, 2 };
			r.gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;
			return r;
		}

		[Fact]
		public void ParticlesFollowTheDistanceAndTheScaleOfTheirReferences()
		{
			ParticleSystem byDistance = null, resized = null;
			GameObject reference = null, grown = null;
			LoadTestScene(() =>
			{
				byDistance = new GameObject("Steam").AddComponent<ParticleSystem>();
				// The base speed of 3, from which the expected speeds below are worked out.
				byDistance.startSpeed = 3;
				reference = Point("Hand", new Vector3(0.4f, 0, 0)).gameObject;
				ParticleParameterByDistance follow = byDistance.gameObject.AddComponent<ParticleParameterByDistance>();
				follow.toCompare = reference;
				follow.parameters = new[] { new ParticleParameter { Atribute = ParticleParameter.Parameter.Velocity, Influence = 5 } };
				resized = new GameObject("Sparks").AddComponent<ParticleSystem>();
				resized.startSize = 0.5f;
				grown = Point("Cell", Vector3.zero).gameObject;
				grown.transform.localScale = Vector3.one * 2;
				ParticleResize resize = resized.gameObject.AddComponent<ParticleResize>();
				resize.Object = grown;
				resize.particle = resized;
				resized.gameObject.AddComponent<ClearParticles>();
			});
			Host.Frames(1);
			// 3 times the distance 0.4 times the influence 5 gives 6.
			Assert.Equal(6f, byDistance.startSpeed, 3);
			reference.transform.position = new Vector3(0, 0.2f, 0);
			// The signed mean counts the negative y: (3 - 3 + 3) / 3 = 1.
			grown.transform.localScale = new Vector3(3, -3, 3);
			Host.Frames(1);
			// 3 times 0.2 times 5 gives 3. This is worked from the base of 3, not from the 6 set a
			// frame earlier, which would give 6.
			Assert.Equal(3f, byDistance.startSpeed, 3);
			// The mean scale (1) against the first (2) halves the size.
			Assert.Equal(0.25f, resized.startSize, 3);
			// No assertion follows; the call only has to complete.
			resized.GetComponent<ClearParticles>().Clear();
		}

		[Fact]
		public void FollowersCopyOrMirrorTheMovesOfTheirInfluence()
		{
			Transform influence = null, soft = null, mirrored = null, image = null, bouncer = null;
			LoadTestScene(() =>
			{
				influence = Point("Influence", new Vector3(1, 1, 1));
				soft = Point("Soft", new Vector3(5, 5, 5));
				SoftInfluenceBehaviour s = soft.gameObject.AddComponent<SoftInfluenceBehaviour>();
				s.influence = influence;
				// Only x and z follow, at half strength.
				s.influenceAxis = SoftInfluenceBehaviour.Axis.XZ;
				s.influenceFactor = 0.5f;
				mirrored = Point("Opposite", Vector3.zero);
				s = mirrored.gameObject.AddComponent<SoftInfluenceBehaviour>();
				s.influence = influence;
				s.mirrored = true;
				image = Point("Image", new Vector3(0, 7, 0));
				MirroringBehaviour m = Point("LeftHand", new Vector3(2, 3, 4)).gameObject.AddComponent<MirroringBehaviour>();
				m.toMirror = image.gameObject;
				// keepHeight leaves the image at its own y.
				m.keepHeight = true;
				// An empty array, so there are no indicators to place.
				m.particleIndicators = new GameObject[0];
				bouncer = Point("Bouncer", Vector3.zero);
				bouncer.gameObject.AddComponent<TrailBounce>().amount = Vector3.up;
			});
			Host.Frames(1);
			influence.position = new Vector3(3, 5, 7);
			Host.Frames(3);
			// The influence moved by (2, 4, 6); half of its x and z gives (5 + 1, 5, 5 + 3).
			Near(new Vector3(6, 5, 8), soft.position);
			// The mirrored follower takes the whole move reversed: (0, 0, 0) minus (2, 4, 6).
			Near(new Vector3(-2, -4, -6), mirrored.position);
			// x is the negated 2 of the left hand, z is copied as 4, and y stays at 7.
			Near(new Vector3(-2, 7, 4), image.position);
			// The bounce alternates each frame: four frames in it is back where it began.
			Near(Vector3.zero, bouncer.position);
			Host.Frames(1);
			Near(Vector3.up, bouncer.position);
		}

		[Fact]
		public void ADataBarGrowsToItsHeightAndShowsItsText()
		{
			DataBar bar = null;
			MeshRenderer cube = null;
			UILabel label = null;
			Transform board = null;
			LoadTestScene(() =>
			{
				bar = new GameObject("DataBar").AddComponent<DataBar>();
				// Depth starts at 0, and the bar's height is read from this z axis.
				bar.transform.localScale = new Vector3(1, 1, 0);
				cube = Part("Cube", Plain());
				cube.transform.parent = bar.transform;
				board = Point("BoardHolster", Vector3.zero);
				board.parent = bar.transform;
				label = new GameObject("Readout").AddComponent<UILabel>();
				// The label sits under BoardHolster, which the bar resizes to fit the text.
				label.transform.parent = board;
			});
			Host.Frames(1);
			Assert.False(bar.IsActive());
			bar.SetHeight(0.8f);
			bar.ShowOnlyText();
			Host.Frames(75);
			// About half of 0.8 after 75 frames, so the height grows over time rather than
			// jumping.
			Assert.InRange(bar.transform.localScale.z, 0.38f, 0.42f);
			// ShowOnlyText hides the cube even while the bar is still growing.
			Assert.False(cube.enabled);
			Host.Frames(80);
			// By 155 frames the target height is reached exactly and the bar reports active.
			Assert.Equal(0.8f, bar.transform.localScale.z, 4);
			Assert.True(bar.IsActive());

			bar.SetText("High");
			Assert.Equal("High", label.text);
			// The board is as wide as the printed text: four glyphs of half the font size.
			Assert.Equal(2f, board.localScale.x);
			// A small height is raised to the least one, and a new height shows the bar again.
			bar.SetHeight(0.01f);
			Host.Frames(160);
			// The height of 0.01 is raised to 0.05.
			Assert.Equal(0.05f, bar.transform.localScale.z, 4);
			Assert.True(cube.enabled);
			// Grown, it still hides the bar for text only.
			bar.ShowOnlyText();
			Host.Frames(1);
			Assert.False(cube.enabled);
		}

		[Fact]
		public void TextColoursStepThroughTheirListAndWrap()
		{
			ChangeUITextColor changer = null;
			Text text = null;
			LoadTestScene(() =>
			{
				text = new GameObject("Caption").AddComponent<Text>();
				changer = text.gameObject.AddComponent<ChangeUITextColor>();
				changer.colours = new[] { Color.red, Color.green, Color.blue };
				// Starts at index 1, which is green.
				changer.setOnStart = 1;
			});
			Host.Frames(1);
			Assert.Equal(Color.green, text.color);
			changer.SetNextColour();
			changer.SetNextColour();
			// Two steps from green give blue and then wrap to red.
			Assert.Equal(Color.red, text.color);
			changer.SetColour(3);
			// Index 3 in a list of three colours wraps to 0.
			Assert.Equal(Color.red, text.color);
		}

		[Fact]
		public void ALightTransitionAnswersAChangeOfItsLightsFromTheirFirstIntensity()
		{
			Light lamp = null;
			LightTransition transition = null;
			LoadTestScene(() =>
			{
				GameObject lamps = new GameObject("Lamps");
				lamp = new GameObject("Lamp").AddComponent<Light>();
				lamp.intensity = 1.5f;
				lamp.transform.parent = lamps.transform;
				transition = new GameObject("Transition").AddComponent<LightTransition>();
				transition.target = lamps;
			});
			// Called right after the scene loads, before any frame has run.
			transition.Multiply(2);
			Host.Frames(2);
			// 1.5 times 2 gives 3.
			Assert.Equal(3f, lamp.intensity);
			lamp.intensity = 0.2f;
			Host.Frames(2);
			// An outside change is overwritten from the first intensity of 1.5, not multiplied
			// from 0.2.
			Assert.Equal(3f, lamp.intensity);
		}

		[Fact]
		public void AViewportCameraFillsTheScreenAreaBetweenItsMarkers()
		{
			Camera view = null;
			LoadTestScene(() =>
			{
				Camera main = MainCamera(Vector3.zero);
				view = new GameObject("DetailCamera").AddComponent<Camera>();
				view.orthographic = true;
				UIViewport viewport = view.gameObject.AddComponent<UIViewport>();
				viewport.topLeft = Point("TopLeft", main.ViewportToWorldPoint(new Vector3(0.1f, 0.8f, 5)));
				viewport.bottomRight = Point("BottomRight", main.ViewportToWorldPoint(new Vector3(0.4f, 0.2f, 5)));
				viewport.fullSize = 2;
			});
			Host.Frames(1);
			// The markers span x from 0.1 to 0.4 and y from 0.2 to 0.8, so the rect has origin
			// (0.1, 0.2) and size 0.3 by 0.6.
			Assert.Equal(0.1f, view.rect.x, 3);
			Assert.Equal(0.2f, view.rect.y, 3);
			Assert.Equal(0.3f, view.rect.width, 3);
			Assert.Equal(0.6f, view.rect.height, 3);
			// fullSize 2 times the 0.6 height gives 1.2.
			Assert.Equal(1.2f, view.orthographicSize, 3);
		}

		[Fact]
		public void SynapseStatesPlayOneAfterAnotherShowingTheirObjects()
		{
			SinapseControl synapse = null;
			GameObject release = null, uptake = null;
			LoadTestScene(() =>
			{
				synapse = new GameObject("Sinapse").AddComponent<SinapseControl>();
				synapse.states = new System.Collections.Generic.List<SinapseState>();
				foreach (string name in new[] { "Release", "Uptake" })
				{
					Animation anim = new GameObject(name).AddComponent<Animation>();
					// Half-second clips, one for each state.
					anim.clip = RiggingTests.MakeClip(name.ToLower(), 0.5f);
					GameObject marker = new GameObject(name + "Vesicles");
					// Each state pairs its animation control with the objects it shows.
					synapse.states.Add(new SinapseState { animCtrl = anim.gameObject.AddComponent<AnimatorControl>(), objs = new[] { marker } });
				}
				release = synapse.states[0].objs[0];
				uptake = synapse.states[1].objs[0];
			});
			Host.Frames(1);
			synapse.PlayAnim();
			Host.Frames(30);
			// The first state's half second is over: its objects go and the second's show.
			Assert.False(release.activeSelf);
			Assert.True(uptake.activeSelf);
			// The second clip has only just begun, so its time is still under its 0.5 s length.
			Assert.True(synapse.states[1].animCtrl.GetCurrentAnimationTime() < 0.5f);
			Host.Frames(30);
			// After the second state ends, the sequence returns to the first and shows its objects
			// again.
			Assert.True(release.activeSelf);
			Assert.False(uptake.activeSelf);
		}
	}
}
