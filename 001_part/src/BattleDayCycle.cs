using System;
using UnityEngine;

public partial class BattleDayCycle : MonoBehaviour
{
    public BattleDayCycle.a GetState() {
        return this.zx;
    }

    private void Update()
    {
        this.UpdateVisuals();
    }

    public void ApplySnapshot(hc snapshot)
    {
        this.phaseTimer = snapshot.bbf;
        this.zx = snapshot.d;
    }

    private Vector2 MoveTowardsTarget(Vector2 from, Vector2 to)
    {
        return Vector2.MoveTowards(from, to, 0.5f);
    }

    public void Tick()
    {
        if (base.enabled)
        {
            this.StepPhase();
        }
    }

    private void FixedUpdate()
    {
        this.UpdateBounds();
        this.UpdateAnchor();
        this.UpdateHudPositions();
    }

    private void UpdateBounds()
    {
        Character fighter;
        Character fighter2;
        MatchManager.GetActiveFights(out fighter, out fighter2);
        if (fighter && fighter2)
        {
            this.worldBounds.Update(fighter.transform.position, fighter2.transform.position, fighter.sw().x, fighter2.sw().x);
        }
        else
        {
            im.BattleViewPack battleViewPack = GameSession.bpz().bpy().bqp(true);
            im.BattleViewPack battleViewPack2 = GameSession.bpz().bpy().bqp(false);
            this.worldBounds.Update(battleViewPack.SpawnSocket.position, battleViewPack2.SpawnSocket.position, 0f, 0f);
        }
    }

