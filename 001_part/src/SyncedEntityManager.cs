using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The synced entities of one fighter (Character.GetEntityManager()): launches them from their prefab with a
/// session id and slot (the launch type), steps them once per simulation step (OnActivate, then
/// IsFinished and OnRelease), relays their events to the entity and to the fighter's actions, and
/// takes the host's entities on a client.
/// </summary>
public class SyncedEntityManager
{
	private static readonly Dictionary<LaunchType, GameObject> prefabs = new Dictionary<LaunchType, GameObject>();

	private readonly Character owner;

	private readonly Dictionary<int, SyncedEntity> entities = new Dictionary<int, SyncedEntity>();

	private int nextSessionId;

	// entity events that reached a client before the snapshot that launches their entity
	private readonly List<EntityEventInfo> waiting = new List<EntityEventInfo>();

	public SyncedEntityManager(Character owner)
	{
		this.owner = owner;
	}

	public static GameObject GetPrefab(LaunchType type)
	{
		GameObject prefab;
		if (!SyncedEntityManager.prefabs.TryGetValue(type, out prefab) || !prefab)
		{
			prefab = SyncedEntityManager.BuildPrefab(type);
			SyncedEntityManager.prefabs[type] = prefab;
		}
		return prefab;
	}

	/// <summary>
	/// The entity class of each launch type.
	/// </summary>
	public static Type GetEntityType(LaunchType type)
	{
		switch (type)
		{
		case LaunchType.Arrow:
		case LaunchType.ArmorArrow:
		case LaunchType.ArrowLightning:
			return typeof(ActorState);
		case LaunchType.Mine:
			return typeof(Mine);
		case LaunchType.Missile:
			return typeof(Missile);
		case LaunchType.SwordRing:
			return typeof(QuestLog);
		case LaunchType.SwingWeapon:
			return typeof(SwingWeapon);
		case LaunchType.GroundEnemy:
			return typeof(GroundEnemy);
		case LaunchType.ThrownWeapon:
			return typeof(CharacterStats);
		case LaunchType.RagdollPart:
			return typeof(Inventory);
		case LaunchType.Tower:
			return typeof(ScoreRecord);
		case LaunchType.DamageAura:
			return typeof(DamageAura);
		case LaunchType.PoisonCloud:
			return typeof(PoisonCloud);
		case LaunchType.ShrinkingHazard:
			return typeof(ShrinkingHazard);
		case LaunchType.TongQian:
			return typeof(BouncingProjectile);
		default:
			throw new ArgumentOutOfRangeException("type");
		}
	}

