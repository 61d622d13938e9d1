/// <summary>
/// Steps the networked match one tick at a time on a single persistent object, with MomentNetSync
/// on the same object supplying inputs and sending snapshots. ResetFrame zeroes the counter and
/// creates the sync buffers, so it has to run before any Run or Prepare call. A Run method clears a
/// buffer, reads a left/right input pair and applies it. It then advances boards or pawns and
/// physics, optionally broadcasts, and clears the dispatcher. Prepare methods only read the pair,
/// which also queues it for acknowledgement.
/// </summary>
public class MomentDriver : UnityEngine.MonoBehaviour
{
    private static MomentDriver instance;

    public static MomentDriver Instance()
    {
        return instance;
    }

    public static void Create()
    {
        UnityEngine.GameObject go = new UnityEngine.GameObject("ChallengePlayer");
        // AddComponent runs MomentNetSync.Awake on this active new object, so
        // MomentNetSync.Instance() is set before Create returns.
        MomentDriver component = go.AddComponent<MomentDriver>();
        go.AddComponent<MomentNetSync>();
        instance = component;
        UnityEngine.Object.DontDestroyOnLoad(go);
    }

    public static void Destroy()
    {
        // Unity's object bool check is false for a destroyed object as well as for null, so a
        // second call does nothing.
        if (instance)
        {
            UnityEngine.Object.Destroy(instance.gameObject);
            instance = null;
        }
    }

    private int frameCount;

    public int FrameCount()
    {
        return this.frameCount;
    }

    private void Awake()
    {
    }

    private void FixedUpdate()
    {
        // Counts physics ticks rather than rendered frames; ResetFrame brings it back to 0.
        this.frameCount++;
    }

    public void ResetFrame()
    {
        this.frameCount = 0;
        MomentNetSync.Instance().InitializeBuffers();
    }

    public void RunMomentTurn(bool broadcast)
    {
        MomentNetSync recorder = MomentNetSync.Instance();
        recorder.ClearStateBuffer();
        ButtonInput leftInput;
        ButtonInput rightInput;
        recorder.ReadStatePair(out leftInput, out rightInput);
        this.ApplyButtonInput(leftInput);
        this.ApplyButtonInput(rightInput);
        // The dispatcher is unlocked only for the board update and card-event processing, and is
        // locked again before the broadcast.
        InputDispatcher.Instance().SetLocked(false);
        this.UpdateBoards();
        MomentDispatcher.ProcessCardEvents(InputDispatcher.Instance().CardEvents());
        InputDispatcher.Instance().SetLocked(true);
        // Broadcasting comes before Clear because the snapshot captures the dispatcher's events.
        if (broadcast)
        {
            recorder.BroadcastStateSnapshot();
        }
        InputDispatcher.Instance().Clear();
    }

    public void PrepareMomentTurn()
    {
        MomentNetSync recorder = MomentNetSync.Instance();
        recorder.ClearStateBuffer();
        ButtonInput leftInput, rightInput;
        recorder.ReadStatePair(out leftInput, out rightInput);
    }

    /// <summary>
    /// Lighter step: only aim is applied and weapons are turned toward it, with no phase tick, no
    /// pawn before/after hooks and no event processing.
    /// </summary>
    public void RunSimulatedMoment(bool broadcast)
    {
        MomentNetSync recorder = MomentNetSync.Instance();
        recorder.ClearEntityBuffer();
        AimInput leftInput;
        AimInput rightInput;
        recorder.ReadEntityPair(out leftInput, out rightInput);
        this.ApplyAim(leftInput);
        this.ApplyAim(rightInput);
        this.SyncPawns();
        // Physics advances by 97.5% of the fixed step, for example 0.0195 when the fixed step is
        // 0.02.
        UnityEngine.Physics2D.Simulate(EffectCategory.GetFixedDeltaTime() * 0.975f);
        this.TickBehaviorController();
        if (broadcast)
        {
            recorder.BroadcastEntitySnapshot();
        }
        InputDispatcher.Instance().Clear();
    }

