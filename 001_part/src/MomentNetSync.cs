/*
 * Buffers incoming per-side inputs until a tick reads them, and sends snapshots back to every
 * lobby member. Receive methods store left or right inputs into two PredictionBuffers that
 * InitializeBuffers creates. ReadStatePair and ReadEntityPair pull a pair and also queue it, so
 * the next broadcast can find, per member, the tick of the first queued input stamped with that
 * member's id. The entity path sends fighter and day-cycle state unreliably plus dispatcher events
 * reliably; the state path sends only the events.
 */
using System.Collections.Generic;
using UnityEngine;

public class MomentNetSync : MonoBehaviour
{
    private static MomentNetSync instance;
    private PredictionBuffer<AimInput> entityBuffer;
    private PredictionBuffer<ButtonInput> stateBuffer;
    private Queue<AimInput> entityQueue = new Queue<AimInput>();
    private Queue<ButtonInput> stateQueue = new Queue<ButtonInput>();

    public static MomentNetSync Instance()
    {
        return instance;
    }

    /// <summary>
    /// Instance is set here, so it stays null until the component wakes.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }

    public void InitializeBuffers()
    {
        entityBuffer = new PredictionBuffer<AimInput>(2);
        stateBuffer = new PredictionBuffer<ButtonInput>(2);
    }

    public void ClearStateBuffer()
    {
        stateBuffer.ResetBuffers();
    }

    public void ClearEntityBuffer()
    {
        entityBuffer.ResetBuffers();
    }

    public void ReadStatePair(out ButtonInput first, out ButtonInput second)
    {
        stateBuffer.Retrieve(out first, out second);
        stateQueue.Enqueue(first);
        stateQueue.Enqueue(second);
    }

    public void ReadEntityPair(out AimInput first, out AimInput second)
    {
        entityBuffer.Retrieve(out first, out second);
        entityQueue.Enqueue(first);
        entityQueue.Enqueue(second);
    }

    public void BroadcastEntitySnapshot()
    {
        EntitySnapshotMessage entitySnapshot = new EntitySnapshotMessage();
        entitySnapshot.LeftFirst = FighterSnapshot.Capture(MatchManager.GetLeftFirstPawn());
        entitySnapshot.LeftSecond = FighterSnapshot.Capture(MatchManager.GetLeftSecondPawn());
        entitySnapshot.RightFirst = FighterSnapshot.Capture(MatchManager.GetRightFirstPawn());
        entitySnapshot.RightSecond = FighterSnapshot.Capture(MatchManager.GetRightSecondPawn());
        entitySnapshot.DayCycle = DayCycleSnapshot.Capture(MatchManager.GetPhaseController());

        StateSnapshotMessage stateSnapshot = new StateSnapshotMessage();
        stateSnapshot.Events = EventBatch.Capture(InputDispatcher.Instance());

        LobbyClient.GetInstance().ForEachMember((ulong targetId) =>
        {
            // The same two message objects are used for every member; only Tick is reassigned
            // before each member's sends.
            int ackedTick = FindAckedTick<AimInput>(entityQueue, targetId);
            entitySnapshot.Tick = ackedTick;
            stateSnapshot.Tick = ackedTick;
            MessageSender.Send(entitySnapshot, MessageTarget.TargetUnreliable, targetId);
            MessageSender.Send(stateSnapshot, MessageTarget.TargetReliable, targetId);
        });
        // Clearing after the loop ties acknowledgements to inputs read since the previous entity
        // broadcast. The state queue is left for BroadcastStateSnapshot.
        entityQueue.Clear();
    }

    public void BroadcastStateSnapshot()
    {
        StateSnapshotMessage stateSnapshot = new StateSnapshotMessage();
        stateSnapshot.Events = EventBatch.Capture(InputDispatcher.Instance());

        LobbyClient.GetInstance().ForEachMember((ulong targetId) =>
        {
            int ackedTick = FindAckedTick<ButtonInput>(stateQueue, targetId);
            stateSnapshot.Tick = ackedTick;
            MessageSender.Send(stateSnapshot, MessageTarget.TargetReliable, targetId);
        });
        stateQueue.Clear();
    }

    private static int FindAckedTick<T>(Queue<T> queue, ulong targetSteamID) where T : InputCommand<T>
    {
        if (queue.Count > 0)
        {
            // Matches Stamp against the member id and returns the first hit's Tick; an empty queue
            // or no match yields 0.
            InputCommand<T> entry = System.Linq.Enumerable.FirstOrDefault(queue, (T x) => targetSteamID == x.Stamp);
            if (entry != null)
            {
                return entry.Tick;
            }
        }
        return 0;
    }

    public void ReceiveState(ButtonMessage message)
    {
        // Messages that arrive while the matching sync is not running are logged and dropped
        // rather than buffered.
        if (!GameSession.Instance().IsSelectSyncRunning())
        {
            Debug.Log("[ChallengeRecorder] Received ball movement but recording is not started!");
            return;
        }
        ButtonInput stateInput = ButtonInput.FromCommand(message);
        bool isLeft = stateInput.ObjectId == 0;
        stateBuffer.Store(isLeft, stateInput);
    }

    public void ReceiveEntity(EntityMessage message)
    {
        if (!GameSession.Instance().IsFightSyncRunning())
        {
            Debug.Log("[ChallengeRecorder] Received paddle movement but recording is not started!");
            return;
        }
        AimInput entityInput = AimInput.FromCommand(message);
        // Ids 0 and 1 go to the left slot and any other id to the right. Button input treats only
        // id 0 as left.
        bool isLeft = entityInput.ObjectId == 0 || entityInput.ObjectId == 1;
        entityBuffer.Store(isLeft, entityInput);
    }
}
