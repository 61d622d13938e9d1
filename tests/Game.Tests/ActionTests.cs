/*
 * Drives each fighter action through a local Arena and checks what it does, tick by tick. Statuses
 * start through the Status wrapper and skills through arena.Special key presses. arena.Step
 * advances one tick per step, and the timings checked imply 60 ticks per second, so a 0.5 s status
 * lasts 30 steps. Launched and Hits stand in for projectiles: the first gathers the entities in
 * the left fighter's entity manager across steps, and the second launches entities and sends their
 * hit events. Most tests end by asserting that the world logged no errors.
 */
using HitType = ActionBase4.ActionKind;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Statuses started as their callers start them (ApplyStatus) and skills from player 0's special
// key, in a local match stepped by the host's own turn.
public class ActionTests
{
	/// <summary>
	/// Starts a status as its callers do. data carries the kind's own settings (HurtData,
	/// KnockbackInfo) and is passed on unchanged.
	/// </summary>
	private static void Status(Character fighter, HitType kind, float seconds, ISerializable data = null)
	{
		fighter.ApplyStatus(kind, seconds, data);
	}

	/// <summary>
	/// Steps one tick at a time and, after each tick, adds every entity of type T in the left
	/// fighter's entity manager to seen, so an entity that existed at any step is counted even if
	/// it is gone by the end. A caller may pass a prefilled set to mark entities as already seen.
	/// That set is changed in place and the list holds old and new entities alike, so callers
	/// compare counts or use Except to pick out new launches.
	/// </summary>
	private static List<T> Launched<T>(Arena arena, int steps, HashSet<T> seen = null) where T : SyncedEntity
	{
		seen = seen ?? new HashSet<T>();
		for (int i = 0; i < steps; i++)
		{
			arena.Step(1);
			seen.UnionWith(arena.Left.GetEntityManager().GetEntities().Values.OfType<T>());
		}
		return seen.ToList();
	}