    public void RunFullSimulatedMoment(bool broadcast)
    {
        MomentNetSync recorder = MomentNetSync.Instance();
        recorder.ClearEntityBuffer();
        AimInput leftInput;
        AimInput rightInput;
        recorder.ReadEntityPair(out leftInput, out rightInput);
        this.ApplyAimInput(leftInput);
        this.ApplyAimInput(rightInput);
        InputDispatcher.Instance().SetLocked(false);
        // The pawn hooks bracket the phase tick and physics step. Moment events are processed only
        // after the behavior controller tick.
        this.BeforePawnSimulation();
        this.UpdatePhaseController();
        UnityEngine.Physics2D.Simulate(EffectCategory.GetFixedDeltaTime() * 0.975f);
        this.AfterPawnSimulation();
        this.TickBehaviorController();
        MomentDispatcher.ProcessMoments(InputDispatcher.Instance().PhaseEvents(), InputDispatcher.Instance().FightEvents());
        InputDispatcher.Instance().SetLocked(true);
        if (broadcast)
        {
            recorder.BroadcastEntitySnapshot();
        }
        InputDispatcher.Instance().Clear();
    }

    public void PrepareSimulatedMoment()
    {
        MomentNetSync recorder = MomentNetSync.Instance();
        recorder.ClearEntityBuffer();
        AimInput leftInput;
        AimInput rightInput;
        recorder.ReadEntityPair(out leftInput, out rightInput);
    }

    private void ApplyButtonInput(ButtonInput input)
    {
        // Only ObjectId 0 selects the left board (true); every other id goes to the right one.
        MatchManager.GetBoard(input.ObjectId == 0).SetInputState(input.Up, input.Down, input.Left, input.Right, input.Confirm, input.Cancel, input.Jump);
    }

    private void UpdateBoards()
    {
        MatchManager.GetLeftBoard().HandleInput();
        MatchManager.GetRightBoard().HandleInput();
    }

    private void ApplyAimInput(AimInput input)
    {
        // Inputs with ObjectId -1 are ignored; any other id is looked up as a fight.
        if (input.ObjectId == -1)
        {
            return;
        }
        MatchManager.GetFight(input.ObjectId).ApplyInput(input.Aim, input.Fire, input.Reload, input.Interact, input.Special);
    }

    private void ApplyAim(AimInput input)
    {
        if (input.ObjectId == -1)
        {
            return;
        }
        MatchManager.GetFight(input.ObjectId).ApplyAim(input.Aim);
    }

    private void SyncPawns()
    {
        MatchManager.GetLeftFirstPawn().TurnWeaponToAim();
        MatchManager.GetLeftSecondPawn().TurnWeaponToAim();
        MatchManager.GetRightFirstPawn().TurnWeaponToAim();
        MatchManager.GetRightSecondPawn().TurnWeaponToAim();
    }

    private void BeforePawnSimulation()
    {
        MatchManager.GetLeftFirstPawn().BeforePhysicsStep();
        MatchManager.GetLeftSecondPawn().BeforePhysicsStep();
        MatchManager.GetRightFirstPawn().BeforePhysicsStep();
        MatchManager.GetRightSecondPawn().BeforePhysicsStep();
    }

    private void AfterPawnSimulation()
    {
        MatchManager.GetLeftFirstPawn().AfterPhysicsStep();
        MatchManager.GetLeftSecondPawn().AfterPhysicsStep();
        MatchManager.GetRightFirstPawn().AfterPhysicsStep();
        MatchManager.GetRightSecondPawn().AfterPhysicsStep();
    }

    private void UpdatePhaseController()
    {
        MatchManager.GetPhaseController().Tick();
    }

    private void TickBehaviorController()
    {
        BehaviorController.Instance().Tick();
    }
}