    private void StepPhase()
    {
        bool flag = GameSession.bps().ev();
        bool flag2 = GameSession.bpt().ev();
        if ((flag || flag2) && this.zx != BattleDayCycle.a.Disable)
        {
            this.phaseTimer = 0;
            InputDispatcher.ju(hb.FadeInDay, 0);
            this.zx = BattleDayCycle.a.Disable;
        }
        switch (this.zx)
        {
            case BattleDayCycle.a.Disable:
                this.phaseTimer = 0;
                break;
            case BattleDayCycle.a.Day:
                this.phaseTimer++;
                if (this.phaseTimer == 1800)
                {
                    this.phaseTimer = 0;
                    InputDispatcher.ju(hb.FadeInNight, 0);
                    this.zx = BattleDayCycle.a.FadeInNight;
                }
                break;
            case BattleDayCycle.a.FadeInNight:
                this.phaseTimer++;
                if (this.phaseTimer == 120)
                {
                    this.phaseTimer = 0;
                    InputDispatcher.ju(hb.PubgDown, 0);
                    this.zx = BattleDayCycle.a.PubgDown;
                }
                break;
            case BattleDayCycle.a.PubgDown:
                {
                    this.phaseTimer++;
                    Vector3 b = new Vector3(0f, this.spawnHeight - this.fallSpeed * (float)this.phaseTimer / 60f, 0f) - Vector3.up * this.attackRadius;
                    Character target = null;
                    Vector2 b2 = b;
                    Vector2 a = this.leftTarget.transform.position;
                    Vector2 a2 = this.rightTarget.transform.position;
                    Vector2 vector = a - b2;
                    Vector2 vector2 = a2 - b2;
                    float magnitude = vector.magnitude;
                    if (vector2.magnitude <= this.attackRadius)
                    {
                        if (magnitude <= this.attackRadius)
                        {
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
                        InputDispatcher.ju(hb.Attack, target.oq());
                        InputDispatcher.ju(hb.FadeInDay, 0);
                        target.sq(HurtType.OtherBigHurt, (int)((float)target.oy().rl * DamageRatio), target.ow().bodyRenderer.transform.position, Vector2.up);
                        this.zx = BattleDayCycle.a.FadeInDay;
                    }
                    break;
                }
            case BattleDayCycle.a.FadeInDay:
                this.phaseTimer++;
                if (this.phaseTimer == 120)
                {
                    this.phaseTimer = 0;
                    InputDispatcher.ju(hb.ToDay, 0);
                    this.zx = BattleDayCycle.a.Day;
                }
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void UpdateVisuals()
    {
        switch (this.zx)
        {
            case BattleDayCycle.a.Disable:
                this.lightingController.Fill = 0f;
                break;
            case BattleDayCycle.a.Day:
                this.lightingController.Fill = 1f * (float)this.phaseTimer / 1800f;
                break;
            case BattleDayCycle.a.FadeInNight:
                this.lightingController.Fill = 1f;
                break;
            case BattleDayCycle.a.PubgDown:
                {
                    Vector3 position = new Vector3(0f, this.spawnHeight - this.fallSpeed * (float)this.phaseTimer / 60f, 0f);
                    this.effectsInstance.transform.position = position;
                    this.lightingController.Fill = 1f;
                    break;
                }
            case BattleDayCycle.a.FadeInDay:
                this.lightingController.Fill = 0f;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void Awake()
    {
        base.gameObject.SetActive(false);
        this.effectsInstance = UnityEngine.Object.Instantiate<EffectGroup>(this.effectsPrefab);
        this.effectsInstance.transform.position = new Vector3(0f, 20f, 0f);
    }

    public void StartBattle()
    {
        base.gameObject.SetActive(true);
        im.BattleViewPack battleViewPack = GameSession.bpz().bpy().bqp(true);
        im.BattleViewPack battleViewPack2 = GameSession.bpz().bpy().bqp(false);
        this.worldBounds.SnapToTarget(battleViewPack.SpawnSocket.position, battleViewPack2.SpawnSocket.position);
        this.UpdateAnchor();
        this.UpdateHudPositions();
        this.phaseTimer = 0;
        this.lightingController.Fill = 0f;
        this.zx = BattleDayCycle.a.Day;
        this.chargeEffectRoot.gameObject.SetActive(false);
        this.Charging.Stop(true);
    }

    private void UpdateAnchor()
    {
        Vector2 a = this.worldBounds.GetCurrentCenter();
        Vector2 vector = this.worldBounds.GetCurrentSize();
        Vector2 a2 = a + vector.y * this.anchorOffsetY * Vector2.up;
        base.transform.position = a2;
        CameraController.Current().Follow(a, vector);
    }

    private void UpdateHudPositions()
    {
        im.BattleViewPack battleViewPack = GameSession.bpz().bpy().bqp(true);
        im.BattleViewPack battleViewPack2 = GameSession.bpz().bpy().bqp(false);
        Transform upperHudGroup = battleViewPack.UpperHudGroup;
        Transform upperHudGroup2 = battleViewPack2.UpperHudGroup;
        float num = this.worldBounds.GetCurrentCenter().x - this.worldBounds.GetCurrentSize().x / 2f;
        float num2 = this.worldBounds.GetCurrentCenter().x + this.worldBounds.GetCurrentSize().x / 2f;
        float y = base.transform.position.y;
        upperHudGroup.position = new Vector2(num, y) + this.hudInset * this.worldBounds.GetCurrentSize().x * Vector2.right;
        upperHudGroup2.position = new Vector2(num2, y) - this.hudInset * this.worldBounds.GetCurrentSize().x * Vector2.right;
    }

    public void BeginCharge()
    {
        this.chargeEffectRoot.gameObject.SetActive(true);
        this.chargeParticles.Play(true);
        SchemeViewCycler.Current().GetActiveScheme().gp("Start Charging", (float)120 * Time.fixedDeltaTime);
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
        this.cameraFollow.bsf = target.ow().bodyRenderer.transform;
        this.cameraFollow.ckt(1f);
        this.ChargeOver.Play(true);
    }

    public void StopCharge()
    {
        this.chargeEffectRoot.gameObject.SetActive(false);
        this.Charging.Stop(true);
    }

    public void AbortCharge()
    {
        this.chargeEffectRoot.gameObject.SetActive(false);
        this.Charging.Stop(true);
        SchemeViewCycler.Current().GetActiveScheme().gp("Stop Charging", (float)120 * Time.fixedDeltaTime);
        this.effectsInstance.StopAll();
    }

    public static BattleDayCycle Create()
    {
        return UnityEngine.Object.Instantiate<GameObject>(GameData.instance.ub).GetComponent<BattleDayCycle>();
    }

    private void OnDrawGizmos()
    {
        if (this.effectsInstance && this.zx == BattleDayCycle.a.PubgDown)
        {
            Gizmos.DrawWireSphere(new Vector3(0f, this.spawnHeight - this.fallSpeed * (float)this.phaseTimer / 60f, 0f) - Vector3.up * this.attackRadius, this.attackRadius);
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

    public int phaseTimer;

    public Character leftTarget;

    public Character rightTarget;

    public ScalableBar lightingController;

    public Transform chargeEffectRoot;

    public ParticleSystem chargeParticles;

    public ParticleSystem Charging;

    public ParticleSystem ChargeOver;

    public BeamEffect cameraFollow;

    private const float DamageRatio = 0.15f;

    [NonSerialized]
    private const int NightFadeFrames = 120;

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
