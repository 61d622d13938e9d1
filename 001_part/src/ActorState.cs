/*
 * Drives a networked projectile from launch to a single outcome. Launch velocity and power come
 * from the init state, and trigger contacts are sorted by physics layer in Hit. Each Report method
 * turns the first relevant contact into one ActorStateData event, sends it through the owner's
 * entity manager and calls Disable. After that, isDone turns every later contact into a no-op.
 * ApplyResult replays the outcome as an effect and impact sound, and CaptureState and RestoreState
 * carry position, angle and velocity.
 */
using System;
using Rewired.Utils;
using UnityEngine;

public partial class ActorState : SyncedEntity
{
	/// <summary>
	/// OnInitialize, Disable and the Report methods read these cached components, so they stay null
	/// until Awake has run.
	/// </summary>
	private void Awake()
	{
		this.body = base.GetComponent<Rigidbody2D>();
		this.hitbox = base.GetComponentInChildren<Collider2D>();
	}

	/// <summary>
	/// A projectile with a different owner breaks this one before any trigger or layer check. Other
	/// trigger colliders are ignored, and every remaining contact goes to Hit.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D other)
	{
		Collider2D collider2D = other;
		if (collider2D.attachedRigidbody)
		{
			ActorState otherArrow = collider2D.attachedRigidbody.GetComponent<ActorState>();
			if (otherArrow && otherArrow.owner != this.owner)
			{
				this.ReportBroken();
				return;
			}
		}
		if (collider2D.isTrigger)
		{
			return;
		}
		int layer = collider2D.gameObject.layer;
		this.Hit(layer, collider2D);
	}

	/// <summary>
	/// Runs from SyncedEntity.Initialize after the init state is stored, so the cast below expects
	/// the spawner to have passed a ProjectileInitState. Ignoring the owner's weapon and grip
	/// colliders stops the projectile from colliding with its own shooter's weapon.
	/// </summary>
	protected override void OnInitialize()
	{
		if (this.ignoresOwnWeapon)
		{
			Physics2D.IgnoreCollision(this.hitbox, this.owner.Weapon.WeaponCollider, true);
			Physics2D.IgnoreCollision(this.hitbox, this.owner.Weapon.GripCollider, true);
		}
		ActorState.ProjectileInitState initState = (ActorState.ProjectileInitState)this.GetInitState();
		this.body.velocity = initState.Velocity;
		this.DamageScale = initState.PowerLevel;
		this.startPosition = base.transform.position;
	}

	public override void OnActivate()
	{
	}

