/*
 * Builds scene components on bare GameObjects, or on fighters made by Character.Create and Arena,
 * then runs the player loop with PlayerLoop.Frame(s) or Arena.Step and checks what the components
 * did to transforms, renderers, particles and physics. Objects are often created inactive so their
 * fields can be wired before the component first runs. Session adds a GameSession so that the HUD
 * singleton exists. Every test owns a TestWorld or an Arena that is disposed at its end. Private
 * editor and render callbacks are reached through Menu by reflection.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scene components on objects made as the game's scene or prefab makes them, run by the player loop.
public class ComponentTests
{
	/// <summary>
	/// worldPositionStays is false, so the new object keeps a local identity transform under its
	/// parent. Pass active false to wire fields before Awake and OnEnable run.
	/// </summary>
	static GameObject Go(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The tolerance is 0.001 units, and the message shows both vectors.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);

	/// <summary>
	/// Calls a private, parameterless instance method by name. If no such method exists, GetMethod
	/// returns null and Invoke throws.
	/// </summary>
	static void Menu(object target, string method) => target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);

	static HudController Session()
	{
		// One frame lets the session start up, so HudController.GetInstance has an instance to
		// return.
		new GameObject("Session").AddComponent<GameSession>();
		PlayerLoop.Frame();
		return HudController.GetInstance();
	}

	[Fact]
	public void HudShowsMessagesAndTimersAndHandsTarget()
	{
		using var world = new TestWorld();
		HudController hud = Session();
		hud.SetMessage(true, "Go");
		Assert.True(hud.primaryMessage.gameObject.activeSelf);
		// An empty message hides the message object.
		hud.SetMessage(true, "");
		Assert.False(hud.primaryMessage.gameObject.activeSelf);
		hud.SetTimer(false, 2f);
		// A timer at zero stays visible; only a negative value hides it.
		hud.SetTimer(false, 0f);
		Assert.True(hud.secondaryTimer.gameObject.activeSelf);
		hud.SetTimer(false, -1f);
		Assert.False(hud.secondaryTimer.gameObject.activeSelf);
		hud.SetBannerVisible(false);
		hud.SetVersionVisible(false);
		Assert.False(hud.bannerRoot.gameObject.activeSelf || hud.versionText.gameObject.activeSelf);
		Assert.Equal(Application.version, hud.versionText.text);
		RenderTexture texture = new RenderTexture(8, 8, 0);
		// The render target goes to the canvas camera's targetTexture, and the scale to the
		// CanvasScaler.
		hud.SetRenderTarget(texture);
		hud.SetScaleFactor(0.5f);
		Assert.Same(texture, hud.GetComponent<Canvas>().worldCamera.targetTexture);
		Assert.Equal(0.5f, hud.GetComponent<CanvasScaler>().scaleFactor);
		Assert.Empty(world.Errors);
	}

	[Fact]
	public void EndScreenFadesInAndEnterRestartsTheSession()
	{
		using var world = new TestWorld();
		HudController hud = Session();
		FadeScreen screen = hud.endScreen;
		Assert.False(screen.gameObject.activeSelf);
		screen.Show();
		// The screen is halfway faded in after 10 frames.
		PlayerLoop.Frames(10);
		Assert.Equal(0.5f, screen.GetComponent<CanvasGroup>().alpha, 3);
		Input.SetKey(KeyCode.Return, true);
		PlayerLoop.Frame();
		Input.SetKey(KeyCode.Return, false);
		Assert.False(screen.gameObject.activeSelf);
		// Return restarts the session, so a new HUD instance replaces the old one.
		Assert.NotSame(hud, HudController.GetInstance());
		Assert.Empty(world.Errors);
	}

	[Fact]
	public void FadeOverlayPlacesTintsAndHidesAtZeroAlpha()
	{
		using var world = new TestWorld();
		GameObject go = Go("Overlay", null, false);
		FadeOverlay overlay = go.AddComponent<FadeOverlay>();
		overlay.overlayRoot = Go("Root", go.transform).transform;
		SpriteRenderer sprite = Go("Sprite", overlay.overlayRoot).AddComponent<SpriteRenderer>();
		overlay.overlayPosition = new Vector2(1f, 2f);
		go.SetActive(true);
		PlayerLoop.Frame();
		// The root takes the configured x and y with z 10 and a scale of 7; the sprite is black at
		// 0.6 alpha.
		Near(new Vector3(1f, 2f, 10f), overlay.overlayRoot.position);
		Near(new Vector3(7f, 7f, 1f), overlay.overlayRoot.localScale);
		Assert.Equal(new Color(0f, 0f, 0f, 0.6f), sprite.color);
		Assert.True(sprite.enabled);
		// At alpha 0 the sprite renderer is disabled, not just transparent.
		overlay.alpha = 0f;
		PlayerLoop.Frame();
		Assert.False(sprite.enabled);
	}

	[Fact]
	public void ProgressIndicatorFillsAndSparksPastThreshold()
	{
		using var world = new TestWorld();
		GameObject go = Go("Progress", null, false);
		ProgressIndicator bar = go.AddComponent<ProgressIndicator>();
		bar.fillRenderer = Go("Fill", go.transform).AddComponent<SpriteRenderer>();
		bar.markerRenderer = Go("Marker", go.transform).AddComponent<SpriteRenderer>();
		bar.maskRenderer = Go("Mask", go.transform).AddComponent<SpriteMask>();
		bar.sparkParticles = Go("Sparks", go.transform).AddComponent<ParticleSystem>();
		ParticleSystem.MainModule sparks = bar.sparkParticles.main;
		sparks.startLifetime = 0.1f;
		go.SetActive(true);
		PlayerLoop.Frames(2);
		// At the default fill, after two frames the marker sits at y 7.3, the mask's y scale is
		// 87.5 and the fill height is 1.
		Assert.Equal(7.3f, bar.markerRenderer.transform.localPosition.y, 3);
		Assert.Equal(87.5f, bar.maskRenderer.transform.localScale.y, 3);
		Assert.Equal(1f, bar.fillRenderer.size.y, 3);
		Assert.Equal((Color)bar.inactiveColor, bar.fillRenderer.color);
		// Below the threshold the fill uses inactiveColor, with no sparks and the mask hidden.
		Assert.False(bar.sparkParticles.isEmitting || bar.maskRenderer.gameObject.activeSelf);
		PlayerLoop.Frames(10);
		// A full fill switches to activeColor, starts the sparks and shows the mask.
		bar.fillAmount = 1f;
		PlayerLoop.Frame();
		Assert.Equal((Color)bar.activeColor, bar.fillRenderer.color);
		Assert.True(bar.sparkParticles.isEmitting && bar.maskRenderer.gameObject.activeSelf);
	}

	[Fact]
	public void ParallaxMovesLayersByCameraMoveTimesFactor()
	{
		using var world = new TestWorld();
		Camera camera = Go("Camera").AddComponent<Camera>();
		GameObject go = Go("Parallax", null, false);
		ParallaxController parallax = go.AddComponent<ParallaxController>();
		parallax.ParallaxLayers = new[] { Go("Far").transform, Go("Near").transform };
		parallax.ParallaxFactorX = new[] { 0.5f, 1f };
		parallax.ParallaxFactorY = new[] { 0f, 0.25f };
		go.SetActive(true);
		// The first frame records the camera's start position; later moves are measured from it.
		PlayerLoop.Frame();
		// The camera moves by (2, 4); each layer moves by that times its factors. Far: (0.5 × 2, 0
		// × 4) = (1, 0). Near: (1 × 2, 0.25 × 4) = (2, 1). The camera's z is not carried over.
		camera.transform.position = new Vector3(2f, 4f, -10f);
		PlayerLoop.Frame();
		Near(new Vector3(1f, 0f, 0f), parallax.ParallaxLayers[0].position);
		Near(new Vector3(2f, 1f, 0f), parallax.ParallaxLayers[1].position);
	}

	[Fact]
	public void PopScalerPopsUpThenShrinksAway()
	{
		using var world = new TestWorld();
		GameObject go = Go("Pop", null, false);
		GameObject sprite = Go("Sprite", go.transform);
		sprite.AddComponent<SpriteRenderer>();
		sprite.AddComponent<FadeableEffect>();
		PopScaler pop = go.AddComponent<PopScaler>();
		go.SetActive(true);
		PlayerLoop.Frames(6);
		// Six frames in, the pop is only partly grown.
		Assert.InRange(go.transform.localScale.x, 0.1f, 0.9f);
		PlayerLoop.Frames(60);
		// By 66 frames it has shrunk to zero and disabled the child's renderer and fade.
		Assert.Equal(Vector3.zero, go.transform.localScale);
		Assert.False(sprite.GetComponent<SpriteRenderer>().enabled || sprite.GetComponent<FadeableEffect>().enabled);
		// SetShown(true) enables the renderer again and grows the scale.
		pop.SetShown(true);
		PlayerLoop.Frame();
		Assert.True(sprite.GetComponent<SpriteRenderer>().enabled && go.transform.localScale.x > 0f);
	}

	[Fact]
	public void SpinScaleFadeSpinsAndPulsesWithProgress()
	{
		using var world = new TestWorld();
		GameObject go = Go("Spin", null, false);
		SpinScaleFade spin = go.AddComponent<SpinScaleFade>();
		spin.spinTransform = Go("Spinner", go.transform).transform;
		spin.pulseTransform = Go("Pulse", go.transform).transform;
		spin.glowRenderer = Go("Glow", go.transform).AddComponent<SpriteRenderer>();
		spin.Progress = 0.5f;
		go.SetActive(true);
		PlayerLoop.Frame();
		// At progress 0.5 the spin runs at 510 degrees per second, the pulse scale is 1.5 and the
		// glow alpha is 0.125.
		Assert.Equal(510f * Time.deltaTime, spin.spinTransform.eulerAngles.z, 2);
		Near(Vector3.one * 1.5f, spin.pulseTransform.localScale);
		Assert.Equal(0.125f, spin.glowRenderer.color.a, 3);
		spin.Progress = 1.5f;
		PlayerLoop.Frame();
		// Progress 1.5 gives a pulse scale of 3.9.
		Near(Vector3.one * 3.9f, spin.pulseTransform.localScale);
		spin.Progress = -1f;
		PlayerLoop.Frame();
		// A negative progress logs exactly one error.
		Assert.Single(world.Errors);
	}

	[Fact]
	public void ItemGridLaysOutRowsOfTwelveAddingAndRemoving()
	{
		using var world = new TestWorld();
		GameObject go = Go("Grid");
		ItemGrid grid = go.AddComponent<ItemGrid>();
		grid.itemTemplate = Go("Item", go.transform);
		grid.SetItemCount(30);
		PlayerLoop.Frames(40);
		// 30 items plus the template make 31 children.
		Assert.Equal(31, go.transform.childCount);
		// Child 14 lands at (−0.325, −0.325) in the rows of twelve; after 40 frames every item has
		// reached full scale.
		Near(new Vector3(-0.325f, -0.325f, 0f), go.transform.GetChild(14).localPosition);
		Near(Vector3.one, go.transform.GetChild(30).localScale);
		grid.SetItemCount(5);
		PlayerLoop.Frame();
		// Lowering the count to 5 leaves 5 items plus the template, and the template itself stays
		// inactive.
		Assert.Equal(6, go.transform.childCount);
		Assert.False(grid.itemTemplate.activeSelf);
		Assert.Empty(world.Errors);
	}

	[Fact]
	public void TweenAnimatorTweensViewInAndOutAndCallsBack()
	{
		using var world = new TestWorld();
		GameObject go = Go("View", null, false);
		ViewBase2 view = go.AddComponent<ViewBase2>();
		TweenAnimator animator = go.AddComponent<TweenAnimator>();
		go.SetActive(true);
		int done = 0;
		animator.Animate(true, 0f, 1f, () => done++);
		// The second call replaces the first, so only its callback runs: done ends at 10, not 11.
		animator.Animate(true, 0f, 1f, () => done += 10);
		PlayerLoop.Frames(50);
		Assert.Equal(10, done);
		// Tweening in ends with dissolveProgress at −0.08, and tweening out ends with it at 1.3.
		Assert.Equal(-0.08f, view.dissolveProgress, 3);
		Vector2 direction = view.dissolveDirection;
		animator.Animate(false);
		PlayerLoop.Frames(40);
		Assert.Equal(1.3f, view.dissolveProgress, 3);
		// Tweening out picks a different dissolve direction.
		Assert.NotEqual(direction, view.dissolveDirection);
	}

	[Fact]
	public void RenderTargetFollowsScreenAspectAndGoesToHudAndCamera()
	{
		using var world = new TestWorld();
		HudController hud = Session();
		Screen.width = 800;
		Screen.height = 600;
		GameObject go = Go("Scaler", null, false);
		AspectRenderTargetScaler scaler = go.AddComponent<AspectRenderTargetScaler>();
		scaler.image = Go("Image").AddComponent<Image>();
		scaler.rawImage = Go("Raw").AddComponent<RawImage>();
		go.SetActive(true);
		PlayerLoop.Frame();
		Camera camera = CameraController.Current().GetComponentInChildren<Camera>();
		// At 800×600 the texture keeps the width and takes a 16:9 height: 800 × 9 / 16 = 450.
		Assert.Equal(new Vector2(800f, 450f), new Vector2(scaler.targetTexture.width, scaler.targetTexture.height));
		Assert.Same(scaler.targetTexture, scaler.rawImage.texture);
		Assert.Same(scaler.targetTexture, camera.targetTexture);
		// The HUD scale is 0.625, which is 450 / 720.
		Assert.Equal(0.625f, hud.GetComponent<CanvasScaler>().scaleFactor, 3);
		Screen.width = 2560;
		Screen.height = 800;
		PlayerLoop.Frames(70);
		// At 2560×800 the texture is 1280×720 after 70 frames.
		Assert.Equal(new Vector2(1280f, 720f), new Vector2(scaler.targetTexture.width, scaler.targetTexture.height));
		// Disabling the scaler removes the texture from the camera and hides both images.
		go.SetActive(false);
		Assert.Null(camera.targetTexture);
		Assert.False(scaler.image.gameObject.activeSelf || scaler.rawImage.gameObject.activeSelf);
		Assert.Empty(world.Errors);
	}

	[Fact]
	public void CameraShakesWhileEarthquakeLasts()
	{
		using var world = new TestWorld();
		GameObject go = Go("ShakeCamera");
		go.AddComponent<Camera>();
		go.AddComponent<CameraShake>().shakeAmount = 1f;
		PlayerLoop.Frame();
		Assert.Equal(Vector3.zero, go.transform.localPosition);
		// The earthquake lasts 0.5 s; each frame offsets the camera by at most 0.6 on each axis.
		EffectCategory.StartEarthquake(0.5f);
		PlayerLoop.Frame();
		Vector3 shaken = go.transform.localPosition;
		Assert.True(shaken != Vector3.zero && Mathf.Abs(shaken.x) <= 0.6f && Mathf.Abs(shaken.y) <= 0.6f);
		PlayerLoop.Frames(40);
		// Once the earthquake is over the camera is back at rest.
		Assert.Equal(Vector3.zero, go.transform.localPosition);
	}

	[Fact]
	public void WeaponLightFollowsStateAndOwnerSkin()
	{
		using var world = new TestWorld();
		// Runs once with the default skin and once without; the off and on colours differ between
		// them.
		foreach (bool defaultSkin in new[] { true, false })
		{
			Character fighter = Character.Create(new Character.CreateData(0, 5, defaultSkin));
			ButtonColorController buttons = fighter.Weapon.GetComponent<ButtonColorController>();
			buttons.secondaryOnColor = Color.red;
			FadeableEffect light = fighter.Weapon.BodySprite().GetComponent<FadeableEffect>();
			PlayerLoop.Frame();
			Assert.Equal(defaultSkin ? buttons.primaryOffColor : buttons.secondaryOffColor, light.GetComponent<SpriteRenderer>().color);
			buttons.SetState(true);
			PlayerLoop.Frame();
			// With the default skin the on colour is white; otherwise it is secondaryOnColor, set
			// to red above.
			Assert.Equal(defaultSkin ? Color.white : Color.red, light.GetComponent<SpriteRenderer>().color);
			Assert.True(buttons.onParticles.isPlaying);
		}
	}

	[Fact]
	public void EffectGroupPlaysAndStopsParticlesAndFades()
	{
		using var world = new TestWorld();
		GameObject go = Go("Effects");
		EffectGroup group = go.AddComponent<EffectGroup>();
		group.particleSystems = new[] { Go("Meteor", go.transform).AddComponent<ParticleSystem>() };
		GameObject glow = Go("Glow", go.transform);
		glow.AddComponent<SpriteRenderer>();
		group.fadeEffects = new[] { glow.AddComponent<FadeableEffect>() };
		// Starting from alpha 0 shows that PlayAll fades the glow in.
		group.fadeEffects[0].SetAlpha(0f);
		group.PlayAll();
		PlayerLoop.Frames(30);
		// After PlayAll and 30 frames the particles emit and the glow is fully opaque; StopAll
		// reverses both within 30 frames.
		Assert.True(group.particleSystems[0].isEmitting);
		Assert.Equal(1f, group.fadeEffects[0].GetComponent<SpriteRenderer>().color.a);
		group.StopAll();
		PlayerLoop.Frames(30);
		Assert.False(group.particleSystems[0].isEmitting);
		Assert.Equal(0f, group.fadeEffects[0].GetComponent<SpriteRenderer>().color.a);
	}

	[Fact]
	public void WeaponParticleFadeSwitchesStatesAndScalesWithProgress()
	{
		using var world = new TestWorld();
		Character fighter = Character.Create(new Character.CreateData(0, 0, true));
		ParticleFadeController fade = fighter.Weapon.GetComponent<ParticleFadeController>();
		PlayerLoop.Frame();
		Assert.Equal(0f, fade.particleRoot.main.startLifetime.constant);
		fade.SetProgress(0.5f);
		// Progress 0.5 sets the particle lifetime to 2.5 at once, with no frame needed.
		Assert.Equal(2.5f, fade.particleRoot.main.startLifetime.constant);
		FadeableEffect start = fade.startObject.GetComponent<FadeableEffect>();
		Assert.Equal(0f, start.GetComponent<SpriteRenderer>().color.a);
		fade.SetStartState(true);
		// The start state tints the glow target white at 0.7 alpha; leaving it restores plain
		// white.
		Assert.Equal(new Color(1f, 1f, 1f, 0.7f), fade.glowTarget.GetComponent<SpriteRenderer>().color);
		fade.SetEndState(true, true);
		PlayerLoop.Frames(10);
		Assert.True(fade.startObject.GetComponent<ParticleSystem>().isPlaying && fade.endObject.GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(1f, start.GetComponent<SpriteRenderer>().color.a);
		fade.SetStartState(false);
		Assert.Equal(Color.white, fade.glowTarget.GetComponent<SpriteRenderer>().color);
		PlayerLoop.Frames(20);
		// The start object fades back to alpha 0 within 20 frames.
		Assert.Equal(0f, start.GetComponent<SpriteRenderer>().color.a);
		Assert.Empty(world.Errors);
	}

	[Fact]
	public void OverlapScannerFindsFightersInsideLiveParticles()
	{
		using var arena = new Arena();
		ParticleOverlapScanner scanner = arena.Left.Weapon.GetComponentInChildren<ParticleOverlapScanner>();
		ParticleSystem particles = scanner.GetComponent<ParticleSystem>();
		// The emitter is 0.6 units to the side of the opponent, close enough for particles of the
		// default size to reach it.
		scanner.transform.position = arena.Right.transform.position + new Vector3(0.6f, 0f);
		ParticleSystem.MainModule main = particles.main;
		main.startLifetime = 1f;
		particles.Play();
		PlayerLoop.Frame();
		Assert.Same(arena.Right.GetComponent<Collider2D>(), Assert.Single(scanner.CollectOverlaps()));
		main.startColor = new Color(1f, 1f, 1f, 0.3f);
		// A particle at 0.3 alpha still counts as an overlap.
		Assert.Single(scanner.CollectOverlaps());
		main.startColor = new Color(1f, 1f, 1f, 0f);
		// A fully transparent particle does not count.
		Assert.Empty(scanner.CollectOverlaps());
		main.startColor = Color.white;
		main.startSize = 0.05f;
		// A particle of size 0.05 is too small to reach the opponent.
		Assert.Empty(scanner.CollectOverlaps());
	}

	/// <summary>
	/// A fighter counts as pushed while it has a Hitback status.
	/// </summary>
	static bool Pushed(Character fighter) => fighter.GetEffect(ActionBase4.ActionKind.Hitback) != null;

	[Fact]
	public void BlastPullsThenBlowsFightersAndBodiesAway()
	{
		using var arena = new Arena();
		arena.Place(arena.Right, arena.Left.transform.position + new Vector3(2f, 0f));
		GameObject crate = Go("Crate");
		// The crate stands 2 units to the left of the blast, so a pull moves it in +x.
		crate.transform.position = arena.Left.transform.position + new Vector3(-2f, 0.5f);
		crate.AddComponent<Rigidbody2D>();
		crate.AddComponent<BoxCollider2D>();
		// a collider with no body in the pull radius is left alone
		Go("Post").AddComponent<BoxCollider2D>().transform.position = arena.Left.transform.position + new Vector3(1f, 1f);
		GameObject go = Go("Blast");
		go.transform.position = arena.Left.transform.position;
		BlastEffect blast = go.AddComponent<BlastEffect>();
		blast.chargeParticles = Go("Charge", go.transform).AddComponent<ParticleSystem>();
		blast.burstParticles = Go("Burst", go.transform).AddComponent<ParticleSystem>();
		blast.Detonate(0.5f, arena.Left, true);
		arena.Step(20);
		// During the charge the crate is pulled in, and the opponent is not pushed yet.
		Assert.True(crate.GetComponent<Rigidbody2D>().velocity.x > 0f);
		Assert.False(Pushed(arena.Right));
		arena.Step(20);
		// The burst pushes the opponent but never the blast's owner.
		Assert.True(Pushed(arena.Right) && !Pushed(arena.Left));
		Vector2 thrown = crate.GetComponent<Rigidbody2D>().velocity;
		// The crate is thrown away from the blast, to the left and upward.
		Assert.True(thrown.x < -5f && thrown.y > 0f);
		Assert.True(blast.burstParticles.isPlaying);
		arena.Step(130);
		// Destroyed objects compare equal to null, so the blast has removed itself.
		Assert.True(blast == null);
	}

	[Fact]
	public void BlastKnockbackAndDudBlast()
	{
		using var arena = new Arena();
		arena.Place(arena.Right, arena.Left.transform.position + new Vector3(2f, 0f));
		GameObject go = Go("Blast");
		BlastEffect blast = go.AddComponent<BlastEffect>();
		blast.chargeParticles = Go("Charge", go.transform).AddComponent<ParticleSystem>();
		blast.burstParticles = Go("Burst", go.transform).AddComponent<ParticleSystem>();
		// With false as its last argument, the detonation pushes nobody within 20 ticks.
		blast.Detonate(0.1f, arena.Left, false);
		arena.Step(20);
		Assert.False(Pushed(arena.Right));
		// Called directly, the knockback pushes the owner's opponent but not the owner.
		BlastEffect.ApplyBlastKnockback(arena.Left);
		Assert.True(Pushed(arena.Right) && !Pushed(arena.Left));
	}

	[Fact]
	public void SpikesAlongEdgesAreKnockedNearLivingFighters()
	{
		using var arena = new Arena();
		arena.Place(arena.Left, new Vector3(1f, -1.5f));
		arena.Place(arena.Right, new Vector3(7f, -1.5f));
		GameObject wall = Go("Wall");
		wall.transform.position = new Vector3(4f, -3f);
		// The 8-unit wall gives 8 spikes.
		wall.AddComponent<BoxCollider2D>().size = new Vector2(8f, 1f);
		EdgeHazardSpawner edge = wall.AddComponent<EdgeHazardSpawner>();
		GameObject go = Go("Spikes", null, false);
		SpikeController spikes = go.AddComponent<SpikeController>();
		spikes.spikePrefab = Go("Spike");
		spikes.packs = new[] { new SpikeController.Pack { SpikeGroup = edge, Right = false, Down = false, Left = false } };
		spikes.targets = new List<Character> { arena.Left, arena.Right };
		go.SetActive(true);
		spikes.RefreshAllSpikes();
		Assert.Equal(8, edge.spikes.Count);
		arena.Step(2);
		// Both fighters stand near the wall, so every spike is hidden.
		Assert.Equal(8, edge.spikes.Count(s => !s.gameObject.activeSelf));
		arena.Right.Die();
		arena.Step(2);
		// A dead fighter is dropped from targets, and only the 4 spikes near the living fighter
		// stay hidden.
		Assert.Same(arena.Left, Assert.Single(spikes.targets));
		Assert.Equal(4, edge.spikes.Count(s => !s.gameObject.activeSelf));
		// Refreshing the pack rebuilds its 8 spikes as children of the wall.
		spikes.RefreshPack(spikes.FindPack(edge));
		PlayerLoop.Frame();
		Assert.Equal(8, wall.transform.childCount);
	}

	[Fact]
	public void WeaponContactHurtsAndRecordsContact()
	{
		using var arena = new Arena();
		arena.Place(arena.Right, arena.Left.transform.position + new Vector3(3.4f, 0.2f));
		arena.Step(2);
		// Throwing the left fighter at 30 units per second drives its weapon into the opponent.
		arena.Left.GetComponent<Rigidbody2D>().velocity = new Vector2(30f, 0f);
		arena.Step(2);
		// The big hurt lands with its moment.
		Assert.True(arena.Right.GetHealth() < 10000);
		Assert.Same(arena.Right, BehaviorController.Instance().Target);
		// The turn dispatched the recorded WeaponContact: its impact effect stands free at the contact.
		Assert.Single(Object.FindObjectsOfType<HitEffect>(), effect => !effect.transform.parent);
		// The contact records one unit of predicted energy.
		Assert.Equal(1, arena.Left.PendingEnergy.predictedEnergy);
	}

	[Fact]
	public void ImpactSoundAndEffectFollowLayersAndSpeed()
	{
		using var world = new TestWorld();
		int head = (int)PhysicsLayer.WeaponHeadCollider, grip = (int)PhysicsLayer.WeaponGripCollider, ground = (int)PhysicsLayer.Ground;
		// Each triple is (own layer, other layer, speed). For the same pair a sound needs more
		// speed against ground (4) than against another head (2). Order matters: grip on head at 3
		// stays quiet, head on grip at 2 plays. Layer 0 needs a grip: a head at 30 stays quiet, a
		// grip at 4 plays.
		int[][] quiet = { new[] { head, ground, 3 }, new[] { head, head, 1 }, new[] { grip, head, 3 }, new[] { head, 0, 30 } };
		int[][] loud = { new[] { head, ground, 4 }, new[] { head, head, 2 }, new[] { head, grip, 2 }, new[] { grip, 0, 4 } };
		foreach (int[] c in quiet)
		{
			WeaponController.PlayImpactSound(c[0], c[1], c[2]);
		}
		Assert.Empty(Object.FindObjectsOfType<AudioSource>());
		foreach (int[] c in loud)
		{
			WeaponController.PlayImpactSound(c[0], c[1], c[2]);
		}
		Assert.Equal(4, Object.FindObjectsOfType<AudioSource>().Length);
		WeaponController.PlayImpactEffect(grip, 0, 0.5f, Vector2.zero, Vector2.up);
		// A grip at 0.5, and layer 0 even at 30, make no effect.
		WeaponController.PlayImpactEffect(0, 0, 30f, Vector2.zero, Vector2.up);
		Assert.Empty(Object.FindObjectsOfType<HitEffect>());
		WeaponController.PlayImpactEffect(head, 0, 12f, Vector2.zero, Vector2.up);
		WeaponController.PlayImpactEffect(head, 0, 1f, Vector2.zero, Vector2.up);
		WeaponController.PlayImpactEffect(grip, 0, 1f, Vector2.zero, Vector2.up);
		// Head hits at 12 and at 1 and a grip hit at 1 each make one effect.
		Assert.Equal(3, Object.FindObjectsOfType<HitEffect>().Length);
	}

	[Fact]
	public void WeaponFacingTintHeadBlockAndTrail()
	{
		using var arena = new Arena();
		WeaponController weapon = arena.Left.Weapon;
		weapon.SetFacing(false);
		// Facing left mirrors both the visual root and the collider root on y.
		Assert.True(weapon.transform.Find("Root").localScale.y < 0f && weapon.transform.Find("ColliderRoot").localScale.y < 0f);
		weapon.SetTint(false);
		Assert.Equal(FightSettings.Instance.FightBlackWeaponColor, weapon.transform.Find("Root/Weapon/Hilt").GetComponent<FadeableEffect>().GetComponent<SpriteRenderer>().color);
		Assert.False(weapon.IsHeadBlocked());
		GameObject blocker = Go("");
		// A collider one unit along the weapon's right blocks its head.
		blocker.transform.position = weapon.transform.position + weapon.transform.right;
		blocker.AddComponent<BoxCollider2D>();
		Assert.True(weapon.IsHeadBlocked());
		SpriteTrail.SpriteTrail trail = weapon.GetComponentInChildren<SpriteTrail.SpriteTrail>();
		arena.Left.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 20f);
		arena.Step(2);
		// The trail emits while the fighter moves fast and stops once it is at rest.
		Assert.True(trail.OnEmit);
		arena.Left.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		arena.Step(2);
		Assert.False(trail.OnEmit);
	}

	[Fact]
	public void WeaponContextMenuToolsBuildChildren()
	{
		using var world = new TestWorld();
		GameObject go = Go("OldWeapon", null, false);
		Transform blade = Go("Weapon", Go("Root", go.transform).transform).transform;
		Go("Mesh", blade).AddComponent<PolygonCollider2D>();
		Go("Anchor", blade);
		Go("Hand", Go("Grip", blade).transform).AddComponent<CapsuleCollider2D>();
		WeaponController weapon = go.AddComponent<WeaponController>();
		Menu(weapon, "ApplyCollider");
		// ApplyCollider moves the blade and grip colliders under ColliderRoot and removes the
		// original from Mesh.
		Assert.NotNull(go.transform.Find("ColliderRoot/Weapon").GetComponent<PolygonCollider2D>());
		Assert.NotNull(go.transform.Find("ColliderRoot/Hand").GetComponent<CapsuleCollider2D>());
		Assert.Null(blade.Find("Mesh").GetComponent<PolygonCollider2D>());
		Menu(weapon, "ApplyHeadSocket");
		// ApplyHeadSocket puts the anchor 0.2 units to the right of the collider's centre.
		Near(go.transform.Find("ColliderRoot/Weapon").GetComponent<Collider2D>().bounds.center + Vector3.right * 0.2f, blade.Find("Anchor").position);
		Menu(weapon, "ApplyGripRoot");
		// ApplyGripRoot adds a second child under Grip.
		Assert.Equal(2, blade.Find("Grip").childCount);
	}

	[Fact]
	public void OutlineRendersTargetsInEachModeAndRestoresLayer()
	{
		using var world = new TestWorld();
		GameObject go = Go("OutlineCamera");
		go.AddComponent<Camera>();
		go.AddComponent<CameraBuffers>();
		OutlineEffect outline = go.AddComponent<OutlineEffect>();
		outline.OutlineLayer = 30;
		SpriteRenderer target = Go("Target").AddComponent<SpriteRenderer>();
		target.gameObject.layer = 8;
		RenderTexture source = new RenderTexture(64, 64, 0), destination = new RenderTexture(64, 64, 0);
		outline.SetTargets(new Renderer[] { target });
		foreach (OutlineEffect.OutlineMode mode in System.Enum.GetValues<OutlineEffect.OutlineMode>())
		{
			outline.Mode = mode;
			Menu(outline, "OnPreRender");
			// The stencil property on the target's material is 2 only in VertexExpand mode and 0
			// in every other mode.
			Assert.Equal(mode == OutlineEffect.OutlineMode.VertexExpand ? 2 : 0, target.sharedMaterial.GetInt("fFN0ZW5jaWxSZWY="));
			outline.OnRenderImage(source, destination);
			// Rendering moves the target to the outline layer and restores layer 8 afterwards,
			// then blits source to destination with a material.
			Assert.Equal(8, target.gameObject.layer);
			Assert.True(Graphics.LastBlitSource == source && Graphics.LastBlitDest == destination && Graphics.LastBlitMaterial != null);
		}
		outline.ClearTargets();
		outline.OnRenderImage(source, destination);
		// With no targets left, no blit material is used.
		Assert.Null(Graphics.LastBlitMaterial);
		Assert.Empty(world.Errors);
	}

	[Fact]
	public void GlowImageIsMadeRefreshedAndRemoved()
	{
		using var world = new TestWorld();
		GameObject canvas = Go("Canvas");
		canvas.AddComponent<Canvas>();
		GameObject go = Go("Label", canvas.transform, false);
		go.AddComponent<Text>().text = "Start";
		ControllerBase glow = go.AddComponent<ControllerBase>();
		go.SetActive(true);
		PlayerLoop.Frame();
		RawImage image = canvas.GetComponentsInChildren<RawImage>(true).Single();
		// The glow image is made as the first sibling under the canvas and stays hidden until
		// RefreshGlow runs.
		Assert.False(image.gameObject.activeSelf);
		Assert.Equal(0, image.transform.GetSiblingIndex());
		glow.RefreshGlow();
		Assert.True(image.gameObject.activeSelf && image.texture != null);
		Assert.Equal((Color)glow.GlowColor, image.color);
		float x = image.transform.position.x;
		go.transform.position += Vector3.right;
		PlayerLoop.Frame();
		// The glow follows the label when the label moves.
		Assert.Equal(x + 1f, image.transform.position.x, 3);
		go.SetActive(false);
		PlayerLoop.Frame();
		// Disabling the label destroys the glow image.
		Assert.True(image == null);
		Assert.Empty(world.Errors);
		glow.RefreshGlow();
		// Refreshing after that logs exactly one error.
		Assert.Single(world.Errors);
	}

	[Fact]
	public void SpriteExporterWritesOneFilePerTargetTwoWhenAnimated()
	{
		using var world = new TestWorld();
		// A unique temp folder keeps runs apart, and the finally block deletes it.
		string folder = Path.Combine(Path.GetTempPath(), "export-" + System.Guid.NewGuid().ToString("N"));
		try
		{
			GameObject go = Go("Exporter");
			SpriteExporter exporter = go.AddComponent<SpriteExporter>();
			exporter.imageExporter = go.AddComponent<ImageExportService>();
			exporter.imageExporter.directory = folder;
			GameObject fighter = Character.Instantiate(1).gameObject;
			exporter.targets = new[] { fighter, Go("Prop") };
			Menu(exporter, "ExportAll");
			string[] files = Directory.GetFiles(folder).Select(Path.GetFileName).ToArray();
			// The animated fighter gets two files and the prop one.
			Assert.Equal(3, files.Length);
			Assert.Equal(2, files.Count(f => f.StartsWith(fighter.name)));
			Assert.Single(files, f => f.StartsWith("Prop"));
			// Bytes 1 to 3 of a PNG file spell PNG.
			Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(Path.Combine(folder, files[0])), 1, 3));
			// Exporting leaves the fighter inactive.
			Assert.False(fighter.activeSelf);
		}
		finally
		{
			if (Directory.Exists(folder))
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
