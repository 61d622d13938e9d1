/*
 * Runs a per-battle cycle of day, night fade, falling strike and day fade, and keeps the camera
 * frame and upper HUD fitted around the two fighters. Outside code calls StartBattle to activate
 * the object and reset to Day, then calls Tick once per simulation step. StepPhase advances
 * phaseTimer and reports each phase change through InputDispatcher.RecordPhase. Update redraws the
 * lighting bar and the falling effect from phase and phaseTimer. FixedUpdate feeds fighter
 * positions into the shared BattleWorldBounds, then places the camera, this object and the HUD
 * from its current box.
 */
using System;
using UnityEngine;

public partial class BattleDayCycle : MonoBehaviour
{
    public BattleDayCycle.DayPhase GetState() {
        return this.phase;
    }

    private void Update()
    {
        this.UpdateVisuals();
    }

    /// <summary>
    /// Restores phase and timer directly, without recording any phase event, so the next Tick
    /// continues from the restored point.
    /// </summary>
    public void ApplySnapshot(DayCycleSnapshot snapshot)
    {
        this.phaseTimer = snapshot.PhaseTimer;
        this.phase = snapshot.State;
    }

    private Vector2 MoveTowardsTarget(Vector2 from, Vector2 to)
    {
        return Vector2.MoveTowards(from, to, 0.5f);
    }

    /// <summary>
    /// The phase only advances while this component is enabled, and only when outside code calls
    /// Tick; Update never steps it.
    /// </summary>
    public void Tick()
    {
        if (base.enabled)
        {
            this.StepPhase();
        }
    }

    /// <summary>
    /// Order matters: bounds are eased first, UpdateAnchor then moves this transform, and
    /// UpdateHudPositions reads that new transform y.
    /// </summary>
    private void FixedUpdate()
    {
        this.UpdateBounds();
        this.UpdateAnchor();
        this.UpdateHudPositions();
    }

    private void UpdateBounds()
    {
        // With both fighters present the box follows them and their horizontal speeds; otherwise
        // it aims at the two spawn sockets with zero speed.
        Character left;
        Character right;
        MatchManager.GetActiveFights(out left, out right);
        if (left && right)
        {
            this.worldBounds.Update(left.transform.position, right.transform.position, left.Velocity().x, right.Velocity().x);
        }
        else
        {
            BattleViews.BattleViewPack leftView = GameSession.Instance().GetViews().GetView(true);
            BattleViews.BattleViewPack rightView = GameSession.Instance().GetViews().GetView(false);
            this.worldBounds.Update(leftView.SpawnSocket.position, rightView.SpawnSocket.position, 0f, 0f);
        }
    }