	/// <summary>
	/// The trail is unparented first so particles already emitted can fade for half a second
	/// instead of being destroyed with the projectile.
	/// </summary>
	public override void OnRelease()
	{
		if (this.trailParticles)
		{
			this.trailParticles.transform.parent = null;
			this.trailParticles.Stop(true);
			UnityEngine.Object.Destroy(this.trailParticles.gameObject, 0.5f);
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Only the z rotation is kept, which is enough for a 2D body.
	/// </summary>
	public override ISerializable CaptureState()
	{
		return new ActorState.TransformState
		{
			Position = base.transform.position,
			Angle = base.transform.eulerAngles.z,
			Momentum = this.body.velocity
		};
	}

	public override void RestoreState(ISerializable data)
	{
		ActorState.TransformState transformState = (ActorState.TransformState)data;
		base.transform.position = transformState.Position;
		base.transform.eulerAngles = new Vector3(0f, 0f, transformState.Angle);
		this.body.velocity = transformState.Momentum;
	}

	public override bool IsFinished()
	{
		return this.isDone;
	}

	/// <summary>
	/// Picks the outcome by layer, and only the GetChangeAndBuff branch deals damage. Damage
	/// example: 1500, divided by 3 with reducesDamage gives 500, then halved for a same-team target
	/// gives 250. A DamageScale of 0 remaps to a factor of 0.5, giving 125. Integer division
	/// truncates at each step.
	/// </summary>
	private void Hit(int layer, Collider2D other)
	{
		if (this.isDone)
		{
			return;
		}
		if (layer == (int)PhysicsLayer.GetChangeAndBuff)
		{
			// Colliders on this layer are expected to have an attached rigidbody carrying an
			// IMover.
			IMover target = other.attachedRigidbody.GetComponent<IMover>();
			int damage = this.BaseDamage;
			if (this.reducesDamage)
			{
				damage /= 3;
			}
			if (target.GetTeam() == this.owner.GetTeam())
			{
				damage /= 2;
			}
			float damageFactor = MathUtil.Remap(this.DamageScale, 0f, 1f, 0.5f, 1f);
			damage = (int)(damage * damageFactor);
			Vector2 targetPosition = target.GetPosition();
			// The hit point is placed 20% of the way from the target toward the projectile.
			Vector2 direction = (Vector2)base.transform.position - targetPosition;
			Debug.Log(StringDecoder.gsl("VHJ5SGl0LCBiYXNlIDogHisgc3BlZWREcm9wUmF0ZSA6IOIB"+"rQ==") + damage + StringDecoder.gsl("2Q==") + this.DamageScale + StringDecoder.gsl("2Q==") + damageFactor);
			target.ApplyHit(HurtType.SmallHurt, damage, targetPosition + direction * 0.2f, direction);
			if (this.causesShock)
			{
				target.ApplyStatus(HitType.Shock, 0.5f, null);
			}
			// A Character gets a follow hit with entity id -1. Any other SyncedEntity breaks the
			// projectile. Any other target only logs an error, leaving isDone false.
			Character character = target as Character;
			SyncedEntity entity = target as SyncedEntity;
			if (character)
			{
				BodyPart hitPart = character.GetHitPart(this.hitbox.transform.position);
				this.ReportHit(character.GetId(), -1, hitPart);
				return;
			}
			if (entity)
			{
				this.ReportBroken();
				return;
			}
			Debug.LogError(StringDecoder.gsl("Tm90U3VwcG9ydGVkU3RhdGVcLlRoZXJlIGlzIG5vdC"+"BzdXBwb3J0ZWQgdGFyZ2V0IDogV2VhcG9uSG9sZGVk"+"Tm9BY3Rpb25cLlNtdWdnbGUgbWU="));
		}
		else if (layer == (int)PhysicsLayer.Prop0)
		{
			// The prop's owner id and session id let ApplyResult find the prop in that owner's
			// entity manager. The part is Body because only OverFollowBody reads EntityId.
			SyncedEntity hitEntity = other.attachedRigidbody.GetComponent<SyncedEntity>();
			this.ReportHit(hitEntity.GetOwner().GetId(), hitEntity.GetSessionId(), BodyPart.Body);
		}
		else if (layer == (int)PhysicsLayer.WeaponGripCollider)
		{
			// A grip collider without a WeaponController breaks the projectile instead of
			// attaching to it.
			WeaponController hitWeapon = other.attachedRigidbody.GetComponent<WeaponController>();
			if (hitWeapon)
			{
				this.ReportWeaponGripHit(hitWeapon.owner.GetId(), -1);
			}
			else
			{
				this.ReportBroken();
			}
		}
		else if (layer == (int)PhysicsLayer.WeaponHeadCollider)
		{
			this.ReportBroken();
		}
		else if (layer == (int)PhysicsLayer.Hud)
		{
			this.ReportBroken();
		}
		else
		{
			// Any unlisted layer makes the projectile stay where it struck.
			this.ReportStay();
		}
	}

	/// <summary>
	/// Body maps to OverFollowBody and every other part to OverFollowHead. Direction is the
	/// projectile's facing, later used to orient the effect.
	/// </summary>
	private void ReportHit(int targetId, int entityId, BodyPart part)
	{
		if (this.isDone)
		{
			return;
		}
		ActorState.ActorStateData data = default(ActorState.ActorStateData);
		data.Kind = ((part == BodyPart.Body) ? ActorState.ActorPhase.OverFollowBody : ActorState.ActorPhase.OverFollowHead);
		data.Position = base.transform.position;
		data.Direction = base.transform.right;
		data.TargetId = targetId;
		data.EntityId = entityId;
		this.SendEvent(data);
		this.Disable();
	}

	private void ReportWeaponGripHit(int targetId, int entityId)
	{
		if (this.isDone)
		{
			return;
		}
		ActorState.ActorStateData data = default(ActorState.ActorStateData);
		data.Kind = ActorState.ActorPhase.OverFollowWeaponGrip;
		data.Position = base.transform.position;
		data.Direction = base.transform.right;
		data.TargetId = targetId;
		data.EntityId = entityId;
		this.SendEvent(data);
		this.Disable();
	}

	/// <summary>
	/// TargetId is -1 and EntityId keeps its default, because ApplyResult looks up no target for a
	/// break.
	/// </summary>
	private void ReportBroken()
	{
		if (this.isDone)
		{
			return;
		}
		ActorState.ActorStateData data = default(ActorState.ActorStateData);
		data.Kind = ActorState.ActorPhase.OverBroken;
		data.Position = base.transform.position;
		data.Direction = base.transform.right;
		data.TargetId = -1;
		this.SendEvent(data);
		this.Disable();
	}

	private void ReportStay()
	{
		if (this.isDone)
		{
			return;
		}
		ActorState.ActorStateData data = default(ActorState.ActorStateData);
		data.Kind = ActorState.ActorPhase.OverStay;
		data.Position = base.transform.position;
		data.Direction = base.transform.right;
		data.TargetId = -1;
		this.SendEvent(data);
		this.Disable();
	}

	/// <summary>
	/// isDone blocks further reports and makes IsFinished return true. Disabling the hitbox stops
	/// new trigger callbacks.
	/// </summary>
	private void Disable()
	{
		this.isDone = true;
		this.hitbox.enabled = false;
	}

	/// <summary>
	/// Effect names depend on reducesDamage. Each sound is scaled by the body's current speed at
	/// the moment the result is applied.
	/// </summary>
	public override void ApplyResult(ISerializable result)
	{
		string attachEffectName = this.reducesDamage ? StringDecoder.gsm("") : StringDecoder.gsm("MHR0YWNoQXJyb3c=");
		string brokenEffectName = this.reducesDamage ? StringDecoder.gsm("") : StringDecoder.gsm("M3Jva2VuQXJyb3c=");
		ActorState.ActorStateData data = (ActorState.ActorStateData)result;
		switch (data.Kind)
		{
		case ActorState.ActorPhase.OverStay:
			EffectPool.Spawn(attachEffectName, data.Position, MathUtil.RotationFromDirection(data.Direction));
			WeaponController.PlayImpactSound((int)PhysicsLayer.WeaponHeadCollider, (int)PhysicsLayer.Ground, this.body.velocity.magnitude);
			break;
		case ActorState.ActorPhase.OverFollowHead:
		{
			Character target = MatchManager.GetFight(data.TargetId);
			EffectPool.SpawnAttached(attachEffectName, data.Position, MathUtil.RotationFromDirection(data.Direction), target.HeadPart);
			WeaponController.PlayImpactSound((int)PhysicsLayer.WeaponHeadCollider, (int)PhysicsLayer.GetChangeAndBuff, this.body.velocity.magnitude);
			break;
		}
		case ActorState.ActorPhase.OverFollowBody:
		{
			Character target = MatchManager.GetFight(data.TargetId);
			// An EntityId of -1 means a character's torso. Otherwise the prop is looked up in the
			// target's entity manager, and if it is missing no effect spawns, but the sound still
			// plays.
			if (data.EntityId == -1)
			{
				EffectPool.SpawnAttached(attachEffectName, data.Position, MathUtil.RotationFromDirection(data.Direction), target.TorsoPart);
			}
			else
			{
				SyncedEntity entity;
				if (target.GetEntityManager().GetEntities().TryGetValue(data.EntityId, out entity))
				{
					EffectPool.SpawnAttached(attachEffectName, data.Position, MathUtil.RotationFromDirection(data.Direction), entity.transform);
				}
			}
			WeaponController.PlayImpactSound((int)PhysicsLayer.WeaponHeadCollider, (int)PhysicsLayer.GetChangeAndBuff, this.body.velocity.magnitude);
			break;
		}
		case ActorState.ActorPhase.OverFollowWeaponGrip:
		{
			Character target = MatchManager.GetFight(data.TargetId);
			EffectPool.SpawnAttached(attachEffectName, data.Position, MathUtil.RotationFromDirection(data.Direction), target.Weapon.transform);
			WeaponController.PlayImpactSound((int)PhysicsLayer.WeaponHeadCollider, (int)PhysicsLayer.WeaponGripCollider, this.body.velocity.magnitude);
			break;
		}
		case ActorState.ActorPhase.OverBroken:
			EffectPool.Spawn(brokenEffectName, data.Position, MathUtil.RotationFromDirection(data.Direction));
			WeaponController.PlayImpactSound((int)PhysicsLayer.WeaponHeadCollider, (int)PhysicsLayer.WeaponHeadCollider, this.body.velocity.magnitude);
			break;
		// Unknown kinds throw, while _End is accepted and does nothing.
		default:
			throw new ArgumentOutOfRangeException();
		case ActorState.ActorPhase._End:
			break;
		}
	}

	/// <summary>
	/// DamageScale is set from the init state's PowerLevel in 0..1 and remapped to a 0.5..1 damage
	/// factor in Hit.
	/// </summary>
	[NonSerialized]
	public float DamageScale = 1f;

	[NonSerialized]
	public int BaseDamage = 1500;

	private ActorState.ProjectileInitState state;

	public bool reducesDamage;

	public bool ignoresOwnWeapon;

	public bool causesShock;

	public ParticleSystem trailParticles;

	public FadeableEffect hitEffect;

	private Rigidbody2D body;

	private Collider2D hitbox;

	private Vector2 startPosition;

	/// <summary>
	/// Set once by Disable and never cleared, so each projectile reports at most one outcome.
	/// </summary>
	private bool isDone;

	/// <summary>
	/// PowerLevel is quantized to 0..1 in 0.1 steps. Read and Write must keep the same field order
	/// and range, and GetSize must match their bit count.
	/// </summary>
	public struct ProjectileInitState : ISerializable
	{
		public void Read(StateStream packet)
		{
			this.PowerLevel = packet.ReadFloat(0f, 1f, 0.1f);
			this.Velocity = packet.ReadVector2();
		}

		public void Write(StateStream packet)
		{
			packet.WriteFloat(this.PowerLevel, 0f, 1f, 0.1f);
			packet.WriteVector2(this.Velocity);
		}

		public int GetSize()
		{
			int size = BitCounter.FloatBits(0f, 1f, 0.1f) + SizeTable.Vector2Size();
			Debug.Log(StringDecoder.gsk("+HJyb3cgZGF0YSA6IA==") + size);
			return BitCounter.FloatBits(0f, 1f, 0.1f) + SizeTable.Vector2Size();
		}

		public float PowerLevel;

		public Vector2 Velocity;
	}

	/// <summary>
	/// Field order in Read and Write must match for the stream to decode.
	/// </summary>
	public struct TransformState : ISerializable
	{
		public void Read(StateStream packet)
		{
			this.Position = packet.ReadPosition();
			this.Angle = packet.ReadAngle();
			this.Momentum = packet.ReadVector2();
		}

		public void Write(StateStream packet)
		{
			packet.WritePosition(this.Position);
			packet.WriteAngle(this.Angle);
			packet.WriteVector2(this.Momentum);
		}

		public int GetSize()
		{
			return SizeTable.PositionSize() + SizeTable.AngleSize() + SizeTable.Vector2Size();
		}

		public Vector2 Position;

		public float Angle;

		public Vector2 Momentum;
	}
}
