/*
 * Records per-fighter snapshots of the match and buffers incoming input commands for playback.
 * StateHistory is a fixed ring of WorldState slots. WorldState captures or refreshes a PawnState
 * for each fighter and compares two states within tolerances. InputQueue<T> collects added
 * commands and starts releasing them only once a target depth has built up. On each Advance it
 * moves them to a ready queue, merging the oldest under a sustained backlog or appending a
 * predicted command under a sustained shortage, and Pop then takes one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class StateHistory
{
    private readonly WorldState[] _frames;

    #region Constructors

    public StateHistory ( int capacity )
    {
        _frames = new WorldState[capacity];

        for (var i = 0; i < _frames.Length; i++)
        {
            _frames[i] = new WorldState();
            _frames[i].Pawns = new List<PawnState>();
        }
    }

    #endregion
    #region Public function

    /// <summary>
    /// Slots are reused: with 240 slots, frames 10 and 250 both map to slot 10, so a frame's data
    /// lasts until it is overwritten 240 frames later.
    /// </summary>
    public WorldState GetFrame (int frame)
    {
        return _frames[frame % _frames.Length];
    }

    #endregion
}

public class WorldState
{
    #region public member variable

    public float Duration;

    public long Tick;

    public List<PawnState> Pawns;

    /// <summary>
    /// Scratch list that Capture reuses to collect fighters without allocating a new list each
    /// time.
    /// </summary>
    private readonly List<Character> fighters;

    public float capturedAt;

    #endregion

    #region Constructors

    public WorldState ()
    {
        Pawns = new List<PawnState>();

        fighters = new List<Character>();
    }

    #endregion

    #region public member function

    /// <summary>
    /// Rebuilds Pawns from scratch, with one new PawnState per fighter found by
    /// MatchManager.CollectFights, then stamps capturedAt with real time since startup.
    /// </summary>
    public void Capture ()
    {
        // Clear
        fighters.Clear();
        MatchManager.CollectFights(fighters);
        Pawns.Clear();

        foreach (var fighter in fighters)
        {
            var data = PawnState.Create(fighter);
            Pawns.Add(data);
        }

        capturedAt = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Matches by reference to the Character and returns null when the fighter has no entry.
    /// </summary>
    public PawnState FindPawn (Character player)
    {
        PawnState result = null;

        foreach (var pawnState in Pawns)
            if (pawnState.Pawn == player)
            {
                result = pawnState;
                break;
            }

        return result;
    }

    /// <summary>
    /// Refreshes the existing entries in place, so fighters that appeared after Capture are not
    /// picked up. Fighters that are neither standing nor dead keep their previous values.
    /// </summary>
    public void RecordStates ()
    {
        foreach (var pawnState in Pawns)
        {
            var pawn = pawnState.Pawn;
            if (pawn.IsStanding())
            {
                pawnState.Input.Facing = pawn.GetFacing();
                pawnState.Input.Aim = pawn.GetAim();
                pawnState.Physics.BodyPosition = pawn.transform.position;
                pawnState.Physics.WeaponPosition = pawn.Weapon.transform.position;
                pawnState.Physics.WeaponAngle = pawn.Weapon.transform.eulerAngles.z;

                pawnState.Physics.BodyVelocity = pawn.Body().velocity;
                pawnState.Physics.WeaponVelocity = pawn.Weapon.Body().velocity;
                pawnState.Physics.WeaponAngularVelocity = pawn.Weapon.Body().angularVelocity;
            }
            else if (pawn.IsDead())
            {
                // A dead fighter's HatPart, HeadPart and TorsoPart positions go to
                // LeftFootPosition, RightFootPosition and HeadPosition respectively, the three
                // fields IsMatch compares.
                pawnState.Physics.LeftFootPosition = pawn.HatPart.transform.position;
                pawnState.Physics.RightFootPosition = pawn.HeadPart.transform.position;
                pawnState.Physics.HeadPosition = pawn.TorsoPart.transform.position;
            }
        }
        Duration = EffectCategory.GetRealTime();

        Tick = MathUtil.GetTimestamp();
    }

    /// <summary>
    /// True unless some fighter present in both states differs beyond tolerance. Fighters found in
    /// only one state are ignored, and two empty states match.
    /// </summary>
    public static bool IsMatch ( WorldState state1, WorldState state2 )
    {
        // eps bounds the squared distance, so positions must lie within 0.1 units: (0,0) against
        // (0.05,0.05) gives 0.005 and matches, while (0.1,0) gives 0.01 and fails. epsAngle is in
        // degrees.
        const float eps = 0.01f;
        const float epsAngle = 0.15f;

        Func<string, Vector2, Vector2, bool> judgePosition = (label, p1, p2) => (p1 - p2).sqrMagnitude < eps;
        // DeltaAngle handles wraparound, so 359.95 and 0.05 differ by 0.1 and match.
        Func<string, float, float, bool> judgeAngle = (label, a1, a2) => Mathf.Abs(Mathf.DeltaAngle(a1, a2)) < epsAngle;

        foreach (var d1 in state1.Pawns)
        foreach (var d2 in state2.Pawns)
            if (d1.Pawn == d2.Pawn)
            {
                var matches = true;

                // Which fields are compared depends on the live Character's current standing or
                // dead state, not on the stored data.
                if (d1.Pawn.IsStanding())
                {
                    var bodyLabel = d1.Pawn.name + "PlayerData ";
                    var weaponLabel = d1.Pawn.name + "WeaponData ";
                    var angleLabel = d1.Pawn.name + "angle ";
                    matches &= judgePosition(bodyLabel, d1.Physics.BodyPosition, d2.Physics.BodyPosition);
                    matches &= judgePosition(weaponLabel, d1.Physics.WeaponPosition, d2.Physics.WeaponPosition);
                    matches &= judgeAngle(angleLabel, d1.Physics.WeaponAngle, d2.Physics.WeaponAngle);
                }
                else if (d1.Pawn.IsDead())
                {
                    var leftFootLabel = d1.Pawn.name + "Eprojectile0 ";
                    var rightFootLabel = d1.Pawn.name + "Eprojectile2 ";
                    var headLabel = d1.Pawn.name + "Eprojectile2 ";
                    matches &= judgePosition(leftFootLabel, d1.Physics.LeftFootPosition, d2.Physics.LeftFootPosition);
                    matches &= judgePosition(rightFootLabel, d1.Physics.RightFootPosition, d2.Physics.RightFootPosition);
                    matches &= judgePosition(headLabel, d1.Physics.HeadPosition, d2.Physics.HeadPosition);
                }

                // break leaves only the inner loop and moves on to state1's next fighter; the
                // first mismatch returns false.
                if (matches)
                    break;
                return false;
            }

        return true;
    }
    #endregion
}

public class PawnState
{
    public bool IsOwner;
    public int Id;
    public Character Pawn;

    public int SlotIndex;
    public InputState Input;
    public PhysicsState Physics;

    public PawnState ()
    {
        Input = new InputState();
        Physics = new PhysicsState();
    }

    /// <summary>
    /// Fills the same fields that RecordStates refreshes. SlotIndex starts at -1, and IsOwner is
    /// taken from IsFacingRight().
    /// </summary>
    public static PawnState Create ( Character fighter )
    {
        var data = new PawnState();
        data.IsOwner = fighter.IsFacingRight();
        data.Id = fighter.GetId();
        data.SlotIndex = -1;
        data.Pawn = fighter;

        if (fighter.IsStanding())
        {
            data.Input.Facing = fighter.GetFacing();
            data.Input.Aim = fighter.GetAim();
            data.Physics.BodyPosition = fighter.transform.position;
            data.Physics.WeaponPosition = fighter.Weapon.transform.position;
            data.Physics.WeaponAngle = fighter.Weapon.transform.eulerAngles.z;

            data.Physics.BodyVelocity = fighter.Body().velocity;
            data.Physics.WeaponVelocity = fighter.Weapon.Body().velocity;
            data.Physics.WeaponAngularVelocity = fighter.Weapon.Body().angularVelocity;
        }
        else if (fighter.IsDead())
        {
            data.Physics.LeftFootPosition = fighter.HatPart.transform.position;
            data.Physics.RightFootPosition = fighter.HeadPart.transform.position;
            data.Physics.HeadPosition = fighter.TorsoPart.transform.position;
        }

        return data;
    }
}

public class InputState
{
    public int Facing;
    public Vector2 Aim;
}

public class PhysicsState
{
    public Vector2 BodyPosition;
    public Vector2 WeaponPosition;
    public float WeaponAngle;

    public Vector2 LeftFootPosition;
    public Vector2 RightFootPosition;
    public Vector2 HeadPosition;

    public Vector2 BodyVelocity;
    public Vector2 WeaponVelocity;
    public float WeaponAngularVelocity;
}

/// <summary>
/// T must be an InputCommand of itself with a parameterless constructor so Advance can create
/// predicted entries.
/// </summary>
public class InputQueue<T> where T : InputCommand<T>, new()
{
    #region public member variable

    /// <summary>
    /// Static per closed generic type: every InputQueue&lt;ButtonInput&gt; shares one Verbose and
    /// one DebugLog, which PredictionBuffer sets and clears around its calls.
    /// </summary>
    public static bool Verbose;

    public static string DebugLog = "";
    #endregion

    #region private member variable

    /// <summary>
    /// False until Init succeeds. Until then, Advance only retries Init, and Pop returns a fresh
    /// default T.
    /// </summary>
    private bool mInit;

    private readonly int mTargetDepth;

    /// <summary>
    /// Consecutive Advance calls that found the ready count equal to, above or below mTargetDepth;
    /// each case zeroes the other two.
    /// </summary>
    private int mSteadyRuns;

    private int mFloodedRuns;

    private int mStarvedRuns;

    private T mLastAddedState;

    // used num
    private int mAdvancesSinceAdd;

    /// <summary>
    /// Tick of the last popped entry, used to number a predicted entry when nothing is ready.
    /// </summary>
    private int mLastDequeuedTick;

    /// <summary>
    /// Only updated while Verbose is on, for the tick-gap log.
    /// </summary>
    private int mLastAddedTick;

    /// <summary>
    /// Commands are added to mIncomingQueue and reach mReadyQueue, from which Pop takes them, only
    /// during Init or Advance.
    /// </summary>
    private readonly Queue<T> mReadyQueue = new Queue<T>();
    private readonly Queue<T> mIncomingQueue = new Queue<T>();

    #endregion

    #region Constructors

    public InputQueue ( int targetDepth )
    {
        mTargetDepth = targetDepth;
        mInit = false;
    }

    #endregion

    #region private member

    /// <summary>
    /// Starts playback once at least mTargetDepth commands have arrived and nothing is ready,
    /// keeping only the newest mTargetDepth+1. With depth 2 and A to E queued, A and B are dropped
    /// and C, D and E become ready.
    /// </summary>
    private void Init ()
    {
        if (mReadyQueue.Count != 0 || mIncomingQueue.Count < mTargetDepth)
            return;

        while (mIncomingQueue.Count > 0)
        {
            var state = mIncomingQueue.Dequeue();
            if (mIncomingQueue.Count > mTargetDepth)
                continue;
            mReadyQueue.Enqueue(state);
        }

        if (InputQueue<T>.Verbose)
        {
            var summary = "";

            foreach (var v in mReadyQueue)
                summary += v.Tick + StringDecoder.gof("YQ==") + (v.IsPredicted ? "F" : "N") + StringDecoder.gof("bA==");

            InputQueue<T>.DebugLog += StringDecoder.gof("BW5pdE91dFF1ZXVlICAg") + summary + StringDecoder.gof("Rg==");
        }

        mInit = true;
    }

    /// <summary>
    /// Builds a one-line summary of a queue's ticks and predicted flags for the verbose log,
    /// without changing the queue.
    /// </summary>
    private static string DescribeQueue ( Queue<T> queue )
    {
        var sb = new StringBuilder();
        foreach (var state in queue)
            sb.Append(state.Tick)
              .Append(StringDecoder.goh("EA=="))
              .Append(state.IsPredicted ? StringDecoder.goh("W2FrZQ==") : "N")
              .Append(StringDecoder.goh("HQ=="));
        return sb.ToString();
    }

    #endregion

    #region public member function

    /// <summary>
    /// Queues a command for the next Advance and remembers it as the source for predicted entries;
    /// zeroing mAdvancesSinceAdd marks that source as fresh.
    /// </summary>
    public void Add ( T state )
    {
        if (InputQueue<T>.Verbose)
        {
            InputQueue<T>.DebugLog += StringDecoder.gog("XnV0IGluIA==") + state.Tick + StringDecoder.gog("Iw==") + (state.IsPredicted ? "F" : "N") + StringDecoder.gog("BA==");

            // In verbose mode, a tick that is not exactly one past the previously added tick is
            // logged as a gap.
            if (state.Tick - mLastAddedTick != 1)
                InputQueue<T>.DebugLog += string.Format(StringDecoder.gog(""), state.Tick, mLastAddedTick);

            mLastAddedTick = state.Tick;
        }

        mLastAddedState = state;
        mAdvancesSinceAdd = 0;

        mIncomingQueue.Enqueue(state);
    }

    /// <summary>
    /// Called once per playback step; before initialization it only attempts Init and returns
    /// without moving anything.
    /// </summary>
    public void Advance ()
    {
        if (!mInit)
        {
            Init();

            return;
        }

        if (InputQueue<T>.Verbose)
        {
            InputQueue<T>.DebugLog += string.Format(StringDecoder.goh(""), mIncomingQueue.Count, DescribeQueue(mIncomingQueue));
            InputQueue<T>.DebugLog += string.Format(StringDecoder.goh(""), mReadyQueue.Count, DescribeQueue(mReadyQueue));
        }

        // Everything added since the last step becomes ready at once, in arrival order.
        while (mIncomingQueue.Count > 0)
        {
            var state = mIncomingQueue.Dequeue();
            mReadyQueue.Enqueue(state);
        }

        if (InputQueue<T>.Verbose)
            InputQueue<T>.DebugLog += string.Format(StringDecoder.goh(""), mReadyQueue.Count, DescribeQueue(mReadyQueue));

        var mergeOldest = false;
        var addPredicted = false;

        if (mReadyQueue.Count == mTargetDepth)
        {
            if (InputQueue<T>.Verbose)
                InputQueue<T>.DebugLog += StringDecoder.goh("UmsK");
            mSteadyRuns++;
            mFloodedRuns = 0;
            mStarvedRuns = 0;
        }
        else if (mReadyQueue.Count > mTargetDepth)
        {
            if (InputQueue<T>.Verbose)
                InputQueue<T>.DebugLog += "多い";
            mSteadyRuns = 0;
            mFloodedRuns++;
            mStarvedRuns = 0;

            // From the 16th consecutive flooded step, each further flooded step merges away one
            // entry, since mFloodedRuns is not reset. This message and the two below are appended
            // even when Verbose is off.
            if (mFloodedRuns > 15)
            {
                InputQueue<T>.DebugLog += " mnAbundant > 15 \n";
                mergeOldest = true;
            }
        }
        else if (mReadyQueue.Count < mTargetDepth)
        {
            if (InputQueue<T>.Verbose)
                InputQueue<T>.DebugLog += StringDecoder.goh("U290IGVub3VnaAo=");
            mSteadyRuns = 0;
            mFloodedRuns = 0;
            mStarvedRuns++;

            // From the 16th starved step, or immediately when nothing is ready, one predicted
            // entry is appended, so after Advance, Pop always finds an item.
            if (mStarvedRuns > 15)
            {
                InputQueue<T>.DebugLog += " mnDefiency ";
                addPredicted = true;
            }

            if (mReadyQueue.Count == 0)
            {
                InputQueue<T>.DebugLog += " UnacknowledgedState.size()  ";

                addPredicted = true;
            }
        }

        if (mergeOldest)
        {
            // Drops the oldest ready entry and folds it into the next one through MergeFrom, so
            // its presses are kept while the depth shrinks by one; having more than mTargetDepth
            // entries guarantees a next one exists.
            var oldest = mReadyQueue.Dequeue();
            mReadyQueue.Peek().MergeFrom(oldest);
        }

        if (addPredicted)
        {
            var predicted = new T();
            predicted.Tick = -1;
            predicted.IsPredicted = true;
            // The last real input is copied only while at most 4 Advances have passed since Add.
            // After an Add, Advances 1 to 5 see counters 0 to 4 and copy, while the 6th sees 5 and
            // keeps T's defaults. ObjectId and Stamp are carried over either way.
            if (mAdvancesSinceAdd <= 4)
                predicted.CopyFrom(mLastAddedState);
            predicted.ObjectId = mLastAddedState.ObjectId;
            predicted.Stamp = mLastAddedState.Stamp;
            // Predicted ticks continue the sequence: if the newest ready entry has tick 41, the
            // prediction gets 42; with nothing ready, the prediction follows the last popped tick.
            if (mReadyQueue.Count > 0)
                predicted.Tick = getNewestState(mReadyQueue).Tick + 1;
            else
                predicted.Tick = mLastDequeuedTick + 1;
            mReadyQueue.Enqueue(predicted);

            if (InputQueue<T>.Verbose)
                InputQueue<T>.DebugLog += StringDecoder.goh("WG5xdWV1ZUZha2UgIA==") + predicted.Tick + StringDecoder.goh("Nw==");
        }

        mAdvancesSinceAdd++;
    }

    /// <summary>
    /// Takes the oldest ready entry and records its tick for later predictions.
    /// </summary>
    public T Pop ()
    {
        if (!mInit)
            return new T();

        var result = mReadyQueue.Dequeue();

        if (InputQueue<T>.Verbose)
        {
            var entry = result.Tick + StringDecoder.goi("+A==") + (result.IsPredicted ? StringDecoder.goi("s2FrZQ==") : "N") + StringDecoder.goi("9Q==");
            InputQueue<T>.DebugLog += "  Dequeue " + entry + StringDecoder.goi("3w==");
        }

        mLastDequeuedTick = result.Tick;
        return result;
    }

    /// <summary>
    /// Finds the last entry by cycling the queue through once, dequeuing and re-enqueuing each
    /// item, so order and count end up unchanged.
    /// </summary>
    private T getNewestState ( Queue<T> queue )
    {
        T newest;
        newest = default(T);
        for (int count = queue.Count, i = 0; i < count; i++)
        {
            var state = queue.Dequeue();
            newest = state;
            queue.Enqueue(state);
        }

        return newest;
    }

    #endregion
}
