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
        entitySnapshot.bev = ga.bju(MatchManager.GetLeftFirstPawn());
        entitySnapshot.bew = ga.bju(MatchManager.GetLeftSecondPawn());
        entitySnapshot.bex = ga.bju(MatchManager.GetRightFirstPawn());
        entitySnapshot.bey = ga.bju(MatchManager.GetRightSecondPawn());
        entitySnapshot.bez = hc.bkr(MatchManager.GetPhaseController());

        StateSnapshotMessage stateSnapshot = new StateSnapshotMessage();
        stateSnapshot.bet = fx.bjq(InputDispatcher.Instance());

        LobbyClient.GetInstance().ForEachMember((ulong targetId) =>
        {
            int playerIndex = FindPlayerIndex<AimInput>(entityQueue, targetId);
            entitySnapshot.bj = playerIndex;
            stateSnapshot.bj = playerIndex;
            MessageSender.Send(entitySnapshot, ez.TargetUnreliable, targetId);
            MessageSender.Send(stateSnapshot, ez.TargetReliable, targetId);
        });
        entityQueue.Clear();
    }

    public void BroadcastStateSnapshot()
    {
        StateSnapshotMessage stateSnapshot = new StateSnapshotMessage();
        stateSnapshot.bet = fx.bjq(InputDispatcher.Instance());

        LobbyClient.GetInstance().ForEachMember((ulong targetId) =>
        {
            int playerIndex = FindPlayerIndex<ButtonInput>(stateQueue, targetId);
            stateSnapshot.bj = playerIndex;
            MessageSender.Send(stateSnapshot, ez.TargetReliable, targetId);
        });
        stateQueue.Clear();
    }

    private static int FindPlayerIndex<T>(Queue<T> queue, ulong targetSteamID) where T : InputCommand<T>
    {
        if (queue.Count > 0)
        {
            InputCommand<T> entry = System.Linq.Enumerable.FirstOrDefault(queue, (T x) => targetSteamID == x.Stamp);
            if (entry != null)
            {
                return entry.Tick;
            }
        }
        return 0;
    }

    public void ReceiveState(ho message)
    {
        if (!GameSession.Instance().IsSelectSyncRunning())
        {
            Debug.Log("[ChallengeRecorder] Received ball movement but recording is not started!");
            return;
        }
        ButtonInput stateInput = ButtonInput.FromCommand(message);
        bool player1 = stateInput.ObjectId == 0;
        stateBuffer.Store(player1, stateInput);
    }

    public void ReceiveEntity(EntityMessage message)
    {
        if (!GameSession.Instance().IsFightSyncRunning())
        {
            Debug.Log("[ChallengeRecorder] Received paddle movement but recording is not started!");
            return;
        }
        AimInput entityInput = AimInput.FromCommand(message);
        bool player1 = entityInput.ObjectId == 0 || entityInput.ObjectId == 1;
        entityBuffer.Store(player1, entityInput);
    }
}
