using HitType = ActionBase4.ActionKind;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Statuses started as their callers start them (ApplyStatus) and skills from the special input,
// on fighters of the arena stepped as the host steps them.
public class ActionTests
{
	// The host applies the player's input with the special button down (stick up: the ultimate).
	internal static void Special(Arena arena, Vector2 aim, bool fire = false)
	{
		InputDispatcher.jm().jo(false);
		arena.Left.rl(aim, fire, false, false, true);
		arena.Step(1);
		arena.Left.rl(aim, fire, false, false, false);
	}

	private static void Status(Character fighter, HitType kind, float seconds, ISerializable data = null)
	{
		InputDispatcher.jm().jo(false);
		fighter.ApplyStatus(kind, seconds, data);
	}

	// The session's views (sockets) without starting a session.
	private static void Views()
	{
		GameSession session = new GameObject("Session").AddComponent<GameSession>();
		session.enabled = false;
		typeof(GameSession).GetField("views", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(session, im.Create(6f, 4f));
	}

	private static List<T> Launched<T>(Arena arena, int steps, HashSet<T> seen = null) where T : SyncedEntity
	{
		seen = seen ?? new HashSet<T>();
		for (int i = 0; i < steps; i++)
		{
			arena.Step(1);
			seen.UnionWith(arena.Left.pb().vm().Values.OfType<T>());
		}
		return seen.ToList();
	}

	[Fact]
	public void J7_ChargeShotDrawsWhileHeldAndLaunchesOneArrowOrFiveWithBowAdvance()
	{
		using Arena arena = new Arena();
		BowAnimator bow = arena.Left.Weapon.GetComponentInChildren<BowAnimator>();
		Special(arena, Vector2.right, true);
		arena.Step(30);
		Assert.Equal(0.5f, bow.drawProgress, 3);
		arena.Left.rl(Vector2.right, false, false, false, false);
		ActorState arrow = Assert.Single(Launched<ActorState>(arena, 1));
		Assert.Equal(Mathf.Lerp(10f, 30f, 31f / 60f), arrow.GetComponent<Rigidbody2D>().velocity.magnitude, 1);
		Assert.Equal(0f, bow.drawProgress);
		Special(arena, Vector2.up);
		Special(arena, Vector2.right, true);
		arena.Step(59);
		arena.Left.rl(Vector2.right, false, false, false, false);
		HashSet<ActorState> before = new HashSet<ActorState>(arena.Left.pb().vm().Values.OfType<ActorState>());
		List<ActorState> five = Launched<ActorState>(arena, 1).Except(before).ToList();
		Assert.Equal(5, five.Count);
		Assert.All(five, a => Assert.Equal(30f, a.GetComponent<Rigidbody2D>().velocity.magnitude, 1));
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void J8_PoisonCloudHurtsAndPoisonsOthersInsideEveryThreeTicks()
	{
		using Arena arena = new Arena();
		arena.Right.transform.position = arena.Left.transform.position + Vector3.up * 1.2f;
		Status(arena.Left, HitType.PoisonRed, 2f);
		arena.Step(2);
		Assert.False(arena.Right.HasEffect(HitType.PoisonGreen));
		arena.Step(1);
		Assert.True(arena.Right.HasEffect(HitType.PoisonGreen) && arena.Right.HasEffect(HitType.Damage));
		Assert.False(arena.Left.HasEffect(HitType.PoisonGreen));
		Assert.True(arena.Left.GetIndicator().view.enabled);
		arena.Step(120);
		Assert.False(arena.Left.HasEffect(HitType.PoisonRed) || arena.Left.GetIndicator().view.enabled);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void J9_ToggleFlipsTheButtonColourEvery150Ticks()
	{
		using Arena arena = new Arena(5, 2);
		FadeableEffect light = arena.Left.Weapon.BodySprite().GetComponent<FadeableEffect>();
		Special(arena, Vector2.right);
		arena.Step(1);
		Assert.Equal(Color.white, light.GetTint());
		arena.Step(149);
		Assert.Equal(Color.white, light.GetTint());
		arena.Step(1);
		Assert.NotEqual(Color.white, light.GetTint());
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void J10_NoOpRunsItsTicksAndEnds()
	{
		using Arena arena = new Arena();
		Status(arena.Left, HitType.PoisonGreen, 0.5f);
		arena.Step(29);
		Assert.True(arena.Left.HasEffect(HitType.PoisonGreen));
		arena.Step(1);
		Assert.False(arena.Left.HasEffect(HitType.PoisonGreen));
	}

	[Fact]
	public void J11_DisableTurnsControlOffWhileItRuns()
	{
		using Arena arena = new Arena();
		Status(arena.Left, HitType.IgnoreInput, 0.5f);
		arena.Left.rl(Vector2.up, false, false, false, false);
		arena.Step(5);
		Assert.False(arena.Left.CanControl());
		Assert.Equal(0f, arena.Left.Weapon.Body().angularVelocity);
		arena.Step(30);
		Assert.True(arena.Left.CanControl());
		Assert.NotEqual(0f, arena.Left.Weapon.Body().angularVelocity);
	}

	[Fact]
	public void J12_FreezeLocksAndMakesTheBodyKinematicUntilItEnds()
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
		for (int i = 0; i < count; i++)
		{
			SyncedEntity entity = fighter.Launch(type, Vector2.zero, 0f, state);
			fighter.pb().vx(entity.GetSessionId(), entity.GetSlotIndex(), result);
		}
	}

	[Fact]
	public void J13_ChainHitEndsAfterSixCoinHits()
	{
		using Arena arena = new Arena(2, 0);
		Special(arena, Vector2.up);
		Hits(arena.Left, LaunchType.Arrow, 1, default(ActorState.ProjectileInitState), default(ActorState.ActorStateData));
		Hits(arena.Left, LaunchType.TongQian, 5, default(BouncingProjectile.VelocityState), null);
		arena.Step(1);
		Assert.True(arena.Left.GetIndicator().view.enabled);
		Hits(arena.Left, LaunchType.TongQian, 1, default(BouncingProjectile.VelocityState), null);
		arena.Step(1);
		Assert.False(arena.Left.HasEffect(HitType.QKYZ));
		Assert.False(arena.Left.GetIndicator().view.enabled);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void J14_CountdownHitShowsTheBowEffectsUntilFiveArrowHits()
	{
		using Arena arena = new Arena();
		BowAnimator bow = arena.Left.Weapon.GetComponentInChildren<BowAnimator>();
		Special(arena, Vector2.up);
		Assert.True(bow.AreEffectsActive());
		Hits(arena.Left, LaunchType.Arrow, 4, default(ActorState.ProjectileInitState), default(ActorState.ActorStateData));
		arena.Step(1);
		Assert.True(bow.AreEffectsActive());
		Hits(arena.Left, LaunchType.Arrow, 1, default(ActorState.ProjectileInitState), default(ActorState.ActorStateData));
		arena.Step(1);
		Assert.False(arena.Left.HasEffect(HitType.BowAdvance) || bow.AreEffectsActive());
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void J15_ContinuousHurtHurtsEveryTickUntilItEnds()
	{
		using Arena arena = new Arena();
		Status(arena.Left, HitType.Damage, 0.5f, new ContinuousHurtAction.HurtData { SeedSource = 10 });
		arena.Step(10);
		Assert.Equal(10000 - 100, arena.Left.GetHealth());
		arena.Step(30);
		Assert.Equal(10000 - 290, arena.Left.GetHealth());
	}

	[Fact]
	public void J16_VelocityDashKeepsAFixedVelocity()
	{
		using Arena arena = new Arena(4, 2);
		Special(arena, Vector2.right);
		arena.Left.Body().velocity = Vector2.zero;
		arena.Left.rl(Vector2.up, false, false, false, false);
		arena.Step(1);
		Assert.Equal(new Vector2(Character.DashSpeed, 0f), arena.Left.Body().velocity);
		Assert.Equal(0f, arena.Left.Weapon.Body().angularVelocity);
	}

	[Fact]
	public void J17_VelocityPushPushesOnce()
	{
		using Arena arena = new Arena();
		Status(arena.Left, HitType.Hitback, 0.5f, new VelocityPushAction.KnockbackInfo { velocity = new Vector2(0f, 8f) });
		Assert.Equal(new Vector2(0f, 8f), arena.Left.Body().velocity);
		arena.Left.Body().velocity = Vector2.zero;
		arena.Step(2);
		Assert.Equal(Vector2.zero, arena.Left.Body().velocity);
		Assert.True(arena.Left.HasEffect(HitType.Hitback));
	}

	[Fact]
	public void J18_SummonShowsItsEffectWhileItRuns()
	{
		using Arena arena = new Arena();
		Status(arena.Left, HitType.Burning, 0.5f);
		arena.Step(29);
		Assert.Single(arena.Left.GetComponentsInChildren<HitEffect>());
		arena.Step(2);
		Assert.Empty(arena.Left.GetComponentsInChildren<HitEffect>());
	}

	[Fact]
	public void J19_TargetingShootsAtTheOpponentEvery45Ticks()
	{
		using Arena arena = new Arena(4, 2);
		Views();
		Special(arena, Vector2.up);
		List<ActorState> arrows = Launched<ActorState>(arena, 1);
		Vector2 from = GameSession.GetInstance().GetViews().GetView(0).AssistSocket.position;
		Vector2 aim = ((Vector2)arena.Right.GetVisuals().sprite.bounds.center - from).normalized;
		Assert.Equal(21f * aim.x, Assert.Single(arrows).GetComponent<Rigidbody2D>().velocity.x, 1);
		Assert.Single(Launched(arena, 44, new HashSet<ActorState>(arrows)));
		Assert.Equal(2, Launched(arena, 1, new HashSet<ActorState>(arrows)).Count);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void J20_SweepDamageBurnsThoseTouchingTheStartCollider()
	{
		using Arena arena = new Arena(1, 2);
		Special(arena, Vector2.up);
		arena.Right.transform.position = arena.Left.Weapon.GetComponent<ParticleFadeController>().startCollider.transform.position;
		arena.Step(1);
		Assert.True(arena.Right.HasEffect(HitType.Burning) && arena.Right.HasEffect(HitType.Damage));
		Assert.False(arena.Left.HasEffect(HitType.Burning));
		Assert.True(arena.Left.GetIndicator().view.enabled);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void J21_SpinBladeDrainsEnergyPoisonsAndEndsOnRelease()
	{
		using Arena arena = new Arena(3, 2);
		Special(arena, Vector2.right, true);
		arena.Right.transform.position = arena.Left.Weapon.WeaponCollider.bounds.center;
		arena.Step(3);
		Assert.Equal(10000 - 3 * 33, arena.Left.GetEnergy());
		Assert.True(arena.Right.HasEffect(HitType.PoisonGreen));
		Assert.True(arena.Left.GetIndicator().highlighted);
		arena.Left.rl(Vector2.right, false, false, false, false);
		arena.Step(1);
		Assert.False(arena.Left.HasEffect(HitType.SpinBlade) || arena.Left.GetIndicator().highlighted);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void J22_SpinningDamageBurnsWhatTheSpinningWeaponTouches()
	{
		using Arena arena = new Arena(1, 2);
		Special(arena, Vector2.right);
		arena.Right.transform.position = arena.Left.Weapon.GetComponent<ParticleFadeController>().endCollider.transform.position;
		arena.Left.rl(Vector2.left, false, false, false, false);
		arena.Step(2);
		Assert.True(arena.Right.HasEffect(HitType.Burning));
		Assert.Equal(1f, ((SpinningDamageAction.SpinData)arena.Left.pe(HitType.SpinningDamage).CreateData()).spin);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void J22_SpinningDamageAtRestHurtsNobody()
	{
		using Arena arena = new Arena(1, 2);
		Special(arena, Vector2.right);
		arena.Right.transform.position = arena.Left.Weapon.GetComponent<ParticleFadeController>().particleRoot.transform.position;
		arena.Step(2);
		Assert.Equal(0f, ((SpinningDamageAction.SpinData)arena.Left.pe(HitType.SpinningDamage).CreateData()).spin);
		Assert.False(arena.Right.HasEffect(HitType.Burning));
	}

	[Fact]
	public void J23_RotatingBlastFiresItsBurstsOfCoinsThenEnds()
	{
		using Arena arena = new Arena(2, 0);
		Views();
		Spinner spinner = arena.Left.Weapon.GetComponentInChildren<Spinner>();
		InputDispatcher.jm().jo(false);
		arena.Left.sq(HurtType.TongQianChange, 3, Vector2.zero, Vector2.zero);
		Special(arena, Vector2.right);
		arena.Step(1);
		Assert.Equal(Spinner.SpinMode.Triple, spinner.mode);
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
		Status(arena.Left, HitType.Burning, 1f);
		arena.Step(1);
		Assert.Equal(59, arena.Left.pe(HitType.Burning).RemainingTicks);
		Assert.Single(arena.Left.GetComponentsInChildren<HitEffect>());
	}

	[Fact]
	public void FighterSnapshotCarriesActionsAndEntitiesToAClient()
	{
		using Arena arena = new Arena(0, 0);
		Special(arena, Vector2.right, true);
		arena.Left.Launch(LaunchType.Mine, new Vector2(0f, 6f), 30f, new Mine.MineImpact { Scale = 1f, Velocity = Vector2.right });
		Status(arena.Right, HitType.Burning, 1f);
		arena.Step(30);
		StateStream stream = new StateStream();
		ga.bju(arena.Left).Write(stream);
		ga snapshot = new ga();
		snapshot.Read(new StateStream(stream.ToArray()));
		Assert.Equal(snapshot.GetSize(), stream.Length);
		arena.Right.rb(snapshot);
		Assert.Null(arena.Right.pe(HitType.Burning));
		Assert.Equal(0.5f, ((ChargeShotAction.ChargeData)arena.Right.pe(HitType.ChargeShot).CreateData()).charge, 3);
		Mine mine = arena.Left.pb().vm().Values.OfType<Mine>().Single();
		Mine copy = (Mine)arena.Right.pb().Find(mine.GetSessionId());
		Assert.True(Vector2.Distance(mine.transform.position, copy.transform.position) < 0.01f && Mathf.Abs(Mathf.DeltaAngle(mine.transform.eulerAngles.z, copy.transform.eulerAngles.z)) < 0.1f);
		Assert.Empty(arena.World.Errors);
	}
}
