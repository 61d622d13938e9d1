using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fighter: a body on the fighter layer holding a weapon on a hinge. It takes hurts and
/// statuses as an IMover, records its fight events for the moment dispatcher and applies them
/// when they come back (the handlers below), runs its timed actions and its synced entities, and
/// reads the aim and buttons of its player.
/// </summary>
public partial class Character : MonoBehaviour, IMover
{
	/// <summary>
	/// How a fighter is made: its fighter index (0, 1 left; 2, 3 right), the select-board slot it
	/// was picked from (the fighter kind) and whether it wears the default skin.
	/// </summary>
	public struct CreateData : ISerializable
	{
		public int Index;

		public int CharacterId;

		public bool DefaultSkin;

		public CreateData(int index, int characterId, bool defaultSkin)
		{
			this.Index = index;
			this.CharacterId = characterId;
			this.DefaultSkin = defaultSkin;
		}

		/// <summary>
		/// Colour set of the skin: 0 for the default one, 1 for the other.
		/// </summary>
		public int GetColorVariant()
		{
			return this.DefaultSkin ? 0 : 1;
		}

		public void Read(StateStream stream)
		{
			this.Index = StreamCodec.ReadInt(stream, 0, 3);
			this.CharacterId = StreamCodec.ReadInt(stream, 0, GameData.SlotCount - 1);
			this.DefaultSkin = stream.ReadBool();
		}

		public void Write(StateStream stream)
		{
			StreamCodec.WriteInt(stream, this.Index, 0, 3);
			StreamCodec.WriteInt(stream, this.CharacterId, 0, GameData.SlotCount - 1);
			stream.WriteBool(this.DefaultSkin);
		}

		public int GetSize()
		{
			return BitCounter.IntBits(0, 3) + BitCounter.IntBits(0, GameData.SlotCount - 1) + 1;
		}
	}

	public enum MoveDirection
	{
		None,
		Up,
		Down,
		Left,
		Right
	}

	/// <summary>
	/// The player's current stick and buttons for this fighter.
	/// </summary>
	public class ControlInput
	{
		public Vector2 Aim;

		public bool Fire;

		public bool Reload;

		public bool Interact;

		public bool Special;

		public Vector2 GetDirection()
		{
			return this.Aim.normalized;
		}

		public float GetMagnitude()
		{
			return this.Aim.magnitude;
		}
	}

	/// <summary>
	/// Deterministic random numbers (the same on every machine for the same fighter).
	/// </summary>
	public class FightRandom
	{
		private uint state;

		public FightRandom(int seed)
		{
			this.state = (uint)(seed * 747796405 + 2891336453u);
			if (this.state == 0u)
			{
				this.state = 1u;
			}
		}

		/// <summary>
		/// An int in [min, max), or min when the range is empty.
		/// </summary>
		public int Range(int min, int max)
		{
			this.state ^= this.state << 13;
			this.state ^= this.state >> 17;
			this.state ^= this.state << 5;
			if (max <= min)
			{
				return min;
			}
			return min + (int)(this.state % (uint)(max - min));
		}
	}

	/// <summary>
	/// The fighter's fixed numbers.
	/// </summary>
	public class FighterStats
	{
		public int MaxHealth = 10000;

		public int MaxEnergy = 10000;
	}

	/// <summary>
	/// Energy the fighter is predicted to gain from weapon hits, before the events confirm it.
	/// </summary>
	public class EnergyPrediction
	{
		public int predictedEnergy;
	}

	/// <summary>
	/// True while events received from the host are being replayed: nothing is recorded then.
	/// </summary>
	public static bool IsReplaying;

	public WeaponController Weapon;

	public MovementProperty Movement = new MovementProperty();

	public bool isWeaponThrowing;

	public bool IsGoingToThrow;

	public EnergyPrediction PendingEnergy = new EnergyPrediction();

	public Transform HatPart;

	public Transform HeadPart;

	public Transform TorsoPart;

	public Vector2 handOffset = new Vector2(0f, 0.5f);

	private CreateData createData;

	private Rigidbody2D body;

	private CharacterAnimator visuals;

	private Indicator indicator;

	private readonly FighterStats stats = new FighterStats();