	/// <summary>
	/// A plain prefab: an inactive body (Rigidbody2D, with gravity for the falling kinds) on the Prop0 layer with the
	/// entity component and a child "Hitbox" holding a small collider (a trigger for the entities
	/// that hit by trigger), a sprite and its tint, plus the children and links the entity's Awake
	/// and steps use (a ground enemy carries a swing weapon, launched with it).
	/// </summary>
	private static GameObject BuildPrefab(LaunchType type)
	{
		GameObject root = new GameObject(type.ToString());
		root.SetActive(false);
		root.layer = (int)PhysicsLayer.Prop0;
		Rigidbody2D body = root.AddComponent<Rigidbody2D>();
		body.gravityScale = (type == LaunchType.RagdollPart || type == LaunchType.GroundEnemy || type == LaunchType.TongQian) ? 1f : 0f;
		GameObject hitbox = new GameObject("Hitbox");
		hitbox.layer = (int)PhysicsLayer.Prop0;
		hitbox.transform.SetParent(root.transform, false);
		CircleCollider2D collider = hitbox.AddComponent<CircleCollider2D>();
		collider.radius = 0.25f;
		SpriteRenderer sprite = hitbox.AddComponent<SpriteRenderer>();
		FadeableEffect fader = hitbox.AddComponent<FadeableEffect>();
		collider.isTrigger = type != LaunchType.TongQian && type != LaunchType.ThrownWeapon && type != LaunchType.GroundEnemy && type != LaunchType.SwingWeapon && type != LaunchType.RagdollPart;
		Component entity = root.AddComponent(SyncedEntityManager.GetEntityType(type));
		switch (type)
		{
		case LaunchType.Arrow:
		case LaunchType.ArmorArrow:
		case LaunchType.ArrowLightning:
			((ActorState)entity).ignoresOwnWeapon = true;
			((ActorState)entity).reducesDamage = type == LaunchType.ArmorArrow;
			((ActorState)entity).causesShock = type == LaunchType.ArrowLightning;
			break;
		case LaunchType.RagdollPart:
			((Inventory)entity).FacingIndicator = SyncedEntityManager.Child(root, "Indicator");
			((Inventory)entity).FacingIndicator.SetActive(false);
			((Inventory)entity).CameraTarget = hitbox.transform;
			break;
		case LaunchType.SwingWeapon:
			hitbox.layer = (int)PhysicsLayer.WeaponHeadCollider;
			body.bodyType = RigidbodyType2D.Kinematic;
			root.AddComponent<HingeJoint2D>();
			((SwingWeapon)entity).WeaponHeadCollider = collider;
			break;
		case LaunchType.GroundEnemy:
		{
			GroundEnemy enemy = (GroundEnemy)entity;
			hitbox.layer = (int)PhysicsLayer.GetChangeAndBuff;
			GameObject visual = SyncedEntityManager.Child(root, "Visual");
			CharacterAnimator animator = visual.AddComponent<CharacterAnimator>();
			visual.AddComponent<Animator>();
			visual.AddComponent<BuffController>();
			animator.bodyRenderer = animator.headRenderer = enemy.BoundsRenderer = enemy.TargetAnchor = sprite;
			GameObject weapon = UnityEngine.Object.Instantiate<GameObject>(SyncedEntityManager.GetPrefab(LaunchType.SwingWeapon), root.transform);
			weapon.transform.localPosition = new Vector3(1f, 0f);
			weapon.SetActive(true);
			enemy.Weapon = weapon.GetComponent<SwingWeapon>();
			enemy.Pivot = weapon.transform;
			break;
		}
		case LaunchType.ThrownWeapon:
			SyncedEntityManager.Child(hitbox, "Trail").AddComponent<MotionTrail>();
			hitbox.AddComponent<SpriteTrail.SpriteTrail>();
			break;
		case LaunchType.Tower:
		{
			ScoreRecord tower = (ScoreRecord)entity;
			tower.HasAttack = tower.HasHeal = true;
			SyncedEntityManager.Child(root, StringDecoder.gss("KW5pbWF0ZWRQYXJ0"));
			tower.attackLine = SyncedEntityManager.Child(root, "AttackLine").AddComponent<LineRenderer>();
			tower.healLine = SyncedEntityManager.Child(root, "HealLine").AddComponent<LineRenderer>();
			tower.attackBurst = SyncedEntityManager.Child(root, "AttackBurst").AddComponent<ParticleSystem>();
			tower.healBurst = SyncedEntityManager.Child(root, "HealBurst").AddComponent<ParticleSystem>();
			tower.attackCharge = SyncedEntityManager.Child(root, "AttackCharge").AddComponent<ParticleSystem>();
			tower.healCharge = SyncedEntityManager.Child(root, "HealCharge").AddComponent<ParticleSystem>();
			tower.attackEffect = SyncedEntityManager.Child(root, "AttackBeam").AddComponent<BeamEffect>();
			tower.healEffect = SyncedEntityManager.Child(root, "HealBeam").AddComponent<BeamEffect>();
			break;
		}
		case LaunchType.DamageAura:
			((DamageAura)entity).Sparks = hitbox.AddComponent<ParticleSystem>();
			((DamageAura)entity).RotatingCollider = collider;
			break;
		case LaunchType.PoisonCloud:
		{
			GameObject cloud = SyncedEntityManager.Child(root, "Cloud");
			ParticleSystem particles = cloud.AddComponent<ParticleSystem>();
			ParticleSystem.MainModule main = particles.main;
			main.loop = false;
			main.startSize = 4f;
			cloud.AddComponent<ParticleOverlapScanner>();
			((PoisonCloud)entity).particleSystems = new ParticleSystem[] { particles };
			break;
		}
		case LaunchType.ShrinkingHazard:
		{
			ShrinkingHazard hazard = (ShrinkingHazard)entity;
			hazard.AnimatedPart = hitbox.transform;
			hazard.Particles = hitbox.AddComponent<ParticleSystem>();
			hitbox.AddComponent<ParticleSystemRenderer>();
			hazard.hitbox = collider;
			hazard.fader = fader;
			break;
		}
		}
		UnityEngine.Object.DontDestroyOnLoad(root);
		return root;
	}

