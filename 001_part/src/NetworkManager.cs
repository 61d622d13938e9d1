/*
 * Runs the networked match each frame through one NetworkDriver and its companion PendingQueues.
 * Create builds one persistent GameObject holding both components. Received state and snapshot
 * messages wait in PendingQueues until Step and Process pull them. Step advances 2D physics by
 * hand and applies only card events. Process applies fight and phase events, then a snapshot for
 * four fighters and the day cycle, and then ticks behaviors. Both methods dequeue from the same
 * state queue, so whichever runs first after a message arrives receives it, while FixedUpdate
 * counts the frames that CurrentTick reports to input senders.
 */
using System.Collections.Generic;
using UnityEngine;

public class NetworkDriver : MonoBehaviour
{
    #region public member variable
    public bool    logEnabled  = true;
    public float   smoothTime  = 0.6f;

    #endregion

    #region private member variable

    /// <summary>
    /// Set only by Create and cleared by Destroy; Instance() returns null before Create, and
    /// InputSender checks for that before reading the tick.
    /// </summary>
    private static NetworkDriver mInstance;

    private StateHistory mHistory;

    /// <summary>
    /// Fixed-step frame counter: incremented in FixedUpdate, zeroed by ResetTick and read through
    /// CurrentTick.
    /// </summary>
    private int _frame;

    #endregion private member

    #region getset

    public static NetworkDriver Instance()
    {
        return mInstance;
    }

    public int CurrentTick()
    {
        return _frame;
    }

    #endregion

    #region public member function
    /// <summary>
    ///     インスタンス生成
    /// </summary>
    public static void Create()
    {
        // Both components live on one GameObject, so Destroy removes them together; AddComponent
        // runs PendingQueues.Awake, which sets PendingQueues.Instance() before Step or Process can
        // use it.
        var go = new GameObject("NetworkManager");
        var driver = go.AddComponent<NetworkDriver>();
        go.AddComponent<PendingQueues>();

        mInstance = driver;

        // DontDestroyOnLoad keeps the driver and the queues, along with their frame count and
        // pending messages, across scene loads.
        DontDestroyOnLoad(go);
    }

    public static void Destroy()
    {
        // A second call finds mInstance already null and does nothing.
        if (mInstance)
        {
            Destroy(mInstance.gameObject);
            mInstance = null;
        }
    }

    private void Awake()
    {
        // 240 preallocated WorldState slots, reused as a ring that is indexed by frame modulo 240.
        mHistory = new StateHistory(240);
    }

    /// <summary>
    ///     Frame数初期化
    /// </summary>
    public void ResetTick()
    {
        _frame = 0;
    }

    private void ApplySnapshots(EntitySnapshotMessage snapshot)
    {
        // Order is fixed: the four fighter snapshots first, then the day cycle; each fighter is
        // looked up through MatchManager by its FighterId.
        ApplyFighterSnapshot(snapshot.LeftFirst);
        ApplyFighterSnapshot(snapshot.LeftSecond);
        ApplyFighterSnapshot(snapshot.RightFirst);
        ApplyFighterSnapshot(snapshot.RightSecond);
        ApplyDayCycleSnapshot(snapshot.DayCycle);
    }

    private void ApplyMoments(StateSnapshotMessage state)
    {
        // IsReplaying is true only while received records and phase events are applied. Records go
        // to SyncedEntityManager before MomentDispatcher processes them together with the phase
        // events.
        Character.IsReplaying = true;
        List<PhaseEvent> events = state.Events.PhaseEvents;
        List<EntityRecord> records = state.Events.FightEvents;
        SyncedEntityManager.ApplyEvents(records);
        MomentDispatcher.ProcessMoments(events, records);
        Character.IsReplaying = false;
    }

    private void ApplyFighterSnapshot(FighterSnapshot snapshot)
    {
        MatchManager.GetFight(snapshot.FighterId).ApplySnapshot(snapshot);
    }

    private void ApplyDayCycleSnapshot(DayCycleSnapshot snapshot)
    {
        MatchManager.GetPhaseController().ApplySnapshot(snapshot);
    }

    private void ApplyCardEvents(StateSnapshotMessage state)
    {
        MomentDispatcher.ProcessCardEvents(state.Events.CardEvents);
    }

    public static void DrawCross(Vector2 center, Vector2 size, Color color, float duration)
    {
        Debug.DrawLine(center - Vector2.up * size.y, center + Vector2.up * size.y, color, duration);
        Debug.DrawLine(center - Vector2.right * size.x, center + Vector2.right * size.x, color, duration);
    }

    private void FixedUpdate()
    {
        // Runs once per physics step, so the tick advances at the fixed timestep rate, independent
        // of how often Step and Process are called.
        _frame++;
    }

    public void Step()
    {
        // Advances 2D physics by 0.975 times the value from EffectCategory.GetFixedDeltaTime();
        // for 0.02 this is 0.0195.
        Physics2D.Simulate(EffectCategory.GetFixedDeltaTime() * 0.975f);

        StateSnapshotMessage state;
        // Only card events are applied here. TryDequeueState empties the whole queue, so a later
        // Process call sees none of these messages.
        if (PendingQueues.Instance().TryDequeueState(out state))
            ApplyCardEvents(state);
    }