	private readonly ControlInput input = new ControlInput();

	private FightRandom random = new FightRandom(0);

	private ActionRunner actions;

	private SyncedEntityManager entities;

	private int health;

	private int energy;

	private int coins;

	private int continuousSparks;

	private int speedLevel;

	private int facing = 1;

	private bool isLeft = true;

	private bool isPlayer;

	private bool isFighting;

	private bool isDead;

	private bool controlEnabled = true;

	private bool inputLocked;

	private bool frozen;

	private readonly HashSet<HitType> shownBuffs = new HashSet<HitType>();

	private readonly Dictionary<int, GameObject> props = new Dictionary<int, GameObject>();

	/// <summary>
	/// The fighter of the other side that is in the arena now (null if none).
	/// </summary>
	public Character Opponent
	{
		get
		{
			if (!MatchManager.Instance())
			{
				return null;
			}
			Character left;
			Character right;
			MatchManager.GetActiveFights(out left, out right);
			return (this.GetTeam() == PlayerTeam.Left) ? right : left;
		}
	}

	private void Awake()
	{
		this.body = base.GetComponent<Rigidbody2D>();
		this.visuals = base.GetComponentInChildren<CharacterAnimator>();
		this.actions = new ActionRunner(this);
		this.actions.Stopped = this.OnActionStopped;
		this.entities = new SyncedEntityManager(this);
		this.health = this.stats.MaxHealth;
		this.energy = this.stats.MaxEnergy;
	}

	#region Creation

	/// <summary>
	/// Makes the fighter described by the data at its side's spawn point.
	/// </summary>
	public static Character Create(CreateData data)
	{
		Character character = Character.Instantiate(data.CharacterId);
		bool left = data.Index < 2;
		Vector3 position = Vector3.zero;
		GameSession session = GameSession.Instance();
		if (session != null && session.GetViews())
		{
			position = session.GetViews().GetView(left).SpawnSocket.position;
		}
		character.createData = data;
		character.random = new FightRandom(data.Index + 1);
		character.Init(left, position, data.DefaultSkin, false, isPlayer: true);
		return character;
	}

	/// <summary>
	/// Makes a fighter of the kind in a select-board slot (built in code, see BuildFighter).
	/// </summary>
	public static Character Instantiate(int slot)
	{
		Character character = Character.BuildFighter(slot);
		character.createData = new CreateData(0, slot, true);
		return character;
	}

	/// <summary>
	/// Places the fighter: its side, position, skin; a preview stands still on the board.
	/// </summary>
	public void Init(bool isLeft, Vector3 position, bool isDefaultSkin, bool isPreview, bool isPlayer)
	{
		this.isLeft = isLeft;
		this.isPlayer = isPlayer;
		this.facing = isLeft ? 1 : -1;
		this.createData.DefaultSkin = isDefaultSkin;
		base.transform.position = position;
		if (this.Weapon)
		{
			this.Weapon.owner = this;
			this.Weapon.transform.position = position + (Vector3)this.handOffset;
			this.Weapon.transform.rotation = Quaternion.Euler(0f, 0f, isLeft ? 0f : 180f);
			this.Weapon.SetFacing(isLeft);
		}
		if (this.body)
		{
			this.body.isKinematic = isPreview;
		}
		if (this.Weapon && this.Weapon.Body())
		{
			this.Weapon.Body().isKinematic = isPreview;
		}
		if (this.visuals)
		{
			this.visuals.SetFacing(!isLeft, false);
			this.visuals.SetColorVariant(isDefaultSkin ? 0 : 1);
		}
		this.Movement.Reset(position);
	}

	/// <summary>
	/// Shows the colour set of the fighter's skin.
	/// </summary>
	public void SwitchSkin()
	{
		if (this.visuals)
		{
			this.visuals.SetColorVariant(this.createData.GetColorVariant());
		}
	}