	[Fact]
	public void ChargeShotDrawsWhileHeldAndLaunchesOneArrowOrFiveWithBowAdvance()
	{
		using Arena arena = new Arena();
		// drawProgress on the bow shows how far the charge has drawn.
		BowAnimator bow = arena.Left.Weapon.GetComponentInChildren<BowAnimator>();
		// D and J start the charge and stay held until Hold(false, ...) releases them.
		arena.Special(KeyCode.D, KeyCode.J);
		arena.Step(30);
		// 30 ticks give half a draw, so a full draw takes 60 ticks.
		Assert.Equal(0.5f, bow.drawProgress, 3);
		arena.Hold(false, KeyCode.J);
		// Releasing J launches exactly one arrow within two ticks.
		ActorState arrow = Assert.Single(Launched<ActorState>(arena, 2));
		// The draw reached 32 of 60 ticks by the launch, so the speed lerps from 10 to 30 at about
		// 0.533: 10 + 20 × 0.533 ≈ 20.7.
		Assert.Equal(Mathf.Lerp(10f, 30f, 32f / 60f), arrow.GetComponent<Rigidbody2D>().velocity.magnitude, 1);
		Assert.Equal(0f, bow.drawProgress);
		arena.Hold(false, KeyCode.D);
		// Pressing and releasing W starts the bow advance before the second charge.
		arena.Special(KeyCode.W);
		arena.Hold(false, KeyCode.W);
		arena.Special(KeyCode.D, KeyCode.J);
		// 59 held ticks plus the launch ticks reach a full draw, so every arrow leaves at the full
		// 30.
		arena.Step(59);
		arena.Hold(false, KeyCode.J);
		// The first arrow may still exist; taking it out leaves only the arrows of this release.
		HashSet<ActorState> before = new HashSet<ActorState>(arena.Left.GetEntityManager().GetEntities().Values.OfType<ActorState>());
		List<ActorState> five = Launched<ActorState>(arena, 2).Except(before).ToList();
		Assert.Equal(5, five.Count);
		Assert.All(five, a => Assert.Equal(30f, a.GetComponent<Rigidbody2D>().velocity.magnitude, 1));
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void PoisonCloudHurtsAndPoisonsOthersInsideEveryThreeTicks()
	{
		using Arena arena = new Arena();
		// Puts the opponent 1.2 units above the left fighter, inside the cloud its status carries.
		arena.Right.transform.position = arena.Left.transform.position + Vector3.up * 1.2f;
		Status(arena.Left, HitType.PoisonRed, 2f);
		// Two ticks reach nobody; the third brings poison and damage, which matches the three-tick
		// period.
		arena.Step(2);
		Assert.False(arena.Right.HasEffect(HitType.PoisonGreen));
		arena.Step(1);
		Assert.True(arena.Right.HasEffect(HitType.PoisonGreen) && arena.Right.HasEffect(HitType.Damage));
		// The cloud's owner does not poison itself.
		Assert.False(arena.Left.HasEffect(HitType.PoisonGreen));
		Assert.True(arena.Left.GetIndicator().view.gameObject.activeSelf);
		// 120 more ticks cover the 2 s status, after which the status and its indicator are gone.
		arena.Step(120);
		Assert.False(arena.Left.HasEffect(HitType.PoisonRed) || arena.Left.GetIndicator().view.gameObject.activeSelf);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void ToggleFlipsTheButtonColourEvery150Ticks()
	{
		using Arena arena = new Arena(5, 2);
		FadeableEffect light = arena.Left.Weapon.BodySprite().GetComponent<FadeableEffect>();
		arena.Special(KeyCode.D);
		arena.Step(1);
		Assert.Equal(Color.white, light.GetComponent<SpriteRenderer>().color);
		// Captured after one tick, while the colour is still white.
		FighterSnapshot early = FighterSnapshot.Capture(arena.Left);
		arena.Step(149);
		Assert.Equal(Color.white, light.GetComponent<SpriteRenderer>().color);
		// The 150th tick flips the colour.
		arena.Step(1);
		Assert.NotEqual(Color.white, light.GetComponent<SpriteRenderer>().color);
		// a client takes the host's earlier state: the next ticks keep it
		arena.Left.ApplySnapshot(early);
		// Two ticks after the earlier state is restored, the colour is white again, so the flip is
		// undone and not redone at once.
		arena.Step(2);
		Assert.Equal(Color.white, light.GetComponent<SpriteRenderer>().color);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void NoOpRunsItsTicksAndEnds()
	{
		using Arena arena = new Arena();
		Status(arena.Left, HitType.PoisonGreen, 0.5f);
		// A 0.5 s status is still present after 29 ticks and is gone on the 30th.
		arena.Step(29);
		Assert.True(arena.Left.HasEffect(HitType.PoisonGreen));
		arena.Step(1);
		Assert.False(arena.Left.HasEffect(HitType.PoisonGreen));
	}

	[Fact]
	public void DisableTurnsControlOffWhileItRuns()
	{
		using Arena arena = new Arena();
		Status(arena.Left, HitType.IgnoreInput, 0.5f);
		arena.Hold(true, KeyCode.W);
		arena.Step(5);
		// While control is off, holding W does not turn the weapon.
		Assert.False(arena.Left.CanControl());
		Assert.Equal(0f, arena.Left.Weapon.Body().angularVelocity);
		arena.Step(30);
		// After 35 ticks the 30-tick status is over and the held W spins the weapon.
		Assert.True(arena.Left.CanControl());
		Assert.NotEqual(0f, arena.Left.Weapon.Body().angularVelocity);
	}

	[Fact]
	public void FreezeLocksAndMakesTheBodyKinematicUntilItEnds()
	{
		using Arena arena = new Arena();
		Status(arena.Left, HitType.Shock, 0.5f);
		arena.Step(1);
		Assert.True(arena.Left.Body().isKinematic);
		Assert.False(arena.Left.CanControl());
		arena.Step(30);
		Assert.False(arena.Left.Body().isKinematic);
		Assert.True(arena.Left.CanControl());
	}

	// Events of the fighter's entities as the entities send them (SyncedEntity.SendEvent).
	private static void Hits(Character fighter, LaunchType type, int count, ISerializable state, ISerializable result)
	{
		// Launches count entities of the given type at the origin with the given state, and sends
		// result as each entity's event through the fighter's entity manager, as an entity reports
		// a hit.
		for (int i = 0; i < count; i++)
		{
			SyncedEntity entity = fighter.Launch(type, Vector2.zero, 0f, state);
			fighter.GetEntityManager().SendEvent(entity.GetSessionId(), entity.GetLaunchType(), result);
		}
	}

	[Fact]
	public void ChainHitEndsAfterSixCoinHits()
	{
		using Arena arena = new Arena(2, 0);
		arena.Special(KeyCode.W);
		// The ultimate's moment hides the fighter's mark until it has played.
		arena.StepThroughMoment();
		// The arrow hit plus five coin hits make six, yet the chain still runs after a step, so
		// only coin hits count toward its end.
		Hits(arena.Left, LaunchType.Arrow, 1, default(ActorState.ProjectileInitState), default(ActorState.ActorStateData));
		Hits(arena.Left, LaunchType.TongQian, 5, default(BouncingProjectile.VelocityState), null);
		arena.Step(1);
		Assert.True(arena.Left.GetIndicator().view.gameObject.activeSelf);
		// The sixth coin hit ends the chain and hides the mark.
		Hits(arena.Left, LaunchType.TongQian, 1, default(BouncingProjectile.VelocityState), null);
		arena.Step(1);
		Assert.False(arena.Left.HasEffect(HitType.QKYZ));
		Assert.False(arena.Left.GetIndicator().view.gameObject.activeSelf);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void CountdownHitShowsTheBowEffectsUntilFiveArrowHits()
	{
		using Arena arena = new Arena();
		ParticleSystem glow = arena.Left.Weapon.GetComponentInChildren<BowAnimator>().GetComponentInChildren<ParticleSystem>();
		arena.Special(KeyCode.W);
		// The glow starts with the skill, before any step.
		Assert.True(glow.isPlaying);
		// Four arrow hits leave the effect running; the fifth ends it and stops the glow.
		Hits(arena.Left, LaunchType.Arrow, 4, default(ActorState.ProjectileInitState), default(ActorState.ActorStateData));
		arena.Step(1);
		Assert.True(glow.isPlaying);
		Hits(arena.Left, LaunchType.Arrow, 1, default(ActorState.ProjectileInitState), default(ActorState.ActorStateData));
		arena.Step(1);
		Assert.False(arena.Left.HasEffect(HitType.BowAdvance) || glow.isPlaying);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void ContinuousHurtHurtsEveryTickUntilItEnds()
	{
		using Arena arena = new Arena();
		Status(arena.Left, HitType.Damage, 0.5f, new ContinuousHurtAction.HurtData { HurtAmount = 10 });
		arena.Step(10);
		// 10 health per tick: 10 ticks take 100 from 10000.
		Assert.Equal(10000 - 100, arena.Left.GetHealth());
		arena.Step(30);
		// 40 ticks take only 290, that is 29 hurts, so the hurting stops within the 30 ticks of
		// the 0.5 s status.
		Assert.Equal(10000 - 290, arena.Left.GetHealth());
	}

	[Fact]
	public void VelocityDashKeepsAFixedVelocity()
	{
		using Arena arena = new Arena(4, 2);
		arena.Special(KeyCode.D);
		// Zeroing the velocity right after the dash starts checks that the next tick sets it
		// again.
		arena.Left.Body().velocity = Vector2.zero;
		arena.Hold(false, KeyCode.D);
		arena.Hold(true, KeyCode.W);
		arena.Step(1);
		// The next tick restores DashSpeed along x, and the held W does not turn the weapon.
		Assert.Equal(Character.DashSpeed, arena.Left.Body().velocity.x);
		Assert.Equal(0f, arena.Left.Weapon.Body().angularVelocity);
	}

	[Fact]
	public void VelocityPushPushesOnce()
	{
		using Arena arena = new Arena();
		Status(arena.Left, HitType.Hitback, 0.5f, new VelocityPushAction.KnockbackInfo { velocity = new Vector2(0f, 8f) });
		// The push velocity is set inside ApplyStatus, before any step.
		Assert.Equal(new Vector2(0f, 8f), arena.Left.Body().velocity);
		arena.Left.Body().velocity = Vector2.zero;
		arena.Step(2);
		// Once zeroed, the velocity is not set again: two ticks later the body falls while the
		// status still runs.
		Assert.True(arena.Left.Body().velocity.y < 0f);
		Assert.True(arena.Left.HasEffect(HitType.Hitback));
	}

	[Fact]
	public void SummonShowsItsEffectWhileItRuns()
	{
		using Arena arena = new Arena();
		Status(arena.Left, HitType.Burning, 0.5f);
		arena.Step(29);
		// The effect object exists through tick 29 and is removed by tick 31.
		Assert.Single(arena.Left.GetComponentsInChildren<HitEffect>());
		arena.Step(2);
		Assert.Empty(arena.Left.GetComponentsInChildren<HitEffect>());
	}

	[Fact]
	public void TargetingShootsAtTheOpponentEvery45Ticks()
	{
		using Arena arena = new Arena(4, 2);
		arena.Special(KeyCode.W);
		List<ActorState> arrows = Launched<ActorState>(arena, 1);
		Vector2 from = GameSession.Instance().GetViews().GetView(0).AssistSocket.position;
		Vector2 aim = ((Vector2)arena.Right.GetVisuals().bodyRenderer.bounds.center - from).normalized;
		// The arrow aims from the assist socket to the centre of the opponent's body at speed 21,
		// so its x velocity is 21 × aim.x.
		Assert.Equal(21f * aim.x, Assert.Single(arrows).GetComponent<Rigidbody2D>().velocity.x, 1);
		// Seeded with the first arrow: 44 more ticks launch nothing new, and the 45th launches the
		// second arrow.
		Assert.Single(Launched(arena, 44, new HashSet<ActorState>(arrows)));
		Assert.Equal(2, Launched(arena, 1, new HashSet<ActorState>(arrows)).Count);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void SweepDamageBurnsThoseTouchingTheStartCollider()
	{
		using Arena arena = new Arena(1, 2);
		arena.Special(KeyCode.W);
		// The opponent is moved onto the start collider after the skill has started.
		arena.Right.transform.position = arena.Left.Weapon.GetComponent<ParticleFadeController>().startCollider.transform.position;
		arena.Step(1);
		Assert.True(arena.Right.HasEffect(HitType.Burning) && arena.Right.HasEffect(HitType.Damage));
		Assert.False(arena.Left.HasEffect(HitType.Burning));
		// The indicator shows only once the moment has played.
		arena.StepThroughMoment();
		Assert.True(arena.Left.GetIndicator().view.gameObject.activeSelf);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void SpinBladeDrainsEnergyPoisonsAndEndsOnRelease()
	{
		using Arena arena = new Arena(3, 2);
		Vector3 start = arena.Left.transform.position;
		arena.Special(KeyCode.D, KeyCode.J);
		// Places the opponent at the weapon's collider so that the spin reaches it.
		arena.Place(arena.Right, arena.Left.Weapon.WeaponCollider.bounds.center);
		arena.Step(3);
		// The weapon glows and drives the fighter with it.
		Assert.Equal(new Color(1.7f, 1.7f, 1.7f, 1f), arena.Left.Weapon.ColorTint().GetComponent<SpriteRenderer>().color);
		Assert.True(Vector3.Distance(start, arena.Left.transform.position) > 0.1f);
		// 33 energy per tick: three ticks leave 10000 − 99 = 9901.
		Assert.Equal(10000 - 3 * 33, arena.Left.GetEnergy());
		Assert.True(arena.Right.HasEffect(HitType.PoisonGreen));
		Assert.True(arena.Left.GetIndicator().highlighted);
		// Releasing J ends the spin and its highlight within two ticks.
		arena.Hold(false, KeyCode.J);
		arena.Step(2);
		Assert.False(arena.Left.HasEffect(HitType.SpinBlade) || arena.Left.GetIndicator().highlighted);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void SpinningDamageBurnsWhatTheSpinningWeaponTouches()
	{
		using Arena arena = new Arena(1, 2);
		arena.Special(KeyCode.D);
		// The opponent stands at the end collider, and holding A turns the weapon into it.
		arena.Right.transform.position = arena.Left.Weapon.GetComponent<ParticleFadeController>().endCollider.transform.position;
		arena.Hold(false, KeyCode.D);
		arena.Hold(true, KeyCode.A);
		arena.Step(2);
		Assert.True(arena.Right.HasEffect(HitType.Burning));
		// The SpinData that CreateData returns reports spin 1 while the weapon turns.
		Assert.Equal(1f, ((SpinningDamageAction.SpinData)arena.Left.GetEffect(HitType.SpinningDamage).CreateData()).spin);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void SpinningDamageAtRestHurtsNobody()
	{
		using Arena arena = new Arena(1, 2);
		// With no keys held the weapon stays still, so spin is 0 and nobody burns.
		arena.Special();
		arena.Place(arena.Right, arena.Left.Weapon.GetComponent<ParticleFadeController>().particleRoot.transform.position);
		arena.Step(2);
		Assert.Equal(0f, ((SpinningDamageAction.SpinData)arena.Left.GetEffect(HitType.SpinningDamage).CreateData()).spin);
		Assert.False(arena.Right.HasEffect(HitType.Burning));
	}

	[Fact]
	public void RotatingBlastFiresItsBurstsOfCoinsThenEnds()
	{
		using Arena arena = new Arena(2, 0);
		Spinner spinner = arena.Left.Weapon.GetComponentInChildren<Spinner>();
		Hurter.At(arena.Left, HurtType.TongQianChange, 3);
		arena.Special(KeyCode.D);
		arena.Step(1);
		// The spinner is in Triple mode while the blast runs.
		Assert.Equal(Spinner.SpinMode.Triple, spinner.mode);
		// Three coins over 80 ticks, after which the blast ends and the spinner returns to
		// Rotating.
		Assert.Equal(3, Launched<BouncingProjectile>(arena, 80).Count);
		Assert.False(arena.Left.HasEffect(HitType.RotatingBlast));
		Assert.Equal(Spinner.SpinMode.Rotating, spinner.mode);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void SecondStatusOfAKindReplacesTheRunningOne()
	{
		using Arena arena = new Arena();
		Status(arena.Left, HitType.Burning, 1f);
		arena.Step(10);
		// Applied again after 10 ticks, when the first status has 50 ticks left.
		Status(arena.Left, HitType.Burning, 1f);
		arena.Step(1);
		// One tick later 59 remain: a fresh 60-tick count less one, not the 49 the first status
		// would have had, and there is still a single effect object.
		Assert.Equal(59, arena.Left.GetEffect(HitType.Burning).RemainingTicks);
		Assert.Single(arena.Left.GetComponentsInChildren<HitEffect>());
	}
}
