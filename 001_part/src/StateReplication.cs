using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class StateHistory
{
    private readonly WorldState[] _historys;

    #region Constructors

    public StateHistory ( int capacity )
    {
        _historys = new WorldState[capacity];

        for (var i = 0; i < _historys.Length; i++)
        {
            _historys[i] = new WorldState();
            _historys[i].Pawns = new List<PawnState>();
        }
    }

    #endregion
    #region Public function

    public WorldState GetFrame (int frame)
    {
        return _historys[frame % _historys.Length];
    }

    #endregion
}

public class WorldState
{
    #region public member variable

    public float Duration;

    public long Tick;

    public List<PawnState> Pawns;

    private readonly List<Character> mLstDummyPlayer;

    public float capturedAt;

    #endregion

    #region Constructors

    public WorldState ()
    {
        Pawns = new List<PawnState>();

        mLstDummyPlayer = new List<Character>();
    }

    #endregion

    #region public member function

    public void Capture ()
    {
        // Clear
        mLstDummyPlayer.Clear();
        MatchManager.CollectFights(mLstDummyPlayer);
        Pawns.Clear();

        foreach (var v in mLstDummyPlayer)
        {
            var data = PawnState.Create(v);
            Pawns.Add(data);
        }

        capturedAt = Time.realtimeSinceStartup;
    }

    public PawnState FindPawn (Character player)
    {
        PawnState result = null;

        foreach (var v in Pawns)
            if (v.Pawn == player)
            {
                result = v;
                break;
            }

        return result;
    }

    public void RecordStates ()
    {
        foreach (var si in Pawns)
        {
            var pawn = si.Pawn;
            if (pawn.IsStanding())
            {
                si.Input.Facing = pawn.GetFacing();
                si.Input.Aim = pawn.GetAim();
                si.Physics.BodyPosition = pawn.transform.position;
                si.Physics.WeaponPosition = pawn.Weapon.transform.position;
                si.Physics.WeaponAngle = pawn.Weapon.transform.eulerAngles.z;

                si.Physics.BodyVelocity = pawn.Body().velocity;
                si.Physics.WeaponVelocity = pawn.Weapon.bdl().velocity;
                si.Physics.WeaponAngularVelocity = pawn.Weapon.bdl().angularVelocity;
            }
            else if (pawn.IsDead())
            {
                si.Physics.LeftFootPosition = pawn.HatPart.transform.position;
                si.Physics.RightFootPosition = pawn.HeadPart.transform.position;
                si.Physics.HeadPosition = pawn.TorsoPart.transform.position;
            }
        }
        Duration = EffectCategory.GetRealTime();

        Tick = MathUtil.GetTimestamp();
    }