    private void StepPhase()
    {
        // Once either player has lost, the cycle drops to Disable from any phase, records
        // FadeInDay once, and stays there. Only StartBattle or ApplySnapshot can leave Disable.
        bool leftLost = GameSession.Instance().GetPlayer(true).HasLost();
        bool rightLost = GameSession.Instance().GetPlayer(false).HasLost();
        if ((leftLost || rightLost) && this.phase != BattleDayCycle.DayPhase.Disable)
        {
            this.phaseTimer = 0;
            InputDispatcher.RecordPhase(PhaseEventType.FadeInDay, 0);
            this.phase = BattleDayCycle.DayPhase.Disable;
        }
        switch (this.phase)
        {
            case BattleDayCycle.DayPhase.Disable:
                this.phaseTimer = 0;
                break;
            // Day lasts DayFrames ticks (1800), then the night fade runs for NightFadeFrames
            // (120). Each transition zeroes phaseTimer and records the new phase.
            case BattleDayCycle.DayPhase.Day:
                this.phaseTimer++;
                if (this.phaseTimer == BattleDayCycle.DayFrames)
                {
                    this.phaseTimer = 0;
                    InputDispatcher.RecordPhase(PhaseEventType.FadeInNight, 0);
                    this.phase = BattleDayCycle.DayPhase.FadeInNight;
                }
                break;
            case BattleDayCycle.DayPhase.FadeInNight:
                this.phaseTimer++;
                if (this.phaseTimer == BattleDayCycle.NightFadeFrames)
                {
                    this.phaseTimer = 0;
                    InputDispatcher.RecordPhase(PhaseEventType.PubgDown, 0);
                    this.phase = BattleDayCycle.DayPhase.PubgDown;
                }
                break;
            case BattleDayCycle.DayPhase.PubgDown:
                {
                    this.phaseTimer++;
                    // The object falls from spawnHeight at fallSpeed per 60 ticks. The hit
                    // sphere's centre sits attackRadius below it, so the sphere's top is the
                    // falling point. With spawnHeight 15, fallSpeed 1 and phaseTimer 120, the
                    // point is at y 13 and the centre at 13 - 20 = -7.
                    Vector3 attackCenter = new Vector3(0f, this.spawnHeight - this.fallSpeed * this.phaseTimer / 60f, 0f) - Vector3.up * this.attackRadius;
                    Character target = null;
                    Vector2 attackCenter2D = attackCenter;
                    Vector2 leftPosition = this.leftTarget.transform.position;
                    Vector2 rightPosition = this.rightTarget.transform.position;
                    Vector2 leftOffset = leftPosition - attackCenter2D;
                    Vector2 rightOffset = rightPosition - attackCenter2D;
                    float leftDistance = leftOffset.magnitude;
                    if (rightOffset.magnitude <= this.attackRadius)
                    {
                        if (leftDistance <= this.attackRadius)
                        {
                            // This break leaves the whole switch, so the phase stays PubgDown and
                            // the fall continues on the next tick without a hit.
                            break;
                        }
                        target = this.leftTarget;
                    }
                    else
                    {
                        target = this.rightTarget;
                    }
                    if (target)
                    {
                        this.phaseTimer = 0;
                        // Attack is recorded with the struck fighter's id before FadeInDay, so a
                        // replay sees both events in this order.
                        InputDispatcher.RecordPhase(PhaseEventType.Attack, target.GetId());
                        InputDispatcher.RecordPhase(PhaseEventType.FadeInDay, 0);
                        // Damage is 15% of max health, truncated to int: a MaxHealth of 1000 gives
                        // 150, and one of 6 gives 0.
                        target.ApplyHit(HurtType.OtherBigHurt, (int)(target.GetStats().MaxHealth * DamageRatio), target.GetVisuals().bodyRenderer.transform.position, Vector2.up);
                        this.phase = BattleDayCycle.DayPhase.FadeInDay;
                    }
                    break;
                }
            case BattleDayCycle.DayPhase.FadeInDay:
                this.phaseTimer++;
                if (this.phaseTimer == BattleDayCycle.DayFadeFrames)
                {
                    this.phaseTimer = 0;
                    InputDispatcher.RecordPhase(PhaseEventType.ToDay, 0);
                    this.phase = BattleDayCycle.DayPhase.Day;
                }
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void UpdateVisuals()
    {
        switch (this.phase)
        {
            case BattleDayCycle.DayPhase.Disable:
                this.lightingBar.Fill = 0f;
                break;
            case BattleDayCycle.DayPhase.Day:
                // During Day the bar fills linearly with the timer: at tick 900 of 1800 it shows
                // 0.5.
                this.lightingBar.Fill = 1f * this.phaseTimer / BattleDayCycle.DayFrames;
                break;
            case BattleDayCycle.DayPhase.FadeInNight:
                this.lightingBar.Fill = 1f;
                break;
            case BattleDayCycle.DayPhase.PubgDown:
                {
                    // The effect is placed at the falling point itself, matching the formula
                    // StepPhase uses, but without the attackRadius offset.
                    Vector3 position = new Vector3(0f, this.spawnHeight - this.fallSpeed * this.phaseTimer / 60f, 0f);
                    this.effectsInstance.transform.position = position;
                    this.lightingBar.Fill = 1f;
                    break;
                }
            case BattleDayCycle.DayPhase.FadeInDay:
                this.lightingBar.Fill = 0f;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void Awake()
    {
        // The object starts inactive, so Update and FixedUpdate do not run until StartBattle
        // activates it.
        base.gameObject.SetActive(false);
        // The effect group is instantiated as a separate root object, not a child; OnDestroy
        // removes it explicitly.
        this.effectsInstance = UnityEngine.Object.Instantiate<EffectGroup>(this.effectsPrefab);
        this.effectsInstance.transform.position = new Vector3(0f, 20f, 0f);
    }

    public void StartBattle()
    {
        base.gameObject.SetActive(true);
        BattleViews.BattleViewPack leftView = GameSession.Instance().GetViews().GetView(true);
        BattleViews.BattleViewPack rightView = GameSession.Instance().GetViews().GetView(false);
        // Snapping the bounds to the spawn sockets makes the first frame start already framed,
        // rather than easing in from a zero-sized box.
        this.worldBounds.SnapToTarget(leftView.SpawnSocket.position, rightView.SpawnSocket.position);
        this.UpdateAnchor();
        this.UpdateHudPositions();
        this.phaseTimer = 0;
        this.lightingBar.Fill = 0f;
        this.phase = BattleDayCycle.DayPhase.Day;
        this.chargeEffectRoot.gameObject.SetActive(false);
        this.Charging.Stop(true);
    }

    private void UpdateAnchor()
    {
        Vector2 center = this.worldBounds.GetCurrentCenter();
        Vector2 size = this.worldBounds.GetCurrentSize();
        // The anchor sits above the box centre by anchorOffsetY of its height. A 25-wide box is
        // 14.0625 tall, so with 0.4 the anchor is 5.625 above the centre.
        Vector2 anchorPosition = center + size.y * this.anchorOffsetY * Vector2.up;
        base.transform.position = anchorPosition;
        CameraController.Current().Follow(center, size);
    }

    private void UpdateHudPositions()
    {
        BattleViews.BattleViewPack leftView = GameSession.Instance().GetViews().GetView(true);
        BattleViews.BattleViewPack rightView = GameSession.Instance().GetViews().GetView(false);
        Transform leftHudGroup = leftView.UpperHudGroup;
        Transform rightHudGroup = rightView.UpperHudGroup;
        // Each HUD group is inset from its box edge by hudInset times the box width. A 25-wide box
        // centred on 0 puts the left group at -12.5 + 3.75 = -8.75.
        float leftEdge = this.worldBounds.GetCurrentCenter().x - this.worldBounds.GetCurrentSize().x / 2f;
        float rightEdge = this.worldBounds.GetCurrentCenter().x + this.worldBounds.GetCurrentSize().x / 2f;
        float y = base.transform.position.y;
        leftHudGroup.position = new Vector2(leftEdge, y) + this.hudInset * this.worldBounds.GetCurrentSize().x * Vector2.right;
        rightHudGroup.position = new Vector2(rightEdge, y) - this.hudInset * this.worldBounds.GetCurrentSize().x * Vector2.right;
    }

    public void BeginCharge()
    {
        this.chargeEffectRoot.gameObject.SetActive(true);
        this.chargeParticles.Play(true);
        // The scheme animation is given 120 fixed steps' worth of seconds, so its length follows
        // Time.fixedDeltaTime.
        SchemeViewCycler.Current().GetActiveScheme().Play("Start Charging", 120 * Time.fixedDeltaTime);
    }

    public void PlayChargeAttack()
    {
        this.effectsInstance.PlayAll();
        this.Charging.Play(true);
    }

    public void OnChargeOver(Character target)
    {
        this.ChargeOver.Play(true);
        this.Charging.Stop(true);
        this.beam.target = target.GetVisuals().bodyRenderer.transform;
        this.beam.Show(1f);
        this.ChargeOver.Play(true);
    }

    public void StopCharge()
    {
        this.chargeEffectRoot.gameObject.SetActive(false);
        this.Charging.Stop(true);
    }

    /// <summary>
    /// Unlike StopCharge, this also plays the scheme's stop animation and stops every effect in the
    /// falling-effect group.
    /// </summary>
    public void AbortCharge()
    {
        this.chargeEffectRoot.gameObject.SetActive(false);
        this.Charging.Stop(true);
        SchemeViewCycler.Current().GetActiveScheme().Play("Stop Charging", 120 * Time.fixedDeltaTime);
        this.effectsInstance.StopAll();
    }

    public static BattleDayCycle Create()
    {
        return UnityEngine.Object.Instantiate<GameObject>(GameData.instance.DayCyclePrefab).GetComponent<BattleDayCycle>();
    }

    private void OnDrawGizmos()
    {
        if (this.effectsInstance && this.phase == BattleDayCycle.DayPhase.PubgDown)
        {
            // Draws the same hit sphere StepPhase tests. The yellow box is the bounds' target and
            // the white box is the eased current box.
            Gizmos.DrawWireSphere(new Vector3(0f, this.spawnHeight - this.fallSpeed * this.phaseTimer / 60f, 0f) - Vector3.up * this.attackRadius, this.attackRadius);
        }
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(this.worldBounds.GetTargetCenter(), this.worldBounds.GetTargetSize());
        Gizmos.color = Color.white;
        Gizmos.DrawWireCube(this.worldBounds.GetCurrentCenter(), this.worldBounds.GetCurrentSize());
    }

    private void OnDestroy()
    {
        if (this.effectsInstance)
        {
            UnityEngine.Object.Destroy(this.effectsInstance.gameObject);
        }
    }

    public float anchorOffsetY = 0.4f;

    public float hudInset = 0.15f;

    public BattleWorldBounds worldBounds;

    /// <summary>
    /// Ticks spent in the current phase; each phase transition resets it to 0.
    /// </summary>
    public int phaseTimer;

    public Character leftTarget;

    public Character rightTarget;

    public ScalableBar lightingBar;

    public Transform chargeEffectRoot;

    public ParticleSystem chargeParticles;

    public ParticleSystem Charging;

    public ParticleSystem ChargeOver;

    public BeamEffect beam;

    /// <summary>
    /// Fraction of the struck fighter's max health dealt by the strike.
    /// </summary>
    private const float DamageRatio = 0.15f;

    [NonSerialized]
    private const int NightFadeFrames = 120;

    /// <summary>
    /// Tick counts, not seconds, since they are compared with phaseTimer.
    /// </summary>
    [NonSerialized]
    private const int DayFrames = 1800;

    public EffectGroup effectsPrefab;

    public EffectGroup effectsInstance;

    public float spawnHeight = 15f;

    public float fallSpeed = 1f;

    [NonSerialized]
    private const int DayFadeFrames = 120;

    public float attackRadius = 20f;
}