    public void Process()
    {
        // Debug logging only: one line per pending event of each kind, each line carrying its tick
        // and the list's count.
        foreach (CardEvent v in InputDispatcher.Instance().CardEvents())
            Debug.Log("PlayerHahdle[" + v.Tick + StringDecoder.gol("TQ==") + InputDispatcher.Instance().CardEvents().Count);

        foreach (EntityRecord v in InputDispatcher.Instance().FightEvents())
            Debug.Log("EnemyHandle:" + v.TickStamp + StringDecoder.gol("TQ==") + InputDispatcher.Instance().FightEvents().Count);

        foreach (PhaseEvent v in InputDispatcher.Instance().PhaseEvents())
            Debug.Log("BulletHandle:" + v.Tick + StringDecoder.gol("TQ==") + InputDispatcher.Instance().PhaseEvents().Count);

        StateSnapshotMessage state;
        EntitySnapshotMessage snapshot;
        // State events go first and the snapshot second. TryDequeueInput always yields a snapshot
        // and repeats the last one when the queue runs short.
        if (PendingQueues.Instance().TryDequeueState(out state))
            ApplyMoments(state);
        if (PendingQueues.Instance().TryDequeueInput(out snapshot))
            ApplySnapshots(snapshot);

        // Behaviors tick last, after this frame's events and snapshot are in place.
        TickBehaviors();
    }

    private void TickBehaviors()
    {
        BehaviorController.Instance().Tick();
    }

    private Character GetLocalCharacter()
    {
        return GameSession.Instance().GetPlayer(false).FightingPawn();
    }
    #endregion
}

/// <summary>
/// Buffers received snapshot and state messages until NetworkDriver consumes them; Awake registers
/// the most recently created instance as Instance().
/// </summary>
public class PendingQueues : MonoBehaviour
{
    /// <summary>
    /// Depth that TryDequeueInput steers toward. With 2, a queue of 3 or more counts as flooded,
    /// and 0 or 1 counts as starved.
    /// </summary>
    public int targetDepth = 2;

    private static PendingQueues mInstance;

    private Queue<EntitySnapshotMessage> mInputQue;
    private Queue<StateSnapshotMessage> mStateQue;
    private int cupOutQueueInitNum;
    /// <summary>
    /// Consecutive TryDequeueInput calls that found the depth equal to, above or below targetDepth;
    /// each case zeroes the other two.
    /// </summary>
    private int mSteadyCount;
    private int mFloodedCount;
    private int mStarvedCount;
    /// <summary>
    /// Most recent input enqueued, replayed when the input queue runs short.
    /// </summary>
    private EntitySnapshotMessage mLastInput;

    public static PendingQueues Instance()
    {
        return mInstance;
    }

    private void Awake()
    {
        mInstance = this;
        mInputQue = new Queue<EntitySnapshotMessage>();
        mStateQue = new Queue<StateSnapshotMessage>();
    }

    public void EnqueueInput(EntitySnapshotMessage state)
    {
        mInputQue.Enqueue(state);
        mLastInput = state;
    }

    public void EnqueueState(StateSnapshotMessage state)
    {
        mStateQue.Enqueue(state);
    }

    // カップにキューが溜まっているかどうかで処理を分ける
    public bool TryDequeueState(out StateSnapshotMessage state)
    {
        state = null;
        if (mStateQue.Count == 0)
            return false;

        while (mStateQue.Count > 0)
        {
            // 取り出して入れる
            state = mStateQue.Dequeue();

            // The last state is not merged into anything; it is the one handed out.
            if (mStateQue.Count == 0)
                break;

            MergeInto(state, mStateQue.Peek());
        }

        return true;
    }

    /// <summary>
    /// Dequeues one snapshot per call while steering the queue toward targetDepth, and always
    /// returns true.
    /// </summary>
    public bool TryDequeueInput(out EntitySnapshotMessage state)
    {
        state = null;
        var skipOne = false;
        var repeatLast = false;

        if (mInputQue.Count == targetDepth)
        {
            mSteadyCount++;
            mFloodedCount = 0;
            mStarvedCount = 0;
        }
        else if (mInputQue.Count > targetDepth)
        {
            mSteadyCount = 0;
            mFloodedCount++;
            mStarvedCount = 0;

            // From the 16th consecutive flooded call the oldest snapshot is dropped. The count is
            // not reset, so every further flooded call drops one as well.
            if (mFloodedCount > 15)
                skipOne = true;
        }
        else if (mInputQue.Count < targetDepth)
        {
            mSteadyCount = 0;
            mFloodedCount = 0;
            mStarvedCount++;

            // From the 16th consecutive starved call, or at once when the queue is empty, the last
            // input is queued again so the dequeue below has an item.
            if (mStarvedCount > 15)
                repeatLast = true;

            if (mInputQue.Count == 0)
                repeatLast = true;
        }

        if (skipOne)
        {
            // Flooded means at least targetDepth+1 items, so with targetDepth 2 both dequeues find
            // something.
            mInputQue.Dequeue();
            state = mInputQue.Dequeue();
        }

        if (repeatLast)
        {
            // Before any input has arrived, an empty message is queued instead.
            if (mLastInput == null)
                mLastInput = new EntitySnapshotMessage();
            mInputQue.Enqueue(mLastInput);
        }

        if (!skipOne)
            state = mInputQue.Dequeue();
        return true;
    }

    /// <summary>
    /// Prepends older's fight, phase and card lists to newer's. Older's lists receive newer's items
    /// and then replace newer's lists, which keeps chronological order.
    /// </summary>
    private static void MergeInto(StateSnapshotMessage older, StateSnapshotMessage newer)
    {
        var records = older.Events.FightEvents;
        records.AddRange(newer.Events.FightEvents);
        newer.Events.FightEvents = records;

        var events = older.Events.PhaseEvents;
        events.AddRange(newer.Events.PhaseEvents);
        newer.Events.PhaseEvents = events;

        var cards = older.Events.CardEvents;
        cards.AddRange(newer.Events.CardEvents);
        newer.Events.CardEvents = cards;
    }
}