	private static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	/// <summary>
	/// Makes an entity of a launch type at a position and z angle with its initial state (entities
	/// inside it get their own session ids).
	/// </summary>
	public SyncedEntity Launch(LaunchType type, Vector2 position, float angle, ISerializable initState)
	{
		GameObject instance = UnityEngine.Object.Instantiate<GameObject>(SyncedEntityManager.GetPrefab(type), position, Quaternion.Euler(0f, 0f, angle));
		instance.SetActive(true);
		foreach (SyncedEntity part in instance.GetComponentsInChildren<SyncedEntity>())
		{
			int sessionId = this.nextSessionId++;
			this.entities[sessionId] = part;
			// a part inside another prefab is a ground enemy's swing weapon: its own launch type, no launch state
			part.Initialize(sessionId, (int)((part.gameObject == instance) ? type : LaunchType.SwingWeapon), (part.gameObject == instance) ? initState : null, this.owner);
		}
		if (type == LaunchType.SwordRing)
		{
			// the swords circle through their own blade
			Physics2D.IgnoreCollision(instance.GetComponentInChildren<Collider2D>(), this.owner.Weapon.WeaponCollider, true);
		}
		return instance.GetComponent<SyncedEntity>();
	}

	public Dictionary<int, SyncedEntity> GetEntities()
	{
		return this.entities;
	}

	public SyncedEntity Find(int sessionId)
	{
		SyncedEntity entity;
		this.entities.TryGetValue(sessionId, out entity);
		return entity;
	}

	/// <summary>
	/// An event of an entity: it is recorded with the fight events for the clients, the entity
	/// applies it (effects, sounds) and the fighter's running actions hear of it.
	/// </summary>
	public void SendEvent(int sessionId, int launchType, ISerializable data)
	{
		SyncedEntity entity = this.Find(sessionId);
		if (!entity)
		{
			return;
		}
		EntityEventInfo info = default(EntityEventInfo);
		info.SessionId = sessionId;
		info.Type = (LaunchType)launchType;
		info.Data = data;
		InputDispatcher.RecordFightEvent(this.owner, FightEventType.EntityEvent, info);
		entity.ApplyResult(data);
		this.owner.GetActionRunner().OnEvent(entity);
	}

	/// <summary>
	/// A client applies the entity events among the host's fight events; one whose entity is not there yet waits for it.
	/// </summary>
	public static void ApplyEvents(List<EntityRecord> records)
	{
		foreach (EntityRecord record in records)
		{
			if (record.PayloadKind == FightEventType.EntityEvent)
			{
				EntityEventInfo info = (EntityEventInfo)record.Payload;
				SyncedEntityManager manager = MatchManager.GetFight(record.EntityId).GetEntityManager();
				if (manager.Find(info.SessionId))
				{
					manager.SendEvent(info.SessionId, (int)info.Type, info.Data);
				}
				else
				{
					manager.waiting.Add(info);
				}
			}
		}
	}

	/// <summary>
	/// Simulation step before physics: every entity acts.
	/// </summary>
	public void Step()
	{
		foreach (SyncedEntity entity in new List<SyncedEntity>(this.entities.Values))
		{
			if (entity)
			{
				entity.OnActivate();
			}
		}
	}

	/// <summary>
	/// Simulation step after physics: finished entities are released and forgotten.
	/// </summary>
	public void AfterStep()
	{
		foreach (KeyValuePair<int, SyncedEntity> pair in new List<KeyValuePair<int, SyncedEntity>>(this.entities))
		{
			SyncedEntity entity = pair.Value;
			if (!entity)
			{
				this.entities.Remove(pair.Key);
			}
			else if (entity.IsFinished())
			{
				this.entities.Remove(pair.Key);
				entity.OnRelease();
			}
		}
	}

	/// <summary>
	/// Per-frame update on the replaying side (after states were restored).
	/// </summary>
	public void Tick()
	{
		foreach (SyncedEntity entity in new List<SyncedEntity>(this.entities.Values))
		{
			if (entity)
			{
				entity.OnTick();
			}
		}
	}