    public static bool IsMatch ( WorldState state1, WorldState state2 )
    {
        const float eps = 0.01f;
        const float epsAngle = 0.15f;

        Func<string, Vector2, Vector2, bool> judgePosition = (label, p1, p2) => (p1 - p2).sqrMagnitude < eps;
        Func<string, float, float, bool> judgeAngle = (label, a1, a2) => Mathf.Abs(Mathf.DeltaAngle(a1, a2)) < epsAngle;

        foreach (var d1 in state1.Pawns)
        foreach (var d2 in state2.Pawns)
            if (d1.Pawn == d2.Pawn)
            {
                var judge = true;

                if (d1.Pawn.IsStanding())
                {
                    var s1 = d1.Pawn.name + "PlayerData ";
                    var s2 = d1.Pawn.name + "WeaponData ";
                    var s3 = d1.Pawn.name + "angle ";
                    judge &= judgePosition(s1, d1.Physics.BodyPosition, d2.Physics.BodyPosition);
                    judge &= judgePosition(s2, d1.Physics.WeaponPosition, d2.Physics.WeaponPosition);
                    judge &= judgeAngle(s3, d1.Physics.WeaponAngle, d2.Physics.WeaponAngle);
                }
                else if (d1.Pawn.IsDead())
                {
                    var s1 = d1.Pawn.name + "Eprojectile0 ";
                    var s2 = d1.Pawn.name + "Eprojectile2 ";
                    var s3 = d1.Pawn.name + "Eprojectile2 ";
                    judge &= judgePosition(s1, d1.Physics.LeftFootPosition, d2.Physics.LeftFootPosition);
                    judge &= judgePosition(s2, d1.Physics.RightFootPosition, d2.Physics.RightFootPosition);
                    judge &= judgePosition(s3, d1.Physics.HeadPosition, d2.Physics.HeadPosition);
                }

                if (judge)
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

    public static PawnState Create ( Character p )
    {
        var data = new PawnState();
        data.IsOwner = p.IsFacingRight();
        data.Id = p.GetId();
        data.SlotIndex = -1;
        data.Pawn = p;

        if (p.IsStanding())
        {
            data.Input.Facing = p.GetFacing();
            data.Input.Aim = p.GetAim();
            data.Physics.BodyPosition = p.transform.position;
            data.Physics.WeaponPosition = p.Weapon.transform.position;
            data.Physics.WeaponAngle = p.Weapon.transform.eulerAngles.z;

            data.Physics.BodyVelocity = p.Body().velocity;
            data.Physics.WeaponVelocity = p.Weapon.bdl().velocity;
            data.Physics.WeaponAngularVelocity = p.Weapon.bdl().angularVelocity;
        }
        else if (p.IsDead())
        {
            data.Physics.LeftFootPosition = p.HatPart.transform.position;
            data.Physics.RightFootPosition = p.HeadPart.transform.position;
            data.Physics.HeadPosition = p.TorsoPart.transform.position;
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

public class InputQueue<T> where T : InputCommand<T>, new()
{
    #region public member variable

    public static bool Verbose;

    public static string DebugLog = "";
    #endregion

    #region private member variable

    private bool mInit;

    private readonly int mnInSnapShotHistoryMaxNum;

    private int mnSame;

    private int mnAbundant;

    private int mnDefiency;

    private T mPreInterSnap;

    // used num
    private int mUsedCount;

    private int mLastDequeuedTick;

    private int mLastAddedTick;

    private readonly Queue<T> mUnacknowledgedState = new Queue<T>();
    private readonly Queue<T> mUnprocessedState = new Queue<T>();

    #endregion

    #region Constructors

    public InputQueue ( int len )
    {
        mnInSnapShotHistoryMaxNum = len;
        mInit = false;
    }

    #endregion

    #region private member

    private void Init ()
    {
        if (mUnacknowledgedState.Count != 0 || mUnprocessedState.Count < mnInSnapShotHistoryMaxNum)
            return;

        while (mUnprocessedState.Count > 0)
        {
            var state = mUnprocessedState.Dequeue();
            if (mUnprocessedState.Count > mnInSnapShotHistoryMaxNum)
                continue;
            mUnacknowledgedState.Enqueue(state);
        }

        if (InputQueue<T>.Verbose)
        {
            var ss1 = "";

            foreach (var v in mUnacknowledgedState)
                ss1 += v.Tick + StringDecoder.gof("YQ==") + (v.IsPredicted ? "F" : "N") + StringDecoder.gof("bA==");

            InputQueue<T>.DebugLog += StringDecoder.gof("BW5pdE91dFF1ZXVlICAg") + ss1 + StringDecoder.gof("Rg==");
        }

        mInit = true;
    }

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

    public void Add ( T state )
    {
        if (InputQueue<T>.Verbose)
        {
            InputQueue<T>.DebugLog += StringDecoder.gog("XnV0IGluIA==") + state.Tick + StringDecoder.gog("Iw==") + (state.IsPredicted ? "F" : "N") + StringDecoder.gog("BA==");

            if (state.Tick - mLastAddedTick != 1)
                InputQueue<T>.DebugLog += string.Format(StringDecoder.gog(""), state.Tick, mLastAddedTick);

            mLastAddedTick = state.Tick;
        }

        mPreInterSnap = state;
        mUsedCount = 0;

        mUnprocessedState.Enqueue(state);
    }

    public void Advance ()
    {
        if (!mInit)
        {
            Init();

            return;
        }

        if (InputQueue<T>.Verbose)
        {
            InputQueue<T>.DebugLog += string.Format(StringDecoder.goh(""), mUnprocessedState.Count, DescribeQueue(mUnprocessedState));
            InputQueue<T>.DebugLog += string.Format(StringDecoder.goh(""), mUnacknowledgedState.Count, DescribeQueue(mUnacknowledgedState));
        }

        while (mUnprocessedState.Count > 0)
        {
            var state = mUnprocessedState.Dequeue();
            mUnacknowledgedState.Enqueue(state);
        }

        if (InputQueue<T>.Verbose)
            InputQueue<T>.DebugLog += string.Format(StringDecoder.goh(""), mUnacknowledgedState.Count, DescribeQueue(mUnacknowledgedState));

        var b = false;
        var b1 = false;

        if (mUnacknowledgedState.Count == mnInSnapShotHistoryMaxNum)
        {
            if (InputQueue<T>.Verbose)
                InputQueue<T>.DebugLog += StringDecoder.goh("UmsK");
            mnSame++;
            mnAbundant = 0;
            mnDefiency = 0;
        }
        else if (mUnacknowledgedState.Count > mnInSnapShotHistoryMaxNum)
        {
            if (InputQueue<T>.Verbose)
                InputQueue<T>.DebugLog += "多い";
            mnSame = 0;
            mnAbundant++;
            mnDefiency = 0;

            if (mnAbundant > 15)
            {
                InputQueue<T>.DebugLog += " mnAbundant > 15 \n";
                b = true;
            }
        }
        else if (mUnacknowledgedState.Count < mnInSnapShotHistoryMaxNum)
        {
            if (InputQueue<T>.Verbose)
                InputQueue<T>.DebugLog += StringDecoder.goh("U290IGVub3VnaAo=");
            mnSame = 0;
            mnAbundant = 0;
            mnDefiency++;

            if (mnDefiency > 15)
            {
                InputQueue<T>.DebugLog += " mnDefiency ";
                b1 = true;
            }

            if (mUnacknowledgedState.Count == 0)
            {
                InputQueue<T>.DebugLog += " UnacknowledgedState.size()  ";

                b1 = true;
            }
        }

        if (b)
        {
            var state2 = mUnacknowledgedState.Dequeue();
            mUnacknowledgedState.Peek().MergeFrom(state2);
        }

        if (b1)
        {
            var state2 = new T();
            state2.Tick = -1;
            state2.IsPredicted = true;
            if (mUsedCount <= 4)
                state2.CopyFrom(mPreInterSnap);
            state2.ObjectId = mPreInterSnap.ObjectId;
            state2.Stamp = mPreInterSnap.Stamp;
            if (mUnacknowledgedState.Count > 0)
                state2.Tick = getNewestState(mUnacknowledgedState).Tick + 1;
            else
                state2.Tick = mLastDequeuedTick + 1;
            mUnacknowledgedState.Enqueue(state2);

            if (InputQueue<T>.Verbose)
                InputQueue<T>.DebugLog += StringDecoder.goh("WG5xdWV1ZUZha2UgIA==") + state2.Tick + StringDecoder.goh("Nw==");
        }

        mUsedCount++;
    }

    public T Pop ()
    {
        if (!mInit)
            return new T();

        var result = mUnacknowledgedState.Dequeue();

        if (InputQueue<T>.Verbose)
        {
            var s = result.Tick + StringDecoder.goi("+A==") + (result.IsPredicted ? StringDecoder.goi("s2FrZQ==") : "N") + StringDecoder.goi("9Q==");
            InputQueue<T>.DebugLog += "  Dequeue " + s + StringDecoder.goi("3w==");
        }

        mLastDequeuedTick = result.Tick;
        return result;
    }

    private T getNewestState ( Queue<T> queue )
    {
        T ret;
        ret = default(T);
        for (int count = queue.Count, i = 0; i < count; i++)
        {
            var accessKeyS = queue.Dequeue();
            ret = accessKeyS;
            queue.Enqueue(accessKeyS);
        }

        return ret;
    }

    #endregion
}
