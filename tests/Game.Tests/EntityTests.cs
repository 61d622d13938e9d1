/*
 * Drives single entities through a real local match. Each test builds an Arena, has a fighter
 * launch an entity with a typed init state, steps the host's turn a set number of times, and then
 * checks health, energy, effects, the owner's entity manager and the world's error list. Health
 * expectations are written as 10000 minus the damage, which assumes both fighters start at that
 * value. Every test but one ends by asserting that World.Errors stayed empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EntityTests
{
	/// <summary>
	/// Passes a rotation of 0 and only casts the owner's result, so a launch that yields some other
	/// entity type fails the test with a cast exception.
	/// </summary>
	private static T Launch<T>(Character owner, LaunchType type, Vector2 position, ISerializable state) where T : SyncedEntity
	{
		return (T)owner.Launch(type, position, 0f, state);
	}

	// The right player holds its weapon up, out of the way, while its fighter lands.
	private static void WeaponUp(Arena arena)
	{
		arena.Hold(true, KeyCode.UpArrow);
		// Twenty steps let the held key take effect before anything is launched; no test here lets
		// go of it afterwards.
		arena.Step(20);
	}

	// A point at a distance from the right fighter (it stands 12 m right of the left one).
	private static Vector2 FromRight(Arena arena, float x, float y)
	{
		// With a negative x the point lies between the fighters: -4 is 4 m left of the right
		// fighter and 8 m from the left one.
		return (Vector2)arena.Right.transform.position + new Vector2(x, y);
	}

	private static ActorState.ProjectileInitState Arrow(Vector2 velocity)
	{
		// Every test arrow uses power level 1; a zero velocity makes an arrow act on whatever it
		// is spawned inside.
		return new ActorState.ProjectileInitState { PowerLevel = 1f, Velocity = velocity };
	}

	[Fact]
	public void ArrowHitsTheOtherFighterAndSticksToThePartHit()
	{
		using Arena arena = new Arena();
		WeaponUp(arena);
		// Sent right at 30 from 4 m short of the right fighter, the arrow reaches it within the
		// ten steps that follow.
		ActorState arrow = Launch<ActorState>(arena.Left, LaunchType.Arrow, FromRight(arena, -4f, 0f), Arrow(new Vector2(30f, 0f)));
		arena.Step(10);
		Assert.Equal(10000 - 1500, arena.Right.GetHealth());
		// Unity's bool conversion turns false once the object is destroyed, so this checks that
		// the arrow removed itself on the hit.
		Assert.False(arrow);
		Assert.Empty(arena.Left.GetEntityManager().GetEntities());
		// The stuck arrow shows up as a HitEffect under the torso part and is found by its name.
		Assert.Contains(arena.Right.TorsoPart.GetComponentsInChildren<HitEffect>(), e => e.name == "MHR0YWNoQXJyb3c=");
		// A still arrow spawned on the right weapon's collider is removed, and the right fighter's
		// health stays at 8500.
		Launch<ActorState>(arena.Left, LaunchType.Arrow, arena.Right.Weapon.WeaponCollider.transform.position, Arrow(Vector2.zero));
		arena.Step(1);
		Assert.Empty(arena.Left.GetEntityManager().GetEntities());
		Assert.Equal(10000 - 1500, arena.Right.GetHealth());
		// an arrow inside both fighters at once hurts only one of them
		arena.Place(arena.Left, arena.Right.transform.position);
		Launch<ActorState>(arena.Left, LaunchType.Arrow, arena.Right.transform.position, Arrow(Vector2.zero));
		arena.Step(2);
		// The pair loses 1500 from the first arrow plus one 750 hit, the own-team amount of the
		// next test, so only the launching left fighter is hurt.
		Assert.Equal(10000 + 10000 - 1500 - 750, arena.Left.GetHealth() + arena.Right.GetHealth());
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void ArrowDamageIsHalvedOnItsOwnTeamAndAThirdWhenReduced()
	{
		using Arena arena = new Arena();
		Launch<ActorState>(arena.Left, LaunchType.Arrow, arena.Left.transform.position, Arrow(Vector2.zero));
		Launch<ActorState>(arena.Left, LaunchType.ArmorArrow, arena.Right.transform.position, Arrow(Vector2.zero));
		arena.Step(2);
		// An arrow on its own launcher does 750, half of 1500.
		Assert.Equal(10000 - 750, arena.Left.GetHealth());
		// The armor arrow does 500, a third of 1500.
		Assert.Equal(10000 - 500, arena.Right.GetHealth());
	}

	[Fact]
	public void TongQianBouncesAndEndsOnAWeaponHead()
	{
		using Arena arena = new Arena();
		BouncingProjectile coin = Launch<BouncingProjectile>(arena.Left, LaunchType.TongQian, FromRight(arena, -2f, 0f), new BouncingProjectile.VelocityState { Velocity = new Vector2(10f, 0f) });
		arena.Step(20);
		// The coin was sent right and now moves left, so it has bounced.
		Assert.True(coin.GetComponent<Rigidbody2D>().velocity.x < 0f);
		// Moving the coin onto the left weapon's collider ends it, and the named end effect is
		// then looked up across the whole scene.
		coin.transform.position = arena.Left.Weapon.WeaponCollider.transform.position;
		arena.Step(2);
		Assert.False(coin);
		Assert.NotNull(GameObject.Find("투척용도끼_파괴_폭발"));
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void MineBlowsUpOnAFighterOrAfterFiveMetres()
	{
		using Arena arena = new Arena();
		Launch<Mine>(arena.Left, LaunchType.Mine, FromRight(arena, -4f, 0f), new Mine.MineImpact { Scale = 1f, Velocity = new Vector2(10f, 0f) });
		// This mine starts 2 m higher and flies straight up, so it misses the fighter and can only
		// end on distance.
		Mine far = Launch<Mine>(arena.Left, LaunchType.Mine, FromRight(arena, -4f, 2f), new Mine.MineImpact { Scale = 1f, Velocity = new Vector2(0f, 10f) });
		arena.Step(25);
		// Only the first mine hit, for 1000.
		Assert.Equal(10000 - 1000, arena.Right.GetHealth());
		Assert.True(far);
		// Ten more steps carry the far mine past its distance limit.
		arena.Step(10);
		Assert.False(far);
		Assert.Empty(arena.Left.GetEntityManager().GetEntities());
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void MissileAcceleratesAndEndsOutsideTheArena()
	{
		using Arena arena = new Arena();
		Missile missile = Launch<Missile>(arena.Left, LaunchType.Missile, new Vector2(0f, 3f), new Missile.DirectionState { Direction = Vector2.right });
		arena.Step(10);
		// Speed is sampled after 10 steps and compared after 10 more; a strictly greater value
		// means the missile is still accelerating.
		float speed = missile.GetComponent<Rigidbody2D>().velocity.x;
		arena.Step(10);
		Assert.True(missile.GetComponent<Rigidbody2D>().velocity.x > speed);
		arena.Step(100);
		Assert.False(missile);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void SwordsComeOutToTheirSlotsAndHit()
	{
		using Arena arena = new Arena(5, 2);
		// Holds W, taps U, and steps twice so the host uses the special.
		arena.Special(KeyCode.W);
		arena.Step(40);
		SwordRingAction ring = (SwordRingAction)arena.Left.GetEffect(ActionBase4.ActionKind.Jian);
		QuestLog[] swords = arena.Left.GetEntityManager().GetEntities().Values.OfType<QuestLog>().ToArray();
		Assert.Equal(7, swords.Length);
		// Each sword sits within 1e-3 of the ring slot named by its SlotIndex.
		Assert.All(swords, s => Assert.True(Vector2.Distance(ring.Slots()[s.SlotIndex].position, s.transform.position) < 1e-3f));
		// The right weapon is switched off so it cannot block the swords, and the fighter is moved
		// 1.6 below the left one.
		arena.Right.Weapon.gameObject.SetActive(false);
		arena.Right.transform.position = arena.Left.transform.position + new Vector3(0f, -1.6f);
		arena.Step(60);
		// Swords that hit are gone from the manager, so the missing ones are counted as hits, each
		// worth 750.
		int hits = 7 - arena.Left.GetEntityManager().GetEntities().Values.OfType<QuestLog>().Count();
		Assert.True(hits > 0);
		Assert.Equal(10000 - 750 * hits, arena.Right.GetHealth());
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void SwingWeaponHurtsWhatItTouches()
	{
		using Arena arena = new Arena();
		// Takes a null state; each step the weapon is put 0.6 right of the right fighter, so
		// physics sees contact over three steps.
		SwingWeapon weapon = Launch<SwingWeapon>(arena.Left, LaunchType.SwingWeapon, Vector2.zero, null);
		for (int i = 0; i < 3; i++)
		{
			weapon.transform.position = arena.Right.transform.position + new Vector3(0.6f, 0f);
			arena.Step(1);
		}
		Assert.True(arena.Right.GetHealth() < 10000);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void GroundEnemyBouncesTakesDamageAndDies()
	{
		using Arena arena = new Arena();
		GroundEnemy enemy = Launch<GroundEnemy>(arena.Left, LaunchType.GroundEnemy, arena.Right.transform.position + new Vector3(0.55f, 2f), new GroundEnemy.VelocityState { Velocity = new Vector2(0f, -10f) });
		arena.Step(12);
		// Dropped 0.55 right of the fighter, it bounces off to the right faster than 5 within 12
		// steps.
		Assert.True(enemy.Body().velocity.x > 5f);
		for (int i = 0; i < 3; i++)
		{
			// The right fighter puts one still arrow into the enemy each step; three are enough to
			// kill it.
			Launch<ActorState>(arena.Right, LaunchType.Arrow, enemy.transform.position, Arrow(Vector2.zero));
			arena.Step(1);
		}
		arena.Step(2);
		Assert.False(enemy);
		// The enemy's weapon is destroyed along with it.
		Assert.False(enemy.Weapon);
		Assert.Empty(arena.Left.GetEntityManager().GetEntities());
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void ThrownWeaponStopsOnAHitAndReturnsToTheWeapon()
	{
		using Arena arena = new Arena();
		WeaponUp(arena);
		CharacterStats thrown = Launch<CharacterStats>(arena.Left, LaunchType.ThrownWeapon, FromRight(arena, -4f, 0f), new CharacterStats.ThrownVelocity { Velocity = new Vector2(10f, 0f) });
		arena.Step(25);
		// After its hit the thrown weapon rests in Idle, having done 2000.
		Assert.Equal(CharacterStats.StatKind.Idle, thrown.State());
		Assert.Equal(10000 - 2000, arena.Right.GetHealth());
		// Recall sends it back, and 120 steps give it time to reach the weapon and be destroyed.
		thrown.Recall();
		arena.Step(120);
		Assert.False(thrown);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void RagdollPartsFlyOffAndBounce()
	{
		using Arena arena = new Arena();
		// 20000 is more than the starting 10000, so a single hit kills, and the ragdoll parts land
		// in the right fighter's own manager.
		Hurter.At(arena.Right, HurtType.OtherBigHurt, 20000);
		arena.Step(2);
		Inventory[] parts = arena.Right.GetEntityManager().GetEntities().Values.OfType<Inventory>().ToArray();
		// Parts are taken in manager order: index 0 flies up, index 2 goes left, and index 1 is
		// the head, checked by its camera target below.
		Assert.True(parts[0].GetComponent<Rigidbody2D>().velocity.y > 0f);
		Assert.True(parts[2].GetComponent<Rigidbody2D>().velocity.x < 0f);
		Vector2 position = arena.Right.GetPosition();
		// 450 steps let every part fall below a height of 1.
		arena.Step(450);
		Assert.All(parts, p => Assert.True(p.transform.position.y < 1f));
		// the fallen head is the moments' focus, not the fighter's position
		Assert.Equal(position, arena.Right.GetPosition());
		Assert.Same(parts[1].CameraTarget.GetComponent<Renderer>(), arena.Right.GetVisuals().headRenderer);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void TowerAttacksAndHealsEverySixtyTicksUntilItsLifetimeEnds()
	{
		using Arena arena = new Arena();
		// The right fighter stands 3 left of the left one, and the left one first loses 1000 so
		// the tower's heal shows.
		arena.Place(arena.Right, arena.Left.transform.position + new Vector3(-3f, 0f));
		Hurter.At(arena.Left, HurtType.SilentHurt, 1000);
		arena.Step(1);
		ScoreRecord tower = Launch<ScoreRecord>(arena.Left, LaunchType.Tower, arena.Left.transform.position + new Vector3(-1.5f, 1.5f), new ScoreRecord.TowerVelocity());
		arena.Step(62);
		// 62 steps cover one 60-tick cycle: 400 damage to the right fighter and 300 healed on the
		// left.
		Assert.Equal(10000 - 400, arena.Right.GetHealth());
		Assert.Equal(9000 + 300, arena.Left.GetHealth());
		// 420 more steps pass the tower's lifetime.
		arena.Step(420);
		Assert.Empty(arena.Left.GetEntityManager().GetEntities());
		Assert.False(tower);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void DamageAuraHurtsAndShocksTheFighterInside()
	{
		using Arena arena = new Arena();
		DamageAura aura = Launch<DamageAura>(arena.Left, LaunchType.DamageAura, arena.Right.transform.position, null);
		// The aura's target is set by hand to the right fighter's collider.
		aura.TargetCollider = arena.Right.GetComponent<Collider2D>();
		arena.Step(3);
		// After 3 steps, 15 damage has landed twice.
		Assert.Equal(10000 - 2 * 15, arena.Right.GetHealth());
		Assert.True(arena.Right.HasEffect(ActionBase4.ActionKind.Shock));
		arena.Step(50);
		Assert.Empty(arena.Left.GetEntityManager().GetEntities());
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void PoisonCloudHurtsAndPoisonsOnce()
	{
		using Arena arena = new Arena();
		Launch<PoisonCloud>(arena.Left, LaunchType.PoisonCloud, arena.Right.transform.position, null);
		arena.Step(30);
		// After 30 steps the cloud has done 1250 and emptied energy to 0.
		Assert.Equal(10000 - 1250, arena.Right.GetHealth());
		Assert.Equal(0, arena.Right.GetEnergy());
		Assert.True(arena.Right.HasEffect(ActionBase4.ActionKind.PoisonRed));
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void HazardCreepsToTheOpponentAndHurtsUntilItsLifetimeEnds()
	{
		using Arena arena = new Arena();
		WeaponUp(arena);
		// Spawned 0.4 left of and 0.5 above the right fighter.
		ShrinkingHazard hazard = Launch<ShrinkingHazard>(arena.Left, LaunchType.ShrinkingHazard, FromRight(arena, -0.4f, 0.5f), null);
		arena.Step(30);
		// After 30 steps the hazard sits within 0.3 left of the fighter's x.
		Assert.InRange(hazard.transform.position.x, arena.Right.transform.position.x - 0.3f, arena.Right.transform.position.x);
		Assert.True(arena.Right.GetHealth() < 10000);
		// 571 more steps reach the end of its lifetime, leaving the left manager empty.
		arena.Step(571);
		Assert.Empty(arena.Left.GetEntityManager().GetEntities());
		Assert.Empty(arena.World.Errors);
	}
}