	/// <summary>
	/// Removes the fighter, its weapon and its entities.
	/// </summary>
	public void Recycle()
	{
		this.actions.StopAll();
		this.entities.Clear();
		if (this.Weapon)
		{
			UnityEngine.Object.Destroy(this.Weapon.gameObject);
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	#endregion

	#region State

	public int GetId()
	{
		return this.createData.Index;
	}

	public int GetPlayerId()
	{
		return this.isLeft ? 0 : 1;
	}

	public PlayerTeam GetTeam()
	{
		return this.isLeft ? PlayerTeam.Left : PlayerTeam.Right;
	}

	public bool IsLocalPlayer()
	{
		GameSession session = GameSession.Instance();
		if (session == null)
		{
			return this.isPlayer;
		}
		return session.IsHost() == this.isLeft;
	}

	public bool IsDead()
	{
		return this.isDead;
	}

	/// <summary>
	/// In the arena at 0 health: its death is recorded again each step until it is dispatched.
	/// </summary>
	public bool IsDying()
	{
		return this.isFighting && !this.isDead && this.health == 0;
	}

	public bool IsActive()
	{
		return this.isFighting;
	}

	/// <summary>
	/// In the arena and alive: its body and weapon are simulated.
	/// </summary>
	public bool IsStanding()
	{
		return this.isFighting && !this.isDead;
	}

	/// <summary>
	/// Enters the arena (true) or sits on the bench (false).
	/// </summary>
	public void SetFighting(bool active)
	{
		GameSession session = GameSession.Instance();
		if (active && !this.isFighting && session != null && session.GetViews())
		{
			Vector3 position = session.GetViews().GetView(this.isLeft).SpawnSocket.position;
			base.transform.position = position;
			if (this.Weapon)
			{
				this.Weapon.transform.position = position + (Vector3)this.handOffset;
			}
			this.Movement.Reset(position);
		}
		this.isFighting = active;
		base.gameObject.SetActive(active || this.isDead);
		if (this.Weapon)
		{
			this.Weapon.gameObject.SetActive(active && !this.isDead);
		}
	}

	public int GetHealth()
	{
		return this.health;
	}

	public int GetEnergy()
	{
		return this.energy;
	}

	public void AddEnergy(int amount)
	{
		this.energy = Mathf.Clamp(this.energy + amount, 0, this.stats.MaxEnergy);
	}

	public int GetCoins()
	{
		return this.coins;
	}

	public FighterStats GetStats()
	{
		return this.stats;
	}

	public CreateData GetCreateData()
	{
		return this.createData;
	}

	public FightRandom GetRandom()
	{
		return this.random;
	}

	public CharacterAnimator GetVisuals()
	{
		return this.visuals;
	}

	/// <summary>
	/// The fighter's counter: its HUD entry, made on first use.
	/// </summary>
	public Indicator GetIndicator()
	{
		if (!this.indicator && HudController.GetInstance())
		{
			this.indicator = HudController.GetInstance().AddEntry(this);
		}
		return this.indicator;
	}

	public ActionRunner GetActionRunner()
	{
		return this.actions;
	}

	public SyncedEntityManager GetEntityManager()
	{
		return this.entities;
	}

	public ActionBase4 GetEffect(HitType kind)
	{
		return this.actions.Get(kind);
	}

	public bool HasEffect(HitType kind)
	{
		return this.actions.Has(kind) || this.shownBuffs.Contains(kind);
	}

	/// <summary>
	/// Sparks shown at the weapon for a number of steps after a big weapon hit.
	/// </summary>
	public void AddContinuousSpark(int steps)
	{
		this.continuousSparks = Mathf.Min(this.continuousSparks + steps, WeaponController.MaxContinuousHurt);
	}

	/// <summary>
	/// The camera target and sprites of the fighter's head once it came off.
	/// </summary>
	public void SetHeadFocus(Transform cameraTarget, Renderer[] sprites)
	{
		// The moments look at the body and head renderers: from now on the head's is the one at the fallen head's camera target.
		this.visuals.headRenderer = cameraTarget.GetComponent<Renderer>();
	}

	/// <summary>
	/// The part hit at a point: the head when it is nearer to the head than to the body.
	/// </summary>
	public BodyPart GetHitPart(Vector3 position)
	{
		if (this.HeadPart && this.TorsoPart && (this.HeadPart.position - position).sqrMagnitude < (this.TorsoPart.position - position).sqrMagnitude)
		{
			return BodyPart.Head;
		}
		return BodyPart.Body;
	}

	#endregion

	#region Input

	public void SetControlEnabled(bool enabled)
	{
		this.controlEnabled = enabled;
	}

	public void SetInputLocked(bool locked)
	{
		this.inputLocked = locked;
	}

	public void SetFrozen(bool frozen)
	{
		this.frozen = frozen;
	}

	public bool CanControl()
	{
		return this.controlEnabled && !this.inputLocked && !this.frozen && !this.isDead;
	}

	public ControlInput GetInput()
	{
		return this.input;
	}

	/// <summary>
	/// Takes the player's aim and buttons for the next step.
	/// </summary>
	public void ApplyInput(Vector2 aim, bool fire, bool reload, bool interact, bool special)
	{
		this.ApplyAim(aim);
		this.input.Fire = fire;
		this.input.Reload = reload;
		this.input.Interact = interact;
		this.input.Special = special;
	}

	public void ApplyAim(Vector2 aim)
	{
		this.input.Aim = aim;
		if (aim.x > 0.1f)
		{
			this.facing = 1;
		}
		else if (aim.x < -0.1f)
		{
			this.facing = -1;
		}
	}

	public Vector2 GetAim()
	{
		return this.input.Aim;
	}

	/// <summary>
	/// Facing: 1 right, -1 left.
	/// </summary>
	public int GetFacing()
	{
		return this.facing;
	}

	public bool IsFacingRight()
	{
		return this.facing > 0;
	}

	public bool IsActionHeld()
	{
		return this.input.Fire;
	}

	/// <summary>
	/// The stick's main direction (None near the centre).
	/// </summary>
	public MoveDirection GetMoveDirection()
	{
		Vector2 aim = this.input.Aim;
		if (aim.magnitude < 0.5f)
		{
			return MoveDirection.None;
		}
		if (Mathf.Abs(aim.x) >= Mathf.Abs(aim.y))
		{
			return (aim.x > 0f) ? MoveDirection.Right : MoveDirection.Left;
		}
		return (aim.y > 0f) ? MoveDirection.Up : MoveDirection.Down;
	}

	#endregion

	#region IMover

	public void SetSpeedLevel(int level)
	{
		this.speedLevel = level;
	}

	public Vector2 GetPosition()
	{
		if (this.visuals && this.visuals.bodyRenderer)
		{
			return this.visuals.bodyRenderer.bounds.center;
		}
		return base.transform.position;
	}

	public Transform AttachedTransform()
	{
		return base.transform;
	}

	public Rigidbody2D Body()
	{
		return this.body;
	}

	public Rigidbody2D SecondaryBody()
	{
		return this.Weapon ? this.Weapon.Body() : null;
	}

	/// <summary>
	/// The velocity the fighter really moved with in the last step (not normalized).
	/// </summary>
	public Vector2 Velocity()
	{
		return this.Movement.CurrVel;
	}

	public float Speed()
	{
		return this.Movement.speed;
	}

	/// <summary>
	/// Records the fight event of a hurt (the handlers below apply it when the events are
	/// dispatched). Nothing is recorded while events are replayed or after death.
	/// </summary>
	public void ApplyHit(HurtType kind, int amount, Vector2 point, Vector2 normal)
	{
		if (Character.IsReplaying || this.isDead)
		{
			return;
		}
		switch (kind)
		{
		case HurtType.SilentHurt:
			this.RecordResult(FightEventType.SilentHurt, amount);
			return;
		case HurtType.Heal:
			this.RecordResult(FightEventType.Heal, amount);
			return;
		case HurtType.StReduction:
			this.RecordResult(FightEventType.StReduction, amount);
			return;
		case HurtType.TongQianChange:
			this.RecordResult(FightEventType.TongQianChange, amount);
			return;
		case HurtType.ContinuousHurt:
			this.RecordHurt(FightEventType.ContinuousHurt, amount, normal, point);
			return;
		case HurtType.WeaponBigHurt:
			this.RecordHurt(FightEventType.BigHurtMoment, amount, normal, point);
			return;
		case HurtType.OtherBigHurt:
			this.RecordHurt(FightEventType.BigHurt, amount, normal, point);
			return;
		case HurtType.StepDown:
			this.RecordHurt(FightEventType.StepDownMoment, amount, normal, point);
			return;
		default:
			this.RecordHurt(FightEventType.SmallHurt, amount, normal, point);
			return;
		}
	}

	/// <summary>
	/// Starts the timed action of a kind for some seconds with its payload, and records the buff.
	/// </summary>
	public void ApplyStatus(HitType kind, float duration, ISerializable data = null)
	{
		if (this.isDead)
		{
			return;
		}
		this.actions.Start(kind, duration, data);
		if (!Character.IsReplaying)
		{
			AddBuffInfo info = default(AddBuffInfo);
			info.kind = kind;
			info.ticks = ActionRunner.SecondsToTicks(duration);
			info.SenderId = this.GetId();
			InputDispatcher.RecordFightEvent(this, FightEventType.AddBuff, info);
		}
	}

	private void OnActionStopped(HitType kind)
	{
		if (!Character.IsReplaying)
		{
			RemoveBuffInfo info = default(RemoveBuffInfo);
			info.kind = kind;
			InputDispatcher.RecordFightEvent(this, FightEventType.RemoveBuff, info);
		}
	}

	private void RecordHurt(FightEventType type, int amount, Vector2 normal, Vector2 point)
	{
		HurtInfo info = default(HurtInfo);
		info.amount = amount;
		info.normal = normal;
		info.point = point;
		InputDispatcher.RecordFightEvent(this, type, info);
	}

	private void RecordResult(FightEventType type, int amount)
	{
		ActionResultInfo info = default(ActionResultInfo);
		info.amount = amount;
		InputDispatcher.RecordFightEvent(this, type, info);
	}

	private void Record(FightEventType type)
	{
		if (!Character.IsReplaying)
		{
			InputDispatcher.RecordFightEvent(this, type, null);
		}
	}

	/// <summary>
	/// Launches a synced entity of the fighter.
	/// </summary>
	public SyncedEntity Launch(LaunchType type, Vector2 position, float angle, ISerializable initState)
	{
		// a client (it runs the NetworkDriver) launches nothing itself: the host's snapshots launch its entities there
		if (NetworkDriver.Instance())
		{
			return null;
		}
		return this.entities.Launch(type, position, angle, initState);
	}

	/// <summary>
	/// Crossing speed of two velocities (how fast they meet).
	/// </summary>
	public static float GetCrossingSpeed(Vector2 a, Vector2 b)
	{
		return (a - b).magnitude;
	}

	/// <summary>
	/// Damage of a weapon hit at a crossing speed.
	/// </summary>
	public static int GetHarm(float cross)
	{
		return Mathf.RoundToInt(cross * cross);
	}

	#endregion

	#region Simulation step

	/// <summary>
	/// Before physics: the weapon turns toward the aim, actions and entities take their step (a
	/// dead fighter's entities, its ragdoll parts, go on).
	/// </summary>
	public void BeforePhysicsStep()
	{
		if (!this.IsStanding())
		{
			if (this.isDead)
			{
				this.entities.Step();
			}
			return;
		}
		if (this.IsDying())
		{
			this.Record(FightEventType.DieMoment);
		}
		if (this.input.Special)
		{
			this.input.Special = false;
			this.UseSpecial();
		}
		this.TurnWeaponToAim();
		this.actions.Step();
		this.entities.Step();
		if (this.continuousSparks > 0 && this.Weapon)
		{
			this.continuousSparks--;
			if (this.continuousSparks > 0)
			{
				this.Weapon.SpawnHitEffect();
			}
		}
	}

	/// <summary>
	/// After physics: the weapon stays at the hand (while SpinBlade runs the body follows the weapon), the movement is sampled, finished entities go.
	/// </summary>
	public void AfterPhysicsStep()
	{
		if (!this.IsStanding())
		{
			if (this.isDead)
			{
				this.entities.AfterStep();
			}
			return;
		}
		if (this.Weapon && !this.isWeaponThrowing && this.actions.Has(HitType.SpinBlade))
		{
			base.transform.position = this.Weapon.transform.position - (Vector3)this.handOffset;
			this.body.velocity = this.Weapon.Body().velocity;
		}
		else if (this.Weapon && !this.isWeaponThrowing)
		{
			this.Weapon.transform.position = base.transform.position + (Vector3)this.handOffset;
			if (this.Weapon.Body() && this.body)
			{
				this.Weapon.Body().velocity = this.body.velocity;
			}
		}
		this.Movement.Sample(base.transform.position);
		this.entities.AfterStep();
	}

	/// <summary>
	/// The weapon turns toward the aim (faster at higher speed levels).
	/// </summary>
	public void TurnWeaponToAim()
	{
		if (!this.Weapon || !this.Weapon.Body() || !this.CanControl() || this.input.Aim.magnitude < 0.1f)
		{
			return;
		}
		float target = Mathf.Atan2(this.input.Aim.y, this.input.Aim.x) * Mathf.Rad2Deg;
		float delta = Mathf.DeltaAngle(this.Weapon.transform.eulerAngles.z, target);
		float maxSpeed = 720f * (1f + 0.25f * this.speedLevel);
		this.Weapon.Body().angularVelocity = Mathf.Clamp(delta * 20f, -maxSpeed, maxSpeed);
	}

	/// <summary>
	/// Takes a fighter snapshot from the host (a default snapshot changes nothing).
	/// </summary>
	public void ApplySnapshot(FighterSnapshot snapshot)
	{
		if (snapshot == null)
		{
			return;
		}
		// a standing snapshot taken before the death starts no action and launches no entity on the dead fighter
		bool standing = snapshot.Standing && !this.isDead;
		if (standing || snapshot.Ragdoll)
		{
			// the actions first: one starting here (a push) sets the body before the snapshot's body does
			this.actions.Apply(snapshot.ActionKinds, snapshot.ActionTicks, snapshot.ActionData);
		}
		if (standing)
		{
			this.facing = snapshot.Facing;
			this.input.Aim = snapshot.Aim;
			base.transform.position = snapshot.BodyPosition;
			if (this.body)
			{
				this.body.velocity = snapshot.BodyVelocity;
			}
			if (this.Weapon)
			{
				this.Weapon.transform.position = snapshot.WeaponPosition;
				this.Weapon.transform.eulerAngles = new Vector3(0f, 0f, snapshot.WeaponAngle);
				if (this.Weapon.Body())
				{
					this.Weapon.Body().velocity = snapshot.WeaponVelocity;
					this.Weapon.Body().angularVelocity = snapshot.WeaponAngularVelocity;
				}
			}
			this.Movement.Sample(base.transform.position);
		}
		else if (snapshot.Ragdoll)
		{
			if (this.HatPart)
			{
				this.HatPart.position = snapshot.LeftFootPosition;
			}
			if (this.HeadPart)
			{
				this.HeadPart.position = snapshot.RightFootPosition;
			}
			if (this.TorsoPart)
			{
				this.TorsoPart.position = snapshot.HeadPosition;
			}
		}
		if (standing || snapshot.Ragdoll)
		{
			this.entities.Apply(snapshot.EntityIds, snapshot.EntityTypes, snapshot.EntityInits, snapshot.EntityStates);
		}
		if (snapshot.Ragdoll)
		{
			// the ragdoll copies are there now: the parts they were copied from hide (see LaunchPart)
			foreach (Transform part in new[] { this.HatPart, this.HeadPart, this.TorsoPart })
			{
				part.gameObject.SetActive(false);
			}
		}
		this.entities.Tick();
	}

	#endregion

	#region Fight event handlers (ActionRouter)

	private void TakeDamage(int amount)
	{
		if (this.isDead)
		{
			return;
		}
		this.health = Mathf.Clamp(this.health - amount, 0, this.stats.MaxHealth);
		if (this.health == 0)
		{
			this.Record(FightEventType.DieMoment);
		}
	}

	public void Bounce(Vector2 myVel, Vector2 normal)
	{
		if (this.body)
		{
			this.body.velocity = Vector2.Reflect(myVel, normal);
		}
	}

	public void SmallHurt(int amount, Vector2 normal, Vector2 point)
	{
		this.TakeDamage(amount);
	}

	public void SilentHurt(int amount)
	{
		this.TakeDamage(amount);
	}

	public void ContinuousHurt(int amount, Vector2 normal, Vector2 point)
	{
		this.TakeDamage(amount);
	}

	public void BigHurt(int amount, Vector2 normal, Vector2 point, bool isMoment)
	{
		this.TakeDamage(amount);
		if (isMoment)
		{
			this.PlayMoment(BehaviorController.MomentKind.BigHurt, amount / (float)this.stats.MaxHealth);
		}
	}

	/// <summary>
	/// Plays the camera moment on this fighter when there is a behaviour controller.
	/// </summary>
	private void PlayMoment(BehaviorController.MomentKind kind, float strength)
	{
		BehaviorController controller = BehaviorController.Instance();
		if (controller)
		{
			controller.PlayMoment(kind, this, strength);
		}
	}

	/// <summary>
	/// Stepped on from above: the fighter is knocked down.
	/// </summary>
	public void StepDown(int amount, Vector2 normal, Vector2 point)
	{
		this.TakeDamage(amount);
		this.PlayMoment(BehaviorController.MomentKind.BigHurt, amount / (float)this.stats.MaxHealth);
	}

	public void HitDown()
	{
		this.PlayMoment(BehaviorController.MomentKind.BigHurt, 1f);
	}

	public void Heal(int amount)
	{
		if (!this.isDead)
		{
			this.health = Mathf.Clamp(this.health + amount, 0, this.stats.MaxHealth);
		}
	}

	public void ReduceSt(int amount)
	{
		this.AddEnergy(-amount);
	}

	public void ChangeTongQian(int amount)
	{
		this.coins = Mathf.Max(0, this.coins + amount);
	}

	/// <summary>
	/// The fighter dies: its actions stop, its entities go and its hat, head and body fall off.
	/// </summary>
	public void Die()
	{
		if (this.isDead)
		{
			return;
		}
		this.isDead = true;
		this.health = 0;
		this.body.simulated = false;
		this.PlayMoment(BehaviorController.MomentKind.Die, 1f);
		this.actions.StopAll();
		this.entities.Clear();
		if (this.Weapon)
		{
			this.Weapon.gameObject.SetActive(false);
		}
		this.LaunchPart(BodyPart.Hat, this.HatPart);
		this.LaunchPart(BodyPart.Head, this.HeadPart);
		this.LaunchPart(BodyPart.Body, this.TorsoPart);
	}

	private void LaunchPart(BodyPart slot, Transform part)
	{
		if (!part)
		{
			return;
		}
		Inventory.ItemSlotData data = default(Inventory.ItemSlotData);
		data.Slot = slot;
		// on a client the part hides when the host's snapshot has launched its ragdoll copy
		if (this.Launch(LaunchType.RagdollPart, part.position, part.eulerAngles.z, data))
		{
			part.gameObject.SetActive(false);
		}
	}

	public void AddBuff(HitType kind, int ticks, int senderId)
	{
		this.shownBuffs.Add(kind);
	}

	public void RemoveBuff(HitType kind)
	{
		this.shownBuffs.Remove(kind);
	}

	/// <summary>
	/// A prop (a plain object named by its path) placed in the arena for the fighter.
	/// </summary>
	public void CreateProp(int id, int instanceId, string prefabPath, int senderId, Vector2 position)
	{
		this.DestroyProp(instanceId);
		GameObject prop = new GameObject(prefabPath);
		prop.transform.position = position;
		this.props[instanceId] = prop;
	}

	public void DestroyProp(int instanceId)
	{
		GameObject prop;
		if (this.props.TryGetValue(instanceId, out prop))
		{
			this.props.Remove(instanceId);
			if (prop)
			{
				UnityEngine.Object.Destroy(prop);
			}
		}
	}

	/// <summary>
	/// The prop becomes the weapon of a type: it takes the name BuildWeapon gives that weapon.
	/// </summary>
	public void ChangeProp(int instanceId, int weaponType)
	{
		GameObject prop;
		if (this.props.TryGetValue(instanceId, out prop) && prop)
		{
			prop.name = "Weapon" + weaponType;
		}
	}

	#endregion
}