	// An empty state of a launch type's entity to read a snapshot into: its CaptureState payload or
	// (init) its launch state; null where the entity has none.
	public static ISerializable CreateState(LaunchType type, bool init)
	{
		switch (type)
		{
		case LaunchType.Arrow:
		case LaunchType.ArmorArrow:
		case LaunchType.ArrowLightning:
			return init ? default(ActorState.ProjectileInitState) : default(ActorState.TransformState);
		case LaunchType.Mine:
			return init ? default(Mine.MineImpact) : default(Mine.MineSnapshot);
		case LaunchType.Missile:
			return init ? default(Missile.DirectionState) : default(Missile.SpeedSnapshot);
		case LaunchType.SwordRing:
			return init ? default(QuestLog.SlotSnapshot) : default(QuestLog.TransformSnapshot);
		case LaunchType.SwingWeapon:
			return init ? null : default(SwingWeapon.SwingSnapshot);
		case LaunchType.GroundEnemy:
			return init ? default(GroundEnemy.VelocityState) : default(GroundEnemy.BodySnapshot);
		case LaunchType.ThrownWeapon:
			return init ? default(CharacterStats.ThrownVelocity) : default(CharacterStats.CharacterStatsData);
		case LaunchType.RagdollPart:
			return init ? default(Inventory.ItemSlotData) : default(Inventory.RagdollSnapshot);
		case LaunchType.Tower:
			return init ? default(ScoreRecord.TowerVelocity) : default(ScoreRecord.TowerSnapshot);
		case LaunchType.DamageAura:
			return init ? null : default(DamageAura.PositionState);
		case LaunchType.ShrinkingHazard:
			return init ? null : default(ShrinkingHazard.HazardSnapshot);
		case LaunchType.TongQian:
			return init ? default(BouncingProjectile.VelocityState) : default(BouncingProjectile.PositionVelocitySnapshot);
		default:
			return null;
		}
	}

	// An empty event of a launch type's entity (its SendEvent data) to read into; null where it sends none.
	public static ISerializable CreateEvent(LaunchType type)
	{
		switch (type)
		{
		case LaunchType.Arrow:
		case LaunchType.ArmorArrow:
		case LaunchType.ArrowLightning:
			return default(ActorState.ActorStateData);
		case LaunchType.SwordRing:
			return default(QuestLog.QuestProgressData);
		case LaunchType.GroundEnemy:
			return default(GroundEnemy.HitEvent);
		case LaunchType.ThrownWeapon:
			return default(CharacterStats.CharacterEquipData);
		case LaunchType.Tower:
			return default(ScoreRecord.ScoreData);
		default:
			return null;
		}
	}

	// A client takes the host's entities: one it lacks is launched with the host's session id and
	// launch state, each gets its state, one the host no longer has is released, and the events that waited for an entity apply.
	public void Apply(List<int> ids, List<LaunchType> types, List<ISerializable> inits, List<ISerializable> states)
	{
		foreach (int id in new List<int>(this.entities.Keys))
		{
			if (!ids.Contains(id))
			{
				SyncedEntity entity = this.entities[id];
				this.entities.Remove(id);
				if (entity)
				{
					entity.OnRelease();
				}
			}
		}
		for (int i = 0; i < ids.Count; i++)
		{
			if (!this.Find(ids[i]))
			{
				int next = this.nextSessionId;
				this.nextSessionId = ids[i];
				this.Launch(types[i], Vector2.zero, 0f, inits[i]);
				this.nextSessionId = Mathf.Max(next, this.nextSessionId);
			}
			this.Find(ids[i]).RestoreState(states[i]);
		}
		List<EntityEventInfo> arrived = this.waiting.FindAll(info => this.Find(info.SessionId));
		this.waiting.RemoveAll(info => this.Find(info.SessionId));
		arrived.ForEach(info => this.SendEvent(info.SessionId, (int)info.Type, info.Data));
	}

	/// <summary>
	/// Releases every entity (the fighter leaves).
	/// </summary>
	public void Clear()
	{
		foreach (SyncedEntity entity in new List<SyncedEntity>(this.entities.Values))
		{
			if (entity)
			{
				entity.OnRelease();
			}
		}
		this.entities.Clear();
	}
}
